namespace Solvivex.Phonebook.Company.Presentacion
{
    public partial class frmGestionUbicacion
    {
        protected global::System.Web.UI.WebControls.Panel pnlGestionUbicacion;

        protected global::System.Web.UI.WebControls.TextBox txbNombre;

        protected global::System.Web.UI.WebControls.Button btnGuardar;

        protected global::System.Web.UI.WebControls.GridView gvUbicacion;
    }
}
