using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;

namespace FeiShareLibrary
{
    /// <summary>
    /// Turns the pages of a PDF into pictures, handing on to poppler-utils (pdfinfo, pdftoppm,
    /// pdfseparate), then makes the sizes the site shows with Map.
    /// </summary>
    public class PdfChange
    {
        /// <summary>
        /// Makes, in folder dir, the pictures of the pages first to last of the PDF (0 and 0: all
        /// of them), named from name: each page drawn at definition × 72 dpi, then the computer
        /// picture (no wider than pwidth, a spread no wider than 2 × pwidth or no higher than
        /// pheight), the phone picture when ismobile is 1 (no wider than mwidth, a spread
        /// 2 × mwidth), the page's own PDF when ispdf is 1 or a download picture when isjpg is 1
        /// (no wider than 1900, a spread 3200). A picture already small enough is used as drawn.
        /// Pictures are JPEG whatever format says; reserved is not used. Returns the number of
        /// pages made, 0 when the file is not a PDF poppler can read.
        /// </summary>
        public int ConvertPDF2Image(string pdf, string dir, string name, int ispdf, int isjpg, int first, int last, ImageFormat format,
            int pwidth, int pheight, int mwidth, int ismobile, int quality, int definition, int reserved, out List<Pagename> pages)
        {
            pages = new List<Pagename>();
            string info;
            if (!File.Exists(pdf) || Run("pdfinfo", Quote(pdf), out info) != 0) return 0;
            Match m = Regex.Match(info, @"^Pages:\s+(\d+)", RegexOptions.Multiline);
            int count = m.Success ? int.Parse(m.Groups[1].Value) : 0;
            if (first < 1) first = 1;
            if (last < 1 || last > count) last = count;
            Directory.CreateDirectory(dir);
            Map map = new Map();
            for (int n = first; n <= last; n++)
            {
                string drawn = name + "_" + n;
                string output;
                if (Run("pdftoppm", "-f " + n + " -l " + n + " -singlefile -jpeg -r " + 72 * Math.Max(1, definition) + " " + Quote(pdf) + " " + Quote(dir + drawn), out output) != 0)
                    return 0;
                drawn += ".jpg";
                int width, height;
                using (System.Drawing.Image img = System.Drawing.Image.FromFile(dir + drawn))
                {
                    width = img.Width;
                    height = img.Height;
                }
                Pagename page = new Pagename();
                page.Ismany = width > height ? 1 : 0;
                page.Mobilename = "";
                page.Pdfname = "";
                if (page.Ismany == 1)
                    page.Pcname = height > pheight ? Scaled(map, dir, drawn, "pc", width > pwidth * 2 ? pwidth * 2 : 0, width > pwidth * 2 ? 0 : pheight, quality) : drawn;
                else
                    page.Pcname = width > pwidth ? Scaled(map, dir, drawn, "pc", pwidth, 0, quality) : drawn;
                if (ismobile == 1)
                {
                    int limit = page.Ismany == 1 ? mwidth * 2 : mwidth;
                    page.Mobilename = width > limit ? Scaled(map, dir, drawn, "mobile", limit, 0, quality) : drawn;
                }
                if (ispdf == 1)
                {
                    page.Pdfname = name + "_" + n + ".pdf";
                    if (Run("pdfseparate", "-f " + n + " -l " + n + " " + Quote(pdf) + " " + Quote(dir + page.Pdfname), out output) != 0)
                        return 0;
                }
                else if (isjpg == 1)
                {
                    int limit = page.Ismany == 1 ? 3200 : 1900;
                    page.Pdfname = width > limit ? Scaled(map, dir, drawn, "down", limit, 0, quality) : drawn;
                }
                // The page as drawn goes once every picture asked for is a scaled copy.
                if (page.Pcname != drawn && page.Mobilename != drawn && page.Pdfname != drawn)
                    File.Delete(dir + drawn);
                pages.Add(page);
            }
            return pages.Count;
        }

        static string Scaled(Map map, string dir, string drawn, string prefix, int width, int height, int quality)
        {
            map.SmallPic2015(dir + drawn, dir + prefix + drawn, width, height, quality);
            return prefix + drawn;
        }

        static string Quote(string s)
        {
            return "\"" + s.Replace("\"", "\\\"") + "\"";
        }

        static int Run(string program, string args, out string output)
        {
            ProcessStartInfo psi = new ProcessStartInfo(program, args);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            using (Process p = Process.Start(psi))
            {
                System.Threading.Tasks.Task<string> err = p.StandardError.ReadToEndAsync();
                output = p.StandardOutput.ReadToEnd() + err.Result;
                p.WaitForExit();
                return p.ExitCode;
            }
        }
    }
}
