/*
 * One message of a conversation. It holds type, direction, text, optional JSON payload, date, a
 * numeric send status, and the WhatsApp ids of the message and of its reply.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa
{
    public class idsBotMensajes
    {
        public int IdMensaje { get; set; }
        public int IdConversacion { get; set; }
        public string TipoMensaje { get; set; }
        public string Direccion { get; set; }
        public string Mensaje { get; set; }
        public string? PayLoadJSON { get; set; }
        public DateTime FechaMensaje { get; set; }
        public int EstatusEnvio { get; set; }
        public string IdMensajeWhatsApp { get; set; }
        public string IdMensajeWhatsAppRespuesta { get; set; }
        /// <summary>
        /// Conversacion has only a getter and no initializer, so normal property assignment cannot
        /// set it, and IdConversacion carries the link.
        /// </summary>
        public virtual idsBotConversaciones Conversacion { get; }
    }
}
