using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;

namespace Tests
{
    /// <summary>
    /// One running copy of the site, started with ops/start.sh on its own loopback ports and run
    /// folder, and stopped with ops/stop.sh.
    /// </summary>
    public class Site : IDisposable
    {
        public static readonly string Root = FindRoot();
        public readonly int Port;
        /// <summary>The home page as the started site first answered it.</summary>
        public readonly string FirstHome;
        readonly string run;
        readonly string[] env;

        static string FindRoot()
        {
            string d = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(d, "ops", "start.sh"))) d = Path.GetDirectoryName(d.TrimEnd('/'));
            return d;
        }

        public Site(string name, int port, params string[] environment)
        {
            Port = port;
            // Pooled connections to an earlier copy's stand-in are dead once it has stopped.
            System.Data.SqlClient.SqlConnection.ClearAllPools();
            run = Path.Combine(Root, "run-test", name);
            foreach (string d in new[] { run, run + "-data" })
                if (Directory.Exists(d)) Directory.Delete(d, true);
            Directory.CreateDirectory(run);
            env = new[] { "RUN_DIR=" + run, "PORT=" + port, "FCGI_PORT=" + (port + 1000), "SQL_PORT=" + SqlPort, "MAIL_PORT=" + MailPort };
            env = Concat(env, environment);
            string output = Shell("ops/start.sh");
            if (!output.Contains("site started")) throw new Exception("site did not start: " + output);
            int status;
            FirstHome = Get("/", out status);
        }

        static string[] Concat(string[] a, string[] b)
        {
            string[] r = new string[a.Length + b.Length];
            a.CopyTo(r, 0);
            b.CopyTo(r, a.Length);
            return r;
        }

        string Shell(string script)
        {
            ProcessStartInfo psi = new ProcessStartInfo("bash", Path.Combine(Root, script));
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            foreach (string e in env)
            {
                int i = e.IndexOf('=');
                psi.EnvironmentVariables[e.Substring(0, i)] = e.Substring(i + 1);
            }
            using (Process p = Process.Start(psi))
            {
                string err = p.StandardError.ReadToEndAsync().Result;
                string o = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return o + err;
            }
        }

        /// <summary>GETs a path of the site; the status code comes back through status.</summary>
        public string Get(string path, out int status)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + Port + path);
            req.AllowAutoRedirect = false;
            try
            {
                using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                    return Read(resp, out status);
            }
            catch (WebException ex) when (ex.Response != null)
            {
                using (HttpWebResponse resp = (HttpWebResponse)ex.Response)
                    return Read(resp, out status);
            }
        }

        static string Read(HttpWebResponse resp, out int status)
        {
            status = (int)resp.StatusCode;
            using (StreamReader r = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
                return r.ReadToEnd();
        }

        /// <summary>The mail stand-in's port, as Mvcbll.E_smtpbll sends to it.</summary>
        public const int MailPort = 587;

        /// <summary>The stand-in's port, as src/web.config names it.</summary>
        public const int SqlPort = 1433;
        const string database = "server=127.0.0.1,1433;database=obvavo;uid=sa;pwd=obvavo;";

        /// <summary>Runs a statement on the site's database.</summary>
        public static int Sql(string sql)
        {
            using (System.Data.SqlClient.SqlConnection c = new System.Data.SqlClient.SqlConnection(database))
            {
                c.Open();
                return new System.Data.SqlClient.SqlCommand(sql, c).ExecuteNonQuery();
            }
        }

        /// <summary>The first value a query gives, as an int.</summary>
        public static int Scalar(string sql)
        {
            using (System.Data.SqlClient.SqlConnection c = new System.Data.SqlClient.SqlConnection(database))
            {
                c.Open();
                return Convert.ToInt32(new System.Data.SqlClient.SqlCommand(sql, c).ExecuteScalar());
            }
        }

        public void Dispose()
        {
            Shell("ops/stop.sh");
        }
    }
}
