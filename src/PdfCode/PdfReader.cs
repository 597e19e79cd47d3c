using System;
using System.IO;
using System.Text;

namespace PdfCode
{
    /// <summary>Text files of the PDF tasks.</summary>
    public class PdfReader
    {
        /// <summary>Writes content to the file in the named encoding, replacing what was there.</summary>
        public void WriteFile(string file, string content, string encoding)
        {
            File.WriteAllText(file, content, Encoding.GetEncoding(encoding));
        }
    }
}
