/*
 * Request row per IdConversacion and IdCliente; FechaAtencion is nullable and separate from the
 * Atendida flag, so nothing here keeps the two consistent.
 */
using System;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

public class idsBotSolicitudesAsesor
{
    public int IdSolicitud { get; set; }
    public int IdConversacion { get; set; }
    public int IdCliente { get; set; }
    public DateTime FechaSolicitud { get; set; }
    public bool Atendida { get; set; }
    public DateTime? FechaAtencion { get; set; }
    public string Observaciones { get; set; } = null!;
}
