/*
 * Phone-directory search page that shows Agenda entries in the dlAgenda DataList, filtered by a
 * free-text criterion, by Area, by Cargo or by Ubicacion. Four radio buttons choose the mode and
 * show exactly one matching input panel. Each search button queries Agenda and rebinds the list
 * through one of the LoadDataListAgenda overloads. The three drop-downs are filled on the first
 * request, and only when Utilitario.IsTienePermiso allows this page's path; otherwise the search
 * controls are hidden. Every event handler catches exceptions and shows their message as a browser
 * alert through Mensage.
 */
using Solvivex.Phonebook.Company.Negocios;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Solvivex.Phonebook.Company.Presentacion
{
    public partial class _default : Page
    {
        /// <summary>
        /// Shows msg as a JavaScript alert after the page loads, with JavaScriptStringEncode
        /// escaping quotes and backslashes so the text stays inside the single-quoted literal.
        /// Every call uses the same type and the key "alert", so only the first message registered
        /// during one request is emitted.
        /// </summary>
        void Mensage(string msg)
        {
            ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "alert", "alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');", true);
        }
        /// <summary>
        /// Binds every entry that Agenda.GetAgendas returns; the show-all link uses this overload.
        /// </summary>
        protected void LoadDataListAgenda()
        {
            Agenda agenda = new Agenda();
            dlAgenda.DataSource = agenda.GetAgendas();
            dlAgenda.DataBind();
        }
        /// <summary>
        /// Binds a list the caller has already fetched, as the Area, Cargo and Ubicacion searches
        /// do.
        /// </summary>
        protected void LoadDataListAgenda(List<Agenda> lista)
        {
            dlAgenda.DataSource = lista;
            dlAgenda.DataBind();

        }
        /// <summary>
        /// Binds the entries that Agenda.GetAgendas returns for a text criterion; btnBuscar_Click
        /// passes it already trimmed.
        /// </summary>
        protected void LoadDataListAgenda(string criterio)
        {
            Agenda agenda = new Agenda();
            dlAgenda.DataSource = agenda.GetAgendas(criterio);
            dlAgenda.DataBind();
        }
        protected void ddlAreaLoad()
        {
            Area area = new Area();
            // The item value is the IdArea, which LoadAgendaPorArea later parses back to an int.
            ddlArea.DataValueField = "IdArea";
            ddlArea.DataTextField = "Descripcion";
            ddlArea.DataSource = area.GetAll();
            ddlArea.DataBind();
        }

        protected void ddlCargoLoad()
        {
            Cargo cargo = new Cargo();
            ddlCargo.DataValueField = "IdCargo";
            ddlCargo.DataTextField = "Descripcion";
            ddlCargo.DataSource = cargo.GetAll();
            ddlCargo.DataBind();

        }

        protected void ddlUbicacionLoad()
        {
            Ubicacion ubicacion = new Ubicacion();
            ddlUbicacion.DataValueField = "IdUbicacion";
            ddlUbicacion.DataTextField = "Descripcion";
            ddlUbicacion.DataSource = ubicacion.GetAll();
            ddlUbicacion.DataBind();

        }

        /// <summary>
        /// Fills all three search drop-downs; it runs on the first permitted load and again from
        /// LimpiarTodo.
        /// </summary>
        protected void LoadDDL()
        {
            ddlAreaLoad();
            ddlCargoLoad();
            ddlUbicacionLoad();
        }

        /// <summary>
        /// Empties the criterion box and puts the cursor back in it; results already bound stay on
        /// screen.
        /// </summary>
        protected void Limpiar()
        {
            txbCriterio.Text = string.Empty;
            txbCriterio.Focus();
        }


        /// <summary>
        /// Returna true si hay valor en el textbox, false = textbox vacio
        /// </summary>
        /// <returns></returns>
        protected bool ValidarTxbCriterio()
        {
            // Null, empty and whitespace-only text such as "   " all make this return false.
            string criterio = txbCriterio.Text;
            //si no esta vacio ni es nullo
            if (!String.IsNullOrWhiteSpace(criterio) && !String.IsNullOrEmpty(criterio))
            {
                return true;
            }
            return false;
        }

        public void LoadAgendaPorArea()
        {
            // SelectedValue is the IdArea string bound in ddlAreaLoad, so "4" parses to 4 and the
            // list is rebound with GetAgendasPorArea(4). An empty or non-numeric value fails
            // TryParse and only shows an alert, which leaves the previous results bound.
            string idArea = ddlArea.SelectedValue;
            int result = 0;
            if (int.TryParse(idArea, out result))
            {
                Agenda agenda = new Agenda();
                LoadDataListAgenda(agenda.GetAgendasPorArea(result));
            }
            else
            {

                Mensage("No ha seleccionado ni un elemento");
                return;
            }
        }

        public void LoadAgendaPorCargo()
        {
            // Same flow as LoadAgendaPorArea, but it uses the IdCargo value of ddlCargo and
            // GetAgendasPorCargo.
            string idCargo = ddlCargo.SelectedValue;
            int result = 0;
            if (int.TryParse(idCargo, out result))
            {
                Agenda agenda = new Agenda();
                LoadDataListAgenda(agenda.GetAgendasPorCargo(result));
            }
            else
            {

                Mensage("No ha seleccionado ni un elemento");
                return;
            }
        }

        public void LoadAgendaPorUbicacion()
        {
            // Same flow as LoadAgendaPorArea, but it uses the IdUbicacion value of ddlUbicacion
            // and GetAgendasPorUbicacion.
            string idUbicacion = ddlUbicacion.SelectedValue;
            int result = 0;
            if (int.TryParse(idUbicacion, out result))
            {
                Agenda agenda = new Agenda();
                LoadDataListAgenda(agenda.GetAgendasPorUbicacion(result));
            }
            else
            {

                Mensage("No ha seleccionado ni un elemento");
                return;
            }

        }

        /// <summary>
        /// Returns the page to its initial state. Name mode is selected with only its panel shown,
        /// and an empty list is bound so earlier results disappear. The drop-downs are then read
        /// again from the data layer and the criterion box is cleared.
        /// </summary>
        protected void LimpiarTodo()
        {

            rbtnNombre.Checked = true;
            rbtnArea.Checked = false;
            rbtnCargo.Checked = false;
            rbtnUbicacion.Checked = false;

            pnlNombre.Visible = true;
            pnlArea.Visible = false;
            pnlCargo.Visible = false;
            pnlUbicacion.Visible = false;
            dlAgenda.DataSource = new List<Agenda>();
            dlAgenda.DataBind();
            LoadDDL();
            Limpiar();
        }

        /// <summary>
        /// Hides the mode radios and the text-search panel when the user lacks permission for this
        /// page.
        /// </summary>
        private void Bloquear()
        {
            pnlRadioButton.Visible = false;
            pnlNombre.Visible = false;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Setup runs only on the first request; postbacks reuse the drop-down items
                // already on the page and do not query again.
                if (!this.IsPostBack)
                {
                    // Permission is checked against the page's own app-relative virtual path.
                    if (Utilitario.IsTienePermiso(this.AppRelativeVirtualPath))
                    {
                        LoadDDL();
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

        protected void lbtnMostrarTodos_Click(object sender, EventArgs e)
        {
            try
            {
                // Loads every entry, then clears the criterion box, since the list is no longer
                // filtered by it.
                LoadDataListAgenda();
                Limpiar();
            }
            catch (Exception ex)
            {

                Mensage(ex.Message);
            }
        }

        protected void btnBuscar_Click(object sender, EventArgs e)
        {
            try
            {
                if (ValidarTxbCriterio())
                {
                    // Trimmed so leading or trailing spaces do not become part of the search
                    // criterion.
                    string criterio = txbCriterio.Text.Trim();
                    LoadDataListAgenda(criterio);
                }
                else
                {
                    // Blank input sends no query and leaves the current results bound.
                    Mensage("Porfavor ingrese un criterio de busqueda valido :)");
                    Limpiar();
                }

            }
            catch (Exception ex)
            {

                Mensage(ex.Message);
            }

        }

        /// <summary>
        /// Each of the four CheckedChanged handlers sets all four Checked flags and all four panel
        /// visibilities itself, which keeps exactly one mode selected and one input panel visible.
        /// Only this one also clears the criterion box.
        /// </summary>
        protected void rbtnNombre_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                rbtnNombre.Checked = true;
                rbtnArea.Checked = false;
                rbtnCargo.Checked = false;
                rbtnUbicacion.Checked = false;

                pnlNombre.Visible = true;
                pnlArea.Visible = false;
                pnlCargo.Visible = false;
                pnlUbicacion.Visible = false;
                Limpiar();
            }
            catch (Exception ex)
            {

                Mensage(ex.Message);
            }

        }

        protected void rbtnArea_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                rbtnNombre.Checked = false;
                rbtnArea.Checked = true;
                rbtnCargo.Checked = false;
                rbtnUbicacion.Checked = false;

                pnlNombre.Visible = false;
                pnlArea.Visible = true;
                pnlCargo.Visible = false;
                pnlUbicacion.Visible = false;
            }
            catch (Exception ex)
            {

                Mensage(ex.Message);
            }

        }

        protected void rbtnCargo_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                rbtnNombre.Checked = false;
                rbtnArea.Checked = false;
                rbtnCargo.Checked = true;
                rbtnUbicacion.Checked = false;

                pnlNombre.Visible = false;
                pnlArea.Visible = false;
                pnlCargo.Visible = true;
                pnlUbicacion.Visible = false;
            }
            catch (Exception ex)
            {

                Mensage(ex.Message);
            }

        }

        protected void rbtnUbicacion_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                rbtnNombre.Checked = false;
                rbtnArea.Checked = false;
                rbtnCargo.Checked = false;
                rbtnUbicacion.Checked = true;

                pnlNombre.Visible = false;
                pnlArea.Visible = false;
                pnlCargo.Visible = false;
                pnlUbicacion.Visible = true;
            }
            catch (Exception ex)
            {

                Mensage(ex.Message);
            }

        }

        protected void bntBuscarCargo_Click(object sender, EventArgs e)
        {
            try
            {
                LoadAgendaPorCargo();
            }
            catch (Exception ex)
            {

                Mensage(ex.Message);
            }
        }

        protected void btnBuscarArea_Click(object sender, EventArgs e)
        {
            try
            {
                LoadAgendaPorArea();
            }
            catch (Exception ex)
            {

                Mensage(ex.Message);
            }
        }

        protected void btnBuscarUbicacion_Click(object sender, EventArgs e)
        {
            try
            {
                LoadAgendaPorUbicacion();
            }
            catch (Exception ex)
            {

                Mensage(ex.Message);
            }
        }

        protected void lbtnLimpiar_Click(object sender, EventArgs e)
        {
            try
            {
                LimpiarTodo();
            }
            catch (Exception ex)
            {

                Mensage(ex.Message);
            }
        }

        protected void dlAgenda_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            try
            {
                // The signed-in user is looked up by identity name for every bound item.
                var usuario = Usuario.getUsuario(User.Identity.Name);

                // For users whose role description is "AGENDA", compared after upper-casing, the
                // direct-line value and its caption are hidden in each item; other roles see both.
                if (usuario.Rol.Descripcion.ToUpper().Equals("AGENDA"))
                {

                    Label lblLineaDirecta = (Label)e.Item.FindControl("lblLineaDirecta");
                    Label lblLineaDirectaLabel = (Label)e.Item.FindControl("lblLineaDirectaLabel");

                    // Items whose template lacks either label are left as they are.
                    if (lblLineaDirecta != null && lblLineaDirectaLabel != null)
                    {
                        lblLineaDirecta.Visible = false;
                        lblLineaDirectaLabel.Visible = false;
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure while resolving the user or role is shown as an alert instead of
                // stopping the bind.
                Mensage(ex.Message);
            }
        }
    }
}
