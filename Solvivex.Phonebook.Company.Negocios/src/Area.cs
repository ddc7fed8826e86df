/*
 * Area saves, updates and reads department rows through Entity Framework. Each call opens its own
 * dbPhonebookCompanyEntities context in the db field and disposes it before returning. Updates
 * find the row by IdArea and copy only Codigo and Descripcion onto it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solvivex.Phonebook.Company.Negocios
{
    /// <summary>
    /// A department that groups positions (Cargo).
    /// </summary>
    public class Area
    {
        public Area()
        {
            Cargo = new HashSet<Cargo>();
        }

        public short IdArea { get; set; }
        public string Codigo { get; set; }
        public string Descripcion { get; set; }

        public virtual ICollection<Cargo> Cargo { get; set; }

        private dbPhonebookCompanyEntities db;

        public bool Guardar()
        {
            using (db = new dbPhonebookCompanyEntities())
            {
                db.Area.Add(this);
                // Adds this instance itself, so any Cargo objects in its collection are inserted
                // with it.
                return (db.SaveChanges() > 0 ? true : false);
            }
        }

        public bool Modificar()
        {
            using (db = new dbPhonebookCompanyEntities())
            {
                var area = db.Area.FirstOrDefault(a => a.IdArea == IdArea);

                // No row with this IdArea gives false.
                if (area != null)
                {
                    area.Codigo = Codigo;
                    area.Descripcion = Descripcion;

                    // Also false when no value changed, since SaveChanges then reports 0 rows.
                    return (db.SaveChanges() > 0 ? true : false);
                }

                return false;
            }
        }

        public List<Area> GetAll()
        {
            using (db = new dbPhonebookCompanyEntities())
            {
                // ToList reads the rows before the using block disposes the context.
                return db.Area.ToList();
            }
        }

        /// <summary>
        /// Area codes step by 1000 as five-digit strings: "01000" gives "02000". An empty table
        /// gives "01000". Lexical ordering finds the true maximum only while all codes share the
        /// same width.
        /// </summary>
        public string GetCodigoOfAreaNext()
        {
            using (db = new dbPhonebookCompanyEntities())
            {
                // Only the first of the five rows taken is used.
                var area = db.Area.OrderByDescending(a => a.Codigo).Take(5).ToList();

                if (area != null && area.Count > 0)
                    return (Convert.ToInt32(area[0].Codigo) + 1000).ToString().PadLeft(5, '0');
                return "01000";
            }
        }
    }

}
