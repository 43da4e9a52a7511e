/*
 * Plain data row that pairs a warehouse and a product with its stock. It carries up to three value
 * slots, and each slot is an id, a value string and a short name string.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa
{
    public class CaracteristicasProductos
    {
        public int CIDCaracteristica { get; set; }
        public int CIDALMACEN { get; set; }
        public string CCODIGOALMACEN { get; set; }
        public string CNOMBREALMACEN { get; set; }
        /// <summary>
        /// existencia is a double, so stock may be fractional.
        /// </summary>
        public double existencia { get; set; }
        public string codigoproducto { get; set; }
        public string descripcion { get; set; }
        /// <summary>
        /// The slots are fixed columns numbered 1 to 3. A fourth value has no place unless
        /// properties are added.
        /// </summary>
        public int CIDVALORCARACTERISTICA1 { get; set; }
        public int CIDVALORCARACTERISTICA2 { get; set; }
        public int CIDVALORCARACTERISTICA3 { get; set; }
        public string CVALORCARACTERISTICA1 { get; set; }
        public string CVALORCARACTERISTICA2 { get; set; }
        public string CVALORCARACTERISTICA3 { get; set; }
        public string CNEMOCARACTERISTICA1 { get; set; }
        public string CNEMOCARACTERISTICA2 { get; set; }
        public string CNEMOCARACTERISTICA3 { get; set; }
        public int CIDPRODUCTO { get; set; }
    }
}
