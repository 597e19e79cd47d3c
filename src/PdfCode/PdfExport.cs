using System;
using System.Diagnostics;
using System.IO;

namespace PdfCode
{
    /// <summary>A PDF's text and page pictures, handing on to poppler-utils (pdftotext, pdftoppm).</summary>
    public class PdfExport
    {
        /// <summary>Writes the PDF's text to txtfile in UTF-8 with CR LF line ends, a blank line between paragraphs.</summary>
        public void Pdftotext(string pdf, string txtfile)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(txtfile));
            Run("pdftotext", "-enc UTF-8 -eol dos " + Quote(pdf) + " " + Quote(txtfile));
        }

        /// <summary>Writes each page from page first on as a PPM picture (page-N.ppm, 150 dpi) into folder dir.</summary>
        public void Pdftoimage(string pdf, int first, string dir)
        {
            Directory.CreateDirectory(dir);
            Run("pdftoppm", "-f " + first + " -r 150 " + Quote(pdf) + " " + Quote(Path.Combine(dir, "page")));
        }

        static string Quote(string s)
        {
            return "\"" + s.Replace("\"", "\\\"") + "\"";
        }

        /// <summary>Runs the tool; its message is thrown when it fails.</summary>
        static void Run(string program, string args)
        {
            ProcessStartInfo psi = new ProcessStartInfo(program, args);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            using (Process p = Process.Start(psi))
            {
                System.Threading.Tasks.Task<string> err = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0) throw new Exception(program + ": " + output + err.Result);
            }
        }
    }
}
