using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Web;
using FeiShareLibrary;

namespace Mvccom
{
    /// <summary>
    /// Reads an article aloud into a .wav file with espeak-ng on its own thread; the file's state
    /// is kept in the cache under Sessionid: "0" while it is made, "1" when done, "-1" on failure.
    /// </summary>
    public class SpeakThread
    {
        const string engine = "espeak-ng";

        /// <summary>The folder below the site that speech files are written to and played from.</summary>
        public static string Wavfolder { get { return Fun.Savedata + "/wav/"; } }

        public string Titlestr { get; set; }
        public string Bodystr { get; set; }
        public string Wulipath { get; set; }
        public string Sessionid { get; set; }
        public string Msg { get; private set; }
        public string TTSInfo { get; private set; }

        public SpeakThread()
        {
            Msg = "";
            TTSInfo = "";
        }

        /// <summary>The state of the file made for Sessionid; "" when none was asked for.</summary>
        public string State
        {
            get { return HttpRuntime.Cache["speak_" + Sessionid] as string ?? ""; }
        }

        static string Run(string args, string input, out int exit)
        {
            ProcessStartInfo psi = new ProcessStartInfo(engine, args);
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            using (Process p = Process.Start(psi))
            {
                if (input != null) p.StandardInput.Write(input);
                p.StandardInput.Close();
                string err = p.StandardError.ReadToEndAsync().Result;
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                exit = p.ExitCode;
                return output + err;
            }
        }

        /// <summary>Starts making Wulipath from the title and the text of the body; Msg tells why it could not start.</summary>
        public void SpeakChinaThread()
        {
            string text = (Titlestr ?? "") + "。\n" + Fun.ClearHTML_ForMobile(Bodystr ?? "");
            string key = "speak_" + Sessionid, path = Wulipath, voice = Fun.SelectVoice;
            HttpRuntime.Cache.Insert(key, "0");
            try
            {
                int exit;
                Run("--version", null, out exit);
            }
            catch (Exception ex)
            {
                HttpRuntime.Cache.Insert(key, "-1");
                Msg = "语音引擎不可用：" + ex.Message;
                return;
            }
            new Thread(() =>
            {
                int exit = -1;
                string log;
                try { log = Run("-v " + voice + " -w \"" + path + "\"", text, out exit); }
                catch (Exception ex) { log = ex.Message; }
                HttpRuntime.Cache.Insert("voicelog", log);
                HttpRuntime.Cache.Insert(key, exit == 0 && File.Exists(path) ? "1" : "-1");
            }).Start();
        }

        /// <summary>Lists the voices the engine has, into TTSInfo and the cache (nowvoice, firstvoice).</summary>
        public void TTSinfoThread()
        {
            Thread t = new Thread(() =>
            {
                int exit;
                try { TTSInfo = Run("--voices", null, out exit).Replace("\n", "<br>"); }
                catch (Exception ex) { TTSInfo = ex.Message; }
            });
            t.Start();
            t.Join();
            HttpRuntime.Cache.Insert("nowvoice", Fun.SelectVoice);
            string[] lines = TTSInfo.Split(new[] { "<br>" }, StringSplitOptions.RemoveEmptyEntries);
            if (lines.Length > 1) HttpRuntime.Cache.Insert("firstvoice", lines[1].Trim());
        }
    }
}
