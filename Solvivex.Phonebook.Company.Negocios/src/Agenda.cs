/*
 * Represents a phonebook entry that carries its own persistence. Each method opens a
 * dbPhonebookCompanyEntities context, then writes or queries Agenda rows. A write reports success
 * as whether SaveChanges wrote at least one row. Guardar inserts the instance itself, Modificar
 * copies its scalar fields onto the stored row with the same IdAgenda, and Eliminar removes the
 * row named by an id argument. The query methods differ in whether they include disabled entries,
 * filter Nombre by substring or sort by Nombre. The next code is taken from the highest Codigo in
 * string order, plus one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solvivex.Phonebook.Company.Negocios
{
    public class Agenda
    {
        /// <summary>
        /// Starts the Usuario collection empty so it is never null on a new entry.
        /// </summary>
        public Agenda()
        {
            Usuario = new HashSet<Usuario>();

        }

        public int IdAgenda { get; set; }
        public string Codigo { get; set; }
        public string Nombre { get; set; }
        public string Email { get; set; }
        public bool Habilitado { get; set; }
        public string ImagenRuta { get; set; }
        public string LineaDirecta { get; set; }
        public string Interno { get; set; }
        public string Corporativo { get; set; }
        public string AccesoDirecto { get; set; }
        public short IdCargo { get; set; }
        public short IdUbicacion { get; set; }

        public virtual Cargo Cargo { get; set; }
        public virtual Ubicacion Ubicacion { get; set; }
        public virtual ICollection<Usuario> Usuario { get; set; }

        private dbPhonebookCompanyEntities db;

        public bool Modificar()
        {
            using (db = new dbPhonebookCompanyEntities())
            {
                // The stored row is found by this instance's IdAgenda. An unknown id makes the
                // method return false without writing anything.
                var agenda = db.Agenda.FirstOrDefault(a => a.IdAgenda == IdAgenda);

                if (agenda != null)
                {
                    agenda.Codigo = Codigo;
                    agenda.Nombre = Nombre;
                    agenda.Email = Email;
                    agenda.Habilitado = Habilitado;
                    agenda.ImagenRuta = ImagenRuta;
                    agenda.LineaDirecta = LineaDirecta;
                    agenda.Interno = Interno;
                    agenda.Corporativo = Corporativo;
                    agenda.AccesoDirecto = AccesoDirecto;
                    agenda.IdCargo = IdCargo;
                    agenda.IdUbicacion = IdUbicacion;

                    // SaveChanges counts the rows it writes. When every copied value already
                    // equals the stored one, nothing is written and the result is false even
                    // though the row exists.
                    return db.SaveChanges() > 0 ? true : false;
                }
                return false;
            }
        }

        public bool Eliminar(int idAgenda)
        {
            using (db = new dbPhonebookCompanyEntities())
            {
                var agenda = db.Agenda.FirstOrDefault(a => a.IdAgenda == idAgenda);

                if (agenda != null)
                {
                    db.Agenda.Remove(agenda);
                    // Returns false both for an unknown id and when the delete writes no row.
                    return (db.SaveChanges() > 0 ? true : false);
                }
                return false;
            }
        }

        public bool Guardar()
        {
            using (db = new dbPhonebookCompanyEntities())
            {
                // The instance itself is added and inserted, so after the save it is the entity
                // that stands for the new row.
                db.Agenda.Add(this);
                if (db.SaveChanges() > 0)
                    return true;
            }
            return false;

        }

        public List<Agenda> GetAgendasRolAgenda()
        {
            db = new dbPhonebookCompanyEntities();

            // Reads only enabled entries, sorted by Nombre. LineaDirecta is not among the
            // projected columns, so it stays null on every returned entry.
            var lista = db.Agenda.Where(a => a.Habilitado == true)
                                 .Select(a => new
                                 {
                                     a.IdAgenda,
                                     a.Codigo,
                                     a.Nombre,
                                     a.Email,
                                     a.Habilitado,
                                     a.ImagenRuta,
                                     a.Interno,
                                     a.Corporativo,
                                     a.AccesoDirecto,
                                     a.IdCargo,
                                     a.IdUbicacion,
                                     a.Cargo,
                                     a.Ubicacion,

                                 }).OrderBy(a => a.Nombre);

            var lstAg = new List<Agenda>();

            foreach (var item in lista)
            {
                // Each projected row becomes a new Agenda that the context does not track,
                // carrying the Cargo and Ubicacion values read with it.
                var ag = new Agenda
                {
                    IdAgenda = item.IdAgenda,
                    Codigo = item.Codigo,
                    Nombre = item.Nombre,
                    Email = item.Email,
                    Habilitado = item.Habilitado,
                    ImagenRuta = item.ImagenRuta,
                    Interno = item.Interno,
                    Corporativo = item.Corporativo,
                    AccesoDirecto = item.AccesoDirecto,
                    IdCargo = item.IdCargo,
                    IdUbicacion = item.IdUbicacion,
                    Cargo = item.Cargo,
                    Ubicacion = item.Ubicacion

                };

                lstAg.Add(ag);
            }

            return lstAg;
        }

        public List<Agenda> GetAgendas()
        {
            db = new dbPhonebookCompanyEntities();

            // Returns enabled entries only, sorted by Nombre.
            return db.Agenda.Where(a => a.Habilitado == true).OrderBy(a => a.Nombre).ToList();
        }

        public List<Agenda> GetAgendas(string criterio)
        {
            db = new dbPhonebookCompanyEntities();

            // Matches a substring of Nombre among enabled entries. Unlike the overload without a
            // parameter, this result is not sorted.
            return db.Agenda.Where(a => a.Nombre.Contains(criterio) && a.Habilitado == true).ToList();
        }

        public List<Agenda> GetAgendasAll()
        {
            db = new dbPhonebookCompanyEntities();

            // Includes disabled entries, sorted by Nombre.
            return db.Agenda.OrderBy(a => a.Nombre).ToList();
        }

        public List<Agenda> GetAgendasAll(string criterio)
        {
            db = new dbPhonebookCompanyEntities();

            return db.Agenda.Where(a => a.Nombre.Contains(criterio)).OrderBy(a => a.Nombre).ToList();
        }

        public List<Agenda> GetAgendasPorArea(int id)
        {
            db = new dbPhonebookCompanyEntities();

            // Filters through the Cargo navigation, matching every entry whose Cargo has IdArea
            // equal to id, whether enabled or not.
            return db.Agenda.Where(a => a.Cargo.IdArea == id).ToList();
        }

        public List<Agenda> GetAgendasPorCargo(int id)
        {
            db = new dbPhonebookCompanyEntities();

            return db.Agenda.Where(a => a.IdCargo == id).ToList();
        }

        public List<Agenda> GetAgendasPorUbicacion(int id)
        {
            db = new dbPhonebookCompanyEntities();

            return db.Agenda.Where(a => a.IdUbicacion == id).ToList();
        }

        public string GetCodigoOfAgendaNext()
        {
            using (db = new dbPhonebookCompanyEntities())
            {
                // Codigo is text, so the sort uses string comparison: with codes "99" and "100",
                // "99" comes first. Only the first of the five rows read is used.
                var agenda = db.Agenda.OrderByDescending(a => a.Codigo).Take(5).ToList();

                if (agenda != null && agenda.Count > 0)
                    return (Convert.ToInt32(agenda[0].Codigo) + 1).ToString();
                // An empty table yields an empty string rather than a starting code.
                return string.Empty;
            }
        }

        public static Agenda GetAgendaTop()
        {
            // Uses the same string ordering as GetCodigoOfAgendaNext. When no entry exists, a new
            // empty Agenda is returned instead of null.
            var agenda = new dbPhonebookCompanyEntities().Agenda.OrderByDescending(a => a.Codigo).Take(5).ToList();
            if (agenda != null && agenda.Count > 0)
                return agenda[0];
            return new Agenda();
        }

        public static Agenda GetAgenda(int idAgenda)
        {
            // Returns null when no entry has that id.
            return new dbPhonebookCompanyEntities().Agenda.FirstOrDefault(a => a.IdAgenda == idAgenda);
        }
    }

}
