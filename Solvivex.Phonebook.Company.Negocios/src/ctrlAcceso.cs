/*
 * Brings a role's set of accesses in line with two lists the caller fills in. Accesses in
 * ListaAccesoAsociados are linked to the role, and those in ListaAccesoDisponibles are unlinked.
 * All changes are saved with one SaveChanges call.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solvivex.Phonebook.Company.Negocios
{
    public class ctrlAcceso
    {
        private dbPhonebookCompanyEntities db;

        public Rol Rol { get; set; }

        public List<Acceso> ListaAccesoAsociados { get; set; }

        public List<Acceso> ListaAccesoDisponibles { get; set; }

        public ctrlAcceso()
        {
            // This one context is disposed at the end of Actualizar, so an instance serves a
            // single call. ListaAccesoDisponibles is not created here and must be set before that
            // call.
            db = new dbPhonebookCompanyEntities();
            Rol = new Rol();
            ListaAccesoAsociados = new List<Acceso>();
        }

        public bool Actualizar()
        {
            int result = 0;

            using (db)
            {
                // Rol.IdRol must name a stored role; otherwise rol is null and the loops below
                // throw.
                var rol = db.Rol.FirstOrDefault(ro => ro.IdRol == Rol.IdRol);

                foreach (var item in ListaAccesoAsociados)
                {
                    var buscarAcceso = rol.Acceso.FirstOrDefault(a => a.IdAcceso == item.IdAcceso);

                    // Accesses already linked are skipped, so duplicates in the list add nothing.
                    if (buscarAcceso == null)
                    {
                        var acceso = db.Acceso.FirstOrDefault(ac => ac.IdAcceso == item.IdAcceso);

                        rol.Acceso.Add(acceso);
                    }
                }

                foreach (var item in ListaAccesoDisponibles)
                {
                    var buscarAcceso = rol.Acceso.FirstOrDefault(a => a.IdAcceso == item.IdAcceso);

                    if (buscarAcceso != null)
                    {
                        rol.Acceso.Remove(buscarAcceso);
                    }
                }

                result = db.SaveChanges();
            }

            // Also returns false when both lists already match the role, since nothing is written.
            if (result > 0)
                return true;

            return false;
        }
    }
}
