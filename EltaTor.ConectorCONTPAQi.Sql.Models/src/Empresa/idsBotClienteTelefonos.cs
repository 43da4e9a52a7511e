using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa
{
    /// <summary>
    /// Relacion muchos a muchos entre cliente y telefono, con alta y baja.
    /// </summary>
    public class idsBotClienteTelefonos
    {
        public int IdClienteTelefono { get; set; }
        [ForeignKey("IdCliente")]
        public int IdCliente { get; set; }
        [ForeignKey("IdTelefono")]
        public int IdTelefono { get; set; }

        public bool Activo { get; set; } = true;
        /// <summary>
        /// Toma la hora local del equipo al construirse el objeto.
        /// </summary>
        public DateTime FechaAlta { get; set; } = DateTime.Now;
        public DateTime? FechaBaja { get; set; }

        public string? Observaciones { get; set; }

        /// <summary>
        /// Quedan en null hasta que se cargan; IdCliente e IdTelefono bastan para la relacion.
        /// </summary>
        public virtual idsBotClientes Cliente { get; set; }
        public virtual idsBotTelefonos Telefono { get; set; }
    }
}
