/*
 * Shows recharge cards from e_card in Repeater1, one page of 32 at a time, with an optional
 * card-number search and a go-to-page box. DataToSource takes the page number from the pg query
 * value, or from its argument when that is positive. It takes the search term from the q query
 * value or the posted key field, builds the WHERE text, binds the reader from DB.mfpagedr and
 * renders pager links through Mvccom.Showpage. Page_Load, Search1_Click and Submithao_Click all
 * call it, and CardState turns each card's orderid into a used or unused label.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Mvcbll;
using System.Data.SqlClient;
using FeiShareLibrary;
namespace Obvavo.admin
{
    public partial class Cardmanage : System.Web.UI.Page
    {
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }

        /// <summary>
        /// Search term shared between the WHERE clause and the pager URL.
        /// </summary>
        public string keyword = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("haosee", null);
            if (!Page.IsPostBack)
            {
                Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
                DataToSource(0);
            }
        }
        private void DataToSource(int inp)
        {
            int pg = 1;
            int totalres = 0;
            if (Request.QueryString["pg"] != null)
                pg = short.Parse(Request.QueryString["pg"].ToString());
            // A positive argument overrides the query value, so the 0 passed from Page_Load keeps
            // pg from the URL.
            if (inp > 0)
                pg = inp;
            if (Request.QueryString["tl"] != null)
                totalres = int.Parse(Request.QueryString["tl"].ToString());
            string tbname = " e_card as a  ";
            string fldname = "a.id,a.cardnum,a.cardfee,a.orderid";
            string keyid = "a.id ";
            int pagesize = 32;
            string mywhere = " 1=1 ";
            string mycode = "";
            if (Request.QueryString["q"] != null)
                mycode = Request.QueryString["q"].Trim().ToString();
            if (mycode != "")
                keyword = Fun.Urldecode(mycode);

            // A posted key overrides q and zeroes totalres, so the total is counted again for the
            // new filter.
            if (Request.Form["key"] != null && Request.Form["key"].ToString() != "")
            {
                totalres = 0;
                keyword = Fun.haorep(Request.Form["key"].ToString());
            }
            if (keyword != null && keyword != "")
                mywhere = mywhere + " and a.cardnum like  '%" + keyword.Replace("'", "''") + "%' ";
            SqlDataReader dr = DB.mfpagedr(tbname, fldname, keyid, pagesize, pg, 1, mywhere, "a.id");
            try
            {
                Repeater1.DataSource = dr;
                Repeater1.DataBind();
            }
            catch
            {

                // Any exception while binding shows a single "no records" row instead.
                noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
            }
            // The reader is closed after binding and before the count query runs.
            dr.Close();
            dr.Dispose();


            int pagecount = 0;
            int ItemCount = 0;
            if (totalres != 0)
                ItemCount = int.Parse(totalres.ToString());
            else
            {
                string mysqlC = "";
                mysqlC = "select count(" + keyid + ") from " + tbname + " where " + mywhere + "";
                ItemCount = DB.ExecuteScalar(mysqlC);
            }
            // Ceiling division: for a non-negative count, Math.Abs(n / size * -1) equals n / size,
            // so 65 items give 2 + 1 = 3 pages and 64 give 2.
            pagecount = Math.Abs(ItemCount / pagesize * -1) + (ItemCount % pagesize == 0 ? 0 : 1);
            string pgurl;
            pgurl = "";
            if (keyword != "")
            {
                string webcode = Fun.Webcode;
                // The keyword is URL-encoded with the encoding named by Fun.Webcode, so the pager
                // links carry it back as q.
                pgurl = pgurl + "&amp;q=" + HttpUtility.UrlEncode(keyword, System.Text.Encoding.GetEncoding(webcode));
            }
            if (pgurl != "")
                pgurl = pgurl.Substring(5, pgurl.Length - 5);

            Mvccom.Showpage sp = new Mvccom.Showpage();
            Message.Text = sp.morepages("Cardmanage.aspx", pagecount, ItemCount, pg, pagesize, pgurl);
        }

        protected void Submithao_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            string thegopage = "";
            thegopage = gopage.Text.ToString();
            if (thegopage.Length > 0)
            {
                // If Fun.Toint yields 0 or less, DataToSource ignores it and keeps the pg query
                // value.
                int pg = Fun.Toint(thegopage);
                DataToSource(pg);
            }
            else
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
        }

        protected string CardState(object orderid)
        {
            string state = "";
            // Any orderid above 0 counts as used.
            if (Fun.Toint(orderid.ToString()) > 0)
                state = "<span style=\"color:#7ABD54;\">已使用</span>";
            else
                state = "<span  >未使用</span>";
            return state;
        }

        protected void Search1_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            // Starts a search at page 1, so a new filter does not open past the end of a shorter
            // result.
            DataToSource(1);
        }
    }
}
