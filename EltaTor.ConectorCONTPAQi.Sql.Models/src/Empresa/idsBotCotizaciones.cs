/*
 * Quote raised in a conversation for a customer. It holds the CONTPAQ folio, creation date,
 * decimal total, whether a PDF was made and its path, a numeric status, its detail lines and the
 * customer navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa
{
    public class idsBotCotizaciones
    {
        public int IdCotizacion {get;set;}
        public int IdConversacion { get; set; }
        public int IdCliente { get; set; }
        public int FolioCONTPAQ { get; set; }
        public DateTime FechaCreacion { get; set; }
        /// <summary>
        /// The total is decimal, so money amounts keep exact base-10 cents.
        /// </summary>
        public decimal Total { get; set; }
        public bool PdfGenerado { get; set; }
        /// <summary>
        /// RutaPdf has no default and stays null on a new instance until it is set.
        /// </summary>
        public String RutaPdf { get; set; }
        public int Estatus { get; set; }

        /// <summary>
        /// Get-only and starts empty.
        /// </summary>
        public virtual ICollection<idsBotCotizacionDetalles> CotizacionDetalles { get; } = new List<idsBotCotizacionDetalles>();
        /// <summary>
        /// Queda en null hasta que se carga; IdCliente basta para la relacion.
        /// </summary>
        public virtual idsBotClientes Cliente { get; set; }

    }
}
