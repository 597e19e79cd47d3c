/*
 * Renders the category tree of one issue as nested list items in the menuli literal. Page_Load
 * reads the "qi" query value, using 0 when it is absent, and looks up the issue label. On first
 * load it calls Menushow from the root (parent 0, level 1). Menushow appends each row to the
 * shared htmlBuilder and then recurses into that row's children, giving a depth-first listing
 * ordered by sortid within each level. Each item links to Qiclassadd.aspx for editing or deleting.
 */
using System;
using System.Data;
using FeiShareLibrary;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Obvavo.admin
{
    public class Qiclassmanage : System.Web.UI.Page
    {
        protected Literal menuli;
        protected HiddenField qiid_txt;

        public Admin Master
        {
            get { return ((Admin)base.Master); }
        }
        /// <summary>
        /// Row counter shared across all recursion levels, so row shading follows display order:
        /// rows 1, 3 and 5 get class "menubg", while rows 2 and 4 get none.
        /// </summary>
        public int i = 0;
        public string qiname = "";
        public int qiid = 0;
        public StringBuilder htmlBuilder = new StringBuilder();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["qi"] != null)
                qiid = int.Parse(Request.QueryString["qi"].ToString());
            qiid_txt.Value = qiid.ToString();

            qiname = Mvcbll.E_eachqibll.Eachissuedate(qiid);

            if (!IsPostBack)
            {
                string temp = "";
                Menushow(0, 1, qiid);
                temp = htmlBuilder.ToString();
                menuli.Text = temp;

                // The builder is set to null once its text is copied, so Menushow cannot append
                // again later in the same request.
                htmlBuilder = null;
                temp = null;
            }
        }

        protected void Menushow(int parent, int level, int qiid)
        {            
            string query = "select id,classname,classdes,parentid,depth,parentpath,sortid from e_qiclass where parentid= " + parent.ToString() + " and qiid=" + qiid.ToString() + "  order by sortid ";
            using (DataTable dtable = DB.ExecuteReader(query, null))
            {
                if (dtable != null && dtable.Rows.Count > 0)
                {
                    // Indent is 60px per level: level 1 gives 60px and level 3 gives 180px.
                    int ilevel = level * 60;
                    string classli = "";
                    int classid = 0;                   
                    foreach (DataRow drow in dtable.Rows)
                    {
                        i++;
                        classid = int.Parse(drow.ItemArray[0].ToString());
                        if (i % 2 == 0 && i >= 2)
                            classli = "";
                        else
                            classli = " class=\"menubg\" ";

                        htmlBuilder.Append("<li style=\"padding-left:");
                        htmlBuilder.Append(ilevel);
                        htmlBuilder.Append("px\" ");
                        htmlBuilder.Append(classli);
                        htmlBuilder.Append(" > __|");
                        htmlBuilder.Append(level);
                        // The edit link also passes the parent id, so Qiclassadd can show the
                        // parent name and depth.
                        htmlBuilder.Append("| <a href=\"Qiclassadd.aspx?action=edit&amp;parentid=");
                        htmlBuilder.Append(parent);
                        htmlBuilder.Append("&amp;id=");
                        htmlBuilder.Append(classid);
                        htmlBuilder.Append("&amp;qi=");
                        htmlBuilder.Append(qiid);
                        htmlBuilder.Append("\" >");
                        htmlBuilder.Append(drow.ItemArray[1].ToString());
                        htmlBuilder.Append(" [");
                        htmlBuilder.Append(classid);
                        htmlBuilder.Append("]</a> （<a href=\"Qiclassadd.aspx?action=del&amp;id=");
                        htmlBuilder.Append(classid);
                        htmlBuilder.Append("&amp;qi=");
                        htmlBuilder.Append(qiid);
                        htmlBuilder.Append("\"><span onclick=\"return confirm(\'确实要删除此分类吗?\');\">删除</span></a>）");
                        htmlBuilder.Append("</li>");

                        // Recursing right after a row's item puts its children directly below it.
                        // The recursion stops when a parent has no child rows.
                        Menushow(classid, level + 1, qiid);
                    }
                }
            }
        }
        
    }
}
