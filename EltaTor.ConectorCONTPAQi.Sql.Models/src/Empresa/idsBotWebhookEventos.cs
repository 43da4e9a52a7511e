/*
 * Received webhook event that keeps its payload as raw JSON text; Procesado and the nullable
 * FechaProcesamiento are separate values with no link enforced here.
 */
using System;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

public class idsBotWebhookEventos
{
    public int IdEvento { get; set; }
    public int TipoEvento { get; set; }
    public string PayloadJSON { get; set; } = null!;
    public bool Procesado { get; set; }
    public DateTime? FechaProcesamiento { get; set; }
    public DateTime FechaRecepcion { get; set; }
    public string Error { get; set; } = null!;
}
