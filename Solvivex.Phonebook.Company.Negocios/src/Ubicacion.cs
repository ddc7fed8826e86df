/*
 * Ubicacion is a location record that saves and reads itself through its own
 * dbPhonebookCompanyEntities context, and each location links to Agenda entries. Guardar inserts a
 * location, Modificar changes the description of an existing row, and the two lookups read the
 * Ubicacion set.
 */
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;

namespace Solvivex.Phonebook.Company.Negocios
{
    public class Ubicacion
    {
        private dbPhonebookCompanyEntities db;

        public Ubicacion()
        {
            this.Agenda = new HashSet<Agenda>();
        }

        public short IdUbicacion { get; set; }
        public string Descripcion { get; set; }

        public virtual ICollection<Agenda> Agenda { get; set; }

        public bool Guardar()
        {
            try
            {
                using (db = new dbPhonebookCompanyEntities())
                {
                    db.Ubicacion.Add(this);
                    // True only if SaveChanges reports at least one written row; exceptions pass
                    // to the caller as thrown.
                    return (db.SaveChanges() > 0) ? true:false;
                }
            }
            catch
            {
                throw;
            }
        }

        public bool Modificar()
        {
            try
            {
                using (db = new dbPhonebookCompanyEntities())
                {
                    // Matches on IdUbicacion and copies only Descripcion; when no row matches, the
                    // method returns false and saves nothing.
                    Ubicacion ubicacion = db.Ubicacion
                            .FirstOrDefault(u => u.IdUbicacion == this.IdUbicacion);
                    if (ubicacion != null)
                    {
                        ubicacion.Descripcion = this.Descripcion;
                        return (db.SaveChanges() > 0) ? true : false;
                    }
                    return false;
                }
            }
            catch
            {
                throw;
            }
        }


        public List<Ubicacion> GetAll()
        {
            db = new dbPhonebookCompanyEntities();
            List<Ubicacion> ubicaciones = db.Ubicacion.ToList();
            return ubicaciones;
        }

        /// <summary>
        /// The int argument is compared with the short key. Unlike Rol.getRol, a missing id returns
        /// null here, so callers must check for it.
        /// </summary>
        public static Ubicacion GetUbicacion(int idUbicacion)
        {
            dbPhonebookCompanyEntities db = new dbPhonebookCompanyEntities();
            Ubicacion ubicacion = db.Ubicacion
                    .FirstOrDefault(u => u.IdUbicacion == idUbicacion);
            return ubicacion;
        }
    }
}
