/*
 * Renders an HTML list of the articles attached to one edition as clickable anchors for an editor
 * page. It runs the same query as List_editor over e_newsban, e_news and mvc_info. Each article's
 * link comes from Linknews.detail and its title from the joined row.
 */
using System;
using System.Text;
using Mvcbll;
using FeiShareLibrary;

namespace Obvavo.Jqueryfile
{
    /// <summary>
    /// List_editor_link 的摘要说明。
    /// </summary>
    public partial class List_editor_link : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            int editionid = 0;
            if (Request.QueryString["editionid"] != null)
                editionid = Fun.Toint(Request.QueryString["editionid"].ToString());
            StringBuilder strBuilder = new StringBuilder();
            string newshref = ""; //文章链接
            int newsid; //文章ID
            string issuedate = ""; //发布日期
            string title = "";
            string sql13 =
                "select a.id,a.infoid,a.classid,a.qiid,b.title,a.issuedate from  e_news as a left join mvc_info as b  on a.infoid=b.id  where  a.id  in (select newsid from e_newsban where editionid=" +
                editionid + ") ";
            using (System.Data.DataTable dr = DB.ExecuteReader(sql13, null))
            {
                if (dr != null && dr.Rows.Count > 0)
                {
                    strBuilder.Append("<ul>");
                    for (int i = 0; i < dr.Rows.Count; i++)
                    {
                        newsid = Fun.Toint(dr.Rows[i]["id"].ToString());
                        issuedate = dr.Rows[i]["issuedate"].ToString();
                        newshref = Linknews.detail(newsid, issuedate, 1, 0);
                        title = dr.Rows[i]["title"].ToString();
                        // The article link is put in the anchor's id, and href is
                        // javascript:void(0) so a click does not navigate. addnews receives the
                        // anchor element itself. The title goes through Fun.W3c before output.
                        strBuilder.Append("<li><a id=\"");
                        strBuilder.Append(newshref);
                        strBuilder.Append("\" onclick=\"addnews(this);\" href=\"javascript:void(0);\">");
                        strBuilder.Append(Fun.W3c(title));
                        strBuilder.Append("</a></li>");
                    }
                    strBuilder.Append("</ul>");
                }
                else
                {
                    // Unlike List_editor, an empty or null result still writes "<ul></ul>", so
                    // every response contains a list element.
                    strBuilder.Append("<ul>");

                    strBuilder.Append("</ul>");
                }

            }


            string re = strBuilder.ToString();
            strBuilder = null;
            Response.Write(re);
            Response.End();
        }
    }
}
