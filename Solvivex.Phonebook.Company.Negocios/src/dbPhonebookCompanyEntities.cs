/*
 * Maps the phonebook's seven tables onto Entity Framework 6 entity sets and exposes two PostgreSQL
 * set-returning functions as queries. The static constructor turns off database initialization
 * before any context exists. The default constructor reads its connection string from
 * configuration by name. OnModelCreating fixes the schema, table names, keys and relationships
 * that EF would otherwise infer. The two sp_ methods skip the model and run raw SQL, filling the
 * result classes by column name.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace Solvivex.Phonebook.Company.Negocios
{
    /// <summary>
    /// Contexto de datos del directorio. Las tablas y funciones estan en db/dbPhonebookCompany.sql.
    /// </summary>
    public class dbPhonebookCompanyEntities : DbContext
    {
        static dbPhonebookCompanyEntities()
        {
            // Passing null means EF never creates, checks or migrates the database, so the tables
            // must already exist.
            Database.SetInitializer<dbPhonebookCompanyEntities>(null);
        }

        /// <summary>
        /// The "name=" form makes EF throw when the config has no connection string of that name,
        /// instead of treating the text as a database name.
        /// </summary>
        public dbPhonebookCompanyEntities()
            : base("name=dbPhonebookCompanyEntities")
        {
        }

        public virtual DbSet<Acceso> Acceso { get; set; }
        public virtual DbSet<Agenda> Agenda { get; set; }
        public virtual DbSet<Area> Area { get; set; }
        public virtual DbSet<Cargo> Cargo { get; set; }
        public virtual DbSet<Rol> Rol { get; set; }
        public virtual DbSet<Ubicacion> Ubicacion { get; set; }
        public virtual DbSet<Usuario> Usuario { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Every table is looked up in the PostgreSQL schema "public" rather than EF's default
            // "dbo".
            modelBuilder.HasDefaultSchema("public");
            // Without this EF would look for plural table names; with it each table takes the
            // class name, e.g. "Area".
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();

            // Keys are set explicitly because names like IdArea match neither of EF's "Id" or
            // "AreaId" key conventions.
            modelBuilder.Entity<Acceso>().HasKey(a => a.IdAcceso);
            modelBuilder.Entity<Agenda>().HasKey(a => a.IdAgenda);
            modelBuilder.Entity<Area>().HasKey(a => a.IdArea);
            modelBuilder.Entity<Cargo>().HasKey(c => c.IdCargo);
            modelBuilder.Entity<Rol>().HasKey(r => r.IdRol);
            modelBuilder.Entity<Ubicacion>().HasKey(u => u.IdUbicacion);
            modelBuilder.Entity<Usuario>().HasKey(u => u.IdUsuario);

            // Each relation is required, so its foreign key is non-nullable in the model and EF
            // loads the navigation with an inner join.
            modelBuilder.Entity<Cargo>().HasRequired(c => c.Area).WithMany(a => a.Cargo).HasForeignKey(c => c.IdArea);
            modelBuilder.Entity<Agenda>().HasRequired(a => a.Cargo).WithMany(c => c.Agenda).HasForeignKey(a => a.IdCargo);
            modelBuilder.Entity<Agenda>().HasRequired(a => a.Ubicacion).WithMany(u => u.Agenda).HasForeignKey(a => a.IdUbicacion);
            modelBuilder.Entity<Usuario>().HasRequired(u => u.Rol).WithMany(r => r.Usuario).HasForeignKey(u => u.IdRol);

            // The link tables have no entity of their own: EF adds and removes rows in RolAcceso
            // and UsuarioAgenda when these collections change, with the role or user id as the
            // left key.
            modelBuilder.Entity<Rol>().HasMany(r => r.Acceso).WithMany(a => a.Rol)
                .Map(m => m.ToTable("RolAcceso").MapLeftKey("IdRol").MapRightKey("IdAcceso"));
            modelBuilder.Entity<Usuario>().HasMany(u => u.Agenda).WithMany(a => a.Usuario)
                .Map(m => m.ToTable("UsuarioAgenda").MapLeftKey("IdUsuario").MapRightKey("IdAgenda"));
        }

        /// <summary>
        /// The {0} becomes a parameter holding idRol rather than inlined text. Results are not
        /// tracked by the context, and the query runs only when the result is enumerated.
        /// </summary>
        public virtual IEnumerable<sp_ObtenerAccesoPorRol_Result> sp_ObtenerAccesoPorRol(short idRol)
        {
            return Database.SqlQuery<sp_ObtenerAccesoPorRol_Result>("SELECT * FROM sp_ObtenerAccesoPorRol({0})", idRol);
        }

        /// <summary>
        /// Same pattern for the accesses not linked to the role; each new enumeration runs the
        /// query again.
        /// </summary>
        public virtual IEnumerable<sp_ObtenerAccesosNoAsociados_Result> sp_ObtenerAccesosNoAsociados(short idRol)
        {
            return Database.SqlQuery<sp_ObtenerAccesosNoAsociados_Result>("SELECT * FROM sp_ObtenerAccesosNoAsociados({0})", idRol);
        }
    }
}
