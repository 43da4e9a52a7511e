using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa
{
    /// <summary>
    /// Define los estatus en los que puede estar la conversacion entre el chat bot y el cliente
    /// </summary>
    public class idsBotConversacionesEstado
    {
        /// <summary>
        /// IdEstado es el valor que se guarda en IdEstadoActual de la conversacion.
        /// </summary>
        public int IdConversacionesEstado { get; set; }
        public string? NombreEstado { get; set; }
        public int IdEstado { get; set; }
    }
}
