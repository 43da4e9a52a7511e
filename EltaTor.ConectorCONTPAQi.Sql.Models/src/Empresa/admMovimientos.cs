namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

/// <summary>
/// Una linea (movimiento) de un documento.
/// </summary>
public class admMovimientos
{
    public int CIDMOVIMIENTO { get; set; }
    public int CIDDOCUMENTO { get; set; }
    public double CNUMEROMOVIMIENTO { get; set; }
}
