/*
 * Lists every template of the current site type as flat list items. Each item has an edit link and
 * a confirm-guarded delete link, both pointing at Mobanadd.aspx. Page_Load reads the type from
 * site settings and Menushow fills the shared builder. The result is then copied into the menuli
 * literal.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public class Mobanmanage : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Literal add_txt;
        protected System.Web.UI.WebControls.Literal menuli;

        public int i = 0;
        public StringBuilder htmlBuilder = new StringBuilder();
        public int typeid = 0;

        public new Admin Master
        {
            get
            {
                return (Admin)base.Master;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Read on every request, before the postback check.
            typeid = Mvcbll.E_settingbll.Sitesetting.E_type;

            if (!IsPostBack)
            {
                add_txt.Text = " <a  href=\"Mobanadd.aspx\">添加模板</a>";
                string listOut = "";

                // 模板列表
                Menushow(typeid);

                listOut = htmlBuilder.ToString();
                menuli.Text = listOut;
                // The builder is dropped after the copy, so Menushow runs only once per page
                // instance.
                htmlBuilder = null;
                listOut = null;
            }
        }

        protected void Menushow(int typeid)
        {
            string T_sql = "select id,classname,classdes,sortid from e_moban where typeid=" + typeid + "  order by sortid ";
            using (DataTable DT = DB.ExecuteReader(T_sql, null))
            {
                if (DT != null && DT.Rows.Count > 0)
                {
                    // The indent is fixed because templates have no nesting.
                    int pleft = 80;
                    string bg = "";
                    int iclassid = 0;
                    foreach (DataRow DR in DT.Rows)
                    {
                        i++;
                        iclassid = int.Parse(DR.ItemArray[0].ToString());
                        // Odd row numbers get the menubg class, so rows 1, 3 and 5 are shaded.
                        if (i % 2 == 0 && i >= 2)
                            bg = "";
                        else
                            bg = " class=\"menubg\" ";
                        htmlBuilder.Append("<li style=\"padding-left:");
                        htmlBuilder.Append(pleft);
                        htmlBuilder.Append("px\" ");
                        htmlBuilder.Append(bg);
                        // These links write &amp; between query parameters, unlike the area list.
                        htmlBuilder.Append(" >&gt;  <a href=\"Mobanadd.aspx?action=edit&amp;id=");
                        htmlBuilder.Append(iclassid);
                        htmlBuilder.Append("\" >");
                        htmlBuilder.Append(DR.ItemArray[1].ToString());
                        htmlBuilder.Append(" [");
                        htmlBuilder.Append(iclassid);
                        htmlBuilder.Append("]</a> （<a href=\"Mobanadd.aspx?action=del&amp;id=");
                        htmlBuilder.Append(iclassid);
                        htmlBuilder.Append("\"><span onclick=\"return confirm('确实要删除此模板吗?');\">删除</span></a>） ");
                        htmlBuilder.Append("</li>");
                    }
                }
            }
        }
    }
}
