using System;

namespace FeiShareLibrary
{
    /// <summary>The files PdfChange made for one page of a PDF, named within its folder.</summary>
    public class Pagename
    {
        /// <summary>1 when the page is wider than high (a spread).</summary>
        public int Ismany { get; set; }
        /// <summary>The picture shown on computers.</summary>
        public string Pcname { get; set; }
        /// <summary>The picture shown on phones; empty when the site has no phone pictures.</summary>
        public string Mobilename { get; set; }
        /// <summary>The page's own PDF or its large download picture; empty when neither was asked for.</summary>
        public string Pdfname { get; set; }
    }
}
