/*
 * Runs the business classes against a live dbPhonebookCompany database: login, role menus and
 * permissions, next-code generation, agenda saving and searching, role-access linking through
 * ctrlAcceso, and lookups by id. The tests rely on seed rows such as user admin/admin, roles 1 and
 * 2, Cargo 1 "Gerente General" in area "Gerencia", Ubicacion 1 and eleven accesses. They never
 * delete what they add, so new records carry a random suffix from Unico to stay apart from earlier
 * runs and other tests. Checks of next codes and GetAgendaTop assume nothing else writes to the
 * database at the same moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using Solvivex.Phonebook.Company.Negocios;
using Solvivex.Phonebook.Company.Presentacion;
using Xunit;

namespace Phonebook.Tests
{
    /// <summary>
    /// Las clases de negocio contra la base dbPhonebookCompany (scripts/db.sh --reset la deja nueva).
    /// </summary>
    public class NegociosTests
    {
        /// <summary>Un nombre que ninguna otra prueba usa.</summary>
        public static string Unico(string nombre)
        {
            // Adds six hex characters of a new Guid, e.g. "Rol 3f9a1c"; a clash is unlikely but
            // not ruled out.
            return nombre + " " + Guid.NewGuid().ToString("N").Substring(0, 6);
        }

        private static Agenda NuevaAgenda(string nombre, bool habilitado = true)
        {
            // The code is read just before saving. IdCargo 1 and IdUbicacion 1 must exist in the
            // seed data, and Guardar reports success as a bool.
            var agenda = new Agenda { Codigo = new Agenda().GetCodigoOfAgendaNext(), Nombre = nombre, Habilitado = habilitado, LineaDirecta = "111", IdCargo = 1, IdUbicacion = 1 };
            Assert.True(agenda.Guardar());
            return agenda;
        }

        [Fact]
        public void AutenticarPideNombreClaveYUsuarioDisponible()
        {
            Assert.True(new Usuario { Nombre = "admin", Clave = "admin" }.Autenticar());
            Assert.False(new Usuario { Nombre = "admin", Clave = "otra" }.Autenticar());
            // Empty name and key must fail rather than match anything.
            Assert.False(new Usuario { Nombre = string.Empty, Clave = string.Empty }.Autenticar());

            // IdRol 2 must exist. A user saved with Disponible false cannot log in even with the
            // right key.
            var usuario = new Usuario { Nombre = Unico("baja"), Clave = "x", Disponible = false, IdRol = 2 };
            Assert.True(usuario.Guardar());
            Assert.False(new Usuario { Nombre = usuario.Nombre, Clave = "x" }.Autenticar());
        }

        [Fact]
        public void MenuDelRolConRaicesEHijos()
        {
            // GenerarMenu fills and returns the TreeView it is given. For role 1 the roots come in
            // this order. A root with children has no URL of its own, and a role without accesses
            // (99) gives no nodes.
            var menu = Utilitario.GenerarMenu(new TreeView(), 1);

            Assert.Equal(new[] { "Agenda", "Mantenimiento", "Seguridad" }, menu.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(new[] { "Areas", "Cargos", "Ubicaciones" }, menu.Nodes[1].ChildNodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("~/frmGestionArea.aspx", menu.Nodes[1].ChildNodes[0].NavigateUrl);
            Assert.Equal("", menu.Nodes[1].NavigateUrl);
            Assert.Empty(Utilitario.GenerarMenu(new TreeView(), 99).Nodes);
        }

        [Fact]
        public void PermisoSegunLosAccesosDelRol()
        {
            Assert.True(new Rol().IsRolTienePermiso(1, "~/frmGestionArea.aspx"));
            Assert.True(new Rol().IsRolTienePermiso(2, "~/default.aspx"));
            Assert.False(new Rol().IsRolTienePermiso(2, "~/frmGestionUsuario.aspx"));
            Assert.False(new Rol().IsRolTienePermiso(99, "~/default.aspx"));
        }

        [Fact]
        public void SiguientesCodigos()
        {
            var area = new Area { Codigo = new Area().GetCodigoOfAreaNext(), Descripcion = Unico("Area") };
            Assert.True(area.Guardar());
            // Area codes step by 1000 and are padded to five digits: a saved "03000" makes the
            // next one "04000".
            Assert.Equal((int.Parse(area.Codigo) + 1000).ToString("D5"), new Area().GetCodigoOfAreaNext());

            var cargo = new Cargo { Codigo = new Cargo().GetCodigoOfCargoNext(), Descripcion = Unico("Cargo"), IdArea = area.IdArea };
            Assert.True(cargo.Guardar());
            // Cargo codes step by 10, so "00120" is followed by "00130".
            Assert.Equal((int.Parse(cargo.Codigo) + 10).ToString("D5"), new Cargo().GetCodigoOfCargoNext());
            // The new area has only this cargo, so Single finds it.
            Assert.Equal(cargo.IdCargo, new Cargo().GetListCargoOfIdArea(area.IdArea).Single().IdCargo);

            var agenda = NuevaAgenda(Unico("Codigo"));
            // Agenda codes step by 1 with no padding, so "57" is followed by "58".
            Assert.Equal((int.Parse(agenda.Codigo) + 1).ToString(), new Agenda().GetCodigoOfAgendaNext());
            Assert.Equal(agenda.IdAgenda, Agenda.GetAgendaTop().IdAgenda);
        }

        [Fact]
        public void AgendaGuardarModificarEliminarYBuscar()
        {
            var nombre = Unico("Contacto");
            var agenda = NuevaAgenda(nombre);
            Assert.Equal(nombre, Agenda.GetAgenda(agenda.IdAgenda).Nombre);
            // Substring(2) drops the first two letters, e.g. "ntacto 3f9a1c", so GetAgendas must
            // match part of a name, not only its start.
            Assert.Contains(new Agenda().GetAgendas(nombre.Substring(2)), a => a.IdAgenda == agenda.IdAgenda);
            // The agenda uses cargo 1 and ubicacion 1, so each filter with id 1 must find it, the
            // area filter through cargo 1's area.
            Assert.Contains(new Agenda().GetAgendasPorArea(1), a => a.IdAgenda == agenda.IdAgenda);
            Assert.Contains(new Agenda().GetAgendasPorCargo(1), a => a.IdAgenda == agenda.IdAgenda);
            Assert.Contains(new Agenda().GetAgendasPorUbicacion(1), a => a.IdAgenda == agenda.IdAgenda);

            // Sin cambios no se escribe nada y Modificar devuelve false.
            Assert.False(agenda.Modificar());
            // Disabling is a real change, so Modificar writes and returns true. The agenda then
            // drops out of GetAgendas with or without a name, while GetAgendasAll still finds it.
            agenda.Habilitado = false;
            Assert.True(agenda.Modificar());
            Assert.Empty(new Agenda().GetAgendas(nombre));
            Assert.DoesNotContain(new Agenda().GetAgendas(), a => a.IdAgenda == agenda.IdAgenda);
            Assert.Single(new Agenda().GetAgendasAll(nombre));

            // A second delete of the same id returns false. GetAgenda then gives null, and
            // Modificar on the missing id returns false instead of throwing.
            Assert.True(new Agenda().Eliminar(agenda.IdAgenda));
            Assert.False(new Agenda().Eliminar(agenda.IdAgenda));
            Assert.Null(Agenda.GetAgenda(agenda.IdAgenda));
            Assert.False(new Agenda { IdAgenda = agenda.IdAgenda }.Modificar());
        }

        [Fact]
        public void AgendasRolAgendaSinLineaDirectaYOrdenadas()
        {
            // One enabled and one disabled agenda ensure the list has both kinds to filter.
            NuevaAgenda(Unico("Zoe"));
            NuevaAgenda(Unico("Baja"), false);

            var lista = new Agenda().GetAgendasRolAgenda();
            // The new agenda has line "111", so GetAgendasRolAgenda must blank every direct line.
            // It must also list only enabled entries, ordered by ordinal name comparison.
            Assert.All(lista, a => Assert.Null(a.LineaDirecta));
            Assert.All(lista, a => Assert.True(a.Habilitado));
            Assert.Equal(lista.Select(a => a.Nombre).OrderBy(n => n, StringComparer.Ordinal), lista.Select(a => a.Nombre));
            // Each entry comes with its Cargo, Area and Ubicacion loaded; the first name in order
            // is expected to belong to area Gerencia.
            Assert.Equal("Gerencia", lista.First().Cargo.Area.Descripcion);
            Assert.NotNull(lista.First().Ubicacion);
        }

        [Fact]
        public void CtrlAccesoAsociaYDesasocia()
        {
            var rol = new Rol { Descripcion = Unico("Rol") };
            Assert.True(rol.Guardar());
            var accesos = new Acceso().getAcceso();
            // A new role has no accesses, so every access counts as not linked.
            Assert.Empty(new Acceso().getAccesoPorRol(rol.IdRol));
            Assert.Equal(accesos.Count, new Acceso().getAccesoNoAsociadoPorRol(rol.IdRol).Count);

            var area = accesos.Single(a => a.URL == "~/frmGestionArea.aspx");
            var cargo = accesos.Single(a => a.URL == "~/frmGestionCargo.aspx");
            // ListaAccesoAsociados holds the accesses to link and ListaAccesoDisponibles those to
            // unlink; Actualizar writes both lists for Rol.
            var ctrl = new ctrlAcceso { Rol = rol, ListaAccesoAsociados = new List<Acceso> { area, cargo }, ListaAccesoDisponibles = new List<Acceso>() };
            Assert.True(ctrl.Actualizar());
            // The area access is expected before the cargo one.
            Assert.Equal(new[] { area.IdAcceso, cargo.IdAcceso }, new Acceso().getAccesoPorRol(rol.IdRol).Select(a => a.IdAcceso));
            Assert.True(new Rol().IsRolTienePermiso(rol.IdRol, "~/frmGestionArea.aspx"));

            // Un acceso en las dos listas termina desasociado.
            ctrl = new ctrlAcceso { Rol = rol, ListaAccesoAsociados = new List<Acceso> { area }, ListaAccesoDisponibles = new List<Acceso> { area } };
            Assert.True(ctrl.Actualizar());
            Assert.Equal(new[] { cargo.IdAcceso }, new Acceso().getAccesoPorRol(rol.IdRol).Select(a => a.IdAcceso));
            // The cargo access stays linked, so it must not appear among the unlinked ones.
            Assert.DoesNotContain(new Acceso().getAccesoNoAsociadoPorRol(rol.IdRol), a => a.IdAcceso == cargo.IdAcceso);

            ctrl = new ctrlAcceso { Rol = rol, ListaAccesoAsociados = new List<Acceso>(), ListaAccesoDisponibles = new List<Acceso>() };
            // With nothing to add or remove, Actualizar returns false.
            Assert.False(ctrl.Actualizar());
        }

        [Fact]
        public void RolUbicacionYUsuarioGuardarYModificar()
        {
            var rol = new Rol { Descripcion = Unico("Rol") };
            Assert.True(rol.Guardar());
            rol.Descripcion += " B";
            // Modificar works on a fresh object carrying only the id and the new text.
            Assert.True(new Rol { IdRol = rol.IdRol, Descripcion = rol.Descripcion }.Modificar());
            Assert.Equal(rol.Descripcion, Rol.getRol(rol.IdRol).Descripcion);
            Assert.Contains(new Rol().GetAll(), r => r.IdRol == rol.IdRol);
            // A missing role gives an empty Rol with IdRol 0, not null, unlike Cargo.GetCargo and
            // Ubicacion.GetUbicacion below.
            Assert.Equal(0, Rol.getRol(999).IdRol);

            var ubicacion = new Ubicacion { Descripcion = Unico("Piso") };
            Assert.True(ubicacion.Guardar());
            Assert.True(new Ubicacion { IdUbicacion = ubicacion.IdUbicacion, Descripcion = ubicacion.Descripcion + " B" }.Modificar());
            Assert.Equal(ubicacion.Descripcion + " B", Ubicacion.GetUbicacion(ubicacion.IdUbicacion).Descripcion);
            // Modificar on an id that does not exist returns false.
            Assert.False(new Ubicacion { IdUbicacion = 999, Descripcion = "x" }.Modificar());

            var usuario = new Usuario { Nombre = Unico("user"), Clave = "a", Disponible = true, IdRol = rol.IdRol };
            Assert.True(usuario.Guardar());
            // The key is stored in a form other than the typed text.
            Assert.NotEqual("a", Usuario.getUsuario(usuario.Nombre).Clave);
            Assert.Equal(rol.IdRol, new Usuario().getIdRol(usuario.Nombre));
            // A new key passed to Modificar is stored transformed as well, so "b" then logs in.
            Assert.True(new Usuario { IdUsuario = usuario.IdUsuario, Nombre = usuario.Nombre, Clave = "b", Disponible = true, IdRol = 1 }.Modificar());
            Assert.True(new Usuario { Nombre = usuario.Nombre, Clave = "b" }.Autenticar());
            // La grilla devuelve la clave guardada tal cual: la clave sigue siendo la misma.
            Assert.True(new Usuario { IdUsuario = usuario.IdUsuario, Nombre = usuario.Nombre + " B", Clave = Usuario.getUsuario(usuario.Nombre).Clave, Disponible = true, IdRol = 1 }.Modificar());
            // The rename kept the key, so "b" still works under the new name.
            Assert.True(new Usuario { Nombre = usuario.Nombre + " B", Clave = "b" }.Autenticar());
            usuario.Nombre += " B";
            // The user was moved to role 1, whose description is ADMINISTRADOR; the local name
            // follows the rename first.
            Assert.Equal("ADMINISTRADOR", Usuario.getUsuario(usuario.Nombre).Rol.Descripcion);
            Assert.True(new Usuario().Eliminar(usuario.IdUsuario));
            // After deletion getIdRol gives 0, and getUsuario gives an empty Usuario with
            // IdUsuario 0 rather than null.
            Assert.Equal(0, new Usuario().getIdRol(usuario.Nombre));
            Assert.Equal(0, Usuario.getUsuario(usuario.Nombre).IdUsuario);
        }

        [Fact]
        public void ConsultasPorId()
        {
            Assert.Equal("Gerente General", Cargo.GetCargo(1).Descripcion);
            Assert.Equal("Gerencia", Cargo.GetCargo(1).Area.Descripcion);
            Assert.Null(Cargo.GetCargo(999));
            Assert.Equal("Oficina Central", Ubicacion.GetUbicacion(1).Descripcion);
            Assert.Null(Ubicacion.GetUbicacion(999));
            // The seed data holds exactly eleven accesses, and the Rol collection of access "0101"
            // is loaded and includes role AGENDA.
            Assert.Equal(11, new Acceso().getAcceso().Count);
            Assert.Contains(new Acceso().getAcceso().Single(a => a.Codigo == "0101").Rol, r => r.Descripcion == "AGENDA");
        }
    }
}
