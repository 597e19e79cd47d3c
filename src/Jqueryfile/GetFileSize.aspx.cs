/*
 * Returns the current session's upload progress as a small JSON object. The data comes from a
 * cache entry keyed by the session ID plus "upinfo". When there is no usable entry it writes "{}"
 * instead. Either way the response is ended right after writing, so none of the page's markup is
 * rendered.
 */
using System;
using System.Text;
using FeiShareLibrary;
using Mvcmode;

namespace Obvavo.Jqueryfile
{
    /// <summary>
    /// GetFileSize 的摘要说明。
    /// </summary>
    public partial class GetFileSize : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");
            // SessionEmpty builds the same key form from a passed sessionid, so session "abc"
            // reads and clears the entry "abcupinfo".
            string skey = Session.SessionID + "upinfo";
            Upfileinfo filemodel = new Upfileinfo();
            // The 'as' cast yields null both for a missing entry and for a value of another type,
            // such as a string, and either case leads to the "{}" branch.
            filemodel = Fun.GetCache(skey) as Upfileinfo;
            string re = "";
            if (filemodel != null)
            {
                StringBuilder strBuilder = new StringBuilder();
                strBuilder.Append("{\"fileinfo\": [ ");
                strBuilder.Append("{ \"AllTime\": \"");
                strBuilder.Append(filemodel.AllTime);
                strBuilder.Append("\",");
                strBuilder.Append("\"Filesize\": \"");
                strBuilder.Append(filemodel.Filesize);
                strBuilder.Append("\",");
                strBuilder.Append("\"Havesize\": \"");
                strBuilder.Append(filemodel.Havesize);
                strBuilder.Append("\",");
                // Percentwidth is written without quotes, so it arrives as a JSON number (a value
                // of 42 gives "Percentwidth": 42). All other fields are quoted strings.
                strBuilder.Append("\"Percentwidth\": ");
                strBuilder.Append(filemodel.Percentwidth);
                strBuilder.Append(",");
                strBuilder.Append("\"Perspeed\": \"");
                strBuilder.Append(filemodel.Perspeed);
                strBuilder.Append("\",");
                strBuilder.Append("\"Nowtimestr\": \"");
                strBuilder.Append(filemodel.Nowtimestr);
                strBuilder.Append("\",");
                strBuilder.Append("\"Totals\": \"");
                strBuilder.Append(filemodel.Totals);
                strBuilder.Append("\" }");
                strBuilder.Append(" ] }");
                re = strBuilder.ToString();
                strBuilder = null;
            }
            else
            {
                re = "{}";
            }
            Response.Write(re);
            Response.End();
        }
    }
}
