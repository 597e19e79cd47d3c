/*
 * Renders the whole area tree from mvc_city as one run of indented list items. Page_Load starts a
 * depth-first walk at parent 0, level 1. Menushow queries the children of a parent and appends one
 * li per child with edit, delete and add-child links. It then recurses into that child before
 * moving on to the next one. The counter i and htmlBuilder are shared by every recursive call, so
 * shading alternates over the whole output and all rows land in one buffer.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Data.SqlClient;
using Mvccom;
using FeiShareLibrary;
using Mvcbll;
using Mvcmode;

namespace Obvavo.admin
{
    public class LocalAreamanage : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Literal menuli;

        public int i = 0;
        public StringBuilder htmlBuilder = new StringBuilder();

        public new Admin Master
        {
            get
            {
                return (Admin)base.Master;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string listOut = "";
                // Root areas have parentid 0, and level 1 gives them a 60px indent.
                Menushow(0, 1);

                listOut = htmlBuilder.ToString();
                menuli.Text = listOut;
                // The builder is dropped once it has been copied into the literal, so Menushow
                // cannot run again on this page instance without a new builder.
                htmlBuilder = null;
                listOut = null;
            }
        }

        protected void Menushow(int parent, int level)
        {
            string T_sql = "select areaid,cnname,pinyin,parentid,depth,parentpath,sortid from mvc_city where parentid= " + parent.ToString() + "  order by sortid ";
            using (DataTable DT = DB.ExecuteReader(T_sql, null))
            {
                if (DT != null && DT.Rows.Count > 0)
                {
                    // The indent grows by 60px per level: level 1 is 60px and level 3 is 180px.
                    int pleft = level * 60;
                    string bg = "";
                    string levelstr = "";
                    // Picks the tier word shown in the add-child link, which names the tier one
                    // below the current level; levels outside 1 to 5 fall back to level 1's word.
                    switch (level)
                    {
                        case 1: levelstr = "二"; break;
                        case 2: levelstr = "三"; break;
                        case 3: levelstr = "四"; break;
                        case 4: levelstr = "五"; break;
                        case 5: levelstr = "六"; break;
                        default: levelstr = "二"; break;
                    }
                    int iclassid = 0;
                    foreach (DataRow DR in DT.Rows)
                    {
                        i++;
                        iclassid = int.Parse(DR.ItemArray[0].ToString());
                        // Odd running counts get the menubg class and even ones get none, so the
                        // 1st, 3rd and 5th rows drawn are shaded whatever their depth.
                        if (i % 2 == 0 && i >= 2)
                            bg = "";
                        else
                            bg = " class=\"menubg\" ";
                        htmlBuilder.Append("<li style=\"padding-left:");
                        htmlBuilder.Append(pleft);
                        htmlBuilder.Append("px\" ");
                        htmlBuilder.Append(bg);
                        htmlBuilder.Append(" > __|");
                        htmlBuilder.Append(level);
                        htmlBuilder.Append("| <a href=\"LocalAreaadd.aspx?action=edit&parentid=");
                        htmlBuilder.Append(parent);
                        htmlBuilder.Append("&id=");
                        htmlBuilder.Append(iclassid);
                        htmlBuilder.Append("\" >");
                        htmlBuilder.Append(DR.ItemArray[1].ToString());
                        htmlBuilder.Append(" [");
                        htmlBuilder.Append(iclassid);
                        htmlBuilder.Append("]</a> （<a href=\"LocalAreaadd.aspx?action=del&id=");
                        htmlBuilder.Append(iclassid);
                        htmlBuilder.Append("\"><span onclick=\"return confirm('确实要删除此地区吗?');\">删除</span></a>）");
                        // Areas at level 5 get no add-child link, which caps the tree offered in
                        // the page at five levels; the recursion itself still follows any deeper
                        // rows.
                        if (level < 5)
                        {
                            htmlBuilder.Append("&gt;&gt;  <a class=\"addc\" href=\"LocalAreaadd.aspx?parentid=");
                            htmlBuilder.Append(iclassid);
                            htmlBuilder.Append("\">添加");
                            htmlBuilder.Append(levelstr);
                            htmlBuilder.Append("级区域</a>");
                        }
                        htmlBuilder.Append("</li>");

                        // Recursing right after the parent's li places its children directly under
                        // it; the walk ends at a parent whose query returns no rows.
                        Menushow(iclassid, level + 1);
                    }
                }
            }
        }
    }
}
