namespace Solvivex.Phonebook.Company.Presentacion
{
    public partial class Site
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder head;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.WebControls.TreeView tvMenuLeft;

        protected global::System.Web.UI.WebControls.Label lblUsuario;

        protected global::System.Web.UI.WebControls.LinkButton lbtnCerrarSesion;

        protected global::System.Web.UI.WebControls.Image imgUsuario;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
    }
}
