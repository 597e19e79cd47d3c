/*
 * Serves the extracted text of the E_pdf record whose id is in the query string. Without an action
 * it writes the stored pcontent as HTML, framed above and below by two download links that point
 * back to this page. action=source streams the text file at textpath, and action=process streams
 * the same name with _up before its last four characters, both through E_pdfbll.Filestream.
 * Response.End ends the response in every case.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcbll;

namespace Obvavo.admin
{
    public partial class PdfText : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            int id = 0;
            if (Request.QueryString["id"] != null) { id = int.Parse(Request.QueryString["id"].ToString()); }

            string action = "";
            if (Request.QueryString["action"] != null) { action = Request.QueryString["action"].ToString(); }

            string oldtext = "";
            string textpath = "";
            string upath = "";
            string pname = "";

            // If no row matches, pname, the content and textpath stay empty, and textpath becomes
            // just Fun.Webdirectory below.
            string sql = "select pname,pcontent,textpath from E_pdf where id=" + id.ToString();
            SqlDataReader dr = DB.DataReader(sql);
            if (dr.Read())
            {
                pname = dr[0].ToString();
                oldtext = dr[1].ToString();
                textpath = dr[2].ToString();
            }
            dr.Close();
            dr.Dispose();

           

            textpath=Fun.Webdirectory  + textpath;
            // _up goes in before the last four characters, for example "/site/t/a.txt" becomes
            // "/site/t/a_up.txt"; a path of four characters or fewer leaves upath empty.
            if (textpath.Length> 4)
                upath = textpath.Substring(0, textpath.Length - 4) + "_up" + textpath.Substring(textpath.Length - 4, 4);
            // &amp; is used because these URLs are placed inside href attributes, where the
            // browser reads it as &.
            string path = Fun.Webdirectory + Fun.ManageDirectory + "/pdftext.aspx?id=" + id.ToString() + "&amp;action=source";
            string upath2 = Fun.Webdirectory + Fun.ManageDirectory + "/pdftext.aspx?id=" + id.ToString() + "&amp;action=process";
            
            string botxt = "<a href=\"" + path + "\" target=\"_blank\">原始文本下载</a> &nbsp;<a href=\"" + upath2 + "\" target=\"_blank\">处理文本下载</a>";

            string botxt2 = "<div style=\"text-align:right;font-size:12px;color:blue;padding:15px;\">" + botxt + "</div>";
            oldtext = botxt2 + oldtext + botxt2;
            E_pdfbll s1 = new E_pdfbll();
            switch (action)
            {
                case "source":
                    textpath = HttpContext.Current.Server.MapPath(textpath);
                    // The file is streamed only when the mapped physical path is longer than four
                    // characters.
                    if (textpath.Length > 4) s1.Filestream(textpath, pname);
                    break;
                case "process":
                    upath = HttpContext.Current.Server.MapPath(upath);

                    if (upath.Length > 4) s1.Filestream(upath, pname + "_up");
                    break;
                default:
                    Response.Write(oldtext);
                    break;
            }


            Response.End();
        }
    }
}
