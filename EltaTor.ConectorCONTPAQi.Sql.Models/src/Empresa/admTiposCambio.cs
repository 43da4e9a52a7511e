/*
 * Plain data row that holds a numeric amount for a currency id on a date, with its own id and a
 * timestamp string.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa
{
    public class admTiposCambio
    {
        public int CIDTIPOCAMBIO { get; set; } // ID
        public int CIDMONEDA { get; set; }
        public DateTime CFECHA { get; set; }
        public double CIMPORTE { get; set; }
        public string CTIMESTAMP { get; set; }
    }
}
