using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// The mail server stand-in for tests: Debian's aiosmtpd on 127.0.0.1:Port keeping every mail
    /// it gets in a Maildir, read back as decoded text.
    /// </summary>
    public class Mailbox : IDisposable
    {
        public const int Port = 1597;
        public static readonly string Server = "127.0.0.1:" + Port;
        readonly string dir = Path.Combine(Site.Root, "run-test", "maildir");
        readonly Process server;

        public Mailbox()
        {
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            server = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m aiosmtpd -n -l " + Server + " -c aiosmtpd.handlers.Mailbox " + dir) { UseShellExecute = false });
            for (int i = 0; i < 50; i++)
            {
                try { using (new TcpClient("127.0.0.1", Port)) return; }
                catch (SocketException) { Thread.Sleep(200); }
            }
            throw new Exception("the mail stand-in did not start");
        }

        /// <summary>The mails received, each as its headers and body with encoded parts decoded.</summary>
        public List<string> Mails()
        {
            List<string> mails = new List<string>();
            string box = Path.Combine(dir, "new");
            if (!Directory.Exists(box)) return mails;
            foreach (string f in Directory.GetFiles(box))
            {
                string raw = File.ReadAllText(f);
                raw = Regex.Replace(raw, @"=\?utf-8\?([BQ])\?([^?]*)\?=", m => Encoding.UTF8.GetString(m.Groups[1].Value.ToUpper() == "B" ? Convert.FromBase64String(m.Groups[2].Value)
                    : Array.ConvertAll(Regex.Replace(m.Groups[2].Value.Replace('_', ' '), "=([0-9A-F]{2})", h => ((char)Convert.ToByte(h.Groups[1].Value, 16)).ToString()).ToCharArray(), c => (byte)c)), RegexOptions.IgnoreCase);
                raw = Regex.Replace(raw, @"\r?\n\r?\n([A-Za-z0-9+/=\r\n]+)$", m => "\n\n" + Encoding.UTF8.GetString(Convert.FromBase64String(m.Groups[1].Value.Replace("\r", "").Replace("\n", ""))));
                mails.Add(raw);
            }
            return mails;
        }

        /// <summary>The mails that contain all of the texts.</summary>
        public List<string> Find(params string[] texts)
        {
            return Mails().FindAll(m => Array.TrueForAll(texts, t => m.Contains(t)));
        }

        public void Dispose()
        {
            if (!server.HasExited) server.Kill();
            server.WaitForExit();
        }
    }
}
