/*
 * Page for adding Ubicacion records and editing their Descripcion in gvUbicacion. Each request
 * first checks the page path against the user's role permission: a denied user gets a hidden panel
 * and handlers that do nothing, while an allowed user gets the form cleared and the grid bound on
 * the first visit. Inserts and updates go through a fresh Ubicacion whose Guardar or Modificar
 * result decides between a refresh and an alert.
 */
using Solvivex.Phonebook.Company.Negocios;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Solvivex.Phonebook.Company.Presentacion
{
    public partial class frmGestionUbicacion : System.Web.UI.Page
    {
        /// <summary>
        /// Set in Page_Load on every request, postbacks included, and read by the handlers, which
        /// the page lifecycle runs after Page_Load.
        /// </summary>
        private bool tienePermiso;

        /// <summary>
        /// The fixed key "alert" means only the first message registered in a request is emitted,
        /// since RegisterStartupScript ignores a repeated type and key.
        /// </summary>
        private void Mensage(String msg)
        {
            System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "alert", "alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');", true);
        }

        /// <summary>
        /// Only the name is required; whitespace-only text counts as empty.
        /// </summary>
        public bool ValidarDatos()
        {
            if (String.IsNullOrWhiteSpace(txbNombre.Text))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rebinds from a fresh Ubicacion.GetAll on each call, so the grid shows the stored list
        /// rather than view-state data.
        /// </summary>
        protected void LoadGvUbicacion()
        {
            Ubicacion ubicacion = new Ubicacion();
            gvUbicacion.DataSource = ubicacion.GetAll();
            gvUbicacion.DataBind();
        }

        public bool Guardar()
        {
            Ubicacion objUbicacion = new Ubicacion();
            objUbicacion.Descripcion = txbNombre.Text;

            if (!objUbicacion.Guardar())
            {
                return false;
            }

            return true;
        }

        public bool Modificar(short id, string descripcion)
        {
            Ubicacion objUbicacion = new Ubicacion();
            objUbicacion.IdUbicacion = id;
            objUbicacion.Descripcion = descripcion;
            if (!objUbicacion.Modificar())
            {
                return false;
            }

            return true;
        }

        public void Limpiar()
        {
            txbNombre.Text = String.Empty;
            txbNombre.Focus();
            LoadGvUbicacion();
        }

        public void Bloquear()
        {
            this.pnlGestionUbicacion.Enabled = false;
            this.pnlGestionUbicacion.Visible = false;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                tienePermiso = Utilitario.IsTienePermiso(this.AppRelativeVirtualPath);
                if (!tienePermiso)
                {
                    Bloquear();
                }
                else if (!IsPostBack)
                {
                    // Skipped on postback so typed input and the grid's view state are not
                    // overwritten before event handlers run.
                    Limpiar();
                }
            }
            catch (Exception ex)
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
                if (ValidarDatos() == true)
                {
                    if (Guardar() == true)
                    {
                        // Clearing after a successful insert also rebinds the grid, so the new row
                        // shows before the success alert.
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
                    Mensage("Nombre del Ubicación requerido");
                }
            }
            catch (Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        protected void gvUbicacion_RowEditing(object sender, GridViewEditEventArgs e)
        {
            if (!tienePermiso)
            {
                return;
            }
            try
            {
                // With manual binding, the new EditIndex only shows once the grid is rebound.
                gvUbicacion.EditIndex = e.NewEditIndex;
                LoadGvUbicacion();
            }
            catch (Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        protected void gvUbicacion_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            if (!tienePermiso)
            {
                return;
            }
            try
            {
                gvUbicacion.EditIndex = -1;
                LoadGvUbicacion();
            }
            catch (Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        protected void gvUbicacion_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            if (!tienePermiso)
            {
                return;
            }
            try
            {
                // The description is read from e.NewValues; a null entry throws on ToString and
                // lands in the catch, and blank text ends in the validation alert.
                string descripcion = !String.IsNullOrWhiteSpace(e.NewValues["Descripcion"].ToString()) ? e.NewValues["Descripcion"].ToString() : string.Empty;
                if (!String.IsNullOrWhiteSpace(descripcion))
                {
                    // short.Parse throws for a non-numeric or out-of-range id, e.g. "40000", which
                    // the catch turns into an alert.
                    short id = short.Parse(e.NewValues["IdUbicacion"].ToString());
                    if (Modificar(id, descripcion) == true)
                    {
                        gvUbicacion.EditIndex = -1;
                        LoadGvUbicacion();
                    }
                    else
                    {
                        Mensage("No se pudo guardar vuelvalo a intertarlo de nuevo :(");
                    }
                }
                else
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
