/*
 * Usuario is a user account that stores and checks its own password. Guardar hashes Clave before
 * it inserts the user, Modificar hashes Clave again only when it differs from the stored value,
 * and Autenticar hashes a typed Clave with the stored salt and compares the two strings. Each
 * method opens its own dbPhonebookCompanyEntities context and finds users by IdUsuario or by an
 * exact Nombre. getIdRol yields the kind of short role id that Rol.IsRolTienePermiso takes.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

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
                        // A Clave equal to the stored salt:hash string is kept as it is; any other
                        // value counts as a new plain password and is hashed with a fresh salt.
                        // Example: sending back the loaded Clave unchanged leaves the stored hash
                        // intact.
                        user.Clave = Clave == user.Clave ? Clave : HashClave(Clave);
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

        /// <summary>
        /// Deletes by the idUsuario argument, not by this instance's own IdUsuario; an unknown id
        /// gives false.
        /// </summary>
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
                    // Clave is overwritten on this instance before Add, so after Guardar it holds
                    // the salt:hash string and no longer the plain text.
                    Clave = HashClave(Clave);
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
            using (db = new dbPhonebookCompanyEntities())
            {
                Usuario user = db.Usuario.FirstOrDefault(u => u.Nombre.Equals(login));
                if (user != null)
                    return user.IdRol;
                // 0 means no user has exactly this Nombre.
                return 0;
            }
        }

        //Metodo para autenticar un usuario
        public bool Autenticar()
        {
            using (db = new dbPhonebookCompanyEntities())
            {
                Usuario usuario = db.Usuario
                    .FirstOrDefault(u => u.Nombre.Equals(Nombre) && u.Disponible==true);
                // Only available users are considered. The typed Clave is hashed with the salt
                // taken from the stored value, so equal strings mean the same password.
                if (usuario != null && usuario.Clave == HashClave(Clave, usuario.Clave))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// The stored Clave is "salt:hash", both Base64, the hash being PBKDF2 with SHA-256. With
        /// no stored value a new random salt is taken; with one, its salt is reused so that the
        /// results compare.
        /// </summary>
        private static string HashClave(string clave, string guardada = null)
        {
            // Only a value that splits into exactly two parts reuses its salt. A null stored value
            // becomes an empty string, which splits into one part, so a new 16-byte salt is drawn.
            string[] partes = (guardada ?? string.Empty).Split(':');
            byte[] sal = new byte[16];
            if (partes.Length == 2)
                sal = Convert.FromBase64String(partes[0]);
            else
                using (var rng = RandomNumberGenerator.Create())
                    rng.GetBytes(sal);
            // A null clave is hashed as empty. The result is the salt in Base64, a colon, and the
            // 32-byte PBKDF2 output in Base64; the salt has 16 bytes when it is new.
            using (var pbkdf2 = new Rfc2898DeriveBytes(clave ?? string.Empty, sal, 100000, HashAlgorithmName.SHA256))
                return Convert.ToBase64String(sal) + ":" + Convert.ToBase64String(pbkdf2.GetBytes(32));
        }

        public static Usuario getUsuario(String login)
        {
            dbPhonebookCompanyEntities db = new dbPhonebookCompanyEntities();
            Usuario user = db.Usuario.FirstOrDefault(u => u.Nombre.Equals(login));
            if (user != null)
                return user;
            // An unknown login yields a blank Usuario with IdUsuario 0 and IdRol 0, never null.
            return new Usuario();
        }
    }
}
