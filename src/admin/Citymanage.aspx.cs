/*
 * Draws the regions on first load as HTML written into menuli, and offers a button that recomputes
 * a level value for every row Mvc_area.Sel_area2 returns. Page_Load calls Menushow once, with
 * parent 0 and level 1. Menushow appends one paragraph per row from Mvc_area.Sel_all, with edit,
 * delete and add-child links, into the shared htmlBuilder, which Page_Load then copies out and
 * sets to null. update_bu_Click counts the comma-separated parts of each row's second column and
 * passes that count minus one to Mvc_area.Update for the row's id.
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
using System.Text;
using System.Data.SqlClient;
using FeiShareLibrary;
namespace Obvavo.admin
{
    public partial class Citymanage : System.Web.UI.Page
    {
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }
        /// <summary>
        /// Shared output buffer; Page_Load sets it to null after reading it, so Menushow has to run
        /// before that point.
        /// </summary>
        public StringBuilder htmlBuilder = new StringBuilder();
        /// <summary>
        /// Row counter shared by every row Menushow writes; it drives the alternating background.
        /// </summary>
        public int i = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                string tempstr = "";
                Menushow(0, 1, 0);
                tempstr = htmlBuilder.ToString();
                menuli.Text = tempstr;
                htmlBuilder = null;
                tempstr = null;
                // The browser asks for confirmation before the bulk update posts back.
                update_bu.Attributes.Add("onclick", "return confirm('确定要更改所有设置吗?');");
            }
        }
        protected void Menushow(int parent, int level, int isem)
        {
            using (DataTable dt = Mvc_area.Sel_all(parent))
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    int ct = dt.Rows.Count;
                    string bgstr = "";
                    string levelstr = "";
                    string picstr = "";
                    // levelstr is the numeral one above level, shown in the add-child link: level
                    // 1 gives 二 (two) and level 5 gives 六 (six).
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
                    int curpg = 0;

                    // Each batch of rows is wrapped in a div whose id is treeul plus the parent
                    // id, e.g. treeul0 for the call from Page_Load.
                    htmlBuilder.Append("<div id=\"treeul" + parent + "\">");
                    string imgstr = "";
                    string td_line = "";

                    // Indent images start at level 2, one for each level from 2 up to level, so
                    // level 3 gives two images: w19.gif when isem is 0, and 2.gif otherwise.
                    if (level >= 2)
                    {
                        if (isem == 0)
                        {
                            for (int g = 2; g <= level; g++)
                            {
                                td_line += "<img  src=\"images/tree/w19.gif\" />";
                            }
                        }
                        else
                        {
                            for (int g = 2; g <= level; g++)
                            {
                                td_line += "<img  src=\"images/tree/2.gif\" />";
                            }
                        }
                    }

                    foreach (DataRow dr in dt.Rows)
                    {
                        i++;
                        // curpg counts rows within this call, so curpg == ct marks the last row.
                        curpg++;
                        infoid = int.Parse(dr.ItemArray[0].ToString());
                        bgstr = " class=\"treeli";
                        // Odd-numbered rows get menubg after the class, and every class carries
                        // the row's id, e.g. "treeli15 menubg" for the first row when its id is
                        // 15.
                        if (i % 2 == 0 && i >= 2)
                            bgstr = bgstr + infoid + "\"";
                        else
                            bgstr = bgstr + infoid + " menubg\" ";
                        // Only level-1 rows add the treeone class to their image; at any other
                        // level picstr stays empty.
                        if (level == 1)
                            picstr = "class=\"treeone\"";
                        imgstr = "";
                        // isem becomes 0 for the last row and 1 for every other row, and each
                        // branch draws jia.gif.
                        if (ischild(infoid))
                        {
                            if (curpg == ct)
                            {
                                isem = 0;
                                imgstr = "<img id=\"img" + infoid + "\" " + picstr + " src=\"images/tree/jia.gif\" />";
                            }
                            else
                            {
                                isem = 1;
                                imgstr = "<img id=\"img" + infoid + "\" " + picstr + "  src=\"images/tree/jia.gif\" />";
                            }
                        }
                        else
                        {
                            if (curpg == ct)
                            {
                                isem = 0;
                                imgstr = "<img id=\"img" + infoid + "\" " + picstr + "  src=\"images/tree/jia.gif\" />";
                            }
                            else
                            {
                                isem = 1;
                                imgstr = "<img id=\"img" + infoid + "\" " + picstr + "  src=\"images/tree/jia.gif\" />";
                            }
                        }


                        htmlBuilder.Append("<p");
                        htmlBuilder.Append(bgstr);
                        htmlBuilder.Append(" >");
                        htmlBuilder.Append(td_line);
                        htmlBuilder.Append(imgstr);
                        // The level number is printed between bars, e.g. |1|.
                        htmlBuilder.Append("|");
                        htmlBuilder.Append(level);
                        // The edit link carries the parent id as well, which Cityadd uses to fill
                        // its parent list.
                        htmlBuilder.Append("| <a href=\"Cityadd.aspx?action=edit&parentid=");
                        htmlBuilder.Append(parent);
                        htmlBuilder.Append("&id=");
                        htmlBuilder.Append(infoid);
                        htmlBuilder.Append("\" >");
                        htmlBuilder.Append(dr.ItemArray[1].ToString());
                        htmlBuilder.Append(" [");
                        htmlBuilder.Append(infoid);
                        htmlBuilder.Append("]</a> （<a href=\"Cityadd.aspx?action=del&id=");
                        htmlBuilder.Append(infoid);
                        htmlBuilder.Append("\"><span onclick=\"return confirm('确实要删除此城市信息吗?');\">删除</span></a>）");

                        // Add-child links are drawn only below level 5.
                        if (level < 5)
                        {
                            htmlBuilder.Append("&gt;&gt;   <a class=\"addc\" href=\"Cityadd.aspx?parentid=");
                            htmlBuilder.Append(infoid);
                            htmlBuilder.Append("\">添加");
                            htmlBuilder.Append(levelstr);
                            htmlBuilder.Append("级</a>");
                        }
                        htmlBuilder.Append("</p>");
                        htmlBuilder.AppendLine();
                        if (level == 1)
                            htmlBuilder.Append("<div id=\"province" + infoid + "\" class=\"twocity twocityadd\">" + infoid + "</div>");
                    }
                    htmlBuilder.Append("</div>");

                }
            }
        }
        /// <summary>
        /// Returns true when Mvc_area.Sel_areaid yields at least one row for the id; a null or
        /// empty table gives false.
        /// </summary>
        protected bool ischild(int tempid)
        {
            bool haschild = false;
            using (DataTable dr = Mvc_area.Sel_areaid(tempid))
            {
                if (dr != null && dr.Rows.Count > 0)
                    haschild = true;
            }
            return haschild;
        }

        protected void update_bu_Click(object sender, EventArgs e)
        {
            string tempid = "";
            int lev2 = 0;
            int rowsaffected = 0;
            using (DataTable dt = Mvc_area.Sel_area2())
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        tempid = dr.ItemArray[0].ToString();
                        try
                        {
                            // A DBNull value is not null, so it reaches deptharr as "" and yields
                            // 1 - 1 = 0; "0,5,12" yields 3 - 1 = 2.
                            if (dr.ItemArray[1] != null)
                                lev2 = deptharr(dr.ItemArray[1].ToString()) - 1;
                            else
                                lev2 = 0;
                        }
                        catch (Exception e2)
                        {
                            throw e2;
                        }
                        // Each row is written on its own as the loop goes, so an exception partway
                        // leaves the earlier rows already updated.
                        rowsaffected = Mvc_area.Update(lev2, tempid);
                    }
                }
            }
            Response.Write("<script>alert('更新完成！');this.location.href='Citymanage.aspx';</script>");
        }
        /// <summary>
        /// Counts comma-separated parts, empty ones included: "" gives 1 and "1,2," gives 3.
        /// </summary>
        protected int deptharr(string cid)
        {
            string[] cidarr;
            cidarr = cid.Split(',');
            return cidarr.Length;
        }
    }
}
