using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;

namespace Solvivex.Phonebook.Company.Negocios
{
    public class Usuario
    {
        private dbPhonebookCompanyEntities db;

        public Usuario()
        {
            this.Agenda = new HashSet<Agenda>();
        }

        public int IdUsuario { get; set; }
        public string Nombre { get; set; }
        public string Clave { get; set; }
        public bool Disponible { get; set; }
        public short IdRol { get; set; }

        public virtual Rol Rol { get; set; }
        public virtual ICollection<Agenda> Agenda { get; set; }

        public bool Modificar()
        {
            try
            {
                using (db = new dbPhonebookCompanyEntities())
                {
                    Usuario user = db.Usuario
                    .FirstOrDefault(u => u.IdUsuario == this.IdUsuario);
                    if (user != null)
                    {
                        user.Nombre = Nombre;
                        user.Clave = Clave;
                        user.Disponible = Disponible;
                        user.IdRol = IdRol;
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

        public bool Eliminar(int idUsuario)
        {
            try
            {
                using (db = new dbPhonebookCompanyEntities())
                {
                    Usuario user = db.Usuario.FirstOrDefault(u => u.IdUsuario == idUsuario);
                    if (user != null)
                    {
                        db.Usuario.Remove(user);
                        return (db.SaveChanges() > 0) ? true : false;
                    }
                    else
                        return false;
                }
            }
            catch
            {
                throw;
            }
        }

        //Metodo para registrar un usuario nuevo
        public bool Guardar()
        {
            try
            {
                using (db = new dbPhonebookCompanyEntities())
                {
                    db.Usuario.Add(this);
                    if (db.SaveChanges() > 0)
                        return true;
                    else
                        return false;
                }
            }
            catch
            {
                throw;
            }
        }

        public List<Usuario> GetAll()
        {
            db = new dbPhonebookCompanyEntities();
            List<Usuario> usuarios = db.Usuario.ToList();
            return usuarios;
        }

        public short getIdRol(String login)
        {
            db = new dbPhonebookCompanyEntities();
            Usuario user = db.Usuario.FirstOrDefault(u => u.Nombre.Equals(login));
            if (user != null)
                return user.IdRol;
            return 0;
        }

        //Metodo para autenticar un usuario
        public bool Autenticar()
        {
            db = new dbPhonebookCompanyEntities();
            Usuario usuario = db.Usuario
                .FirstOrDefault(u => u.Nombre.Equals(Nombre) && u.Clave.Equals(Clave) && u.Disponible==true);
            if (usuario != null)
                return true;
            else
                return false;
        }

        public static Usuario getUsuario(String login)
        {
            dbPhonebookCompanyEntities db = new dbPhonebookCompanyEntities();
            Usuario user = db.Usuario.FirstOrDefault(u => u.Nombre.Equals(login));
            if (user != null)
                return user;
            return new Usuario();
        }
    }
}
