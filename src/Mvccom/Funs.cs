using System.Web;
using FeiShareLibrary;
using Mvcbll;

namespace Mvccom
{
    /// <summary>Helpers of the public helper pages.</summary>
    public static class Funs
    {
        /// <summary>Keeps a text in the operation log (mvc_log, type 1), with the page and the visitor's address.</summary>
        public static void Savelog(string text)
        {
            HttpRequest req = HttpContext.Current.Request;
            Mvc_logbll.Insert(1, 1, "", req.RawUrl, req.UrlReferrer == null ? "" : req.UrlReferrer.ToString(), text, Fun.GetIP());
        }
    }
}
