/*
 * Renders the whole e_class category tree as an indented HTML list on the first load. Page_Load
 * calls Menushow for parent 0 at level 1. Menushow queries one parent's children ordered by sortid
 * and appends each child's list item to the shared htmlBuilder. It then recurses into that child
 * with level + 1, so each subtree follows its parent row depth-first. The counter i is shared by
 * all recursion levels and decides the alternating row shading.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
using Mvcbll;
using System.Web.SessionState;
using System.Text;

namespace Obvavo.admin
{
    public class Classmanage : System.Web.UI.Page
    {
        protected Literal menuli;

        /// <summary>
        /// Running count of rendered rows across the whole tree; it is not reset per level.
        /// </summary>
        public int i = 0;
        public StringBuilder htmlBuilder = new StringBuilder();
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!Page.IsPostBack)
            {
                string menu = "";
                Menushow(0, 1);
                menu = htmlBuilder.ToString();
                menuli.Text = menu;
                // The builder is released after use, so any later Menushow call on this page
                // instance would throw on the null builder.
                htmlBuilder = null;
                menu = null;
            }

        }
        protected void Menushow(int parent, int level)
        {
            string selectsql = "select id,classname,classdes,parentid,depth,parentpath,sortid from e_class"
                + " where parentid= " + parent.ToString() + "  order by sortid ";
            using (DataTable myDataTable = DB.ExecuteReader(selectsql))
            {
                // A parent with no children emits nothing, which ends that branch of the
                // recursion. The indent grows by 60px per level, so level 3 gives
                // padding-left:180px.
                if (myDataTable != null && myDataTable.Rows.Count > 0)
                {
                    //    1，二  2，三  3，四   4,五
                    int lft = level * 60;
                    string classes = "";
                    string levelstr = "";
                    // levelstr is the numeral of the child level offered by the add link, one more
                    // than level. Level 1 gives the second level, and any unlisted level falls
                    // back to the second.
                    switch (level)
                    {

                        case 1:
                            levelstr = "二";
                            break;
                        case 2:
                            levelstr = "三";
                            break;
                        case 3:
                            levelstr = "四";
                            break;
                        case 4:
                            levelstr = "五";
                            break;
                        case 5:
                            levelstr = "六";
                            break;
                        default:
                            levelstr = "二";
                            break;
                    }

                    int infoid = 0;
                    foreach (DataRow myRow in myDataTable.Rows)
                    {
                        i++;
                        infoid = int.Parse(myRow.ItemArray[0].ToString());
                        // Odd rows get menubg and even rows get no class, because an even i is at
                        // least 2 and never below 2. So rows 1, 3 and 5 are shaded.
                        if (i % 2 == 0)
                        {

                            if (i < 2)
                                classes = " class=\"menubg\" ";
                            else
                                classes = "";
                        }
                        else
                            classes = " class=\"menubg\" ";


                        htmlBuilder.Append("<li style=\"padding-left:");
                        htmlBuilder.Append(lft);
                        htmlBuilder.Append("px\" ");

                        htmlBuilder.Append(classes);
                        htmlBuilder.Append(" >");
                        htmlBuilder.Append(" __|");
                        htmlBuilder.Append(level);
                        // Edit links pass the current parent, so Classadd shows that parent in its
                        // dropdown. Delete links ask the browser for confirmation first.
                        htmlBuilder.Append("| <a href=\"Classadd.aspx?action=edit&parentid=");
                        htmlBuilder.Append(parent);
                        htmlBuilder.Append("&id=");
                        htmlBuilder.Append(infoid);
                        htmlBuilder.Append("\" >");
                        htmlBuilder.Append(myRow.ItemArray[1].ToString());
                        htmlBuilder.Append(" [");
                        htmlBuilder.Append(infoid);
                        htmlBuilder.Append("]");
                        htmlBuilder.Append("</a> （<a href=\"Classadd.aspx?action=del&id=");
                        htmlBuilder.Append(infoid);
                        htmlBuilder.Append("\"><span onclick=\"return confirm('确实要删除此分类吗?');\">删除</span></a>）");


                        // The add-child link appears only while level is below 4, so rows at level
                        // 4 and deeper get none.
                        if (level < 4)
                        {
                            htmlBuilder.Append("&gt;&gt;  ");
                            htmlBuilder.Append("<a class=\"addc\" href=\"Classadd.aspx?parentid=");
                            htmlBuilder.Append(infoid);
                            htmlBuilder.Append("\">添加");
                            htmlBuilder.Append(levelstr);
                            htmlBuilder.Append("级分类</a>");
                        }
                        htmlBuilder.Append("</li>");

                        // Recursing inside the loop places each child's subtree right after its
                        // row. Each call runs one query, so a tree of n categories costs n + 1
                        // queries.
                        Menushow(infoid, level + 1);
                    }
                }
            }
        }
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }
    }
}
