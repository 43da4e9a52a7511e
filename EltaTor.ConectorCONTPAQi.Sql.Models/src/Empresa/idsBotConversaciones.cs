/*
 * Conversation between a phone and a customer. It tracks the current state id, the start and
 * last-activity times, an optional end time, an expired flag and its messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa
{
    public class idsBotConversaciones
    {
        public int IdConversacion { get; set; }
        public int IdTelefono { get; set; }
        public int IdCliente { get; set; }
        public int IdEstadoActual { get; set; }
        public DateTime FechaInicio { get; set; }
        public DateTime FechaUltimaActividad { get; set; }
        /// <summary>
        /// FechaFin is nullable, so null means no end has been recorded.
        /// </summary>
        public DateTime? FechaFin { get; set; }
        public bool Expirada { get; set; }

        /// <summary>
        /// Get-only and starts empty, so messages are added but the list is never swapped.
        /// </summary>
        public virtual ICollection<idsBotMensajes> Mensajes { get; } = new List<idsBotMensajes>();
    }
}
