/*
 * Runs the page that lists, creates, edits and deletes phonebook entries (Agenda), each linked to
 * a cargo and an ubicación and optionally to a photo stored under img/. Page_Load binds the area,
 * cargo and ubicación lists and the grid only on the first request, and only after Utilitario
 * grants permission; later postbacks rely on view state. To create an entry, IsValidarDatos runs
 * first, then Guardar writes the record through the Negocios layer and only then writes the
 * resized photo. Grid edits read the row's new values and edit controls and pass them to
 * Modificar, which saves the photo and the record. Every write handler repeats the permission
 * check, and grid rebinds pass the search text so paging and editing stay on the filtered list.
 */
using Solvivex.Phonebook.Company.Negocios;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Solvivex.Phonebook.Company.Presentacion
{
    public partial class frmGestionAgenda : Page
    {
        /// <summary>
        /// Placeholder stored for every blank optional contact field (email, línea directa,
        /// interno, corporativo, acceso directo), both on create and on grid update, so those
        /// columns never receive empty text from this page.
        /// </summary>
        private readonly string noTiene = "No Tiene";

        /// <summary>
        /// Mensaje de alerta
        /// </summary>
        /// <param name="msg">Mensaje de la alerta</param>
        private void Mensage(string msg)
        {
            // JavaScriptStringEncode escapes quotes and line breaks so the message, often an
            // exception text, can sit inside the single-quoted alert literal; the script runs in
            // the browser when the page loads after the postback.
            ScriptManager.RegisterStartupScript(Page, typeof(Page), "alert", string.Format("alert('{0}');", System.Web.HttpUtility.JavaScriptStringEncode(msg)), true);
        }

        #region "Metodo para cargar los DropDownLists"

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
            // The placeholder is appended after DataBind, so it is the last item. Selecting "-1"
            // makes it the starting choice, which IsValidarDatos rejects through GetIdArea() < 0.
            ddlArea.Items.Add(getItem("un Area"));
            ddlArea.SelectedValue = "-1";
        }

        /// <summary>
        /// Carga el DropDownlist del area
        /// </summary>
        /// <param name="ddl"></param>
        protected void ddlAreaLoad(ref DropDownList ddl)
        {
            // Same binding as ddlAreaLoad() but for a list supplied by the caller, with no
            // placeholder added or selected.
            Area o = new Area();

            ddl.DataValueField = "IdArea";
            ddl.DataTextField = "Descripcion";
            ddl.DataSource = o.GetAll();
            ddl.DataBind();
        }

        /// <summary>
        /// Retorna un list item le pasa un valor y retorna con el text Seleccione un valor
        /// y el value es -1
        /// </summary>
        /// <param name="value"></param>
        protected ListItem getItem(string value)
        {
            // "-1" is the sentinel that the Get*Id methods and the validation tests treat as
            // nothing chosen; for example getItem("un cargo") gives the text "Seleccione un cargo"
            // with the value "-1".
            return new ListItem("Seleccione " + value, "-1");
        }

        /// <summary>
        /// Este metodo carga el ddlCargo tiene como parametro el Area para filtrar los cargos en el DropDownList si no se envia
        /// el paramtro se cargan todos los cargos
        /// </summary>
        /// <param name="idArea"></param>
        protected void ddlCargoLoad(int idArea = 0)
        {
            Cargo o = new Cargo();
            ddlCargo.DataValueField = "IdCargo";
            ddlCargo.DataTextField = "Descripcion";
            // An idArea above zero filters to that area's cargos; 0 (the default) or a negative
            // value loads all cargos. When the area placeholder is picked,
            // ddlArea_SelectedIndexChanged passes -1, so the full list comes back.
            ddlCargo.DataSource = idArea > 0 ? o.GetListCargoOfIdArea(idArea) : o.GetAll();
            ddlCargo.DataBind();
            // Re-adding and selecting the placeholder after every reload means the user must
            // choose a cargo again whenever the area changes.
            ddlCargo.Items.Add(getItem("un cargo"));
            ddlCargo.SelectedValue = "-1";
        }

        /// <summary>
        /// Este metodo carga el ddlCargo tiene como parametro el Area para filtrar los cargos en el DropDownList si no se envia
        /// el paramtro se cargan todos los cargos y seleciona el cargo que venga del parametro ref ddl 
        /// </summary>
        /// <param name="ddl"></param>
        /// <param name="idArea"></param>
        protected void ddlCargoLoad(ref DropDownList ddl, int idArea = 0)
        {
            Cargo o = new Cargo();
            // Any markup data source is cleared first, because a data-bound control can't have
            // both DataSourceID and DataSource set when DataBind runs.
            ddl.DataSourceID = string.Empty;
            ddl.DataValueField = "IdCargo";
            ddl.DataTextField = "Descripcion";
            ddl.DataSource = idArea > 0 ? o.GetListCargoOfIdArea(idArea) : o.GetAll();
            ddl.DataBind();
            ddl.Items.Add(getItem("un cargo"));
            // Leaves the grid's edit cargo list on the placeholder, so after an area change the
            // row's previous cargo is no longer selected.
            ddl.SelectedValue = "-1";
        }

        /// <summary>
        /// Este metodo carga el ddlCargo tiene como parametro el Area para filtrar los cargos en el DropDownList si no se envia
        /// el paramtro se cargan todos los cargos y seleciona el cargo que venga del parametro int ddl 
        /// </summary>
        /// <param name="ddl"></param>
        /// <param name="idcargo"></param>
        /// <param name="idArea"></param>
        protected void ddlCargoLoad(ref DropDownList ddl, int idcargo, int idArea = 0)
        {
            Cargo o = new Cargo();
            ddl.DataSourceID = string.Empty;
            ddl.DataValueField = "IdCargo";
            ddl.DataTextField = "Descripcion";
            ddl.DataSource = idArea > 0 ? o.GetListCargoOfIdArea(idArea) : o.GetAll();
            ddl.DataBind();
            // No placeholder here; the stored cargo is selected directly. If idcargo is not among
            // the loaded cargos of idArea, setting SelectedValue throws, and the catch in
            // gvAgenda_RowDataBound shows the message.
            ddl.SelectedValue = idcargo.ToString();
        }

        /// <summary>
        /// Este metodo carga el DDLUBICACION
        /// </summary>
        protected void ddlUbicacionLoad()
        {
            Ubicacion o = new Ubicacion();
            ddlUbicacion.DataValueField = "IdUbicacion";
            ddlUbicacion.DataTextField = "Descripcion";
            ddlUbicacion.DataSource = o.GetAll();
            ddlUbicacion.DataBind();
            // Same placeholder pattern as the area and cargo lists, so GetIdUbicacion() returns -1
            // until a real ubicación is picked.
            ddlUbicacion.Items.Add(getItem("una Ubicación"));
            ddlUbicacion.SelectedValue = "-1";
        }

        /// <summary>
        /// Este metodo carga el DDl del Area, Cargo, Ubicacion
        /// </summary>
        protected void LoadDDL()
        {
            // Each call binds its own list with its placeholder selected; cargo is called with no
            // area, so it starts unfiltered until an area is chosen.
            ddlAreaLoad();
            ddlCargoLoad();
            ddlUbicacionLoad();
        }

        #endregion "Metodo para cargar los DropDownLists"

        #region "Limpiar Controles"

        /// <summary>
        /// Este metodo limpia el pnl PnlAgenda
        /// </summary>
        protected void LimpiarPnlAgenda()
        {
            // Gets a fresh next code into the label, then clears the text inputs. The area, cargo
            // and ubicación selections and the file input are left as they are.
            LoadLblCodigo();
            txbNombre.Text = string.Empty;
            txbEmail.Text = string.Empty;
            txbLineaDirecta.Text = string.Empty;
            txbInterno.Text = string.Empty;
            txbCorporativo.Text = string.Empty;
            txbAccesoDirecto.Text = string.Empty;
            txbNombre.Focus();
        }

        /// <summary>
        /// Este metodo limpiar todo los controles
        /// </summary>
        protected void Limpiar()
        {
            LimpiarPnlAgenda();
            // Clearing the search box as well means the next grid rebind that passes
            // txbBuscar.Text shows every entry.
            txbBuscar.Text = string.Empty;
            txbBuscar.Focus();
        }

        #endregion "Limpiar Controles

        #region "OBTENER LOS VALORES"

        /// <summary>
        /// Este metodo muestra la visibilidad del panel de nueva agenda
        /// </summary>
        /// <param name="value"></param>
        protected void LoadPnlAgendaVisible(bool value)
        {
            pnlAgenda.Visible = value;
        }

        /// <summary>
        /// Este metodo carga el codigo a label
        /// </summary>
        protected void LoadLblCodigo()
        {
            // The label is for display only. Guardar asks for the code again instead of reading
            // it, so the saved code is whatever is next at save time, and that can differ from the
            // one shown if another entry was saved in between.
            lblCodigo.Text = GetCodigo();
        }

        /// <summary>
        /// Este metodo buscar el codigo en la base de datos
        /// </summary>
        /// <returns></returns>
        protected string GetCodigo()
        {
            // Asks the business layer for the next code. "10001" is used whenever that returns
            // null or empty.
            string codigo = new Agenda().GetCodigoOfAgendaNext();

            if (!string.IsNullOrEmpty(codigo))
            {
                return codigo;
            }

            return "10001";
        }

        /// <summary>
        /// Este metodo retorna el id del cargo
        /// </summary>
        /// <returns>IdCargo</returns>
        protected short GetIdCargo()
        {
            // Convert.ToInt16 on the selected value: the placeholder gives -1, and a non-numeric
            // value throws FormatException, which the calling handler's catch shows.
            return Convert.ToInt16(ddlCargo.SelectedValue);
        }

        /// <summary>
        /// Este metodo retorna el IdUbicacion
        /// </summary>
        /// <returns> IdUbicacion</returns>
        protected short GetIdUbicacion()
        {
            return Convert.ToInt16(ddlUbicacion.SelectedValue);
        }

        /// <summary>
        /// Este metodo retorna el IdArea
        /// </summary>
        /// <returns></returns>
        protected short GetIdArea()
        {
            return Convert.ToInt16(ddlArea.SelectedValue);
        }

        /// <summary>
        /// Este metodo selecciona la ruta de imagen que guardar en base de datos
        /// </summary>
        /// <param name="codigo"></param>
        /// <returns></returns>
        protected string getImagenRuta(string codigo)
        {
            // The relative path stored in the record, later resolved with Server.MapPath when the
            // file is written. For codigo "10001" with an upload this is "img/10001.jpg"; without
            // one it is the shared default "img/usuario.png".
            if (!fuFoto.HasFile)
            {
                return "img/usuario.png";
            }
            return "img/" + codigo + ".jpg";
        }

        /// <summary>
        /// Este metodo selecciona la ruta de imagen que guardar en base de datos
        /// </summary>
        /// <param name="codigo"></param>
        /// <returns></returns>
        protected string getImagenRuta(ref FileUpload hf, string codigo)
        {
            // A photo already on disk takes priority over the upload state. Editing a row without
            // choosing a new file therefore keeps its current photo path instead of going back to
            // the default image.
            if (File.Exists(Server.MapPath("img/" + codigo + ".jpg")))
            {
                return "img/" + codigo + ".jpg";
            }

            if (!hf.HasFile)
            {
                return "img/usuario.png";
            }            
            return "img/" + codigo + ".jpg";
        }

        #endregion "OBTENER LOS VALORES

        #region "CRUD"

        /// <summary>
        /// Este metodo guardar la agenda en base de datos
        /// </summary>
        /// <returns></returns>
        public bool Guardar()
        {
            Agenda agenda = new Agenda();
            // The code is read fresh from the business layer here, not taken from lblCodigo.
            agenda.Codigo = GetCodigo();
            agenda.Nombre = txbNombre.Text;
            agenda.IdCargo = GetIdCargo();
            agenda.IdUbicacion = GetIdUbicacion();
            // Whitespace-only input counts as blank and is replaced by noTiene, as are the four
            // fields below.
            agenda.Email = string.IsNullOrWhiteSpace(txbEmail.Text) ? noTiene : txbEmail.Text;
            agenda.LineaDirecta = string.IsNullOrWhiteSpace(txbLineaDirecta.Text) ? noTiene : txbLineaDirecta.Text;
            agenda.Interno = string.IsNullOrWhiteSpace(txbInterno.Text) ? noTiene : txbInterno.Text;
            agenda.Corporativo = string.IsNullOrWhiteSpace(txbCorporativo.Text) ? noTiene : txbCorporativo.Text;
            agenda.AccesoDirecto = string.IsNullOrWhiteSpace(txbAccesoDirecto.Text) ? noTiene : txbAccesoDirecto.Text;
            agenda.ImagenRuta = getImagenRuta(agenda.Codigo);
            // New entries are always enabled; only the grid update path can change Habilitado.
            agenda.Habilitado = true;

            // The photo is written only after the insert succeeds, so a failed save leaves no
            // file. If writing the image throws after the insert, the record stays, Guardar never
            // returns true, and the handler's catch shows the exception text.
            if (agenda.Guardar())
            {
                GuardarImagen(agenda.Codigo);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Este metodo modifica el agenda
        /// </summary>
        /// <param name="idAgenda"></param>
        /// <param name="codigo"></param>
        /// <param name="fuImagen"></param>
        /// <param name="nombre"></param>
        /// <param name="email"></param>
        /// <param name="habilitado"></param>
        /// <param name="lineaDirecta"></param>
        /// <param name="interno"></param>
        /// <param name="corporativo"></param>
        /// <param name="accesoDirecto"></param>
        /// <param name="idCargo"></param>
        /// <param name="idUbicacion"></param>
        /// <returns></returns>
        public bool Modificar(int idAgenda, string codigo, ref FileUpload fuImagen, string nombre, string email, bool habilitado, string lineaDirecta, string interno, string corporativo, string accesoDirecto, short idCargo, short idUbicacion)
        {
            Agenda agenda = new Agenda();
            agenda.IdAgenda = idAgenda;
            agenda.Codigo = codigo;
            agenda.Nombre = nombre;
            agenda.Email = email;
            agenda.Habilitado = habilitado;
            // The path is worked out before the photo is written: with no existing file and no
            // upload it is usuario.png, otherwise img/<codigo>.jpg.
            agenda.ImagenRuta = getImagenRuta(ref fuImagen, codigo);
            agenda.LineaDirecta = lineaDirecta;
            agenda.Interno = interno;
            agenda.Corporativo = corporativo;
            agenda.AccesoDirecto = accesoDirecto;
            agenda.IdCargo = idCargo;
            agenda.IdUbicacion = idUbicacion;

            // The photo is written before the record update and whatever the update's outcome.
            bool isImagen = GuardarImagen(ref fuImagen, codigo);

            // Returns false only when both the record update and the photo write fail; for
            // example, a failed update combined with a newly saved photo still returns true.
            if (!agenda.Modificar() && !isImagen)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Eliminar la agenda apartir de un IdAgenda
        /// </summary>
        /// <param name="idAgenda"></param>
        /// <returns></returns>
        public bool Eliminar(int idAgenda)
        {
            Agenda agenda = new Agenda();
            // Passes through the business layer's delete result unchanged.
            if (!agenda.Eliminar(idAgenda)) //Evalúa si no se pudo eliminar la agenda
            {
                return false;
            }
            return true;
        }

        #endregion "CRUD"

        #region "Validar datos"

        /// <summary>
        /// Este metodo valida si estan correctos los datos para procesar guardar y modificar no incurrir en un error
        /// </summary>
        /// <returns></returns>
        protected bool IsValidarDatos()
        {
            // The checks run in form order. The first failing control gets focus and the method
            // returns false; only the size check shows its own message, and the others rely on the
            // caller's generic message.
            if (string.IsNullOrWhiteSpace(txbNombre.Text))
            {
                txbNombre.Focus();
                return false;
            }

            // An area must be chosen even though only cargo and ubicación are copied into the
            // record by Guardar.
            if (GetIdArea() < 0)
            {
                ddlArea.Focus();
                return false;
            }

            if (GetIdCargo() < 0)
            {
                ddlCargo.Focus();
                return false;
            }

            if (GetIdUbicacion() < 0)
            {
                ddlUbicacion.Focus();
                return false;
            }

            // 1048576 bytes is 1 MiB: a file of 1,048,577 bytes is rejected, one of exactly
            // 1,048,576 bytes passes.
            if (fuFoto.HasFile && fuFoto.PostedFile.ContentLength > 1048576)
            {
                Mensage("Por favor ingresar fotos con un tamaño menor a 1mb");
                fuFoto.Focus();
                return false;
            }

            return true;
        }

        #endregion "Validar datos"

        #region "OTRO"

        /// <summary>
        /// Guardar la imagen en una una carpeta en el servidor
        /// </summary>
        /// <param name="codigo"></param>
        public void GuardarImagen(string codigo)
        {
            // With no upload nothing is written; Guardar has already stored the usuario.png path
            // in that case.
            if (fuFoto.HasFile)
            {
                //get a Bitmap
                using (System.Drawing.Image bmp = ImagenUtil.ResizeImage(fuFoto.FileBytes, 160, 160))
                {
                    // Uses the same getImagenRuta as the record, so the file name and the stored
                    // path agree as img/<codigo>.jpg.
                    string path = Server.MapPath(getImagenRuta(codigo));

                    // Always saved as JPEG whatever the uploaded format, matching the .jpg
                    // extension in the stored path.
                    bmp.Save(path, ImageFormat.Jpeg);
                }
            }
        }

        /// <summary>
        /// Guardar la imagen en una una carpeta en el servidor
        /// </summary>
        /// <param name="codigo"></param>
        public bool GuardarImagen(ref FileUpload fuImagen, string codigo)
        {
            // Returns true only when a file was actually written.
            if (fuImagen.HasFile)
            {
                //get a Bitmap
                using (System.Drawing.Image bmp = ImagenUtil.ResizeImage(fuImagen.FileBytes, 160, 160))
                {
                    if (!getImagenRuta(ref fuImagen, codigo).Equals("img/usuario.png"))
                    {
                        // Maps the relative path to a physical one. The codigo comes from the
                        // grid's submitted values, so the result is checked against the img folder
                        // before anything is deleted or written.
                        string path = Server.MapPath(getImagenRuta(ref  fuImagen, codigo));

                        // Refuses to write outside the img folder. Returning false leaves
                        // Modificar's result to depend on the record update alone.
                        if (!IsRutaEnCarpetaImg(path))
                        {
                            return false;
                        }

                        // Any existing photo for this code is deleted before the new resized one
                        // is saved.
                        if (File.Exists(path))
                        {
                            File.Delete(path);
                        }
                        bmp.Save(path, ImageFormat.Jpeg);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Verifica que la ruta fisica quede dentro de la carpeta de imagenes
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool IsRutaEnCarpetaImg(string path)
        {
            // Both paths go through GetFullPath, which resolves segments such as "..", before a
            // case-insensitive prefix comparison.
            string carpeta = Path.GetFullPath(Server.MapPath("img/"));
            // The trailing separator stops a sibling folder from matching as a prefix: with
            // carpeta "C:\site\img\", a path "C:\site\imgx\a.jpg" fails, while "C:\site\img"
            // without the separator would let it through.
            if (!carpeta.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                carpeta += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(carpeta, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Este metodo llena los datos de la agenda en el gridview
        /// </summary>
        /// <param name="criterio"></param>
        protected void LoadGvAgendaAll(string criterio = null)
        {
            Agenda o = new Agenda();
            // A null, empty or whitespace criterion uses the unfiltered overload.
            if (string.IsNullOrWhiteSpace(criterio))
            {
                gvAgenda.DataSource = o.GetAgendasAll();
            }
            else
            {
                gvAgenda.DataSource = o.GetAgendasAll(criterio);
            }
            gvAgenda.DataBind();
        }

        /// <summary>
        /// Bloquear pagina 
        /// </summary>
        protected void Bloquear()
        {
            // Hiding and disabling the panel means none of its controls render for a user without
            // permission.
            pnlGestionAgenda.Visible = false;
            pnlGestionAgenda.Enabled = false;
        }

        #endregion "OTRO"

        #region "CONTROLS TRIGGER"

        /// <summary>
        /// Este metodo inicia cuando carga la pagina gestion agenda
        /// este metodo carga todo lo necesario la primera vez que carga la pagina 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Initial binding happens only on the first request. Postbacks keep the lists and
                // grid through view state, which is why the handlers rebind explicitly after each
                // change.
                if (!IsPostBack)
                {
                    // Permission is decided by Utilitario from this page's app-relative virtual
                    // path.
                    if (Utilitario.IsTienePermiso(AppRelativeVirtualPath))
                    {
                        LoadDDL();
                        Limpiar();
                        LoadGvAgendaAll();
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

        /// <summary>
        /// Este metodo carga los cargos de acuerdo al area que se selecciona
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ddlArea_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Se instancia el ddlArea que se modifico 
                DropDownList ddlAreaSender = (DropDownList)sender;
                int idArea = 0;

                // TryParse fails only for a non-integer value; the placeholder "-1" parses and
                // loads all cargos.
                if (int.TryParse(ddlAreaSender.SelectedValue, out idArea)) //Evalúa si el valor que tiene ddl area es correcto
                {
                    ddlCargoLoad(idArea);
                }
                else
                {
                    Mensage("Ocurrió un problema por favor vuelvalo a intentar");
                }
            }
            catch (Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        /// <summary>
        /// Este metodo habilitar el panel para poder ingresar datos de una nueva agenda
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnNuevo_Click(object sender, EventArgs e)
        {
            try
            {
                // Each press of Nuevo fetches a new code and clears the fields before showing the
                // entry panel.
                LimpiarPnlAgenda();
                LoadPnlAgendaVisible(true);
            }
            catch (Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        /// <summary>
        /// Este metodo cancelar el proceso de nueva agenda
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnCancelar_Click(object sender, EventArgs e)
        {
            try
            {
                Limpiar();
                // Resets the fields and search box, then hides the entry panel; the grid is not
                // rebound here.
                LoadPnlAgendaVisible(false);
            }
            catch (Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        /// <summary>
        /// Este metodo guardar la agenda en el sistema
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnGuardar_Click(object sender, EventArgs e)
        {
            try
            {
                // Page_Load checks permission only on the first request, so each write handler
                // checks it again.
                if (!Utilitario.IsTienePermiso(AppRelativeVirtualPath))
                {
                    Bloquear();
                    return;
                }
                if (IsValidarDatos()) //Evalúa si esta correctos los datos para guardar
                {
                    if (Guardar()) //Evalúa si se puedo guardar
                    {
                        Mensage("Se guardo con éxito :)");
                        // Leaves the panel open with the next code for another entry. The grid
                        // reloads unfiltered even though the search box keeps its text.
                        LimpiarPnlAgenda();
                        LoadGvAgendaAll();
                    }
                    else
                    {
                        Mensage("No se pudo guardar, vuelvalo a intentar por favor :(");
                    }
                }
                else
                {
                    Mensage("Revice los datos requeridos para guardar la agenda");
                }
            }
            catch (Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        /// <summary>
        /// Este metodo habilitar el modo editor del gridview agenda
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void gvAgenda_RowEditing(object sender, GridViewEditEventArgs e)
        {
            try
            {
                // A rebind is needed for the grid to render the edit template. Passing the search
                // text keeps the same filtered list, so the edit index points at the row that was
                // clicked.
                gvAgenda.EditIndex = e.NewEditIndex;
                LoadGvAgendaAll(txbBuscar.Text);
            }
            catch (Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        /// <summary>
        /// Este metodo cancelar la edicion del gridview agenda
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void gvAgenda_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            try
            {
                // -1 means no row is in edit mode.
                gvAgenda.EditIndex = -1;
                LoadGvAgendaAll(txbBuscar.Text);
            }
            catch (Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        /// <summary>
        /// Este metodo paginar el gridview
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void gvAgenda_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            try
            {
                // Sets the new page, then rebinds with the current filter so the page number
                // applies to the same list.
                gvAgenda.PageIndex = e.NewPageIndex;
                LoadGvAgendaAll(txbBuscar.Text);
            }
            catch (Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        /// <summary>
        /// Este metodo eliminar la agenda
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void gvAgenda_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            try
            {
                if (!Utilitario.IsTienePermiso(AppRelativeVirtualPath))
                {
                    Bloquear();
                    return;
                }
                // Reads the id from the row values passed with the event; Convert.ToInt32 throws
                // on a non-numeric value, which the catch below shows.
                int idAgenda = Convert.ToInt32(e.Values["IdAgenda"].ToString());
                if (Eliminar(idAgenda))
                {
                    Mensage("Se elimino con exito :)");
                    // Reloads the grid unfiltered after a successful delete.
                    LoadGvAgendaAll();
                }
                else
                {
                    Mensage("No se pudo eliminar la agenda por favor vuelvalo a intentar :(");
                }
            }
            catch (Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        /// <summary>
        /// Este metodo actualizar en el gridview de la agenda
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void gvAgenda_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            try
            {
                if (!Utilitario.IsTienePermiso(AppRelativeVirtualPath))
                {
                    Bloquear();
                    return;
                }
                //Recupera los datos
                int idAgenda = Convert.ToInt32(e.NewValues["IdAgenda"].ToString());
                string codigo = e.NewValues["Codigo"].ToString();
                string nombre = e.NewValues["Nombre"].ToString();
                // Blank or whitespace values become noTiene, matching what Guardar stores for new
                // entries.
                string email = !string.IsNullOrWhiteSpace(e.NewValues["Email"].ToString()) ? e.NewValues["Email"].ToString() : noTiene;
                // Habilitado arrives as a boxed bool from the row's check box field and is cast
                // directly.
                bool habilitado = (bool)e.NewValues["Habilitado"];
                string lineaDirecta = !string.IsNullOrWhiteSpace(e.NewValues["LineaDirecta"].ToString()) ? e.NewValues["LineaDirecta"].ToString() : noTiene;
                string interno = !string.IsNullOrWhiteSpace(e.NewValues["Interno"].ToString()) ? e.NewValues["Interno"].ToString() : noTiene;
                string corporativo = !string.IsNullOrWhiteSpace(e.NewValues["Corporativo"].ToString()) ? e.NewValues["Corporativo"].ToString() : noTiene;
                string accesoDirecto = !string.IsNullOrWhiteSpace(e.NewValues["AccesoDirecto"].ToString()) ? e.NewValues["AccesoDirecto"].ToString() : noTiene;
                // Cargo and the photo upload are not in NewValues, so they are looked up in the
                // row at EditIndex. ddlCargoEdit is the list filled by RowDataBound and
                // ddlAreaEdit_SelectedIndexChanged.
                DropDownList ddlCargoEdit = (DropDownList)gvAgenda.Rows[gvAgenda.EditIndex].FindControl("ddlCargoEdit");
                FileUpload fuImagen = (FileUpload)gvAgenda.Rows[gvAgenda.EditIndex].FindControl("fuImagenRutaEdit");
                short idCargo = short.Parse(ddlCargoEdit.SelectedValue);
                short idUbicacion = short.Parse(e.NewValues["IdUbicacion"].ToString());

                // The same 1 MiB limit as IsValidarDatos is applied here, because the grid path
                // does not go through it. On failure the method returns and the row stays in edit
                // mode.
                if (fuImagen.HasFile && fuImagen.PostedFile.ContentLength > 1048576)
                {
                    Mensage("Por favor ingresar fotos con un tamaño menor a 1mb");
                    fuImagen.Focus();
                    return;
                }

                //Evalúa si se realizó la modificacion en la base de datos
                if (Modificar(idAgenda, codigo, ref fuImagen, nombre, email, habilitado, lineaDirecta, interno, corporativo, accesoDirecto, idCargo, idUbicacion))
                {
                    // Leaves edit mode and rebinds with the current filter.
                    gvAgenda.EditIndex = -1;
                    LoadGvAgendaAll(txbBuscar.Text);
                    Mensage("Modificacion relizada con éxito :)");
                }
                else
                {
                    Mensage("No se pudo realizar la modificación por favor vuelvalo a intentar :(");
                }
            }
            catch (Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        /// <summary>
        /// Este metodo carga los datos en en gridview depende del RowDataBound
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void gvAgenda_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            try
            {
                //Evalúa si es una fila de datos
                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    // instancia el ddl del area
                    DropDownList ddlArea = (DropDownList)e.Row.FindControl("ddlAreaEdit");
                    // The edit controls exist only in the row being edited, so FindControl returns
                    // null for every other row.
                    if (ddlArea != null) //Evalúa si la fila esta en modo edicion
                    {
                        //recupero el valor selecciona del ddlArea
                        int idArea = Convert.ToInt32(ddlArea.SelectedValue);
                        DropDownList ddlCargo = (DropDownList)e.Row.FindControl("ddlCargoEdit");
                        if (ddlCargo != null)
                        {
                            HiddenField hfIdCargoEdit = (HiddenField)e.Row.FindControl("hfIdCargoEdit");
                            // The row's stored cargo comes from a hidden field and is reselected
                            // after the list is rebound to the row's area; for example, area 3 and
                            // cargo 12 give the cargos of area 3 with 12 selected.
                            int idCargo = Convert.ToInt32(hfIdCargoEdit.Value);

                            ddlCargoLoad(ref ddlCargo, idCargo, idArea);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        /// <summary>
        /// Espelo de ddlCargoLoad cuando van a modificar la agenda
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ddlAreaEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Se instancia el ddlArea que se modifico 
                DropDownList ddlAreaSender = (DropDownList)sender;
                int idArea = 0;

                // On a successful parse, the edit row's cargo list is reloaded for the new area
                // with its placeholder selected.
                if (int.TryParse(ddlAreaSender.SelectedValue, out idArea)) //Evalúa si el valor que tiene ddl area es correcto
                {
                    // The sender is the area list inside the edit row, so the matching cargo list
                    // is found through EditIndex.
                    DropDownList ddlCargo = (DropDownList)gvAgenda.Rows[gvAgenda.EditIndex].FindControl("ddlCargoEdit");
                    ddlCargoLoad(ref ddlCargo, idArea);
                }
                else
                {
                    Mensage("Ocurrió un problema por favor vuelvalo a intentar");
                }
            }
            catch (Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        /// <summary>
        /// Este metodo buscar la agenda en gridview
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnBuscar_Click(object sender, EventArgs e)
        {
            try
            {
                // A blank search box shows every entry.
                LoadGvAgendaAll(txbBuscar.Text);
            }
            catch (Exception ex)
            {
                Mensage(ex.Message);
            }
        }

        #endregion "CONTROLS TRIGGER"
    }
}
