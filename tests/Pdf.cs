/*
 * Builds a minimal PDF 1.4 file in memory from a list of page texts. Object bodies are first
 * collected as strings, then written in order while each one's starting offset is recorded for the
 * cross-reference table and trailer. Object 1 is the catalog and 2 the page tree, each page takes
 * a page object and a content stream, and the single font object comes last.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Tests
{
    /// <summary>Makes a small PDF for a test: one 200×300 pt page per text, the text in Helvetica.</summary>
    public static class Pdf
    {
        public static byte[] Make(params string[] pages)
        {
            List<string> objs = new List<string>();
            // Object numbers are fixed before any are built: with two pages, objects 3 to 6 are
            // page/stream pairs, so font = 3 + 2*2 = 7.
            int n = pages.Length, font = 3 + 2 * n;
            StringBuilder kids = new StringBuilder();
            for (int i = 0; i < n; i++) kids.Append(3 + 2 * i).Append(" 0 R ");
            objs.Add("<< /Type /Catalog /Pages 2 0 R >>");
            objs.Add("<< /Type /Pages /Kids [" + kids + "] /Count " + n + " >>");
            foreach (string text in pages)
            {
                // Count is still the page's own number minus one here, so +2 names the stream
                // added next: for the first page Count is 2, the page is 3 and its contents are 4.
                objs.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 300] /Resources << /Font << /F1 " + font + " 0 R >> >> /Contents " + (objs.Count + 2) + " 0 R >>");
                string s = "BT /F1 12 Tf 20 250 Td (" + text + ") Tj ET";
                objs.Add("<< /Length " + s.Length + " >>\nstream\n" + s + "\nendstream");
            }
            objs.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>");
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objs.Count; i++)
            {
                // Builder positions serve as byte offsets because the result is ASCII-encoded at
                // one byte per character.
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objs[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            // Entry 0 is the free-list head, so the table and /Size count one more than the
            // objects.
            pdf.Append("xref\n0 ").Append(objs.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int o in offsets) pdf.Append(o.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objs.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }
    }
}
