/*
 * Builds the admin list of corp columns as nested HTML list items and writes it once into the
 * menuli literal on the first GET. Menushow queries the children of one parent, ordered by sortid.
 * For each row it appends an item with edit, delete and add-child links, then recurses into that
 * row's id one level deeper, so items come out in depth-first order. The shared htmlBuilder and
 * counter i carry state across the whole recursion, which is why they are fields and not locals.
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

namespace Obvavo.admin
{
    public partial class Corpmanage : System.Web.UI.Page
    {
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }

        /// <summary>
        /// Collects markup across every recursive Menushow call; Page_Load reads it once and then
        /// clears the reference.
        /// </summary>
        public System.Text.StringBuilder htmlBuilder = new System.Text.StringBuilder();
        /// <summary>
        /// Running count of rows emitted at all levels, used to alternate the row class; it is
        /// never reset between recursive calls.
        /// </summary>
        public int i = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string tmpstr = "";
                // Starts at root parent 0 with level 1, so top-level rows get a 60px indent.
                Menushow(0, 1);
                tmpstr = htmlBuilder.ToString();
                menuli.Text = tmpstr;
                htmlBuilder = null;
                tmpstr = null;
            }
        }
        /// <summary>
        /// 菜单生成递归函数
        /// </summary>
        /// <param name="parent">当前父节点ID</param>
        /// <param name="level">传递的层数</param>
        /// <returns></returns>
        protected void Menushow(int parent, int level)
        {
            string sqlstr = "select id,classname,classdes,parentid,depth,parentpath,sortid from mvc_corp where parentid= " + parent + "  order by sortid ";
            using (System.Data.DataTable dt = DB.ExecuteReader(sqlstr))
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Indent grows by 60px per level: level 1 gives 60px and level 3 gives 180px.
                    int pleft = level * 60;
                    string s1 = "";
                    string classlevel = "";
                    // The add-child link names the child's level, one higher than the current one:
                    // level 1 yields the second-level label and level 5 the sixth. Any other
                    // level, including 6 or deeper, falls back to the second-level label.
                    switch (level)
                    {
                        case 1:
                            classlevel = "二";
                            break;
                        case 2:
                            classlevel = "三";
                            break;
                        case 3:
                            classlevel = "四";
                            break;
                        case 4:
                            classlevel = "五";
                            break;
                        case 5:
                            classlevel = "六";
                            break;
                        default:
                            classlevel = "二";
                            break;
                    }
                    int classid = 0;
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        // Counting happens before the class test, so the first row emitted
                        // anywhere in the tree has i equal to 1.
                        i++;
                        classid = int.Parse(dr.ItemArray[0].ToString());
                        // Odd counts (1, 3, 5) get the menubg class and even counts get none. This
                        // gives alternating stripes down the flattened list, whatever the depth.
                        if (i % 2 == 0 && i >= 2)
                            s1 = "";
                        else
                            s1 = " class=\"menubg\" ";


                        htmlBuilder.Append("<li style=\"padding-left:");
                        htmlBuilder.Append(pleft);
                        htmlBuilder.Append("px\" ");
                        htmlBuilder.Append(s1);
                        htmlBuilder.Append(" > __|");
                        htmlBuilder.Append(level);
                        htmlBuilder.Append("| <a href=\"Corpadd.aspx?action=edit&parentid=");
                        htmlBuilder.Append(parent);
                        htmlBuilder.Append("&id=");
                        htmlBuilder.Append(classid);
                        htmlBuilder.Append("\" >");
                        htmlBuilder.Append(dr.ItemArray[1].ToString());
                        htmlBuilder.Append(" [");
                        htmlBuilder.Append(classid);
                        htmlBuilder.Append("]</a> （<a href=\"Corpadd.aspx?action=del&id=");
                        htmlBuilder.Append(classid);
                        htmlBuilder.Append("\"><span onclick=\"return confirm('确实要删除此栏目吗?');\">删除</span></a>）  >>  <a class=\"addc\" href=\"Corpadd.aspx?parentid=");
                        htmlBuilder.Append(classid);
                        htmlBuilder.Append("\">添加");
                        htmlBuilder.Append(classlevel);
                        htmlBuilder.Append("级栏目</a></li>");
                        // Recursing before the next sibling places a row's children directly under
                        // it; each recursive call runs its own query.
                        Menushow(classid, level + 1);
                    }
                }
            }
        }
    }
}
