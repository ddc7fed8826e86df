namespace Solvivex.Phonebook.Company.Presentacion
{
    public partial class frmGestionUsuario
    {
        protected global::System.Web.UI.WebControls.Panel pnlGestionUsuario;

        protected global::System.Web.UI.WebControls.TextBox txbNombre;

        protected global::System.Web.UI.WebControls.TextBox txbClave;

        protected global::System.Web.UI.WebControls.DropDownList ddlRol;

        protected global::System.Web.UI.WebControls.Button btnGuardar;

        protected global::System.Web.UI.WebControls.GridView gv;
    }
}
