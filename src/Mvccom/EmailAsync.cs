using System;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;
using Mvcmode;

namespace Mvccom
{
    /// <summary>
    /// Sends a mail through a manager's mail server. The server may be given as host:port, which
    /// then overrides the port the pages set.
    /// </summary>
    public class EmailAsync
    {
        /// <summary>True when the last mail was accepted by the server.</summary>
        public bool Flag { get; private set; }

        /// <summary>
        /// Sends an HTML mail from fromname &lt;fromemail&gt; to toemail (several addresses split by
        /// comma or semicolon), in the character set bodycode, with the file addfile attached when
        /// it is given and exists.
        /// </summary>
        public void SendMailSmtp(string title, string body, string fromname, string fromemail, string toemail, string addfile, string bodycode, E_smtp smtp)
        {
            Flag = false;
            try
            {
                Encoding code = Encoding.GetEncoding(string.IsNullOrEmpty(bodycode) ? "utf-8" : bodycode);
                using (MailMessage m = new MailMessage())
                {
                    m.From = new MailAddress(fromemail, fromname, code);
                    foreach (string to in (toemail ?? "").Split(new[] { ',', ';', '，', '；' }, StringSplitOptions.RemoveEmptyEntries))
                        if (to.Trim() != "") m.To.Add(to.Trim());
                    m.Subject = title;
                    m.SubjectEncoding = code;
                    m.Body = body;
                    m.BodyEncoding = code;
                    m.IsBodyHtml = true;
                    if (!string.IsNullOrEmpty(addfile) && File.Exists(addfile)) m.Attachments.Add(new Attachment(addfile));
                    string host = smtp.Smtpserver ?? "";
                    int port = smtp.Smtpport > 0 ? smtp.Smtpport : 25;
                    int colon = host.LastIndexOf(':');
                    if (colon > 0 && int.TryParse(host.Substring(colon + 1), out port)) host = host.Substring(0, colon);
                    using (SmtpClient client = new SmtpClient(host, port))
                    {
                        if (!string.IsNullOrEmpty(smtp.Smtppass)) client.Credentials = new NetworkCredential(smtp.Smtpemail, smtp.Smtppass);
                        client.Send(m);
                    }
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
