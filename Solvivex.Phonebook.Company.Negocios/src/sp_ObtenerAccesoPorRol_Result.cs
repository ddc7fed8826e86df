/*
 * Holds one result row of Acceso fields, such as Codigo, URL, Posicion, AccesoRoot and the
 * Habilitado and Clic flags, and has no behavior.
 */
namespace Solvivex.Phonebook.Company.Negocios
{
    public class sp_ObtenerAccesoPorRol_Result
    {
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
    }
}
