-- Base de datos del directorio (PostgreSQL en lugar de SQL Server).
-- Crea las tablas, las dos funciones que reemplazan a los procedimientos y los datos iniciales.

CREATE TABLE "Area" (
    "IdArea" smallserial PRIMARY KEY,
    "Codigo" varchar(5) NOT NULL,
    "Descripcion" varchar(100) NOT NULL
);

CREATE TABLE "Cargo" (
    "IdCargo" smallserial PRIMARY KEY,
    "Codigo" varchar(5) NOT NULL,
    "Descripcion" varchar(100) NOT NULL,
    "IdArea" smallint NOT NULL REFERENCES "Area"
);

CREATE TABLE "Ubicacion" (
    "IdUbicacion" smallserial PRIMARY KEY,
    "Descripcion" varchar(100) NOT NULL
);

CREATE TABLE "Agenda" (
    "IdAgenda" serial PRIMARY KEY,
    "Codigo" varchar(10) NOT NULL,
    "Nombre" varchar(150) NOT NULL,
    "Email" varchar(100),
    "Habilitado" boolean NOT NULL,
    "ImagenRuta" varchar(200),
    "LineaDirecta" varchar(50),
    "Interno" varchar(50),
    "Corporativo" varchar(50),
    "AccesoDirecto" varchar(50),
    "IdCargo" smallint NOT NULL REFERENCES "Cargo",
    "IdUbicacion" smallint NOT NULL REFERENCES "Ubicacion"
);

CREATE TABLE "Rol" (
    "IdRol" smallserial PRIMARY KEY,
    "Descripcion" varchar(50) NOT NULL
);

CREATE TABLE "Usuario" (
    "IdUsuario" serial PRIMARY KEY,
    "Nombre" varchar(50) NOT NULL,
    "Clave" varchar(100) NOT NULL,
    "Disponible" boolean NOT NULL,
    "IdRol" smallint NOT NULL REFERENCES "Rol"
);

CREATE TABLE "Acceso" (
    "IdAcceso" serial PRIMARY KEY,
    "Codigo" varchar(10) NOT NULL,
    "Nombre" varchar(50) NOT NULL,
    "Descripcion" varchar(100),
    "Icono" varchar(50),
    "Posicion" smallint NOT NULL,
    "URL" varchar(100) NOT NULL,
    "Habilitado" boolean NOT NULL,
    "Clic" boolean NOT NULL,
    "AccesoRoot" varchar(10) NOT NULL
);

CREATE TABLE "RolAcceso" (
    "IdRol" smallint NOT NULL REFERENCES "Rol",
    "IdAcceso" integer NOT NULL REFERENCES "Acceso",
    PRIMARY KEY ("IdRol", "IdAcceso")
);

CREATE TABLE "UsuarioAgenda" (
    "IdUsuario" integer NOT NULL REFERENCES "Usuario",
    "IdAgenda" integer NOT NULL REFERENCES "Agenda",
    PRIMARY KEY ("IdUsuario", "IdAgenda")
);

-- Accesos asociados al rol
CREATE FUNCTION sp_ObtenerAccesoPorRol(idRol smallint) RETURNS SETOF "Acceso" AS $$
    SELECT a.* FROM "Acceso" a
    JOIN "RolAcceso" ra ON ra."IdAcceso" = a."IdAcceso"
    WHERE ra."IdRol" = idRol
    ORDER BY a."Posicion", a."Codigo";
$$ LANGUAGE sql STABLE;

-- Accesos que el rol aun no tiene
CREATE FUNCTION sp_ObtenerAccesosNoAsociados(idRol smallint) RETURNS SETOF "Acceso" AS $$
    SELECT a.* FROM "Acceso" a
    WHERE NOT EXISTS (SELECT 1 FROM "RolAcceso" ra WHERE ra."IdAcceso" = a."IdAcceso" AND ra."IdRol" = idRol)
    ORDER BY a."Posicion", a."Codigo";
$$ LANGUAGE sql STABLE;

-- Datos iniciales
INSERT INTO "Rol" ("Descripcion") VALUES ('ADMINISTRADOR'), ('AGENDA');

-- Clave: sal y hash PBKDF2-SHA256 de 'admin' y de 'agenda' (Usuario.HashClave).
INSERT INTO "Usuario" ("Nombre", "Clave", "Disponible", "IdRol") VALUES
    ('admin', 'wLMmr0PrDXe3sx5+EKAsgA==:DhBxK5YtfMFFvh0jPYfum6rlCoZo1MM+ToCTg0oE5CM=', true, 1),
    ('agenda', 'hDHydYo9PmGXkUqzi0Q3aQ==:bcQ9u0/BDLdCbcyjrPZE4hH9sKLtZu0F5VccPl40284=', true, 2);

INSERT INTO "Acceso" ("Codigo", "Nombre", "Descripcion", "Icono", "Posicion", "URL", "Habilitado", "Clic", "AccesoRoot") VALUES
    ('01', 'Agenda', 'Directorio de la empresa', '', 1, '', true, false, '01'),
    ('0101', 'Directorio', 'Buscar contactos', '', 2, '~/default.aspx', true, false, '01'),
    ('0102', 'Contactos', 'Gestion de contactos', '', 3, '~/frmGestionAgenda.aspx', true, false, '01'),
    ('02', 'Mantenimiento', 'Tablas de la agenda', '', 4, '', true, false, '02'),
    ('0201', 'Areas', 'Gestion de areas', '', 5, '~/frmGestionArea.aspx', true, false, '02'),
    ('0202', 'Cargos', 'Gestion de cargos', '', 6, '~/frmGestionCargo.aspx', true, false, '02'),
    ('0203', 'Ubicaciones', 'Gestion de ubicaciones', '', 7, '~/frmGestionUbicacion.aspx', true, false, '02'),
    ('03', 'Seguridad', 'Usuarios y permisos', '', 8, '', true, false, '03'),
    ('0301', 'Roles', 'Gestion de roles', '', 9, '~/frmGestionRol.aspx', true, false, '03'),
    ('0302', 'Usuarios', 'Gestion de usuarios', '', 10, '~/frmGestionUsuario.aspx', true, false, '03'),
    ('0303', 'Accesos', 'Accesos por rol', '', 11, '~/frmGestionAccesos.aspx', true, false, '03');

INSERT INTO "RolAcceso" ("IdRol", "IdAcceso") SELECT 1, "IdAcceso" FROM "Acceso";
INSERT INTO "RolAcceso" ("IdRol", "IdAcceso") SELECT 2, "IdAcceso" FROM "Acceso" WHERE "Codigo" IN ('01', '0101');

INSERT INTO "Area" ("Codigo", "Descripcion") VALUES ('01000', 'Gerencia');
INSERT INTO "Cargo" ("Codigo", "Descripcion", "IdArea") VALUES ('01010', 'Gerente General', 1);
INSERT INTO "Ubicacion" ("Descripcion") VALUES ('Oficina Central');
INSERT INTO "Agenda" ("Codigo", "Nombre", "Email", "Habilitado", "ImagenRuta", "LineaDirecta", "Interno", "Corporativo", "AccesoDirecto", "IdCargo", "IdUbicacion") VALUES
    ('10001', 'Gerente de Prueba', 'gerente@empresa.local', true, 'img/usuario.png', '2223344', '101', '70000001', '1', 1, 1);
