namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

/// <summary>
/// Linea de una cotizacion, con las columnas de la tabla que crea Init.
/// </summary>
public class idsBotCotizacionDetalles
{
    public int IdCotizacionDetalle { get; set; }
    public int IdCotizacion { get; set; }
    public string CodigoProducto { get; set; }
    public string Descripcion { get; set; }
    public double Cantidad { get; set; }
    public decimal Precio { get; set; }
    public decimal Importe { get; set; }
    public int IdProducto { get; set; }
}
