/*
 * Plain data carrier with no logic. Each instance is one row that combines a warehouse and a
 * product with one lot, customs entry or serial record, along with its quantity, cost, dates and
 * customs fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa
{
    public class CapasProductos
    {
        public int CIDALMACEN { get; set; }
        public int CIDPRODUCTO { get; set; }
        public string CCODIGOALMACEN { get; set; }
        public string CNOMBREALMACEN { get; set; }
        public string codigoproducto { get; set; }
        public string descripcion { get; set; }
        public string CNUMEROLOTE { get; set; }
        public string CPEDIMENTO { get; set; }
        public string CNUMEROSERIE { get; set; }
        /// <summary>
        /// CEXISTENCIA is a double, so fractional quantities fit. Checks against zero can carry
        /// rounding error, for example 0.1 + 0.2 does not equal 0.3 exactly.
        /// </summary>
        public double CEXISTENCIA { get; set;}
        public int CIDCAPA { get; set; }
        public int CIDSERIE { get; set; }
        public int ctipocapa { get; set; }
        public DateTime CFECHA { get; set; }
        public DateTime CFECHACADUCIDAD { get; set; }
        public DateTime CFECHAFABRICACION { get; set; }
        public string CADUANA { get; set; }
        public DateTime CFECHAPEDIMENTO { get; set; }
        /// <summary>
        /// CTIPOCAMBIO and CCOSTO are doubles too, so any product of the two is not decimal-exact.
        /// </summary>
        public double CTIPOCAMBIO { get; set; }
        public double CCOSTO { get; set; }
        public int CNUMADUANA { get; set; }
        public string CCLAVESAT { get; set; }
    }
}
