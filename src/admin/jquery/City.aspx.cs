/*
 * Builds an HTML tree of areas below one parent and writes it as the whole response. Page_Load
 * reads the parent id from form field p and calls Menushow at level 2. Menushow walks the children
 * depth-first, writing one p line per area and then recursing into that area. The builder and the
 * row counter i are page fields, so every recursive call appends to the same output and shares one
 * running count. ischild asks Mvc_area.Sel_areaid whether an area has rows under it. Output is
 * produced only on a non-postback request, after the admin login check.
 */
using System;
using System.Data;
using System.Text;
using FeiShareLibrary;
namespace Obvavo.admin.jquery
{
    public partial class City : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

         /// <summary>
         /// Shared by every Menushow call. It is set to null once its text has been written to the
         /// response.
         /// </summary>
         public StringBuilder htmlBuilder = new StringBuilder();
         /// <summary>
         /// Counts every row written across the whole tree, not per level, so the row striping
         /// alternates down the full list regardless of depth.
         /// </summary>
         public int i = 0;
         protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Checklogin login = new Mvcbll.Checklogin();
            login.Admincheck();


            if (!IsPostBack)
            {
                Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);


                string outstr = "";


                int ids = 0;

                // Without p, the tree starts from parent 0. int.Parse throws on text that is not a
                // whole number.
                if (Request.Form["p"] != null) ids = int.Parse(Request.Form["p"].ToString());

                // Starting at level 2 indents the first rows by 30px, and their add links name the
                // level after it.
                Menushow(ids, 2, 0);

                outstr = htmlBuilder.ToString();
                Response.Write(outstr);

                htmlBuilder = null;
                outstr = null;
                Response.End();
               
            }
        }

        /// <summary>
        /// Writes each child of parent in the order Sel_all returns them, each followed at once by
        /// its own subtree one level deeper. A null or empty table ends that branch, so the
        /// recursion depth follows the data.
        /// </summary>
        protected void Menushow(int parent, int level, int isem)
        {
            using (DataTable dt = Mvcbll.Mvc_area.Sel_all(parent))
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    int count = dt.Rows.Count;
                    string cs = "";
                    string iname = "";


                    string istr = "";

                    // iname labels the add link with the level a new child would get. Level 1
                    // gives the Chinese numeral for two, level 2 gives three, and so on up to
                    // level 5. Any level outside 1 to 5 falls back to two.
                    switch (level)
                    {
                        case 1: iname = "二"; break;
                        case 2: iname = "三"; break;
                        case 3: iname = "四"; break;
                        case 4: iname = "五"; break;
                        case 5: iname = "六"; break;
                        default: iname = "二"; break;
                    }

                    int cid = 0;
                    int ie = 0;

                    string childimg = "";
                    // Each level indents 30px more: level 2 gives 30px and level 3 gives 60px.
                    int pleft = (level - 1) * 30;

                    foreach (DataRow dr in dt.Rows)
                    {

                        i++;
                        // ie counts rows within this sibling list only, so ie == count marks the
                        // last child of this parent.
                        ie++;
                        cid = int.Parse(dr.ItemArray[0].ToString());

                        cs = " class=\"treeli";


                        // Odd values of the shared counter get the extra menubg class. The first
                        // row written (i=1) is shaded, the second is not, and the third is shaded
                        // again. The class name carries the id, for example treeli12 for area 12.
                        if (i % 2 == 0 && i >= 2)
                            cs = cs + cid.ToString() + "\"";
                        else
                            cs = cs + cid.ToString() + " menubg\" ";

                        if (level == 1) istr = " ";


                        childimg = "";
                        if (ischild(cid))
                        {
                            if (ie == count)
                            {
                                isem = 0;
                                childimg = "<img id=\"img" + cid.ToString() + "\" " + istr + " src=\"images/tree/jian.gif\" />";
                            }
                            else
                            {
                                isem = 1;
                                childimg = "<img id=\"img" + cid.ToString() + "\" " + istr + "  src=\"images/tree/jian.gif\" />";
                            }
                        }
                        else
                        {
                            if (ie == count)
                            {
                                isem = 0;
                                childimg = "<img id=\"img" + cid.ToString() + "\" " + istr + "  src=\"images/tree/jian.gif\" />";
                            }
                            else
                            {
                                isem = 1;
                                childimg = "<img id=\"img" + cid.ToString() + "\" " + istr + "  src=\"images/tree/jian.gif\" />";
                            }

                        }




                        htmlBuilder.Append("<p style=\"padding-left:");
                        htmlBuilder.Append(pleft);
                        htmlBuilder.Append("px\" ");

                        htmlBuilder.Append(cs);
                        htmlBuilder.Append(" >");
                        htmlBuilder.Append(childimg);
                        htmlBuilder.Append("|");
                        htmlBuilder.Append(level);
                        // The edit link carries both the parent and the area id. The delete link
                        // asks for browser confirmation before following. The add link passes this
                        // area as the new child's parent.
                        htmlBuilder.Append("| <a href=\"Cityadd.aspx?action=edit&parentid=");
                        htmlBuilder.Append(parent);
                        htmlBuilder.Append("&id=");
                        htmlBuilder.Append(cid);
                        htmlBuilder.Append("\" >");
                        htmlBuilder.Append(dr.ItemArray[1].ToString());
                        htmlBuilder.Append(" [");
                        htmlBuilder.Append(cid);
                        htmlBuilder.Append("]</a> （<a href=\"Cityadd.aspx?action=del&id=");
                        htmlBuilder.Append(cid);
                        htmlBuilder.Append("\"><span onclick=\"return confirm('确实要删除此城市信息吗?');\">删除</span></a>）  >>  <a class=\"addc\" href=\"Cityadd.aspx?parentid=");
                        htmlBuilder.Append(cid);
                        htmlBuilder.Append("\">添加");
                        htmlBuilder.Append(iname);
                        htmlBuilder.Append("级</a></p>");

                        htmlBuilder.AppendLine();

                        // Only level-1 rows get a province div, whose id and text are the area id.
                        if (level == 1) htmlBuilder.Append("<div id=\"province" + cid.ToString() + "\" class=\"twocity twocityadd\">" + cid.ToString() + "</div>");


                        // Recursing here, before the next sibling, places each subtree directly
                        // under its parent row.
                        Menushow(cid, level + 1, isem);
                    }


                }
            }
        }



        /// <summary>
        /// Returns true when Sel_areaid gives at least one row for tempid; a null table counts as
        /// false. Because Menushow calls this for each area it writes, it costs one extra query per
        /// area.
        /// </summary>
        protected bool ischild(int tempid)
        {
            bool b = false;
            using (DataTable dt = Mvcbll.Mvc_area.Sel_areaid(tempid))
            {
                if (dt != null && dt.Rows.Count > 0) b = true;

            }

            return b;

        }
    }
}
