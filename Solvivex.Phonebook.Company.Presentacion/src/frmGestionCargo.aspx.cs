/*
 * Runs the cargo maintenance page, built like the area page but requiring an area for each cargo.
 * Limpiar refreshes the next-code label, clears the name, and rebinds the grid and the area list
 * with its placeholder selected. ValidarDatos requires a real area (not -1) and a name before
 * Guardar stores the name with the chosen area and a freshly fetched code. Grid edits read
 * IdCargo, Codigo and IdArea from the row's new values, and paging rebinds the full list.
 */
using Solvivex.Phonebook.Company.Negocios;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Solvivex.Phonebook.Company.Presentacion
{
    public partial class frmGestionCargo : Page
    {
        private void Mensage(string msg)
        {
            // JavaScriptStringEncode escapes quotes so messages, including exception text, fit
            // inside the single-quoted alert literal.
            ScriptManager.RegisterStartupScript(Page, typeof(Page), "alert", string.Format("alert('{0}');", System.Web.HttpUtility.JavaScriptStringEncode(msg)), true);
        }

        #region "FUNCTION"

        protected void loadLblCodigo()
        {
            // Display only; Guardar requests the code again at save time.
            Cargo cargo = new Cargo();
            lblCodigo.Text = cargo.GetCodigoOfCargoNext();
        }

        public bool ValidarDatos()
        {
            // The area is checked first and gets focus when missing; a missing name returns false
            // without moving focus.
            if (GetIdArea() < 0)
            {
                ddlArea.Focus();
                return false;
            }

            if (string.IsNullOrWhiteSpace(txbNombre.Text))
            {
                return false;
            }
            return true;
        }

        protected short GetIdArea()
        {
            // The placeholder's "-1" becomes -1, which ValidarDatos rejects.
            return Convert.ToInt16(ddlArea.SelectedValue);
        }

        /// <summary>
        /// Retorna un list item le pasa un valor y retorna con el text Seleccione un valor
        /// y el value es -1
        /// </summary>
        /// <param name="value"></param>
        protected ListItem getItem(string value)
        {
            // "-1" is the sentinel value that GetIdArea and ValidarDatos treat as no area chosen.
            return new ListItem("Seleccione " + value, "-1");
        }

        /// <summary>
        /// Carga el DropDownlist del area
        /// </summary>
        protected void ddlAreaLoad()
        {
            Area o = new Area();

            ddlArea.DataValueField = "IdArea";
            ddlArea.DataTextField = "Descripcion";
            ddlArea.DataSource = o.GetAll();
            ddlArea.DataBind();
            // The placeholder is appended after binding, so it is the last item, and selecting it
            // forces an explicit area choice.
            ddlArea.Items.Add(getItem("un Area"));
            ddlArea.SelectedValue = "-1";
        }

        /// <summary>
        /// Llena Data en el gridview
        /// </summary>
        protected void LoadGvCargo()
        {
            Cargo o = new Cargo();
            gvCargo.DataSource = o.GetAll();
            gvCargo.DataBind();
        }

        #endregion "FUNCTION"

        #region "SERVER"

        public bool Guardar()
        {
            Cargo cargo = new Cargo();
            // The code is fetched at save time rather than read from lblCodigo.
            cargo.Codigo = cargo.GetCodigoOfCargoNext();
            cargo.Descripcion = txbNombre.Text;
            // ValidarDatos has already excluded the "-1" placeholder; a non-numeric value would
            // throw and be shown by the handler's catch.
            cargo.IdArea = short.Parse(ddlArea.SelectedValue);

            if (cargo.Guardar() == false)
            {
                return false;
            }
            return true;
        }

        public bool Modificar(short id, string codigo, string descripcion, short idArea)
        {
            Cargo cargo = new Cargo
            {
                IdCargo = id,
                Codigo = codigo,
                Descripcion = descripcion,
                IdArea = idArea
            };
            // Returns false only when the business layer reports the update failed.
            if (cargo.Modificar() == false)
            {
                return false;
            }
            return true;
        }

        public void Limpiar()
        {
            loadLblCodigo();
            txbNombre.Text = string.Empty;
            txbNombre.Focus();
            LoadGvCargo();
            // The area list is rebound last, so after each save it goes back to the placeholder.
            ddlAreaLoad();
        }

        public void Bloquear()
        {
            // Hiding and disabling the panel keeps its controls from rendering for a user without
            // permission.
            pnlGestionCargo.Visible = false;
            pnlGestionCargo.Enabled = false;
        }

        #endregion "SERVER"

        #region "CONTROL"

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Binding happens only on the first request; postbacks rely on view state.
                if (!IsPostBack)
                {
                    if (Utilitario.IsTienePermiso(AppRelativeVirtualPath))
                    {
                        Limpiar();
                    }
                    else
                    {
                        Bloquear();
                    }
                }
            }
            catch (Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        protected void btnGuardar_Click(object sender, EventArgs e)
        {
            try
            {
                // Permission is checked again because Page_Load checks it only on the first
                // request.
                if (!Utilitario.IsTienePermiso(AppRelativeVirtualPath))
                {
                    Bloquear();
                    return;
                }
                if (ValidarDatos())
                {
                    if (Guardar())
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
                    Mensage("Revise los campos requeridos requerido");
                }
            }
            catch (Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        protected void gvCargo_RowEditing(object sender, GridViewEditEventArgs e)
        {
            try
            {
                // A rebind is required for the grid to render the chosen row in edit mode.
                gvCargo.EditIndex = e.NewEditIndex;
                LoadGvCargo();
            }
            catch (Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        protected void gvCargo_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            try
            {
                gvCargo.EditIndex = -1;
                LoadGvCargo();
            }
            catch (Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        protected void gvCargo_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            try
            {
                if (!Utilitario.IsTienePermiso(AppRelativeVirtualPath))
                {
                    Bloquear();
                    return;
                }
                // A blank description is rejected before any id is parsed, leaving the row in edit
                // mode with a message.
                string descripcion = !string.IsNullOrWhiteSpace(e.NewValues["Descripcion"].ToString()) ? e.NewValues["Descripcion"].ToString() : string.Empty;
                if (!string.IsNullOrWhiteSpace(descripcion))
                {
                    short idCargo = short.Parse(e.NewValues["IdCargo"].ToString());
                    string codigo = e.NewValues["Codigo"].ToString();
                    // The area comes from the row's submitted values; short.Parse throws on a
                    // non-numeric value, and the catch shows the exception text.
                    short idArea = short.Parse(e.NewValues["IdArea"].ToString());

                    if (Modificar(idCargo, codigo, descripcion, idArea))
                    {
                        gvCargo.EditIndex = -1;
                        LoadGvCargo();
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

        protected void gvCargo_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                // Sets the new page, then rebinds the full cargo list, since this grid has no
                // filter.
                gvCargo.PageIndex = e.NewPageIndex;
                LoadGvCargo();
            }
            catch (Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        #endregion "CONTROL"
    }
}
