namespace Solvivex.Phonebook.Company.Presentacion
{
    public partial class frmGestionAgenda
    {
        protected global::System.Web.UI.WebControls.Panel pnlGestionAgenda;
        protected global::System.Web.UI.WebControls.Panel pnlAgendaHeader;
        protected global::System.Web.UI.WebControls.TextBox txbBuscar;
        protected global::System.Web.UI.WebControls.Button btnBuscar;
        protected global::System.Web.UI.WebControls.Button btnNuevo;
        protected global::System.Web.UI.WebControls.Panel pnlAgenda;
        protected global::System.Web.UI.WebControls.Label lblCodigo;
        protected global::System.Web.UI.WebControls.TextBox txbNombre;
        protected global::System.Web.UI.WebControls.DropDownList ddlArea;
        protected global::System.Web.UI.WebControls.DropDownList ddlCargo;
        protected global::System.Web.UI.WebControls.DropDownList ddlUbicacion;
        protected global::System.Web.UI.WebControls.TextBox txbEmail;
        protected global::System.Web.UI.WebControls.TextBox txbLineaDirecta;
        protected global::System.Web.UI.WebControls.TextBox txbInterno;
        protected global::System.Web.UI.WebControls.TextBox txbCorporativo;
        protected global::System.Web.UI.WebControls.TextBox txbAccesoDirecto;
        protected global::System.Web.UI.WebControls.FileUpload fuFoto;
        protected global::System.Web.UI.WebControls.Button btnGuardar;
        protected global::System.Web.UI.WebControls.Button btnCancelar;
        protected global::System.Web.UI.WebControls.Panel pnlGvAgenda;
        protected global::System.Web.UI.WebControls.GridView gvAgenda;
    }
}
