/*
 * Tests drive the running site over HTTP with Navegador sessions that log in, load pages, post
 * forms, raise grid and control postback events and follow links, then check the resulting URL,
 * HTML, visible text and alert. Some tests also call the business classes directly, either to seed
 * roles, users and contacts or to confirm what a form really saved. Roles and accesses are changed
 * in shared data that other tests read back. For that reason the assembly attribute stops tests
 * from running in parallel.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Solvivex.Phonebook.Company.Negocios;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Phonebook.Tests
{
    /// <summary>
    /// Pruebas por HTTP contra el sitio iniciado con scripts/start.sh (PHONEBOOK_URL).
    /// </summary>
    public class SitioTests
    {
        /// <summary>
        /// Pairs alternating name and value arguments, so Campos("txbNombre", "x", "ddlArea", "1")
        /// yields two fields. A repeated name keeps its last value. An odd count throws when it
        /// reads past the end.
        /// </summary>
        private static Dictionary<string, string> Campos(params string[] pares)
        {
            var campos = new Dictionary<string, string>();
            for (int i = 0; i < pares.Length; i += 2)
                campos[pares[i]] = pares[i + 1];
            return campos;
        }

        /// <summary>El campo de texto de la fila en edicion de la grilla que muestra valor.</summary>
        private static string CampoConValor(Navegador b, string grilla, string valor)
        {
            // The lookahead requires a value attribute equal to the escaped text anywhere in the
            // input tag. The group then captures a name containing "$grilla$". No match returns an
            // empty string.
            return Regex.Match(b.Html, "<input(?=[^>]*value=\"" + Regex.Escape(valor) + "\")[^>]*name=\"([^\"]*\\$" + grilla + "\\$[^\"]*)\"").Groups[1].Value;
        }

        /// <summary>El indice de la fila de la grilla que muestra texto.</summary>
        private static string Fila(Navegador b, string texto)
        {
            // Singleline lets the dot cross newlines, while the tempered pattern keeps the match
            // inside one row. It captures the first Edit$N that follows the text in that row.
            return Regex.Match(b.Html, "<tr[^>]*>(?:(?!</tr>).)*?" + Regex.Escape(texto) + "(?:(?!</tr>).)*?Edit\\$(\\d+)", RegexOptions.Singleline).Groups[1].Value;
        }

        [Fact]
        public void IngresoCorrectoMuestraUsuarioYMenuDelRol()
        {
            var b = Navegador.Ingresar("admin", "admin");

            Assert.EndsWith("/default.aspx", b.Url);
            Assert.Contains("id=\"ctl00_lblUsuario\">admin<", b.Html);
            foreach (var entrada in new[] { "Directorio", "Contactos", "Areas", "Cargos", "Ubicaciones", "Roles", "Usuarios", "Accesos" })
                Assert.Contains(entrada, b.Texto);
        }

        [Fact]
        public void IngresoIncorrectoOVacioMuestraAlerta()
        {
            // A wrong password and an empty one must both stay on the login page with the same
            // alert.
            foreach (var clave in new[] { "mala", "" })
            {
                var b = Navegador.Ingresar("admin", clave);
                Assert.Contains("/login.aspx", b.Url);
                Assert.Equal("Usuario incorrecto por favor vuelvalo a intentar :(", b.Alerta);
            }
        }

        [Fact]
        public void CerrarSesionYPaginaSinSesionVanAlLogin()
        {
            var b = Navegador.Ingresar("admin", "admin").Enlace("Cerrar sesión");
            Assert.EndsWith("/login.aspx", b.Url);

            // Without a session, the protected page redirects to the login page and carries a
            // ReturnUrl.
            b.Get("/frmGestionArea.aspx");
            Assert.Contains("/login.aspx?ReturnUrl=", b.Url);
        }

        [Fact]
        public void RolSinAccesoNoVeLaPagina()
        {
            var b = Navegador.Ingresar("agenda", "agenda");
            // The agenda role is expected to lack the Areas access, which
            // AccesosDelRolCambianSuMenu restores after granting it.
            Assert.DoesNotContain("Areas", b.Texto);

            b.Get("/frmGestionArea.aspx");
            // Opening the page directly must not render its form.
            Assert.DoesNotContain("txbNombre", b.Html);

            // Con el acceso quitado mientras la pagina esta abierta, guardar ya no pasa.
            var rol = new Rol { Descripcion = NegociosTests.Unico("Rol") };
            Assert.True(rol.Guardar());
            var cargos = new List<Acceso> { new Acceso().getAcceso().Single(a => a.URL == "~/frmGestionCargo.aspx") };
            // The new role gets only the Cargo page access.
            Assert.True(new ctrlAcceso { Rol = rol, ListaAccesoAsociados = cargos, ListaAccesoDisponibles = new List<Acceso>() }.Actualizar());
            var usuario = new Usuario { Nombre = NegociosTests.Unico("user"), Clave = "x", Disponible = true, IdRol = rol.IdRol };
            Assert.True(usuario.Guardar());
            var c = Navegador.Ingresar(usuario.Nombre, "x").Get("/frmGestionCargo.aspx");
            // The access is removed after the page was loaded (87) but before the form is posted
            // (90), so the post comes from an already open page.
            Assert.True(new ctrlAcceso { Rol = rol, ListaAccesoAsociados = new List<Acceso>(), ListaAccesoDisponibles = cargos }.Actualizar());
            var nombre = NegociosTests.Unico("Cargo");
            c.Enviar(Campos("txbNombre", nombre, "ddlArea", "1"), "btnGuardar");
            Assert.DoesNotContain(nombre, new Cargo().GetAll().Select(x => x.Descripcion));
        }

        [Fact]
        public void ContactoNuevoConFotoSeBuscaEditaYElimina()
        {
            var nombre = NegociosTests.Unico("Ana Torres");
            var b = Navegador.Ingresar("admin", "admin").Get("/frmGestionAgenda.aspx").Enviar(Campos(), "btnNuevo");
            var codigo = Regex.Match(b.Html, "lblCodigo\">(\\d+)<").Groups[1].Value;
            // A new contact shows the next code the business layer would assign.
            Assert.Equal(new Agenda().GetCodigoOfAgendaNext(), codigo);

            // The area selection is posted as its own event before saving.
            b.Evento("ddlArea", "", Campos("ddlArea", "1"));
            // The uploaded 300x200 PNG is checked below as a stored JPEG named after the contact
            // code.
            b.Enviar(Campos("txbNombre", nombre, "ddlCargo", "1", "ddlUbicacion", "1", "txbLineaDirecta", "4445566"), "btnGuardar", "fuFoto", ImagenUtilTests.Png(300, 200));
            Assert.Equal("Se guardo con éxito :)", b.Alerta);
            // The stored photo is 160x160 even though the source was not square.
            using (var foto = Image.FromStream(new MemoryStream(b.Bytes("/img/" + codigo + ".jpg"))))
                Assert.Equal(new Size(160, 160), foto.Size);

            var d = Navegador.Ingresar("admin", "admin").Enviar(Campos("txbCriterio", nombre), "btnBuscar");
            Assert.Contains(nombre, d.Texto);
            Assert.Contains("img/" + codigo + ".jpg", d.Html);
            Assert.Contains("4445566", d.Texto);
            // Each radio event switches the search mode before its matching search button is
            // posted.
            d.Evento("rbtnArea", "", Campos("rbtnBusqueda", "rbtnArea")).Enviar(Campos("ddlArea", "1"), "btnBuscarArea");
            Assert.Contains(nombre, d.Texto);
            d.Evento("rbtnCargo", "", Campos("rbtnBusqueda", "rbtnCargo")).Enviar(Campos("ddlCargo", "1"), "bntBuscarCargo");
            Assert.Contains(nombre, d.Texto);
            d.Evento("rbtnUbicacion", "", Campos("rbtnBusqueda", "rbtnUbicacion")).Enviar(Campos("ddlUbicacion", "1"), "btnBuscarUbicacion");
            Assert.Contains(nombre, d.Texto);
            d.Enlace("Limpiar");
            Assert.DoesNotContain(nombre, d.Texto);
            Assert.Contains("txbCriterio", d.Html);
            d.Enlace("Mostrar todos");
            Assert.Contains(nombre, d.Texto);

            var agenda = Navegador.Ingresar("agenda", "agenda").Enviar(Campos("txbCriterio", nombre), "btnBuscar");
            Assert.Contains(nombre, agenda.Texto);
            // The agenda role sees the contact but neither the direct line value nor its column
            // header.
            Assert.DoesNotContain("4445566", agenda.Texto);
            Assert.DoesNotContain("Línea directa", agenda.Texto);

            // Row 0 is the target because the search filtered the grid down to the uniquely named
            // contact.
            b.Enviar(Campos("txbBuscar", nombre), "btnBuscar").Evento("gvAgenda", "Edit$0");
            // The edited field is found by its current value and posted with the new name through
            // the Actualizar link.
            b.Enlace("Actualizar", Campos(CampoConValor(b, "gvAgenda", nombre), nombre + " B"));
            Assert.Equal("Modificacion relizada con éxito :)", b.Alerta);
            Assert.Contains(nombre + " B", b.Texto);

            b.Evento("gvAgenda", "Delete$0");
            Assert.Equal("Se elimino con exito :)", b.Alerta);
            Assert.Empty(new Agenda().GetAgendasAll(nombre));
        }

        [Fact]
        public void GrillaDeContactosPagina()
        {
            var prefijo = NegociosTests.Unico("Pagina");
            // Eleven contacts guarantee at least two grid pages.
            for (int i = 0; i < 11; i++)
                Assert.True(new Agenda { Codigo = new Agenda().GetCodigoOfAgendaNext(), Nombre = prefijo + " " + i.ToString("00"), Habilitado = true, IdCargo = 1, IdUbicacion = 1 }.Guardar());
            var todos = new Agenda().GetAgendasAll();

            var b = Navegador.Ingresar("admin", "admin").Get("/frmGestionAgenda.aspx");
            Assert.DoesNotContain(todos.Last().Nombre, b.Texto);
            // The last page index is (Count - 1) / 10 + 1. With 23 contacts, 22 / 10 + 1 = 3.
            b.Evento("gvAgenda", "Page$" + ((todos.Count - 1) / 10 + 1));
            Assert.Contains(todos.Last().Nombre, b.Texto);
            Assert.DoesNotContain(todos.First().Nombre, b.Texto);

            // Con una busqueda, la otra pagina sigue filtrada: solo queda el contacto 11.
            var f = Navegador.Ingresar("admin", "admin").Get("/frmGestionAgenda.aspx").Enviar(Campos("txbBuscar", prefijo), "btnBuscar").Evento("gvAgenda", "Page$2");
            Assert.Contains(prefijo + " 10", f.Texto);
            // A single Edit$ link means that page holds exactly one row.
            Assert.Single(Regex.Matches(f.Html, "Edit\\$"));
        }

        [Fact]
        public void BusquedasSinDatosMuestranAlerta()
        {
            // A criterion of only a space is rejected like an empty one.
            var d = Navegador.Ingresar("admin", "admin").Enviar(Campos("txbCriterio", " "), "btnBuscar");
            Assert.Equal("Porfavor ingrese un criterio de busqueda valido :)", d.Alerta);

            var b = Navegador.Ingresar("admin", "admin").Get("/frmGestionAgenda.aspx").Enviar(Campos(), "btnNuevo").Enviar(Campos("txbNombre", ""), "btnGuardar");
            Assert.Equal("Revice los datos requeridos para guardar la agenda", b.Alerta);

            var a = Navegador.Ingresar("admin", "admin").Get("/frmGestionArea.aspx").Enviar(Campos("txbNombre", ""), "btnGuardar");
            Assert.Equal("Nombre del Area requerido", a.Alerta);
        }

        [Theory]
        [InlineData("/frmGestionArea.aspx", "gvArea")]
        [InlineData("/frmGestionCargo.aspx", "gvCargo", "ddlArea", "1")]
        [InlineData("/frmGestionUbicacion.aspx", "gvUbicacion")]
        [InlineData("/frmGestionRol.aspx", "gv")]
        [InlineData("/frmGestionUsuario.aspx", "gv", "txbClave", "clave", "ddlRol", "2")]
        public void MantenimientoAgregaYEditaEnLaGrilla(string pagina, string grilla, params string[] otros)
        {
            var nombre = NegociosTests.Unico("Nuevo");
            var b = Navegador.Ingresar("admin", "admin").Get(pagina);
            var codigo = Regex.Match(b.Html, "lblCodigo\">(\\d+)<").Groups[1].Value;

            var alta = Campos(otros);
            alta["txbNombre"] = nombre;
            b.Enviar(alta, "btnGuardar");
            Assert.Equal("Guardado con éxito :)", b.Alerta);
            // The grid shows the code read before saving, followed by the name.
            Assert.Contains(codigo + " " + nombre, b.Texto);

            b.Evento(grilla, "Edit$" + Fila(b, nombre));
            b.Enlace("Actualizar", Campos(CampoConValor(b, grilla, nombre), nombre + " B"));
            // An update inside the grid raises no alert, unlike saving a new row.
            Assert.Null(b.Alerta);
            Assert.Contains(nombre + " B", b.Texto);
        }

        [Fact]
        public void AccesosDelRolCambianSuMenu()
        {
            // Role 2 is selected through its postback event before the access lists are read.
            var b = Navegador.Ingresar("admin", "admin").Get("/frmGestionAccesos.aspx").Evento("ddlRol", "", Campos("ddlRol", "2"));
            // The option values for both entries are joined with a newline so both are posted as
            // the listbox selection.
            var ids = string.Join("\n", new[] { "Mantenimiento", "Areas" }.Select(t => Regex.Match(b.Html, "value=\"(\\d+)\">" + t + "<").Groups[1].Value));

            // Moving entries to the associated list only counts once btnRegistrar is posted.
            b.Enviar(Campos("lbAccesosDisponibles", ids), "btnDerecha").Enviar(Campos(), "btnRegistrar");
            Assert.Equal("Se registro correctamente :)", b.Alerta);
            var agenda = Navegador.Ingresar("agenda", "agenda");
            Assert.Contains("Areas", agenda.Texto);
            Assert.Contains("txbNombre", agenda.Get("/frmGestionArea.aspx").Html);

            // The entries are moved back and registered again, leaving role 2 without Areas as
            // RolSinAccesoNoVeLaPagina expects.
            b.Enviar(Campos("lbAccesosAsociados", ids), "btnIzquierda").Enviar(Campos(), "btnRegistrar");
            Assert.Equal("Se registro correctamente :)", b.Alerta);
            Assert.DoesNotContain("Areas", Navegador.Ingresar("agenda", "agenda").Texto);
        }
    }
}
