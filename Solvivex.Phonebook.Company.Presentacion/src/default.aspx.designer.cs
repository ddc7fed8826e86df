namespace Solvivex.Phonebook.Company.Presentacion
{
    public partial class _default
    {
        protected global::System.Web.UI.WebControls.Panel pnlRadioButton;
        protected global::System.Web.UI.WebControls.RadioButton rbtnNombre;
        protected global::System.Web.UI.WebControls.RadioButton rbtnArea;
        protected global::System.Web.UI.WebControls.RadioButton rbtnCargo;
        protected global::System.Web.UI.WebControls.RadioButton rbtnUbicacion;
        protected global::System.Web.UI.WebControls.LinkButton lbtnMostrarTodos;
        protected global::System.Web.UI.WebControls.LinkButton lbtnLimpiar;
        protected global::System.Web.UI.WebControls.Panel pnlNombre;
        protected global::System.Web.UI.WebControls.TextBox txbCriterio;
        protected global::System.Web.UI.WebControls.Button btnBuscar;
        protected global::System.Web.UI.WebControls.Panel pnlCargo;
        protected global::System.Web.UI.WebControls.DropDownList ddlCargo;
        protected global::System.Web.UI.WebControls.Button bntBuscarCargo;
        protected global::System.Web.UI.WebControls.Panel pnlArea;
        protected global::System.Web.UI.WebControls.DropDownList ddlArea;
        protected global::System.Web.UI.WebControls.Button btnBuscarArea;
        protected global::System.Web.UI.WebControls.Panel pnlUbicacion;
        protected global::System.Web.UI.WebControls.DropDownList ddlUbicacion;
        protected global::System.Web.UI.WebControls.Button btnBuscarUbicacion;
        protected global::System.Web.UI.WebControls.DataList dlAgenda;
    }
}
