/*
 * Shows one page of log entries in a repeater, with a numbered pager below. DataToSource works out
 * the page number and asks Mvc_logbll.Pagelist for that page's entries, the total and a message,
 * all passed back by reference. It binds the entries and builds the pager links from the total.
 * The first load, the page-jump button and the search button all go through DataToSource with
 * different page arguments. Con and Msg format single row values.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Mvccom;
using FeiShareLibrary;
using Mvcbll;
using System.Collections.Generic;
using Mvcmode;

namespace Obvavo.admin
{
    public class Logmanage : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Repeater Repeater1;
        protected System.Web.UI.WebControls.Literal noms;
        protected System.Web.UI.WebControls.Literal Message;
        protected System.Web.UI.WebControls.TextBox gopage;
        protected System.Web.UI.WebControls.Button Submithao;

        public string keyword = "";
        public string pagemsg = "";
        public int total = 0;
        public string Logtype = "";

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
                // The access check runs before anything is bound on first load.
                Mvc_adminjbbll.Verifi("islogsee", null);
                Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
                DataToSource(0);
            }
        }

        // 分页绑定数据
        private void DataToSource(int inp)
        {
            // The page number comes from the pg query value, but a positive inp overrides it;
            // Int16.Parse throws on non-numeric pg or on values above 32767.
            int pa = 1;
            int tl = 0;
            if (Request.QueryString["pg"] != null)
                pa = Int16.Parse(Request.QueryString["pg"].ToString());
            if (inp > 0)
                pa = inp;
            if (Request.QueryString["tl"] != null)
                tl = Int32.Parse(Request.QueryString["tl"].ToString());

            // Defaults to log type 1 when the query string has no logtype; the value is also kept
            // in Logtype.
            string _logtype = "1";
            if (Request.QueryString["logtype"] != null)
                _logtype = Fun.haorep(Request.QueryString["logtype"].ToString());
            this.Logtype = _logtype;

            int pagesize = 32;//设置一页显示的记录数
            List<Mvc_log> li = new List<Mvc_log>();
            string pagename = "Logmanage.aspx";

            // Pagelist fills li, total and pagemsg by reference, and total feeds the pager below.
            Mvc_logbll.Pagelist(pa, pagename, _logtype, ref li, ref this.total, ref this.pagemsg);
            try
            {
                Repeater1.DataSource = li;
                Repeater1.DataBind();
            }
            catch
            {
                // Any failure while binding replaces the list with a single no-records row.
                noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
            }

            int pagecount = 0;
            // Rounds up: a total of 70 with pagesize 32 gives 70/32=2 and abs(-2)=2, and the
            // remainder 6 adds 1, so 3 pages. pagesize only shapes the pager; the rows come from
            // Pagelist.
            pagecount = System.Math.Abs(total / pagesize * -1) + (total % pagesize == 0 ? 0 : 1);
            Showpage sp = new Showpage();

            string pgurl = "";
            if (keyword != "")
            {
                string webcode = Fun.Webcode;
                pgurl = pgurl + "&amp;q=" + HttpUtility.UrlEncode(keyword, System.Text.Encoding.GetEncoding(webcode));
            }
            if (_logtype != "")
            {
                pgurl = pgurl + "&amp;logtype=" + _logtype;
            }
            // Each piece starts with &amp; (5 characters), so cutting the first one leaves for
            // example logtype=1 for the pager to join.
            if (pgurl != "")
                pgurl = pgurl.Substring(5, pgurl.Length - 5);
            this.Message.Text = sp.morepages(pagename, pagecount, total, pa, pagesize, pgurl);
        }

        // 列表分页
        protected void Submithao_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");

            string thegopage = "";
            thegopage = gopage.Text.ToString();
            if (thegopage.Length > 0)
            {
                // A result of zero or less makes DataToSource fall back to the pg query value or
                // page 1.
                int na = Fun.Toint(thegopage);
                DataToSource(na);
            }
            else
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
        }
        // 返回字符串长度
                protected string leftmore(string str, int len)
        {
            return Fun.leftmore(str, len);
        }
        protected string Con(object log, object logid)
        {
            string tmlog = "";
            // Splits on the ideographic full stop and keeps only the first sentence, then appends
            // a details link that calls show with the log id.
            string[] sa = log.ToString().Split('。');
            string strfapiao = "";
            strfapiao = " <a href=\"javascript:void(0);\" class=\"showfapiao\" onclick=\"show(" + logid.ToString() + ");\"><strong>详细</strong></a>";

            if (sa.Length > 1)
                tmlog = log.ToString().Split('。')[0] + " " + strfapiao;
            else
                tmlog = log.ToString() + " " + strfapiao;
            return tmlog;
        }
        protected string Msg(object username, object tip)
        {
            string tpmsg = "";
            // Prefers tip when it is non-empty; otherwise the username is shown.
            if (tip.ToString() != "")
                tpmsg = tip.ToString();
            else
                tpmsg = username.ToString();
            return tpmsg;
        }
        protected void Search1_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            // A search always restarts at page 1.
            DataToSource(1);
        }
    }
}
