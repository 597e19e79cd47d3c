/*
 * Guards each page of the management area and builds its menu: OnInit runs the login check, then
 * Page_Load reads the signed-in manager's role into a set of allowed menu ids and walks
 * mvc_adminmenu two levels deep, writing nested lists into the menu literal.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web.UI.WebControls;
using FeiShareLibrary;
using Mvcbll;

namespace Obvavo.admin
{
    /// <summary>
    /// The management area's master page: it lets only a signed-in manager through and shows the
    /// menu entries (mvc_adminmenu) that the manager's role lists in mvc_adminjb.menus.
    /// </summary>
    public class Admin : System.Web.UI.MasterPage
    {
        protected Literal menu;

        protected override void OnInit(EventArgs e)
        {
            new Checklogin().Admincheck();
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = Fun.Toint(Session["Id"].ToString());
            HashSet<string> allowed = new HashSet<string>();
            // Menus is split on commas and trimmed, so a list such as "3, 7" allows ids 3 and 7;
            // with no matching row the set stays empty and no entry is shown.
            using (DataTable tb = DB.ExecuteReader("select b.menus from mvc_admin a inner join mvc_adminjb b on a.jbid=b.id where a.id=@id", p))
                if (tb.Rows.Count > 0)
                    foreach (string s in tb.Rows[0][0].ToString().Split(','))
                        allowed.Add(s.Trim());
            string dir = Fun.Webdirectory + Fun.ManageDirectory + "/";
            StringBuilder html = new StringBuilder("<ul>");
            using (DataTable tb = DB.ExecuteReader("select id,classname,parentid,isrefer,referurl from mvc_adminmenu order by sortid,id", null))
            {
                foreach (DataRow top in tb.Select("parentid=0", "")) 
                {
                    // A child is shown only when both it and its top entry are allowed.
                    if (!allowed.Contains(top["id"].ToString())) continue;
                    html.Append("<li>" + top["classname"] + "<ul>");
                    foreach (DataRow r in tb.Select("parentid=" + top["id"], ""))
                    {
                        if (!allowed.Contains(r["id"].ToString())) continue;
                        string url = r["referurl"].ToString();
                        // Relative addresses get the management folder in front, so referurl
                        // x.aspx becomes dir plus x.aspx, while /x.aspx or an address with :// is
                        // left as it is.
                        if (!url.StartsWith("/") && !url.Contains("://")) url = dir + url;
                        html.Append("<li><a href=\"" + url + "\">" + r["classname"] + "</a></li>");
                    }
                    html.Append("</ul></li>");
                }
            }
            menu.Text = html.Append("</ul>").ToString();
        }
    }
}
