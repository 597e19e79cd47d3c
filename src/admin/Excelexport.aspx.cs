/*
 * Lists rows of the e_eachqi table in pages of 31, optionally filtered by a posted year and month,
 * and renders a pager under them. Page_Load binds the first view. The search button and the
 * go-to-page button both call DataToSource again, which rereads paging, sorting and filter values
 * from the query string and form on every call. The formatting helpers below are called once per
 * row while Repeater1 binds.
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
    public partial class Excelexport : System.Web.UI.Page
    {
        public int typeid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Read on every request, postbacks included, so typeid is set before any click handler
            // runs.
            typeid = E_settingbll.Sitesetting.E_type;
            if (!IsPostBack)
            {

                // Wires the client-side val_num check to the page-number box; here only on the
                // first GET, and again inside each click handler.
                Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
                DataToSource(0);
            }
        }

        /// <summary>
        /// A positive inp2 overrides the pg query value, so 0 keeps pg and 1 forces the first page.
        /// </summary>
        private void DataToSource(int inp2)
        {
            int pagenow = 1;
            string strwhere = "";
            int pagetotal = 0;
            // Int16.Parse throws when pg is not a number or is above 32767.
            if (Request.QueryString["pg"] != null)
                pagenow = Int16.Parse(Request.QueryString["pg"].ToString());
            if (inp2 > 0) pagenow = inp2;
            // A nonzero tl is taken as the total row count and skips the count query further down.
            if (Request.QueryString["tl"] != null)
                pagetotal = Int32.Parse(Request.QueryString["tl"].ToString());
            int qi_year = 0;
            int qi_month = 0;

            // Form values exist only on a postback, so the first GET is never filtered by year or
            // month.
            if (Request.Form["qi_year"] != null && Request.Form["qi_year"] != "")
                qi_year = Int32.Parse(Request.Form["qi_year"].ToString());
            if (Request.Form["qi_month"] != null && Request.Form["qi_month"] != "")
                qi_month = Int32.Parse(Request.Form["qi_month"].ToString());

            string ordername = "totalqi";
            string order = "qi";
            // The default order is totalqi unless the site setting selects date sorting; an order
            // value in the query string replaces either.
            if (E_settingbll.Sitesetting.Isdatesort == 1) order = "date";
            if (Request.QueryString["order"] != null)
                order = Request.QueryString["order"].ToString();
            int sort = 1;
            string sotype = "down";
            if (Request.QueryString["sort"] != null)
                sotype = Request.QueryString["sort"].ToString();
            // Any sort value other than up leaves sort at 1, so bigpagedr gets 1 for down and 0
            // for up.
            if (sotype == "up")
                sort = 0;
            // An unknown order value falls through with ordername still totalqi, yet it is still
            // carried into the pager links below.
            switch (order)
            {
                case "id":
                    ordername = "id";
                    break;
                case "qi":
                    ordername = "totalqi";
                    break;
                case "date":
                    ordername = "issuedate";
                    break;
            }

            string tbname = " e_eachqi";
            string myfield = "id,totalqi,nowyear,nowmonth,nowday,y_qi,isshow,issuedate,qiname,addtime";

            int pagesize = 31;
            string strtemp = " 1=1 ";
            if (strwhere != null && strwhere != "")
                strtemp += " and totalqi =" + strwhere + " ";
            if (qi_year > 0)
                strtemp += " and nowyear =" + qi_year.ToString() + " ";
            if (qi_month > 0)
                strtemp += " and nowmonth =" + qi_month.ToString() + " ";

            // bigpagedr gets the table, the columns, the order column, the page size, the page
            // number, the sort flag and the where text built above.
            SqlDataReader dr = DB.bigpagedr(tbname, myfield, ordername, pagesize, pagenow, sort, strtemp);
            // If binding throws, noms shows one full-width row saying the data source has no
            // records.
            try
            {
                Repeater1.DataSource = dr;
                Repeater1.DataBind();
            }
            catch
            {
                noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
            }
            // The reader is closed after the try block, whether binding succeeded or not.
            dr.Close();
            dr.Dispose();

            int pagecount = 0;
            int ItemCount = 0;
            if (pagetotal != 0)
                ItemCount = int.Parse(pagetotal.ToString());
            else
            {
                //设置总记录数
                string SqlT = "";
                // Uses the same where text as the page query, so the pager counts only the
                // filtered rows.
                SqlT = "select count(" + ordername + ") from " + tbname + " where " + strtemp;
                ItemCount = DB.ExecuteScalar(SqlT);
            }
            // Rounds up: with 65 rows, 65 / 31 is 2 and the remainder 3 adds one page, giving 3;
            // 62 rows give exactly 2; 0 rows give 0.
            pagecount = Math.Abs(ItemCount / pagesize * -1) + ((ItemCount % pagesize) == 0 ? 0 : 1);
            string urlpa = "";
            // Only values that differ from the defaults qi and down go into the pager links,
            // URL-encoded.
            if (order != "qi")
            {
                urlpa = urlpa + "&amp;order=" + HttpUtility.UrlEncode(order);
            }
            if (sotype != "down")
            {
                urlpa = urlpa + "&amp;sort=" + HttpUtility.UrlEncode(sotype);
            }
            Showpage sp = new Showpage();
            Message.Text = sp.morepages("Excelexport.aspx", pagecount, ItemCount, pagenow, pagesize, urlpa);
        }

        /// <summary>
        /// Registers the client check again, then rebinds at the typed page; a value of 0 or less
        /// from Fun.Toint makes DataToSource fall back to pg.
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
        /// Null gives the red not-shown label; any other value goes through Convert.ToBoolean, so
        /// true or a nonzero number gives the green shown label.
        /// </summary>
        protected string State(object isshow)
        {
            string strtemp = "";
            bool isref = false;
            if (isshow == null) isref = false;
            else isref = Convert.ToBoolean(isshow);
            if (isref)
                strtemp = "<span style=\"color:green\">显示</span>";
            else
                strtemp = "<span style=\"color:red\">不显示</span>";

            return strtemp;
        }

        protected string Cndate(object datetime)
        {
            string imgstr = "";
            // Fun.Totime parses the value's text, and Datetimeshow.Dateshow formats the result
            // with style 5.
            imgstr = Datetimeshow.Dateshow(Fun.Totime(datetime.ToString()), 5);
            return imgstr;
        }

        /// <summary>
        /// If E_qiclassbll.Isqiclass reports entries for this id, the row gets a manage link and a
        /// copy link opened through Win_open; otherwise it gets a red notice and an add link with
        /// parentid=0.
        /// </summary>
        protected string Qiclass(object id)
        {
            string img = "";
            bool haschild = false;
            haschild = E_qiclassbll.Isqiclass(Fun.Toint(id.ToString()));

            if (haschild)
                img = "<a href=\"Qiclassmanage.aspx?qi=" + id + "\" style=\"color:green\">目录管理</a> <a  href=\"javascript:Win_open('Copyqiclass.aspx?qi=" + id + "');\"><span>复制</span></a>";
            else
                img = "<span style=\"color:red\">未添加目录</span> <a href=\"Qiclassadd.aspx?parentid=0&amp;qi=" + id + "\">添加</a>";

            return img;
        }
        /// <summary>
        /// Search passes 1, so a changed year or month filter always shows its first page.
        /// </summary>
        protected void Search1_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            DataToSource(1);
        }
        /// <summary>
        /// Casts base.Master to Admin; a page under a master of any other type would get an
        /// InvalidCastException.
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
