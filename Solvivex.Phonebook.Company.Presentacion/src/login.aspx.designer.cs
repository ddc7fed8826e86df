namespace Solvivex.Phonebook.Company.Presentacion
{
    public partial class login
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.TextBox txbUser;

        protected global::System.Web.UI.WebControls.TextBox txbPassword;

        protected global::System.Web.UI.WebControls.Button btnLogin;
    }
}
