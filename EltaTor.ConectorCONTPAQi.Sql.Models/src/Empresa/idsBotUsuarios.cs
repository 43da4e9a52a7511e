using System;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

/// <summary>
/// A bot back-office user; the role navigation stays null until it is loaded, so IdRol alone sets the role.
/// </summary>
public class idsBotUsuarios
{
    public int IdUsuario { get; set; }
    public int IdRol { get; set; }
    public string Usuario { get; set; } = null!;
    public string Contrasena { get; set; } = null!;
    public string Nombre { get; set; } = null!;
    public int IdStatusUsuario { get; set; }
    public int IdUsuarioAlta { get; set; }
    public DateTime FechaHoraAlta { get; set; }
    public int IdUsuarioCambio { get; set; }
    public DateTime FechaHoraCambio { get; set; }
    public int IdEmpresaEnUSo { get; set; }

    public virtual idsBotRoles Rol { get; set; }
}
