/*
 * Runs the area maintenance page: a next-code label, a name box to create areas, and a grid of all
 * areas with inline editing. Page_Load calls Limpiar on the first request when Utilitario grants
 * permission and hides the panel otherwise; the save and update handlers repeat that check.
 * Limpiar is the shared reset: it refreshes the code, clears the name and rebinds the grid, and it
 * runs again after every successful save.
 */
using Solvivex.Phonebook.Company.Negocios;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Solvivex.Phonebook.Company.Presentacion
{
    public partial class frmGestionArea : Page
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
            Area area = new Area();
            // Display only; Guardar asks the business layer for the code again at save time.
            lblCodigo.Text = area.GetCodigoOfAreaNext();
        }

        public bool ValidarDatos()
        {
            // Only the name is required, and whitespace-only text counts as empty.
            if (string.IsNullOrWhiteSpace(txbNombre.Text))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Llena Data en el gridview
        /// </summary>
        protected void LoadGvArea()
        {
            Area o = new Area();
            gvArea.DataSource = o.GetAll();
            gvArea.DataBind();
        }

        #endregion "FUNCTION"

        #region "SERVER"

        public bool Guardar()
        {
            Area area = new Area();
            // The code is fetched when saving, so it can differ from the label if another area was
            // saved in between.
            area.Codigo = area.GetCodigoOfAreaNext();
            area.Descripcion = txbNombre.Text;

            // Returns false only when the business layer reports failure; exceptions reach the
            // handler's catch.
            if (area.Guardar() == false)
            {
                return false;
            }
            return true;
        }

        public bool Modificar(short id, string codigo, string descripcion)
        {
            Area area = new Area();
            area.IdArea = id;
            area.Codigo = codigo;
            area.Descripcion = descripcion;
            if (area.Modificar() == false)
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
            LoadGvArea();
        }

        public void Bloquear()
        {
            // Hiding and disabling the panel keeps its controls from rendering for a user without
            // permission.
            pnlGestionArea.Enabled = false;
            pnlGestionArea.Visible = false;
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
                    Mensage("Nombre del Area requerido");
                }
            }
            catch (Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        protected void gvArea_RowEditing(object sender, GridViewEditEventArgs e)
        {
            try
            {
                // A rebind is required for the grid to render the chosen row in edit mode.
                gvArea.EditIndex = e.NewEditIndex;
                LoadGvArea();
            }
            catch (Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        protected void gvArea_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            try
            {
                gvArea.EditIndex = -1;
                LoadGvArea();
            }
            catch (Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        protected void gvArea_RowUpdating(object sender, GridViewUpdateEventArgs e)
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
                    // short.Parse throws on a non-numeric IdArea, and the catch below shows the
                    // exception text.
                    short idArea = short.Parse(e.NewValues["IdArea"].ToString());
                    string codigo = e.NewValues["Codigo"].ToString();

                    if (Modificar(idArea, codigo, descripcion))
                    {
                        gvArea.EditIndex = -1;
                        LoadGvArea();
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

        #endregion "CONTROL"
    }
}
