/*
 * Rol is a role record that also saves and reads itself. Each instance method opens its own
 * dbPhonebookCompanyEntities context, works on the Rol set and reports whether SaveChanges changed
 * any row. Roles link to Usuario entries and to Acceso entries, and IsRolTienePermiso decides
 * permissions from the URL of those Acceso entries.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;

namespace Solvivex.Phonebook.Company.Negocios
{
    public class Rol
    {
        private dbPhonebookCompanyEntities db;

        /// <summary>
        /// Both collections start empty, so callers can add to them before saving without a null
        /// check.
        /// </summary>
        public Rol()
        {
            this.Usuario = new HashSet<Usuario>();
            this.Acceso = new HashSet<Acceso>();
        }

        public short IdRol { get; set; }
        public string Descripcion { get; set; }

        public virtual ICollection<Usuario> Usuario { get; set; }
        public virtual ICollection<Acceso> Acceso { get; set; }

        public bool Guardar()
        {
            try
            {
                using (db = new dbPhonebookCompanyEntities())
                {
                    db.Rol.Add(this);
                    // Returns true only when SaveChanges reports at least one affected row; any
                    // exception reaches the caller unchanged.
                    return (db.SaveChanges() > 0) ? true : false;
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
                    // Only Descripcion is copied onto the loaded row, and a role whose IdRol
                    // matches no row gives false.
                    Rol rol = db.Rol
                        .FirstOrDefault(r => r.IdRol == this.IdRol);
                    if (rol != null)
                    {
                        rol.Descripcion = this.Descripcion;
                        return (db.SaveChanges() > 0) ? true : false;
                    }else
                        return false;
                }
            }
            catch
            {
                throw;
            }
        }

        public bool IsRolTienePermiso(short id, string url)
        {
            using (db = new dbPhonebookCompanyEntities())
            {
                Rol rol = db.Rol
                    .FirstOrDefault(r => r.IdRol == id);
                if (rol != null)
                {
                    // URL is compared in memory by an exact, case-sensitive string match; a
                    // missing role and a role with no matching Acceso both give false.
                    if (rol.Acceso.Where(r => r.URL.Equals(url)).ToList().Count > 0)
                        return true;
                    else return false;
                
                }
                return false;
            }
        }

        public List<Rol> GetAll()
        {
            db = new dbPhonebookCompanyEntities();
            List<Rol> roles = db.Rol.ToList();
            return roles;
        }

        public static Rol getRol(short idRol)
        {
            dbPhonebookCompanyEntities db = new dbPhonebookCompanyEntities();

            Rol rol = db.Rol.FirstOrDefault(r => r.IdRol == idRol);

            // An unknown idRol yields a new Rol with IdRol 0, null Descripcion and empty
            // collections, never null.
            return (rol != null) ? rol : new Rol();
        }
    }
}
