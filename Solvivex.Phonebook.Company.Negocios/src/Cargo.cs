/*
 * Represents a Cargo that belongs to an area and saves, updates and reads Cargo rows, each call
 * with its own dbPhonebookCompanyEntities context. A write counts as successful when SaveChanges
 * writes at least one row. New codes are five-digit, zero-padded numbers that grow in steps of ten
 * from the highest stored code.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solvivex.Phonebook.Company.Negocios
{
    public class Cargo
    {
        public Cargo()
        {
            Agenda = new HashSet<Agenda>();
        }

        public short IdCargo { get; set; }
        public string Codigo { get; set; }
        public string Descripcion { get; set; }
        public short IdArea { get; set; }

        public virtual ICollection<Agenda> Agenda { get; set; }
        public virtual Area Area { get; set; }

        private dbPhonebookCompanyEntities db;

        public bool Guardar()
        {
            using (db = new dbPhonebookCompanyEntities())
            {
                db.Cargo.Add(this);
                return (db.SaveChanges() > 0 ? true : false);
            }
        }

        public bool Modificar()
        {
            using (db = new dbPhonebookCompanyEntities())
            {
                // An unknown IdCargo returns false. IdArea is copied as well, so an update can
                // move the row to another area.
                var cargo = db.Cargo.FirstOrDefault(c => c.IdCargo == IdCargo);

                if (cargo != null)
                {
                    cargo.Codigo = Codigo;
                    cargo.Descripcion = Descripcion;
                    cargo.IdArea = IdArea;

                    return (db.SaveChanges() > 0 ? true : false);
                }
                return false;
            }
        }

        public List<Cargo> GetAll()
        {
            db = new dbPhonebookCompanyEntities();

            return db.Cargo.ToList();
        }

        public List<Cargo> GetListCargoOfIdArea(int id)
        {
            using (db = new dbPhonebookCompanyEntities())
            {
                // The list is read before the using block disposes the context.
                return db.Cargo.Where(c => c.IdArea == id).ToList();
            }
        }

        public string GetCodigoOfCargoNext()
        {
            using (db = new dbPhonebookCompanyEntities())
            {
                // Codigo is sorted as a string, which matches numeric order only while all codes
                // have the same length; the five-digit padding below keeps them that way.
                var cargo = db.Cargo.OrderByDescending(a => a.Codigo).Take(5).ToList();

                if (cargo != null && cargo.Count > 0)
                    return (Convert.ToInt32(cargo[0].Codigo) + 10).ToString().PadLeft(5, '0');
                // This is the first code when no Cargo exists.
                return "01010";
            }
        }

        public static Cargo GetCargo(int idCargo)
        {
            return new dbPhonebookCompanyEntities().Cargo.FirstOrDefault(c => c.IdCargo == idCargo);
        }
    }
}
