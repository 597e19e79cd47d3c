using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// The mailbox of the test site's mail stand-in (aiosmtpd, started by ops/start.sh on
    /// Site.MailPort): every mail it got, read back as decoded text.
    /// </summary>
    public static class Mailbox
    {
        /// <summary>The stand-in's address, as the mail server setting takes it (host:port).</summary>
        public static readonly string Server = "127.0.0.1:" + Site.MailPort;
        static readonly string dir = Path.Combine(Site.Root, "run-test", "site", "mail", "new");

        /// <summary>Each mail as its headers and body with encoded words and a base64 body decoded.</summary>
        static List<string> Mails()
        {
            List<string> mails = new List<string>();
            if (!Directory.Exists(dir)) return mails;
            foreach (string f in Directory.GetFiles(dir))
            {
                string raw = File.ReadAllText(f);
                raw = Regex.Replace(raw, @"=\?utf-8\?([BQ])\?([^?]*)\?=", m => Encoding.UTF8.GetString(m.Groups[1].Value.ToUpper() == "B" ? Convert.FromBase64String(m.Groups[2].Value)
                    : Array.ConvertAll(Regex.Replace(m.Groups[2].Value.Replace('_', ' '), "=([0-9A-F]{2})", h => ((char)Convert.ToByte(h.Groups[1].Value, 16)).ToString()).ToCharArray(), c => (byte)c)), RegexOptions.IgnoreCase);
                raw = Regex.Replace(raw, @"\r?\n\r?\n([A-Za-z0-9+/=\r\n]+)$", m => "\n\n" + Encoding.UTF8.GetString(Convert.FromBase64String(m.Groups[1].Value.Replace("\r", "").Replace("\n", ""))));
                mails.Add(raw);
            }
            return mails;
        }

        /// <summary>The mails that contain all of the texts, waiting a little for them to arrive.</summary>
        public static List<string> Find(params string[] texts)
        {
            List<string> found = new List<string>();
            for (int i = 0; i < 25 && found.Count == 0; i++)
            {
                if (i > 0) Thread.Sleep(200);
                found = Mails().FindAll(m => Array.TrueForAll(texts, t => m.Contains(t)));
            }
            return found;
        }
    }
}
