/*
 * Lists e_article rows in pages of 18 by id, optionally filtered by a title keyword, and builds a
 * pager that keeps the keyword in its links. The keyword comes from the q query value or from a
 * posted key field, and the posted field wins. The search and page-jump buttons rebind through
 * DataToSource, and State labels each row's read flag while Repeater1 binds.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Mvcbll;
using Mvccom;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public partial class Tougaomanage : System.Web.UI.Page
    {
        public int typeid = 0;
        /// <summary>
        /// Public so the page can show the current keyword; it is set only inside DataToSource.
        /// </summary>
        public string keyword = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            typeid = E_settingbll.Sitesetting.E_type;
            if (!IsPostBack)
            {

                Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
                DataToSource(0);
            }
        }

        /// <summary>
        /// A positive inp2 replaces the pg query value as the page number.
        /// </summary>
        private void DataToSource(int inp2)
        {
            int pagenow = 1;
            int pagetotal = 0;
            if (Request.QueryString["pg"] != null)
                pagenow = Int16.Parse(Request.QueryString["pg"].ToString());
            if (inp2 > 0) pagenow = inp2;
            if (Request.QueryString["tl"] != null)
                pagetotal = Int32.Parse(Request.QueryString["tl"].ToString());
            string tbname = " e_article ";
            string myfield = "id,title,[content],fordoc,contact,tel,email,isread,addtime";
            string ordername = "id";

            int pagesize = 18;
            string strtemp = "  1=1 ";
            string tempkey = "";
            // q arrives URL-encoded from pager links and is decoded with Fun.Urldecode.
            if (Request.QueryString["q"] != null)
                tempkey = Request.QueryString["q"].Trim().ToString();
            if (tempkey != "")
                keyword = Fun.Urldecode(tempkey);
            // A posted key replaces any q value and passes through Fun.haorep first.
            if (Request.Form["key"] != null && Request.Form["key"].ToString() != "")
            {
                keyword = Fun.haorep(Request.Form["key"].ToString());
            }
            // Single quotes are doubled inside the N'...' literal; the keyword can appear anywhere
            // in the title.
            if (keyword != null && keyword != "")
                strtemp += " and title like  N'%" + keyword.Replace("'", "''") + "%' ";

            // mfpagedr gets sort flag 1 and id as its last argument.
            SqlDataReader dr = DB.mfpagedr(tbname, myfield, ordername, pagesize, pagenow, 1, strtemp, "id");
            try
            {
                Repeater1.DataSource = dr;
                Repeater1.DataBind();
            }
            catch
            {
                noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
            }
            dr.Close();
            dr.Dispose();

            int pagecount = 0;
            int pagetool = 0;
            // A nonzero tl skips the count query and is used as the row count.
            if (pagetotal != 0)
                pagetool = int.Parse(pagetotal.ToString());
            else
            {
                //设置总记录数
                string SqlT = "";
                SqlT = "select count(" + ordername + ") from " + tbname + " where " + strtemp;
                pagetool = DB.ExecuteScalar(SqlT);
            }
            // Rounds up: 40 rows give 40 / 18 = 2 plus 1 for the remainder 4, so 3 pages.
            pagecount = Math.Abs(pagetool / pagesize * -1) + ((pagetool % pagesize) == 0 ? 0 : 1);
            string urlpa = "";

            if (keyword != "")
            {
                string webcode = Fun.Webcode;
                // The keyword is encoded with the site's encoding from Fun.Webcode, so
                // Fun.Urldecode can read it back from the link.
                urlpa = urlpa + "&amp;q=" + System.Web.HttpUtility.UrlEncode(keyword, System.Text.Encoding.GetEncoding(webcode));
            }
            // Drops the five-character leading &amp;, so the text starts at the parameter itself:
            // &amp;q=abc becomes q=abc.
            if (urlpa != "")
                urlpa = urlpa.Substring(5, urlpa.Length - 5);
            Showpage sp = new Showpage();
            Message.Text = sp.morepages("Tougaomanage.aspx", pagecount, pagetool, pagenow, pagesize, urlpa);
        }

        /// <summary>
        /// With a typed page number, the list rebinds at that page; an empty box writes an alert
        /// and sends the browser back.
        /// </summary>
        protected void Submithao_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            string hao = "";
            hao = gopage.Text.ToString();
            if (hao.Length > 0)
            {
                int inp2 = Fun.Toint(hao);
                DataToSource(inp2);
            }
            else
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
        }

        protected string leftmore(string str, int len)
        {
            return Fun.leftmore(str, len);
        }

        /// <summary>
        /// Null counts as unread; other values go through Convert.ToBoolean to choose the green
        /// read or red unread label.
        /// </summary>
        protected string State(object isread)
        {
            string strtemp = "";
            bool isref = false;
            if (isread == null) isref = false;
            else isref = Convert.ToBoolean(isread);
            if (isref)
                strtemp = "<span style=\"color:green\">已阅</span>";
            else
                strtemp = "<span style=\"color:red\">未阅</span>";

            return strtemp;
        }
        /// <summary>
        /// Rebinds from page 1, picking up the posted key field as the new filter.
        /// </summary>
        protected void Search1_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            DataToSource(1);
        }
        /// <summary>
        /// Casts base.Master to Admin, which throws if the page uses another master.
        /// </summary>
        public Admin Master
        {
            get
            {
                return (Admin)base.Master;
            }
        }
    }
}
