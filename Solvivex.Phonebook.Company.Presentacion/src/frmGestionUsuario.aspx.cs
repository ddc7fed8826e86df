/*
 * Page for creating users with a name, Clave and role and for editing them in a GridView. The role
 * dropdown is filled from Rol.GetAll plus a "-1" placeholder that validation rejects, and new
 * users are always saved with Disponible true. tienePermiso is recomputed in Page_Load before any
 * handler runs, and a denied user gets a hidden panel and inert handlers. Successful saves clear
 * the form, which also rebinds the dropdown and grid; updates take every field from the edited
 * row.
 */
using Solvivex.Phonebook.Company.Negocios;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Solvivex.Phonebook.Company.Presentacion
{
    public partial class frmGestionUsuario : System.Web.UI.Page
    {
        private bool tienePermiso;

        private void Mensage(String msg)
        {
            System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "alert", "alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');", true);
        }

        /// <summary>
        /// Convert.ToInt16 parses the selected value; the placeholder yields -1.
        /// </summary>
        protected short GetIdRol()
        {
            return Convert.ToInt16(ddlRol.SelectedValue);
        }

        /// <summary>
        /// Both text fields must be non-blank and the role must not be the placeholder. Example:
        /// name "ana", blank Clave and role 2 passes the role test but returns false from estado; a
        /// placeholder selection returns false at once and moves focus to the dropdown.
        /// </summary>
        public bool ValidarDatos()
        {
            Boolean estado = String.IsNullOrWhiteSpace(txbNombre.Text)? false : true; 
            estado = estado && (String.IsNullOrWhiteSpace(txbClave.Text)? false:true);

            if(GetIdRol()<0)
            {
                this.ddlRol.Focus();
                return false;
            }

            return estado;
        }

        protected void LoadGv()
        {
            Usuario objUsuario = new Usuario();
            gv.DataSource = objUsuario.GetAll();
            gv.DataBind();
        }

        protected ListItem getItem(string value)
        {
            return new ListItem("Seleccione " + value,"-1");
        }

        /// <summary>
        /// DataBind replaces the items with the roles, so repeated calls do not stack placeholders;
        /// the placeholder is then appended last as "Seleccione un Rol" with value -1 and selected,
        /// resetting any earlier choice.
        /// </summary>
        protected void ddlRolLoad()
        {
            Rol rol = new Rol();
            ddlRol.DataValueField = "IdRol";
            ddlRol.DataTextField = "Descripcion";
            ddlRol.DataSource = rol.GetAll();
            ddlRol.DataBind();
            ddlRol.Items.Add(getItem("un Rol"));
            ddlRol.SelectedValue = "-1";
        }

        /// <summary>
        /// short.Parse on SelectedValue; by the time Guardar calls this, ValidarDatos has already
        /// rejected the placeholder.
        /// </summary>
        public short getIdRol()
        {
            return short.Parse(this.ddlRol.SelectedValue);
        }

        public bool Guardar()
        {

            Usuario objUsuario = new Usuario();
            objUsuario.Nombre = txbNombre.Text;
            objUsuario.Clave = txbClave.Text;
            // New users start available; only an update can change Disponible.
            objUsuario.Disponible = true;
            objUsuario.IdRol = getIdRol();

            if (!objUsuario.Guardar())
            {
                return false;
            }

            return true;
        }

        public bool Modificar(short idUsuario, string nombre, string clave, bool disponible, short idRol)
        {
            Usuario objUsuario = new Usuario();
            objUsuario.IdUsuario = idUsuario;
            objUsuario.Nombre = nombre;
            objUsuario.Clave = clave;
            objUsuario.Disponible = disponible;
            objUsuario.IdRol = idRol;

            if (!objUsuario.Modificar())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Also reloads the dropdown, so after each successful save the role selection returns to
        /// the placeholder.
        /// </summary>
        public void Limpiar()
        {
            txbNombre.Text = String.Empty;
            txbClave.Text = String.Empty;
            txbNombre.Focus();
            ddlRolLoad();
            LoadGv();
        }

        public void Bloquear()
        {
            pnlGestionUsuario.Enabled = false;
            pnlGestionUsuario.Visible = false;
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
                    Mensage("Verifique los datos requerido");
                }
            }
            catch (Exception ex)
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
                // The new EditIndex needs this rebind since no data source control refreshes the
                // grid.
                gv.EditIndex = e.NewEditIndex;
                LoadGv();
            }
            catch (Exception ex)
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
            }
            catch (Exception ex)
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
            // Whitespace-only values become empty strings, and both must be non-blank for the
            // update to go ahead.
            string nombre = !String.IsNullOrWhiteSpace(e.NewValues["Nombre"].ToString()) ? e.NewValues["Nombre"].ToString() : string.Empty;
            string clave = !String.IsNullOrWhiteSpace(e.NewValues["Clave"].ToString()) ? e.NewValues["Clave"].ToString() : string.Empty;
            if (!String.IsNullOrWhiteSpace(nombre) && !String.IsNullOrWhiteSpace(clave))
            {
                // The cast needs a bool in NewValues and both ids must parse as short; the update
                // sends every field, so the edited row's values replace the stored name, Clave,
                // Disponible and IdRol.
                Boolean disponible = (bool)e.NewValues["Disponible"];
                short idRol= short.Parse(e.NewValues["IdRol"].ToString());
                short idUsuario = short.Parse(e.NewValues["IdUsuario"].ToString());
                if (Modificar(idUsuario, nombre, clave, disponible, idRol) == true)
                {
                    // Only a successful update leaves edit mode and rebinds; a false result keeps
                    // the row editable for another try.
                    gv.EditIndex = -1;
                    LoadGv();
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
    }
}
