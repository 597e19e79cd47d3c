using System;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;
using Mvcmode;

namespace Mvccom
{
    /// <summary>
    /// Sends a mail through the site's SMTP server (e_smtp); Flag tells whether it went. The
    /// server may be given as host:port, which then overrides the port the callers set.
    /// </summary>
    public class EmailAsync
    {
        public bool Flag { get; private set; }

        /// <summary>
        /// Sends an HTML mail from fromemail (shown as fromname) to toemail, with the file at
        /// attachment when there is one. A server with a password is signed in to over TLS.
        /// </summary>
        public void SendMailSmtp(string subject, string body, string fromname, string fromemail, string toemail, string attachment, string encoding, E_smtp smtp)
        {
            Flag = false;
            try
            {
                Encoding enc = Encoding.GetEncoding(string.IsNullOrEmpty(encoding) ? "utf-8" : encoding);
                using (MailMessage m = new MailMessage())
                {
                    m.From = new MailAddress(fromemail, fromname, enc);
                    m.To.Add(toemail);
                    m.Subject = subject;
                    m.SubjectEncoding = enc;
                    m.Body = body;
                    m.BodyEncoding = enc;
                    m.IsBodyHtml = true;
                    if (!string.IsNullOrEmpty(attachment) && File.Exists(attachment)) m.Attachments.Add(new Attachment(attachment));
                    string host = smtp.Smtpserver ?? "";
                    int port = smtp.Smtpport > 0 ? smtp.Smtpport : 587;
                    int colon = host.LastIndexOf(':');
                    if (colon > 0 && int.TryParse(host.Substring(colon + 1), out port)) host = host.Substring(0, colon);
                    SmtpClient c = new SmtpClient(host, port);
                    c.Timeout = 20000;
                    if (!string.IsNullOrEmpty(smtp.Smtppass))
                    {
                        c.EnableSsl = true;
                        c.Credentials = new NetworkCredential(smtp.Smtpemail, smtp.Smtppass);
                    }
                    c.Send(m);
                }
                Flag = true;
            }
            catch (Exception)
            {
                Flag = false;
            }
        }
    }
}
