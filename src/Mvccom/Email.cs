using System;
using System.IO;
using System.Web;
using FeiShareLibrary;

namespace Mvccom
{
    /// <summary>Mail bodies for the newsletters.</summary>
    public class Email
    {
        /// <summary>The text of a .txt file as HTML (escaped, line breaks kept); "" when it is missing.</summary>
        public string Bodyfromtxt(string file)
        {
            if (!File.Exists(file)) return "";
            return Fun.Textout(HttpUtility.HtmlEncode(File.ReadAllText(file)));
        }

        /// <summary>The body as written when htmltype is 1 (HTML); otherwise its text with line breaks.</summary>
        public string Bodyprocess(string bodystr, int htmltype)
        {
            if (htmltype == 1) return bodystr ?? "";
            return Fun.Textout(Fun.ClearHTML_ForMobile(bodystr));
        }
    }
}
