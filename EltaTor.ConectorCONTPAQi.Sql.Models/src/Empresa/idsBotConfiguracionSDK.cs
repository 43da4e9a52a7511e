using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa
{
    /// <summary>
    /// Este modelo sustituira al actual del modelo global
    /// contiene la informacion sobre la base de datos y el conector SDK
    /// ambos necesitan estar previamente configurados.
    /// </summary>
    public class idsBotConfiguracionSDK
    {
        /// <summary>
        /// El modelo solo guarda su identificador.
        /// </summary>
        public int IdConfiguracionSDK { get; set; }
    }
}
