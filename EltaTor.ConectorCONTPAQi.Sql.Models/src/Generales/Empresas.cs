namespace EltaTor.ConectorCONTPAQi.Sql.Models.Generales;

/// <summary>
/// A company row of the generales database; CRUTADATOS names the company's own database.
/// </summary>
public class Empresas
{
    public int CIDEMPRESA { get; set; }
    public string CNOMBREEMPRESA { get; set; }
    public string CRUTADATOS { get; set; }
}
