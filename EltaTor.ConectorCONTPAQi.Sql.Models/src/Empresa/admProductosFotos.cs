using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa
{
    /// <summary>
    /// Registro de una foto de producto; solo guarda el nombre y la ruta o URL, no el contenido de
    /// la imagen.
    /// </summary>
    public class admProductosFotos
    {
        public int CIDFOTOPRODUCTO { get; set; } // ID
        public string CNOMBREFOTOPRODUCTO{ get; set; } // Nombre de la imagen
        public string CFOTOPRODUCTO { get; set; } // URL o ruta del archivo
    }
}
