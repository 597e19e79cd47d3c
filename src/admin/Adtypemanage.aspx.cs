/*
 * Lists every mvc_adtype row, ordered by sortid, as HTML list items written into the menuli
 * literal on first load. Menushow appends each row to the shared htmlBuilder, and Page_Load then
 * copies the text out and sets the builder to null, so Menushow has to run before that point. Each
 * item links to Adtypeadd.aspx to edit the row or, after a browser confirm, to delete it by id.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Mvcbll;
using System.Data.SqlClient;
using System.Text;
using FeiShareLibrary;
namespace Obvavo.admin
{
    public partial class Adtypemanage : System.Web.UI.Page
    {
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }


        /// <summary>
        /// Row counter kept across Menushow; it drives the alternating background.
        /// </summary>
        public int i = 0;
        public StringBuilder htmlBuilder = new StringBuilder();
        public int typeid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("haosee", null);
            typeid = E_settingbll.Sitesetting.E_type;
            if (!Page.IsPostBack)
            {
                add_txt.Text = " <a  href=\"Adtypeadd.aspx\">添加广告位置</a>";
                string tempstr = "";
                // Fills htmlBuilder before it is read and discarded on the next lines.
                Menushow();
                tempstr = htmlBuilder.ToString();
                menuli.Text = tempstr;
                htmlBuilder = null;
                tempstr = null;
            }
        }
        protected void Menushow()
        {
            string mysql = "select id,classname,classen,classdes,adwidth,adheight,sortid from mvc_adtype order by sortid ";

            using (DataTable dt = DB.ExecuteReader(mysql))
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    int pleft = 80;
                    string bgstr = "";
                    int infoid = 0;
                    foreach (DataRow dr in dt.Rows)
                    {
                        i++;
                        infoid = int.Parse(dr.ItemArray[0].ToString());
                        // Rows 1, 3, 5 get the menubg class; rows 2, 4, 6 get none.
                        if (i % 2 == 0 && i >= 2)
                            bgstr = "";
                        else
                            bgstr = " class=\"menubg\" ";
                        htmlBuilder.Append("<li style=\"padding-left:");
                        htmlBuilder.Append(pleft);
                        htmlBuilder.Append("px\" ");
                        htmlBuilder.Append(bgstr);
                        htmlBuilder.Append(" >&gt;  <a href=\"Adtypeadd.aspx?action=edit&amp;id=");
                        htmlBuilder.Append(infoid);
                        htmlBuilder.Append("\" >");
                        // Indexes follow the select list, so the label reads classname (classen)
                        // (adwidth-adheight) [id], e.g. "Top (top) (960-90) [7]".
                        htmlBuilder.Append(dr.ItemArray[1].ToString());
                        htmlBuilder.Append(" (");
                        htmlBuilder.Append(dr.ItemArray[2].ToString());
                        htmlBuilder.Append(")");
                        htmlBuilder.Append(" (");
                        htmlBuilder.Append(dr.ItemArray[4].ToString());
                        htmlBuilder.Append("-");
                        htmlBuilder.Append(dr.ItemArray[5].ToString());
                        htmlBuilder.Append(")");
                        htmlBuilder.Append(" [");
                        htmlBuilder.Append(infoid);
                        htmlBuilder.Append("]</a> （<a href=\"Adtypeadd.aspx?action=del&amp;id=");
                        htmlBuilder.Append(infoid);
                        // The confirm sits on the inner span; returning false from its click keeps
                        // the browser from following the delete link.
                        htmlBuilder.Append("\"><span onclick=\"return confirm('确实要删除此广告位置吗?');\">删除</span></a>） </li>");

                    }
                }
            }
        }
    }
}
