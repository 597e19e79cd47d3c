/*
 * Rewrites the content of every mvc_info row so that paragraphs holding the editor's trans.gif
 * placeholder become the ArticlePage page-break marker. Page_Load reads each row, transforms its
 * content and calls Update by id while the reader over all rows stays open.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Obvavo.admin.controls;
using FeiShareLibrary;
using Mvcbll;
using Mvccom;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using System.Web.Caching;

namespace Obvavo.admin
{
    public class Update_Page : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin userlogin = new Checklogin();
            userlogin.Admincheck();

            Response.Write("正在更新……");
            Response.Flush();
            string Sql = "select id,[content] from  mvc_info ";
            SqlDataReader dr = FeiShareLibrary.DB.DataReader(Sql, null);
            string contents = "";
            ArticlePage page = new ArticlePage();
            int infoid = 0;
            while (dr.Read())
            {
                infoid = Fun.Toint(dr["id"].ToString());
                contents = dr["content"].ToString();
                // RepReplace runs first, and the regex below works on its output.
                contents = page.RepReplace(contents);
                // Matches a whole paragraph that holds the trans.gif image under Webdirectory: the
                // opening p tag, text with no slash, the img tag, then anything up to the closing
                // </p>. Each such paragraph becomes one <p> holding page.PageBreak.
                Regex Exp = new Regex(@"<p([^<>]*?)>([^/]*?)<img ([^<>]*?)src="""+FeiShareLibrary.Fun.Webdirectory+@"editors/tiny_mce3.4/themes/advanced/img/trans.gif""([^<>]*?) />((?!</p>).)*</p>", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                contents = Exp.Replace(contents, "<p>"+page.PageBreak+"</p>");
                int t = Update(contents, infoid);

            }
            dr.Close();
            dr.Dispose();
            Response.Write("文章内容更新完成!<br>本次更新使文章分页性能提升！");
        }

        /// <summary>
        /// Writes the content back for one id through parameters and returns DB.ExecuteNonQuery's
        /// result, which Page_Load ignores.
        /// </summary>
        protected int Update(string content, int id)
        {
            int rs;
            string Sql = "update [mvc_info]  set  [content]=@content where id=@id ";
            SqlParameter[] pids = new SqlParameter[]{
                		new SqlParameter("@content", SqlDbType.NText),
						new SqlParameter("@id", SqlDbType.Int,4)};
            pids[0].Value = content;
            pids[1].Value = id;
            rs = DB.ExecuteNonQuery(Sql, pids);
            return rs;
        }
    }
}
