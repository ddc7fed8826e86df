/*
 * Represents a menu access entry and reads lists of accesses from the dbPhonebookCompanyEntities
 * context. getAcceso returns every stored access as entities read from the context.
 * getAccesoPorRol and getAccesoNoAsociadoPorRol instead call a stored procedure for a role id and
 * copy each returned row into a new Acceso object that is never added to the context. Those copies
 * carry only the scalar fields, and their Rol collection stays the empty set the constructor
 * creates.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solvivex.Phonebook.Company.Negocios
{
    public class Acceso
    {
        /// <summary>
        /// Starts the Rol collection as an empty set, so code that adds roles to a new access never
        /// finds it null.
        /// </summary>
        public Acceso()
        {
            Rol = new HashSet<Rol>();
        }

        public int IdAcceso { get; set; }

        public string Codigo { get; set; }

        public string Nombre { get; set; }

        public string Descripcion { get; set; }

        public string Icono { get; set; }

        public short Posicion { get; set; }

        public string URL { get; set; }

        public bool Habilitado { get; set; }

        public bool Clic { get; set; }

        public string AccesoRoot { get; set; }

        public virtual ICollection<Rol> Rol { get; set; }

        private dbPhonebookCompanyEntities db;

        public List<Acceso> getAcceso()
        {
            // Returns every access with no filter on Habilitado or on role and in no set order.
            db = new dbPhonebookCompanyEntities();

            return db.Acceso.ToList();
        }

        public List<Acceso> getAccesoPorRol(short idRol)
        {
            using (db = new dbPhonebookCompanyEntities())
            {
                // Rows for the given role come from the sp_ObtenerAccesoPorRol stored procedure.
                // They are enumerated below while the context is still open, because the using
                // block disposes the context when the method returns.
                var result = db.sp_ObtenerAccesoPorRol(idRol);

                if (result != null)
                {
                    var listaResult = new List<Acceso>();

                    foreach (var item in result)
                    {
                        var acceso = new Acceso
                        {
                            IdAcceso = item.IdAcceso,
                            Codigo = item.Codigo,
                            Nombre = item.Nombre,
                            Descripcion = item.Descripcion,
                            Icono = item.Icono,
                            Posicion = item.Posicion,
                            URL = item.URL,
                            Habilitado = item.Habilitado,
                            Clic = item.Clic,
                            AccesoRoot = item.AccesoRoot,
                        };

                        listaResult.Add(acceso);
                    }

                    return listaResult;
                }

                // Reached only when the procedure call yields null, so callers get an empty list
                // instead of null.
                return new List<Acceso>();

            }
        }

        public List<Acceso> getAccesoNoAsociadoPorRol(short idRol)
        {
            using (db = new dbPhonebookCompanyEntities())
            {
                // Uses the same mapping as getAccesoPorRol, but over the rows that
                // sp_ObtenerAccesosNoAsociados returns for the same role id.
                var result = db.sp_ObtenerAccesosNoAsociados(idRol);

                if (result != null)
                {
                    var listaResult = new List<Acceso>();

                    foreach (var item in result)
                    {
                        var acceso = new Acceso
                        {
                            IdAcceso = item.IdAcceso,
                            Codigo = item.Codigo,
                            Nombre = item.Nombre,
                            Descripcion = item.Descripcion,
                            Icono = item.Icono,
                            Posicion = item.Posicion,
                            URL = item.URL,
                            Habilitado = item.Habilitado,
                            Clic = item.Clic,
                            AccesoRoot = item.AccesoRoot,

                        };

                        listaResult.Add(acceso);
                    }

                    return listaResult;
                }

                return new List<Acceso>();

            }
        }

       
    }

}
