/*
 * Temporary cart line tied to a conversation. Every field except the two ids is nullable, so a
 * line can hold a search term before a product, price or quantity is known.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa
{
    public class idsBotCarritoTemporal
    {
        public int IdCarrito {get;set;}
        public int IdConversacion { get; set; }
        public String? CodigoProducto { get; set; }
        public int? IdProducto { get; set; }
        public int? IdCaracteristica { get; set; }
        /// <summary>
        /// Precio is decimal and Cantidad is double, so multiplying them needs an explicit
        /// conversion.
        /// </summary>
        public decimal? Precio { get; set; }
        public double? Cantidad { get; set; }
        public String? Nombre { get; set; }
        public String? BusquedaProducto { get; set; }
        public int? Siguiente { get; set; }
        public int? Anterior { get; set; }
    }
}
