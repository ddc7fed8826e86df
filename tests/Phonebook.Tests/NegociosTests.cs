using System.Linq;
using Solvivex.Phonebook.Company.Negocios;
using Xunit;

namespace Phonebook.Tests
{
    public class NegociosTests
    {
        [Fact]
        public void Autenticar()
        {
            Assert.True(new Usuario { Nombre = "admin", Clave = "admin" }.Autenticar());
            Assert.False(new Usuario { Nombre = "admin", Clave = "x" }.Autenticar());
        }

        [Fact]
        public void Varios()
        {
            Assert.Equal(2, new Acceso().getAccesoPorRol(2).Count);
            Assert.True(new Rol().IsRolTienePermiso(1, "~/frmGestionArea.aspx"));
            Assert.Equal("02000", new Area().GetCodigoOfAreaNext());
            Assert.Single(new Agenda().GetAgendasPorArea(1));
            Assert.Single(new Agenda().GetAgendas("Gerente"));
            Assert.Single(new Agenda().GetAgendasRolAgenda());
            var a = new Agenda { Codigo = "99", Nombre = "X", Habilitado = true, IdCargo = 1, IdUbicacion = 1 };
            Assert.True(a.Guardar());
            Assert.True(a.IdAgenda > 0);
            a.Nombre = "Y";
            Assert.True(a.Modificar());
            Assert.True(new Agenda().Eliminar(a.IdAgenda));
            var c = new ctrlAcceso { Rol = Rol.getRol(2), ListaAccesoAsociados = new Acceso().getAccesoNoAsociadoPorRol(2).Take(1).ToList(), ListaAccesoDisponibles = new System.Collections.Generic.List<Acceso>() };
            Assert.True(c.Actualizar());
            Assert.Equal(3, new Acceso().getAccesoPorRol(2).Count);
        }
    }
}
