/*
 * Builds a plain HTML diagnostics page about the server and the current request. It collects the
 * web server's Server header by sending a HEAD request to the site's own address. It also collects
 * the OS and CLR versions, the SQL Server version from a single query, and a cached "iisrequest"
 * value. The config file's mapped path, the client's User-Agent and its address headers are added
 * as well. Each item is written as a labelled line ending in <br>, and the response is ended after
 * the closing tags.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Web;
using FeiShareLibrary;

namespace Obvavo.Jqueryfile
{
    /// <summary>
    /// GetServerInfo 的摘要说明。
    /// </summary>
    public partial class GetServerInfo : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");
            string serverinfo = ""; //服务器信息
            HttpWebResponse webresp = null;
            string url = Fun.GetWeburl; //网站地址
            try
            {
                // A HEAD request fetches only headers, and the 2-second timeout bounds how long
                // the page waits for the site to answer itself.
                HttpWebRequest webreq = (HttpWebRequest)WebRequest.Create(url);
                webreq.Method = "HEAD";
                webreq.Timeout = 2000;
                webreq.KeepAlive = true;
                webreq.ContentType = "text/html";
                webreq.Accept = "text/html, application/xhtml+xml, */*";
                webreq.UserAgent = "Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.1; WOW64; Trident/6.0)";
                webresp = (HttpWebResponse)webreq.GetResponse();
                // Any failure here, including a timeout or a response with no Server header (the
                // null ToString throws), is swallowed by the empty catch and leaves serverinfo
                // empty.
                serverinfo = webresp.Headers["Server"].ToString();
            }
            catch
            {
            }
            finally
            {
                // webresp stays null if GetResponse threw, so it is closed only when a response
                // was actually received.
                if (webresp != null)
                {
                    webresp.Close();
                }
            }
            //server info
            string osversion = Environment.OSVersion.ToString(); //操作系统版本

            // Returns one row with four columns: product version, product level, edition and the
            // full @@version text. These fill ver through ver4 in that order.
            string sqlverinfo =
                "select serverproperty('productversion'),serverproperty('productlevel'),serverproperty('edition'),@@version";
            string ver = "";
            string ver2 = "";
            string ver3 = "";
            string ver4 = "";
            using (SqlDataReader dr = DB.DataReader(sqlverinfo, null))
            {
                // If no row comes back, the four version strings stay empty.
                if (dr.Read())
                {
                    ver = dr[0].ToString();
                    ver2 = dr[1].ToString();
                    ver3 = dr[2].ToString();
                    ver4 = dr[3].ToString();
                }
            }

            string clientinfo = Request.Headers["User-Agent"]; //客户端信息
            // Convert.ToString turns a missing cache entry into an empty string instead of
            // throwing.
            string iisrequest = Convert.ToString(Fun.GetCache("iisrequest"));

            Response.Write("<html><title>服务器信息</title><body>");
            Response.Write("53BK数字报刊制作系统版本: " + Data.AppVersion.ToString() + "<br>");
            Response.Write("服务器版本: " + osversion + "<br>");
            Response.Write("服务器区域语言：" + Request.ServerVariables["HTTP_ACCEPT_LANGUAGE"] + "<br>");
            // Printed as major.minor.build.revision.
            Response.Write(".NET解释引擎版本：.NET CLR" + Environment.Version.Major + "." +
                           Environment.Version.Minor + "." + Environment.Version.Build + "." +
                           Environment.Version.Revision + "<br>");
            Response.Write("IISRequest: " + iisrequest + "<br>");
            Response.Write("Sql Server数据库版本: " + ver + " " + ver2 + " " + ver3 + " " + ver4 + "<br>");
            Response.Write("IIS版本（响应标头）: " + serverinfo + "<br>");

            Response.Write("网站根目录Webdirectory: " + Fun.Webdirectory + "<br>");
            //搜索配置文件路径
            string fname1 =
                HttpContext.Current.Server.MapPath(Fun.Webdirectory + "Config/53bknet.config");
            // Only the mapped physical path is shown; the config file is not opened or checked for
            // existence.
            Response.Write("网站文件" + Fun.Webdirectory + "Config/53bknet.config: " + fname1 + "<br>");
            Response.Write("您的浏览器: " + clientinfo + "<br>");

            // X-Forwarded-For may hold several comma-separated addresses. The full value is
            // printed, then only the first part is printed again as ip1, so "A, B, C" gives ip1:A.
            if (HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] != null)
            {
                string s = HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"].ToString();
                Response.Write("HTTP_X_FORWARDED_FOR:" + s + "<br>");
                if (s != "")
                {
                    s = s.Split(',')[0];
                    Response.Write("ip1:" + s + "<br>");
                }
            }

            // REMOTE_ADDR, the Via header and UserHostAddress are each printed only when not null.
            if (HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"] != null)
            {
                string s = HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"].ToString();
                Response.Write("REMOTE_ADDR:" + s + "<br>");
            }

            if (HttpContext.Current.Request.ServerVariables["HTTP_VIA"] != null)
            {
                string s = HttpContext.Current.Request.ServerVariables["HTTP_VIA"].ToString();
                Response.Write("HTTP_VIA:" + s + "<br>");
            }

            if (HttpContext.Current.Request.UserHostAddress != null)
            {
                string s = HttpContext.Current.Request.UserHostAddress;
                Response.Write("UserHostAddress:" + s + "<br>");
            }

            Response.Write("</body></html>");
            Response.End();
        }
    }
}
