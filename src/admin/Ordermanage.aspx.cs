/*
 * Lists orders for the admin page, filtered by the "status" query value. DataToSource gets one
 * page of orders, the total and a message from E_orderbll.Orderpagelist, binds them to Repeater1
 * and renders a pager into Message. Page_Load binds only on the first GET, and the search and
 * go-to-page buttons rebind on postback. The remaining protected methods turn order and user
 * values into the HTML and labels shown in each repeater row.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mvcmode;
using Mvcbll;
using FeiShareLibrary;
using System.Data.SqlClient;
using Mvccom;

namespace Obvavo.admin
{
    public class Ordermanage : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Button Search1;
        protected System.Web.UI.WebControls.Repeater Repeater1;
        protected System.Web.UI.WebControls.Literal noms;
        protected System.Web.UI.WebControls.Literal Message;
        protected System.Web.UI.WebControls.TextBox gopage;
        protected System.Web.UI.WebControls.Button Submithao;
        public String keyword = "";
        public String pagemsg = "";
        public int total = 0;
        public new Admin Master {
            get { return (Admin)base.Master; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!IsPostBack)
            {
                Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
                DataToSource(0);
            }

        }
    /// <summary>
    /// The status filter after cleaning, kept public for use outside DataToSource.
    /// </summary>
    public string Status1 = "";
        private void DataToSource(int inp)
        {
            int page = 1;
            // This local shadows the public total field; the count filled by Orderpagelist ends up
            // here, not in the field.
            int total = 0;
            if (Request.QueryString["pg"] != null) page = Int16.Parse(Request.QueryString["pg"].ToString());
            if (inp > 0) page = inp;
            if (Request.QueryString["tl"] != null) total = int.Parse(Request.QueryString["tl"].ToString());
            string status = "";
            // An absent status gives an empty filter, and that value is passed on to
            // Orderpagelist.
            if (Request.QueryString["status"] != null)
                status = Fun.haorep(Request.QueryString["status"].ToString());
            Status1 = status;
            // The page count below assumes Orderpagelist uses this same Data.Pagesize.
            int pagesize = Data.Pagesize;
           
            List<E_order> E_orderlist = new List<E_order>();
            int intexpire = 0;
            string url = "Ordermanage.aspx";
            // Fills the order list, total and pagemsg through ref arguments for the requested
            // page.
            Mvcbll.E_orderbll.Orderpagelist(0, intexpire, url, status, page,ref E_orderlist,ref total,ref pagemsg);
            try
            {
                Repeater1.DataSource = E_orderlist;
                Repeater1.DataBind();
            }
            catch
            {
                noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
            }
            int count = 0;
            // Rounds up: 25 orders at a page size of 10 gives 2 full pages plus 1 for the
            // remainder, so 3.
            count = Math.Abs(total / pagesize * -1) + ((total % pagesize) == 0 ? 0 : 1);
            string url1 = "";
            if (keyword != "")
            {
                string webcode = FeiShareLibrary.Fun.Webcode;
                url1 += "&amp;q=" + System.Web.HttpUtility.UrlEncode(keyword, System.Text.Encoding.GetEncoding(webcode));
            }
            if (status != "")
            {
                url1 += "&amp;status=" + status;
            }
            // Removes the leading "&amp;" so the query starts with its first pair.
            if (url1 != "") url1 = url1.Substring(5, url1.Length - 5);
            Mvccom.Showpage sp = new Mvccom.Showpage();
            Message.Text = sp.morepages("Ordermanage.aspx", count, total, page, pagesize, url1);
        }

        protected void Submithao_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            string t = "";
            t = gopage.Text.ToString();
            if (t.Length > 0)
            {
                int i = Fun.Toint(t);
                DataToSource(i);
            }
            else
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
        }
        protected string leftmore(string str, int len)
        {
            return FeiShareLibrary.Fun.leftmore(str, len);
        }
 
        /// <summary>
        /// The invoice link is appended when isfapiao is "1". Status "1" means paid and "3" means
        /// invoiced; any other status shows just the link, or nothing.
        /// </summary>
        protected string Statusstr2(object status, object isfapiao,object orderid)
        {
            string modemsg = "";
            string fapiaol = "" ;
            if (isfapiao.ToString() == "1") fapiaol = " <a href=\"javascript:void(0);\" class=\"showfapiao\" onclick=\"showfapiao(" + orderid.ToString() + ");\"><strong>发票信息</strong></a>";
            if (status.ToString() == "1")
            {
               modemsg = "<span style=\"color:#7ABD54;\">已付款</span>"+fapiaol;
            }
            else if (status.ToString() == "3")
            {
                modemsg = "<span style=\"color:#7ABD54;\">已开发票</span>" + fapiaol; ;
            }
            else
            {
                modemsg= fapiaol;
            }
            return modemsg;
        }
        /// <summary>
        /// Payment way codes 1 to 5 have their own labels; 0, anything else and non-numeric input
        /// all show "other".
        /// </summary>
        protected string Paywaystr(object payway)
        {
            string modemsg = "";
            int way = Fun.Toint(payway.ToString());
            switch (way)
            {
                case 0:
                    modemsg = "其他方式";
                    break;
                case 1:
                    modemsg = "支付宝";
                    break;
                case 2:
                    modemsg = "<span style=\"color:#7ABD54;\">微信支付</span>";
                    break;
                case 3:
                    modemsg = "充值卡";
                    break;
                case 4:
                    modemsg = "免费赠送";
                    break;
                case 5:
                    modemsg = "<span style=\"color:#FF0000;\">扫码订阅</span>";
                    break;
                default:
                    modemsg = "其他方式";
                    break;
            }
            return modemsg;
        }
        /// <summary>
        /// Only status "1" counts as paid; every other value, null included, shows as unpaid.
        /// </summary>
        protected string Statusstr(object status)
        {
            string modemsg = "";
            if (status.ToString() == "1")
            {
                modemsg = "<span style=\"color:#7ABD54;\">已付款</span>";
            }
          
            else 
            {
                modemsg = "未付款";
            }
            return modemsg;
        }
        /// <summary>
        /// Shows the login name, then the nickname in full-width parentheses when there is one,
        /// linked to the user edit page; the user lookup must return an object.
        /// </summary>
        protected string Userstr(object userid)
        {
            string modemsg = "";
            Mvc_userreg user = Mvcbll.Mvc_userregbll.Userreg(Fun.Toint(userid.ToString()), 1);
            modemsg = user.User.User_en;
            string nick = user.Usernick;
            if (nick != "") nick = " （" + nick + "）";
            return "<a href=\"Useredit.aspx?userid=" + userid.ToString() + "\">" + modemsg+nick+ "</a>";
        }

        protected void Search1_Click(object sender, EventArgs e)
        {Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            DataToSource(1);
        }
    }
}
