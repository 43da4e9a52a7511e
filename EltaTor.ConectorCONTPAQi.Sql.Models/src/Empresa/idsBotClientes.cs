/*
 * Chat customer linked to a company id and identified by RFC. It has an optional CONTPAQ code,
 * name and main phone, an active flag, a sync date, a price list number, and collections of its
 * quotes and phones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa
{
    public class idsBotClientes
    {
        public int IdCliente { get; set; }
        public int IdEmpresaComercial { get; set; }
        public string? CodigoClienteCONTPAQ { get; set; }
        /// <summary>
        /// RFC starts null through null!, so set it before use.
        /// </summary>
        public string RFC { get; set; } = null!;
        public string? Nombre { get; set; }
        public string? TelefonoPrincipal { get; set; }
        public bool Activo { get; set; }
        public DateTime? FechaSincronizacion { get; set; }
        public int ListaPrecio { get; set; }

        /// <summary>
        /// Both collections are get-only and start empty, so they can be filled but not replaced.
        /// </summary>
        public virtual ICollection<idsBotCotizaciones> Cotizacion { get; } = new List<idsBotCotizaciones>();
        public virtual ICollection<idsBotTelefonos> Telefonos { get; } = new List<idsBotTelefonos>();
    }
}
