namespace Solvivex.Phonebook.Company.Presentacion
{
    public partial class frmGestionRol
    {
        protected global::System.Web.UI.WebControls.Panel pnlGestionRol;

        protected global::System.Web.UI.WebControls.TextBox txbNombre;

        protected global::System.Web.UI.WebControls.Button btnGuardar;

        protected global::System.Web.UI.WebControls.GridView gv;
    }
}
