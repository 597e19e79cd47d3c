/*
 * Renders the e_pageclass section tree as list items in the menuli literal. Page_Load starts
 * Menushow at parent 0, the root sections, and level 1. Menushow queries the children of one
 * parent in sortid order and appends an item with edit and delete links for each. It recurses into
 * each child right after appending it, so children are listed directly under their parent. The row
 * counter i and the builder are fields shared by every recursive call.
 */
using System;
using System.Text;
using System.Data;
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
    public partial class Pageclassmanage : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            typeid = E_settingbll.Sitesetting.E_type;
            if (!(IsPostBack))
            {
                string cholist = "";
                Menushow(0, 1);//调用递归目录化

                cholist = htmlBuilder.ToString();
                menuli.Text = cholist;
                // The builder is released after its text is copied, so Menushow cannot be called
                // again on this page instance.
                htmlBuilder = null;
                cholist = null;
            }


        }
        public new Admin Master{
            get { return (Admin)base.Master; }
        }
        /// <summary>
        /// Counts rendered rows across the whole tree, not per level, and drives the row striping.
        /// </summary>
        public int i = 0;
        public int typeid=0;
        public StringBuilder htmlBuilder = new StringBuilder();
        protected void Menushow(int parent, int level)
        {
            string sql = "select id,classname,classdes,parentid,depth,parentpath,sortid from e_pageclass where parentid= " + parent.ToString() + "  order by sortid ";
            using (DataTable dt = DB.ExecuteReader(sql))
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Each level indents 60px, for example level 2 gives padding-left:120px.
                    int ilevel = level * 60;
                    string trbg = "";
                    string cnlevel = "";
                    // cnlevel names the next level down and is used only in the add-child link
                    // text; for example, level 1 gives 二.
                    switch (level)
                    {
                        case 1:
                            cnlevel = "二";
                            break;
                        case 2:
                            cnlevel = "三";
                            break;
                        case 3:
                            cnlevel = "四";
                            break;
                        case 4:
                            cnlevel = "五";
                            break;
                        case 5:
                            cnlevel = "六";
                            break;
                        default:
                            cnlevel = "二";
                            break;
                    }
                    int id = 0;
                    int depth =0;
                    foreach (DataRow dr in dt.Rows)
                    {
                        i = i + 1;
                        id = int.Parse(dr.ItemArray[0].ToString());
                        depth = int.Parse(dr.ItemArray[4].ToString());
                        // Odd-numbered rows get the menubg class; because i is shared, the stripes
                        // alternate down the whole list regardless of nesting.
                        if ((i % 2 == 0) && (i >= 2))
                        { trbg = ""; }
                        else
                        { trbg = " class=\"menubg\" "; }
                        htmlBuilder.Append("<li style=\"padding-left:");

                        htmlBuilder.Append(ilevel);
                        htmlBuilder.Append("px\" ");
                        htmlBuilder.Append(trbg);
                        htmlBuilder.Append(" > __|");
                        htmlBuilder.Append(level);
                        // Passing the row's parent in the edit link lets Pageclassadd show that
                        // parent in its dropdown.
                        htmlBuilder.Append("| <a href=\"Pageclassadd.aspx?action=edit&parentid=");
                        htmlBuilder.Append(parent);
                        htmlBuilder.Append("&id=");
                        htmlBuilder.Append(id);
                        htmlBuilder.Append("\" >");
                        htmlBuilder.Append(dr.ItemArray[1].ToString());
                        htmlBuilder.Append(" [");
                        // The bracketed number is the stored depth column, while level is the
                        // recursion depth used for the indent.
                        htmlBuilder.Append(depth);
                        htmlBuilder.Append("](id:" + id.ToString() + ")</a> （<a href=\"Pageclassadd.aspx?action=del&id=");
                        htmlBuilder.Append(id);
                        htmlBuilder.Append("\"><span onclick=\"return confirm('确实要删除此分类吗?');\">删除</span></a>)");
                        // Only level-1 rows get an add-child link, so this list offers child
                        // creation for root sections only.
                        if (level < 2)
                        {
                            htmlBuilder.Append("&gt;&gt;  <a class=\"addc\" href=\"Pageclassadd.aspx?parentid=");
                            htmlBuilder.Append(id);
                            htmlBuilder.Append("\">添加");
                            htmlBuilder.Append(cnlevel);
                            htmlBuilder.Append("级分类</a>");

                        }
                        htmlBuilder.Append("</li>");
                        // The recursion is depth-first with one query per row, so every descendant
                        // is appended before the next sibling.
                        Menushow(id, level + 1);

                    }
                }
            }
        }
    }
}
