/*
 * Static helpers the pages share for the current user: reading the login and authentication state
 * from HttpContext, checking page permissions through the user's role, signing out, and turning a
 * role's flat Acceso list into a TreeView hierarchy.
 */
using Solvivex.Phonebook.Company.Negocios;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;

namespace Solvivex.Phonebook.Company.Presentacion
{
    public class Utilitario
    {
        /// <summary>
        /// Entries whose Codigo equals their own AccesoRoot are top-level items; each is added and
        /// then AddMenuItem hangs its descendants below it. Example: A (root A), B (root A), C
        /// (root B) yields A &gt; B &gt; C.
        /// </summary>
        public static TreeView GenerarMenu(TreeView MenuPrincipal, short idRol)
        {
            MenuPrincipal.Nodes.Clear();

            Acceso objAcceso = new Acceso();
            var listaPadre = objAcceso.getAccesoPorRol(idRol);

            foreach (var acceso in listaPadre)
            {
                if (acceso.Codigo.Equals(acceso.AccesoRoot))
                {
                    TreeNode mnuMenuItem = new TreeNode();
                    mnuMenuItem.Value = acceso.Codigo;
                    mnuMenuItem.Text = acceso.Nombre;
                    mnuMenuItem.ToolTip = acceso.Descripcion;
                    mnuMenuItem.NavigateUrl = !String.IsNullOrEmpty(acceso.URL) ? acceso.URL : string.Empty;
                    mnuMenuItem.Selected = acceso.Clic;
                    mnuMenuItem.Checked = acceso.Clic;

                    MenuPrincipal.Nodes.Add(mnuMenuItem);

                    AddMenuItem(ref mnuMenuItem, listaPadre);
                    
                }
            }
            return MenuPrincipal;
        }

        private static void AddMenuItem(ref TreeNode mnuMenuItem, IList<Acceso> lista)
        {
            foreach (var acceso in lista)
            {
                // A child is any other entry whose AccesoRoot names this node's Codigo; the
                // self-root test keeps top-level entries from re-attaching under themselves. Each
                // node rescans the whole list, so the data must form a tree, since a cycle below a
                // top-level entry would recurse without end.
                if (acceso.AccesoRoot.Equals(mnuMenuItem.Value) && (!acceso.Codigo.Equals(acceso.AccesoRoot)))
                {
                    TreeNode mnuSubMenuItem = new TreeNode();
                    mnuSubMenuItem.Value = acceso.Codigo;
                    mnuSubMenuItem.Text = acceso.Nombre;
                    mnuSubMenuItem.ToolTip = acceso.Descripcion;
                    mnuSubMenuItem.NavigateUrl = !String.IsNullOrEmpty(acceso.URL) ? acceso.URL : string.Empty;

                    mnuSubMenuItem.Selected = acceso.Clic;
                    mnuSubMenuItem.Checked = acceso.Clic;
                    mnuMenuItem.ChildNodes.Add(mnuSubMenuItem);

                    AddMenuItem(ref mnuSubMenuItem, lista);
                }
            }
        }

        /// <summary>
        /// Looks up the signed-in user by identity name and asks Rol.IsRolTienePermiso whether that
        /// user's IdRol may open the given app-relative path.
        /// </summary>
        public static bool IsTienePermiso(string urlRelative)
        {
            Usuario objUsuario = Usuario.getUsuario(HttpContext.Current.User.Identity.Name);
            Rol objRol = new Rol();
            return objRol.IsRolTienePermiso(objUsuario.IdRol, urlRelative);
        }

        public static string GetLogin()
        {
            return HttpContext.Current.User.Identity.Name;
        }

        public static bool IsAutenticated()
        {
            return HttpContext.Current.User.Identity.IsAuthenticated;
        }

        public static void CerrarSesion()
        {
            // Abandon only takes effect at the end of the request, so Clear also empties the
            // session values now, and SignOut removes the forms-authentication ticket before the
            // redirect.
            HttpContext.Current.Session.Abandon();
            HttpContext.Current.Session.Clear();
            FormsAuthentication.SignOut();
            // Nos redirigimos a login.aspx
            HttpContext.Current.Response.Redirect("~/login.aspx");
        }
    }
}
