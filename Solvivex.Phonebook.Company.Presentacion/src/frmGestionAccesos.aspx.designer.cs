namespace Solvivex.Phonebook.Company.Presentacion
{
    public partial class frmGestionAccesos
    {
        protected global::System.Web.UI.WebControls.Panel pnlGestionAcceso;
        protected global::System.Web.UI.WebControls.DropDownList ddlRol;
        protected global::System.Web.UI.WebControls.ListBox lbAccesosDisponibles;
        protected global::System.Web.UI.WebControls.Button btnDerecha;
        protected global::System.Web.UI.WebControls.Button btnIzquierda;
        protected global::System.Web.UI.WebControls.ListBox lbAccesosAsociados;
        protected global::System.Web.UI.WebControls.Button btnRegistrar;
    }
}
