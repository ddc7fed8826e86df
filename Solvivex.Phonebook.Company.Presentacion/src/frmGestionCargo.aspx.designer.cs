namespace Solvivex.Phonebook.Company.Presentacion
{
    public partial class frmGestionCargo
    {
        protected global::System.Web.UI.WebControls.Panel pnlGestionCargo;
        protected global::System.Web.UI.WebControls.Label lblCodigo;
        protected global::System.Web.UI.WebControls.TextBox txbNombre;
        protected global::System.Web.UI.WebControls.DropDownList ddlArea;
        protected global::System.Web.UI.WebControls.Button btnGuardar;
        protected global::System.Web.UI.WebControls.GridView gvCargo;
    }
}
