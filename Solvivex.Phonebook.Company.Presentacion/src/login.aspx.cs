/*
 * Login page that checks the typed name and Clave through Usuario.Autenticar and, on success, lets
 * forms authentication issue the ticket and send the user on; failures and exceptions surface as
 * browser alerts.
 */
using Solvivex.Phonebook.Company.Negocios;
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Solvivex.Phonebook.Company.Presentacion
{
    public partial class login : System.Web.UI.Page
    {

        private void Limpiar()
        {
            txbUser.Text = String.Empty;
            txbPassword.Text = String.Empty;
            txbUser.Focus();
        }

        private void mensage(String msg)
        {
            System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "alert", "alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');", true);
        }

        private void Autenticar()
        {
            Usuario objUsuario = new Usuario();
            // Whitespace-only input is sent as an empty string.
            objUsuario.Nombre = !String.IsNullOrWhiteSpace(txbUser.Text) ? txbUser.Text : string.Empty;
            objUsuario.Clave = !String.IsNullOrWhiteSpace(txbPassword.Text) ? txbPassword.Text : string.Empty;

            // False keeps the authentication cookie non-persistent, so it ends with the browser
            // session.
            var isRemember = false;
            if(objUsuario.Autenticar() == true)
            {
                // Issues the forms-authentication cookie for the name and redirects to the
                // ReturnUrl in the query string or else the configured default page.
                FormsAuthentication.RedirectFromLoginPage(objUsuario.Nombre, isRemember);
            }
            else
            {
                mensage("Usuario incorrecto por favor vuelvalo a intentar :(");
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!IsPostBack)
                {
                    // Only the first request clears the boxes and focuses the user name.
                    Limpiar();
                }
            }catch(Exception ex)
            {
                mensage(ex.Message);
            }
        }

        protected void btnLogin_Click(object sender, EventArgs e)
        {
            try
            {
                Autenticar();
            }catch(Exception ex)
            {
                mensage(ex.Message);
            }
        }
    }
}
