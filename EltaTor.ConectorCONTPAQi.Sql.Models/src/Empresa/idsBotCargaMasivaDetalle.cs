/*
 * Outcome of one row of a bulk load. It holds the row number, the RFC, name and phone read, a
 * result and optional reason, flags for what already existed, and the ids created for the customer
 * and phone.
 */
using System;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa
{
    public class idsBotCargaMasivaDetalle
    {
        /// <summary>
        /// This key is a long while IdCarga is an int, so detail rows may exceed the int range.
        /// </summary>
        public long IdCargaDetalle { get; set; }
        public int IdCarga { get; set; }
        public int NumeroFila { get; set; }
        /// <summary>
        /// These four strings start null through null! and must be assigned before use.
        /// </summary>
        public string RFC { get; set; } = null!;
        public string NombreCliente { get; set; } = null!;
        public string Telefono { get; set; } = null!;
        public string Resultado { get; set; } = null!;
        public string? Motivo { get; set; }
        public bool ClienteExistente { get; set; }
        public bool TelefonoExistente { get; set; }
        public bool RelacionExistente { get; set; }
        public DateTime FechaProcesamiento { get; set; }
        public string? PayloadOriginal { get; set; }
        /// <summary>
        /// These are plain ints, so a row that generated nothing keeps the default 0, not null.
        /// </summary>
        public int IdClienteGenerado { get; set; }
        public int IdTelefonoGenerado { get; set; }

        /// <summary>
        /// Queda en null hasta que se carga; IdCarga basta para la relacion.
        /// </summary>
        public virtual idsBotCargaMasiva CargaMasiva { get; set; }
    }
}
