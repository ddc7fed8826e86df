/*
 * Master page code that, on the first load of a request, either shows the login name and builds
 * the left TreeView menu from that login's role or, when the user is not authenticated, signs out
 * and redirects to the login page. The logout link signs out the same way, and any exception is
 * shown to the user as a browser alert.
 */
using Solvivex.Phonebook.Company.Negocios;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Solvivex.Phonebook.Company.Presentacion
{
    public partial class Site : System.Web.UI.MasterPage
    {

        /// <summary>
        /// JavaScriptStringEncode escapes quotes and line breaks so the message cannot break out of
        /// the alert string literal.
        /// </summary>
        private void mensage(String msg)
        {
            System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "alert", "alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');", true);
        }

        private void GenerarMenu()
        {
            Usuario objUsuario = new Usuario();
            string login = Utilitario.GetLogin();
            short idRol = objUsuario.getIdRol(login);
            this.tvMenuLeft.Nodes.Clear();
            Utilitario.GenerarMenu(tvMenuLeft,idRol);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!IsPostBack)
                {
                    if (Utilitario.IsAutenticated())
                    {
                        this.lblUsuario.Text = Utilitario.GetLogin();
                        GenerarMenu();
                    }
                    else
                    {
                        Utilitario.CerrarSesion();
                    }
                }
            }
            catch(Exception ex)
            {
                mensage(ex.Message);
            }
        }

        protected void lbtnCerrarSesion_Click(object sender, EventArgs e)
        {
            try
            {
                Utilitario.CerrarSesion();
            }
            catch(Exception ex)
            {
                mensage(ex.Message);
            }
        }
    }
}
