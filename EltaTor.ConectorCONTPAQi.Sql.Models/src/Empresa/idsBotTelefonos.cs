/*
 * Phone number row with Activo and OptOut flags, a nullable FechaBaja and a get-only Clientes
 * collection of idsBotClientes that starts empty.
 */
using System;
using System.Collections.Generic;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

public class idsBotTelefonos
{
    public int IdTelefono { get; set; }
    public string NumeroTelefono { get; set; } = null!;
    public bool Activo { get; set; }
    public bool OptOut { get; set; }
    public DateTime FechaAlta { get; set; }
    public DateTime? FechaBaja { get; set; }

    public virtual ICollection<idsBotClientes> Clientes { get; } = new List<idsBotClientes>();
}
