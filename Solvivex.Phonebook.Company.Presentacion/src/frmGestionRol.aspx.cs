/*
 * Page for creating roles and editing their descriptions in a GridView. Page_Load recomputes
 * tienePermiso on every request; without it the panel is hidden and every handler returns at once,
 * and with it the first visit clears the form and binds the grid. Saves and row edits build a Rol
 * and call Guardar or Modificar; success clears the form or leaves edit mode and rebinds, while a
 * false result or any exception becomes an alert.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Solvivex.Phonebook.Company.Negocios;

namespace Solvivex.Phonebook.Company.Presentacion
{
    public partial class frmGestionRol : System.Web.UI.Page
    {
        /// <summary>
        /// Not kept in view state: it is valid only because Page_Load, which sets it, runs before
        /// postback event handlers in the page lifecycle.
        /// </summary>
        private bool tienePermiso;

        private void Mensage(String msg)
        {
            System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "alert", "alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');", true);
        }

        public bool ValidarDatos()
        {
            if (String.IsNullOrWhiteSpace(txbNombre.Text))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The grid is bound by hand rather than through a data source control, so every change to
        /// EditIndex must be followed by this rebind to take effect.
        /// </summary>
        protected void LoadGv()
        {
            Rol rol = new Rol();
            gv.DataSource = rol.GetAll();
            gv.DataBind();
        }

        public bool Guardar()
        {
            Rol objRol = new Rol();
            objRol.Descripcion = txbNombre.Text;

            if (!objRol.Guardar())
            {
                return false;
            }

            return true;
        }

        public bool Modificar(short id, string descripcion)
        {
            Rol objRol = new Rol();
            objRol.IdRol = id;
            objRol.Descripcion = descripcion;
            if (!objRol.Modificar())
            {
                return false;
            }

            return true;
        }

        public void Limpiar()
        {
            txbNombre.Text = String.Empty;
            txbNombre.Focus();
            LoadGv();
        }

        /// <summary>
        /// Hiding the panel with Visible false also stops its controls from rendering, so the user
        /// sees no form at all.
        /// </summary>
        public void Bloquear()
        {
            this.pnlGestionRol.Enabled = false;
            this.pnlGestionRol.Visible = false;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                tienePermiso = Utilitario.IsTienePermiso(this.AppRelativeVirtualPath);
                if(!tienePermiso)
                {
                    Bloquear();
                }
                else if(!IsPostBack)
                {
                    // Only on the first request; on postbacks the text box and grid keep their
                    // state from view state.
                    Limpiar();
                }
            }catch(Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        protected void btnGuardar_Click(object sender, EventArgs e)
        {
            if (!tienePermiso)
            {
                return;
            }
            try
            {
                if(ValidarDatos()== true)
                {
                    if(Guardar() == true)
                    {
                        Limpiar();
                        Mensage("Guardado con éxito :)");
                    }
                    else
                    {
                        Mensage("No se pudo guardar, vuelvalo a intentar :(");
                    }
                }
                else
                {
                    Mensage("Nombre del rol requerido");
                }
            }catch(Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        protected void gv_RowEditing(object sender, GridViewEditEventArgs e)
        {
            if (!tienePermiso)
            {
                return;
            }
            try
            {
                // NewEditIndex is the row the user clicked Edit on; rebinding renders that row
                // with its edit template.
                gv.EditIndex = e.NewEditIndex;
                LoadGv();
            }catch(Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        protected void gv_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            if (!tienePermiso)
            {
                return;
            }
            try
            {
                gv.EditIndex = -1;
                LoadGv();
            }catch(Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        protected void gv_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            if (!tienePermiso)
            {
                return;
            }
            try
            {
                // A missing NewValues entry makes ToString throw, which the catch shows as an
                // alert; whitespace-only input is turned into an empty string and rejected by the
                // check below.
                string descripcion = !String.IsNullOrWhiteSpace(e.NewValues["Descripcion"].ToString())? e.NewValues["Descripcion"].ToString():string.Empty;
                if(!String.IsNullOrWhiteSpace(descripcion))
                {
                    short id = short.Parse(e.NewValues["IdRol"].ToString());
                    if (Modificar(id, descripcion) == true)
                    {
                        // Leaving edit mode before the rebind shows the saved row read-only; on
                        // failure edit mode is kept so the user can retry.
                        gv.EditIndex = -1;
                        LoadGv();
                    }
                    else
                    {
                        Mensage("No se pudo guardar vuelvalo a intertarlo de nuevo :(");
                    }
                }else
                {
                    Mensage("Revise que los datos esten correctos");
                }
            }
            catch (Exception ex)
            {
                Mensage(ex.Message);
            }

        }
    }
}
