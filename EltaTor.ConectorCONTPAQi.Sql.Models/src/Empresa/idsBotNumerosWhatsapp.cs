namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

/// <summary>
/// Maps a WhatsApp phone number to an accounting company id; the number is required.
/// </summary>
public class idsBotNumerosWhatsapp
{
    public int IdNumeroWhatsapp { get; set; }
    public int IdEmpresaContpaq { get; set; }
    public string Telefono { get; set; } = null!;
}
