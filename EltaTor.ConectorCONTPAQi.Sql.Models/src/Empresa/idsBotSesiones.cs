/*
 * Session record tying a SessionId string to IdEmpresaContpaq and IdUsuario, with browser and
 * version text and three IP strings; FechaFin is non-nullable, so an unset end reads as
 * DateTime.MinValue.
 */
using System;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

public class idsBotSesiones
{
    public int IdSesion { get; set; }
    public int IdEmpresaContpaq { get; set; }
    public int IdUsuario { get; set; }
    public string SessionId { get; set; } = null!;
    public string Ip { get; set; } = null!;
    public string Navegador { get; set; } = null!;
    public string Version { get; set; } = null!;
    public DateTime FechaInicio { get; set; }
    public DateTime FechaFin { get; set; }
    public string IpInicioSesion { get; set; } = null!;
    public string IpFinSesion { get; set; } = null!;
}
