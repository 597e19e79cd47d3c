/*
 * Shows a searchable, paged list of registered users joined with their account rows, 32 per page,
 * with paging links from Showpage.morepages. DataToSource does the work: it takes the page from
 * its argument or the pg value, the search text from a posted key or the q value, and a known
 * total from tl. It then binds a reader from DB.bigpagedr to Repeater1. Page_Load, Search1_Click
 * and Submithao_Click all call it, and the protected helpers return display strings.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Mvcmode;
using Mvcbll;
using Mvccom;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public partial class Usermanage : System.Web.UI.Page
    {
        public Admin Master
        {
            get { return ((Admin)base.Master); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + this.gopage.ClientID.ToString() + ")");
            DataToSource(0);
        }

        /// <summary>
        /// A positive inp overrides pg. Page_Load passes 0 so pg applies, Search1_Click passes 1 to
        /// restart at the first page, and Submithao_Click passes the typed number.
        /// </summary>
        private void DataToSource(int inp)
        {
            int nowpage = 1;
            string ur = "";
            int totalnumber = 0;

            if (Request.QueryString["pg"] != null)
                nowpage = short.Parse(Request.QueryString["pg"].ToString());
            if (inp > 0)
                nowpage = inp;

            // A tl value lets the count query be skipped; a posted search resets it to 0 so the
            // new filter is counted.
            if (Request.QueryString["tl"] != null)
                totalnumber = int.Parse(Request.QueryString["tl"].ToString());

            string qr = "";
            if (Request.QueryString["q"] != null)
                qr = Request.QueryString["q"].Trim().ToString();
            if (qr != "")
                ur = Fun.Urldecode(qr);

            // A posted key takes priority over the q value from the URL.
            if (Request.Form["key"] != null && Request.Form["key"].ToString() != "")
            {
                totalnumber = 0;
                ur = Fun.haorep(Request.Form["key"].ToString());
            }



            string strcond = " 1=1 ";

            
                // 用户
                if (ur != null && ur != "")
                {
                    // Single quotes are doubled before the text enters the LIKE patterns, which
                    // match login names or nicknames starting with it. The N prefix makes the
                    // nickname pattern a Unicode literal.
                    string safeur = ur.Replace("'", "''");
                    strcond = strcond + " and (b.user_en like  '" + safeur + "%' or a.usernick like  N'" + safeur + "%' )";
                }

         
            string tablename = " mvc_userreg as a left join mvc_user as b  on a.userid=b.id ";
            // 设置栏位
            string strcolumns = "a.id,a.userid,a.usernick,a.cityid,b.user_en,b.addtime";
            // 栏位排序
            string orderby = "a.id";
            int pagesize = 32;
            SqlDataReader Adminnewsdr = DB.bigpagedr(tablename,
                               strcolumns,
                               orderby,
                               pagesize,
                               nowpage,
                               1,//asc
                               strcond//搜索条件
                               );

            // If binding throws, noms shows a one-row message instead. The reader is closed after
            // the try in both cases, because the catch swallows the error.
            try
            {
                Repeater1.DataSource = Adminnewsdr;
                Repeater1.DataBind();
            }
            catch
            {
                noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
            }
            Adminnewsdr.Close();
            Adminnewsdr.Dispose();

            int pagecount = 0;
            int countnum = 0;

            if (totalnumber != 0)
                countnum = int.Parse(totalnumber.ToString());
            else
            {
                string strll = "";//查询条件
                strll = "select count(" + orderby + ") from " + tablename + " where " + strcond;
                countnum = DB.ExecuteScalar(strll, null);
                
            }
            // This is ceiling division. For example, 70 records at 32 per page gives 70/32 = 2,
            // plus 1 for the remainder 6, so 3 pages. The multiply by -1 and Math.Abs leave a
            // non-negative quotient unchanged.
            pagecount = Math.Abs(countnum / pagesize * -1) + (((countnum % pagesize) == 0) ? 0 : 1);

            string pgurl = "";
            // The search text is URL-encoded with the configured encoding and added to the paging
            // links as q, so later pages keep the filter.
            if (ur != "")
            {
                string webcode = Fun.Webcode;//配置文件中编码设置
                pgurl = pgurl + "&amp;q=" + HttpUtility.UrlEncode(ur, System.Text.Encoding.GetEncoding(webcode));
            }
            Showpage sp = new Showpage();
            Message.Text = sp.morepages("Usermanage.aspx", pagecount, countnum, nowpage, pagesize, pgurl);
        }
        protected void Submithao_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + this.gopage.ClientID.ToString() + ")");
            string Pagenum = "";
            Pagenum = this.gopage.Text.ToString();
            if (Pagenum.Length > 0)
            {
                int num = Fun.Toint(Pagenum);
                DataToSource(num);

            }
            else
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
        }

        protected string leftmore(string str, int len)
        {
            return Fun.leftmore(str, len);
        }
        /// <summary>
        /// Wraps a non-empty nickname in full-width parentheses after a space. An empty string
        /// gives an empty result, while null gives the bare parentheses.
        /// </summary>
        protected string Usernick(string str)
        {
            string cname = "";
            if (str != "")
                cname = " （" + str + "）";
            return cname;
        }
        /// <summary>
        /// Returns country, province and city from the user's Mvc_userweixin record when one
        /// exists; otherwise it returns Mvc_area.Cnnames for the id argument.
        /// </summary>
        protected string Cnnames(int id, int userid)
        {
            Mvc_userweixin userweixin = Mvc_userweixinbll.Getweixin(userid);
            if (userweixin != null)
            {
                string cnamet = userweixin.Country + userweixin.Province + userweixin.City;
                return cnamet;
            }
            else
            {
                return Mvc_area.Cnnames(id);
            }
        }
        protected void Search1_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + this.gopage.ClientID.ToString() + ")");
            DataToSource(1);
        }

       
    }
}
