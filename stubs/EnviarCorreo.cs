// Stand-in for the school's outside mail library EnviarCorreo, which no registry serves: only the
// members that FormAutorizaciones calls, written from its callers. It sends through SmtpClient,
// set up by App.config's system.net/mailSettings (aiosmtpd on this machine, see README).
using System.Collections;
using System.Configuration;
using System.Net.Configuration;
using System.Net.Mail;

namespace EnviarCorreo
{
    public class Enviar
    {
        private string NOMBRE_DEPENDENCIA = "";

        public Enviar(string id_dependencia, string nombre_dependencia)
        {
            NOMBRE_DEPENDENCIA = nombre_dependencia;
        }

        /// <summary>
        /// One HTML message to every address in the list, with the files of archivos_adjuntos
        /// attached and the dependency's name as the sender's display name.
        /// </summary>
        public void Enviar_Correo_v2(ArrayList destinatarios, string asunto, string cuerpo, ArrayList archivos_adjuntos, ArrayList imagenes_cuerpo_correo, bool con_copia, string email_copia, bool confirmar_lectura)
        {
            using (MailMessage mensaje = new MailMessage())
            using (SmtpClient cliente = new SmtpClient())
            {
                SmtpSection configuracion = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
                mensaje.From = new MailAddress(configuracion.From, NOMBRE_DEPENDENCIA);
                foreach (string destinatario in destinatarios)
                    mensaje.To.Add(destinatario);
                mensaje.Subject = asunto;
                mensaje.Body = cuerpo;
                mensaje.IsBodyHtml = true;
                foreach (string archivo in archivos_adjuntos)
                    mensaje.Attachments.Add(new Attachment(archivo));

                cliente.Send(mensaje);
            }
        }
    }
}
