namespace Solvivex.Phonebook.Company.Presentacion
{
    public partial class frmGestionArea
    {
        protected global::System.Web.UI.WebControls.Panel pnlGestionArea;
        protected global::System.Web.UI.WebControls.Label lblCodigo;
        protected global::System.Web.UI.WebControls.TextBox txbNombre;
        protected global::System.Web.UI.WebControls.Button btnGuardar;
        protected global::System.Web.UI.WebControls.GridView gvArea;
    }
}
