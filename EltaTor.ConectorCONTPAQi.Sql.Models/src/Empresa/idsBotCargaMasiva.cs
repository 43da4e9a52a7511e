/*
 * Header of a bulk load. It records the company, the load type, who loaded it and when, the
 * uploaded file bytes, processed and skipped row counts and a numeric status, and it owns its
 * per-row detail records.
 */
using System;
using System.Collections.Generic;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa
{
    public class idsBotCargaMasiva
    {
        public int IdCarga { get; set; }
        public int IdEmpresaComercial { get; set; }
        /// <summary>
        /// null! lets TipoCarga start null despite its non-nullable type, so assign it before use.
        /// </summary>
        public string TipoCarga { get; set; } = null!;
        public DateTime FechaCarga { get; set; }
        public string? Usuario { get; set; }
        public int RegistrosProcesados { get; set; }
        public int RegistrosOmitidos { get; set; }
        public byte[] Archivo { get; set; } = Array.Empty<byte>();
        public int Estatus { get; set; }

        /// <summary>
        /// Archivo and this list both start empty rather than null.
        /// </summary>
        public virtual ICollection<idsBotCargaMasivaDetalle> CargaMasivaDetalles { get; set; } = new List<idsBotCargaMasivaDetalle>();
    }
}
