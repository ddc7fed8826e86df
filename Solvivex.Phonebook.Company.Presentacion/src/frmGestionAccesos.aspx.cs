/*
 * Role access-management page: the user picks a Rol and moves Acceso entries between a box of
 * available accesses and a box of accesses associated with that role, then saves. Both lists are
 * kept as working copies in session state under "ListaAccesoDisponibles" and
 * "ListaAccesoAsociados". The role-based load methods fill the copies from the data layer, the
 * move methods edit them, and the parameterless load methods rebind the boxes from them. Nothing
 * is stored until btnRegistrar_Click hands both lists and the chosen Rol to ctrlAcceso.Actualizar.
 * Permission is checked on first load and again before each role change, move or save.
 */
using Solvivex.Phonebook.Company.Negocios;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Solvivex.Phonebook.Company.Presentacion
{
    public partial class frmGestionAccesos : Page
    {
        /// <summary>
        /// Shows msg as a JavaScript alert after load, with the text escaped for a single-quoted
        /// literal; every call shares the "alert" key.
        /// </summary>
        void Mensage(string msg)
        {
            ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "alert", "alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');", true);
        }

        /// <summary>
        /// Rebinds the associated box from the session copy without querying, so unsaved moves show
        /// up.
        /// </summary>
        private void loadlbAccesosAsociados()
        {
            List<Acceso> listaAccesoActual = (List<Acceso>)Session["ListaAccesoAsociados"];
            lbAccesosAsociados.DataValueField = "IdAcceso";
            lbAccesosAsociados.DataTextField = "Nombre";
            lbAccesosAsociados.DataSource = listaAccesoActual;
            lbAccesosAsociados.DataBind();
        }

        /// <summary>
        /// Queries the accesses granted to idRol and binds them. The list is then stored in session
        /// as the working copy that moves and saves operate on.
        /// </summary>
        private void loadlbAccesosAsociados(short idRol)
        {
            List<Acceso> listaAccesoActual = new Acceso().getAccesoPorRol(idRol);

            lbAccesosAsociados.DataValueField = "IdAcceso";
            lbAccesosAsociados.DataTextField = "Nombre";
            lbAccesosAsociados.DataSource = listaAccesoActual;
            lbAccesosAsociados.DataBind();

            Session["ListaAccesoAsociados"] = listaAccesoActual;
        }

        /// <summary>
        /// Rebinds the available box from the session copy without querying.
        /// </summary>
        private void loadlbAccesosDisponibles()
        {
            List<Acceso> listaAccesoActual = (List<Acceso>)Session["ListaAccesoDisponibles"];
            lbAccesosDisponibles.DataValueField = "IdAcceso";
            lbAccesosDisponibles.DataTextField = "Nombre";
            lbAccesosDisponibles.DataSource = listaAccesoActual;
            lbAccesosDisponibles.DataBind();

        }

        /// <summary>
        /// Queries the accesses not associated with idRol, binds them and stores them as the
        /// available working copy.
        /// </summary>
        private void loadlbAccesosDisponibles(short idRol)
        {
            List<Acceso> listaAccesoActual = new Acceso().getAccesoNoAsociadoPorRol(idRol);

            lbAccesosDisponibles.DataValueField = "IdAcceso";
            lbAccesosDisponibles.DataTextField = "Nombre";
            lbAccesosDisponibles.DataSource = listaAccesoActual;
            lbAccesosDisponibles.DataBind();

            Session["ListaAccesoDisponibles"] = listaAccesoActual;
        }

        /// <summary>
        /// Moves every selected item of the available box into the associated session list,
        /// rebuilding each entry from the ListItem so it carries only IdAcceso and Nombre. Matching
        /// entries are then removed from the available list by IdAcceso. For example, available
        /// {3,5,7} with 5 and 7 selected leaves available {3} and appends 5 and 7 to associated.
        /// Both session lists must exist, and the boxes are not rebound here.
        /// </summary>
        private void traspasarDatosDisponiblesDerecha()
        {
            List<Acceso> listaAccesoAsociados = (List<Acceso>)Session["ListaAccesoAsociados"];
            List<Acceso> listaAccesoDisponibles = (List<Acceso>)Session["ListaAccesoDisponibles"];

            List<Acceso> listaDesapetecer = new List<Acceso>();

            foreach (ListItem item in lbAccesosDisponibles.Items)
            {

                if (item.Selected)
                {
                    Acceso nuevoAcceso = new Acceso();
                    nuevoAcceso.IdAcceso = Convert.ToInt32(item.Value);
                    nuevoAcceso.Nombre = item.Text;

                    listaAccesoAsociados.Add(nuevoAcceso);
                    listaDesapetecer.Add(nuevoAcceso);
                }
            }
            Session["ListaAccesoAsociados"] = listaAccesoAsociados;
            foreach (Acceso itemDelete in listaDesapetecer)
            {
                // An id with no match makes FirstOrDefault return null, and removing null takes
                // nothing out.
                var itemBorrar = listaAccesoDisponibles.FirstOrDefault(X => X.IdAcceso == itemDelete.IdAcceso);
                listaAccesoDisponibles.Remove(itemBorrar);
            }

            Session["ListaAccesoDisponibles"] = listaAccesoDisponibles;
        }

        /// <summary>
        /// Mirror of the move to the right: selected associated items are appended to the available
        /// list, then removed from the associated list by IdAcceso.
        /// </summary>
        private void traspasarDatosAsociadosIzquierda()
        {
            List<Acceso> listaAccesoAsociados = (List<Acceso>)Session["ListaAccesoAsociados"];
            List<Acceso> listaAccesoDisponibles = (List<Acceso>)Session["ListaAccesoDisponibles"];

            List<Acceso> listaDesapetecer = new List<Acceso>();

            foreach (ListItem item in lbAccesosAsociados.Items)
            {

                if (item.Selected)
                {
                    Acceso nuevoAcceso = new Acceso();
                    nuevoAcceso.IdAcceso = Convert.ToInt32(item.Value);
                    nuevoAcceso.Nombre = item.Text;

                    listaAccesoDisponibles.Add(nuevoAcceso);

                    listaDesapetecer.Add(nuevoAcceso);
                }


            }
            Session["ListaAccesoDisponibles"] = listaAccesoDisponibles;

            foreach (Acceso itemDelete in listaDesapetecer)
            {
                var itemBorrar = listaAccesoAsociados.FirstOrDefault(X => X.IdAcceso == itemDelete.IdAcceso);
                listaAccesoAsociados.Remove(itemBorrar);
            }

            Session["ListaAccesoAsociados"] = listaAccesoAsociados;


        }

        /// <summary>
        /// Saving is allowed only when both session lists exist, that is, once a role has been
        /// loaded in this session; empty lists still pass.
        /// </summary>
        private bool validarDatos()
        {
            List<Acceso> listaAccesoActual = (List<Acceso>)Session["ListaAccesoAsociados"];
            List<Acceso> listaAccesoDisponible = (List<Acceso>)Session["ListaAccesoDisponibles"];
            if (listaAccesoActual == null)
            {
                return false;
            }
            if (listaAccesoDisponible == null)
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Returns false without saving when permission is missing. Otherwise it passes the two
        /// working lists and the Rol fetched for the selected id to ctrlAcceso, and returns what
        /// Actualizar reports.
        /// </summary>
        private bool Registrar()
        {
            if (!Utilitario.IsTienePermiso(this.AppRelativeVirtualPath))
            {
                return false;
            }

            ctrlAcceso crlRegistrar = new ctrlAcceso();

            List<Acceso> listaAccesoActual = (List<Acceso>)Session["ListaAccesoAsociados"];
            List<Acceso> listaAccesoDisponible = (List<Acceso>)Session["ListaAccesoDisponibles"];
            Rol r = Rol.getRol(Convert.ToInt16(ddlRol.SelectedValue));

            crlRegistrar.ListaAccesoAsociados = listaAccesoActual;
            crlRegistrar.ListaAccesoDisponibles = listaAccesoDisponible;
            crlRegistrar.Rol = r;

            return crlRegistrar.Actualizar();

        }

        protected void ddlRolLoad()
        {
            Rol rol = new Rol();
            ddlRol.DataValueField = "IdRol";
            ddlRol.DataTextField = "Descripcion";
            ddlRol.DataSource = rol.GetAll();
            ddlRol.DataBind();
            // Preselects role id 1, matching the lists that Page_Load loads for role 1 right
            // after.
            ddlRol.SelectedValue = "1";
        }

        public short getIdRol()
        {
            // Throws a FormatException when the selection is empty or not numeric.
            return short.Parse(ddlRol.SelectedValue);
        }

        /// <summary>
        /// Disables and hides the whole management panel.
        /// </summary>
        public void Bloquear()
        {
            pnlGestionAcceso.Enabled = false;
            pnlGestionAcceso.Visible = false;
        }



        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!this.IsPostBack)
                {
                    if (Utilitario.IsTienePermiso(this.AppRelativeVirtualPath))
                    {
                        ddlRolLoad();
                        // Role 1 matches the preselection made in ddlRolLoad.
                        loadlbAccesosDisponibles(1);
                        loadlbAccesosAsociados(1);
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

        protected void ddlRol_SelectedIndexChanged(object sender, EventArgs e)
        {

            try
            {
                if (!Utilitario.IsTienePermiso(this.AppRelativeVirtualPath))
                {
                    Bloquear();
                    return;
                }
                // Changing the role discards unsaved moves, because both session lists are
                // reloaded for the new role.
                short id = Convert.ToInt16(ddlRol.SelectedValue);
                loadlbAccesosAsociados(id);
                loadlbAccesosDisponibles(id);
            }
            catch (Exception ex)
            {

                Mensage(ex.Message);
            }


        }

        protected void btnDerecha_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Utilitario.IsTienePermiso(this.AppRelativeVirtualPath))
                {
                    Bloquear();
                    return;
                }
                // The session lists are edited first and the boxes rebound afterwards, because the
                // parameterless loads read from session.
                traspasarDatosDisponiblesDerecha();
                loadlbAccesosAsociados();
                loadlbAccesosDisponibles();
            }
            catch (Exception ex)
            {

                Mensage(ex.Message);
            }

        }

        protected void btnIzquierda_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Utilitario.IsTienePermiso(this.AppRelativeVirtualPath))
                {
                    Bloquear();
                    return;
                }
                traspasarDatosAsociadosIzquierda();
                loadlbAccesosAsociados();
                loadlbAccesosDisponibles();
            }
            catch (Exception ex)
            {

                Mensage(ex.Message);
            }

        }

        protected void btnRegistrar_Click(object sender, EventArgs e)
        {
            try
            {
                // Checks that both working lists exist before attempting to save.
                if (validarDatos())
                {
                    if (Registrar())
                    {
                        // After a successful save, reloading replaces the session copies with the
                        // stored state, so the boxes show what was saved.
                        short id = Convert.ToInt16(ddlRol.SelectedValue);
                        loadlbAccesosAsociados(id);
                        loadlbAccesosDisponibles(id);
                        Mensage("Se registro correctamente :)");
                    }
                    else
                    {
                        // Registrar returned false, either for lack of permission or because
                        // Actualizar reported no change.
                        Mensage("No se registraron cambios");
                    }

                }
                else
                {
                    Mensage("No se registraron cambios");
                }
            }
            catch (Exception ex)
            {

                Mensage(ex.Message);
            }

        }
    }
}
