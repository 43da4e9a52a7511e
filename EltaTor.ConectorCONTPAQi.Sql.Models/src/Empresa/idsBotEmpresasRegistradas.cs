using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa
{
    /// <summary>
    /// Empresa registrada en el conector.
    /// </summary>
    public class idsBotEmpresasRegistradas
    {
        public int IdEmpresaRegistrada { get; set; }
        public string NombreEmpresa { get; set; } // Campo que guarda desde SQL SERVER el campo de NombreEmpresa
        public string RutaEmpresa { get; set; } // Campo que guarda desde SQL SERVER el camoo de RutaEmpresa
        /// <summary>
        /// Se espera una sola empresa con EnUso en true a la vez.
        /// </summary>
        public bool EnUso { get; set; } // Campo que da un valor true or false si es la empresa en la que esta parada el proceso
        public int IdEmpresaContpaq { get; set; } // Campo que guarda el campo  de IdEmpresa que SQL SERVER maneja
    }
}
