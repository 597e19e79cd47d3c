/*
 * Rebuilds previous and next links in two passes, optionally limited to one issue given by the
 * qiid query value. The first pass joins e_news to e_newsban and asks E_newsbll.EnewsNext for each
 * article's neighbours, then saves them through Mvc_info.Update_News_Href. The second pass joins
 * e_eachedition to e_eachqi and asks E_eacheditionbll.EditionNext for each edition's neighbours,
 * then saves them through Update_Edition_Href. In both passes, a missing neighbour is stored as
 * "no".
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using FeiShareLibrary;
using Mvcbll;
using Mvccom;
using System.Data.SqlClient;
namespace Obvavo.admin
{
    /// <summary>
    /// 当文章上下篇出现错误的时候 用这个页面更新 这个页面用来修正过的数据
    /// </summary>
    public class Update_Href : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin cl = new Checklogin();
            cl.Admincheck();//检查管理员有没有登录
            int qiid = 0;
            // A missing qiid, or 0, means every issue is processed. A non-numeric value makes
            // int.Parse throw before any update runs.
            if (Request.QueryString["qiid"] != null) qiid = int.Parse(Request.QueryString["qiid"].ToString());

            Response.Write("正在更新……");
            Response.Flush();
            //更新文章链接
            string sql = "select a.issuedate,a.infoid,b.newsid,b.editionid from e_news as a left join  e_newsban as  b on a.id=b.newsid ";
            // The filter is appended as an int, so only a number reaches the SQL text.
            if (qiid > 0)
            {
                sql = "select a.issuedate,a.infoid,b.newsid,b.editionid from e_news as a left join  e_newsban as  b on a.id=b.newsid where a.qiid= " + qiid;
            }

            SqlDataReader dr = FeiShareLibrary.DB.DataReader(sql);
            int newsid = 0;
            int editionid = 0;
            int infoid = 0;
            string issuedate = "", pre_info = "", next_info = "", nextidc = "", preidc = "";
            string urlpre = "";
            string urlnext = "";
            using (dr)
            while (dr.Read())
            {
                // The two info strings are cleared before each row, so an empty result is detected
                // per article rather than carried over from the previous one.
                pre_info = ""; next_info = "";
                infoid = Fun.Toint(dr[1].ToString());
                newsid = Fun.Toint(dr[2].ToString());
                editionid = Fun.Toint(dr[3].ToString());
                issuedate = dr[0].ToString();
                // EnewsNext takes all four strings by ref. Whatever it leaves in them is what gets
                // written for this infoid.
                E_newsbll.EnewsNext(editionid, newsid, issuedate, ref pre_info, ref next_info, ref preidc, ref nextidc);
                // An empty neighbour is stored as "no" rather than left empty. Example: the first
                // article of an edition would get pre_info "no".
                if (pre_info == "")pre_info = "no";
                if (next_info == "")next_info = "no";
                int m = Mvc_info.Update_News_Href(infoid, pre_info, next_info, preidc, nextidc);

                
            }

            dr.Close();
            dr.Dispose();
            Response.Write("更新文章链接完成<br>");

            // qiid still holds the query value at this point. It is only overwritten inside the
            // loop below, after both filters have been built.
            sql = "select a.id,a.qiid,b.issuedate from e_eachedition as a left join  e_eachqi as  b on a.qiid=b.id ";
            if (qiid > 0)
            {
                sql = "select a.id,a.qiid,b.issuedate from e_eachedition as a left join  e_eachqi as  b on a.qiid=b.id where a.qiid=" + qiid;
            }
            dr = FeiShareLibrary.DB.DataReader(sql);
            editionid = 0;
            
            issuedate = "";
            using (dr)
            while (dr.Read())
            {
                urlpre = "";
                urlnext = "";
                editionid = Fun.Toint(dr[0].ToString());
                qiid = Fun.Toint(dr[1].ToString());
                issuedate = dr[2].ToString();
                // A LEFT JOIN row with no matching e_eachqi has a NULL issuedate, which reads as
                // "", so that edition is skipped and its links stay as they were.
                if (issuedate != "")
                {
                    // EditionNext receives the row's own qiid and issuedate. An empty urlpre or
                    // urlnext is then turned into "no", in the same way as for articles.
                    E_eacheditionbll.EditionNext(qiid, editionid, issuedate, ref urlpre, ref urlnext);
                    if (urlpre == "") urlpre = "no";
                    if (urlnext == "") urlnext = "no";
                    int m = E_eacheditionbll.Update_Edition_Href(editionid, urlpre, urlnext);


                }
                
            }

            dr.Close();
            dr.Dispose();
            Response.Write("更新版面链接完成<br>");
        }
    }
}
