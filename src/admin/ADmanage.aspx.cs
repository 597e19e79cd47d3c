/*
 * Code-behind for a paged list of ads, joined with their types. Page_Load calls Verifi, wires the
 * client page-number check to the Go button and runs DataToSource(0) on every request, so a Go
 * postback binds the list a second time with the typed page. DataToSource fetches one page of 18
 * rows through DB.bigpagedr, takes the total either from the "tl" query value or from a count
 * query, and has Mvccom.Showpage build the page links. imgshow renders each row's preview cell.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using System.Linq;
using System.Web.UI;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public partial class ADmanage : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("haosee");
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            DataToSource(0);
        }
        /// <summary>
        /// inp overrides the query-string page whenever it is positive: with pg=2 in the URL and
        /// inp 5, page 5 is shown, and inp 0 keeps 2.
        /// </summary>
        private void DataToSource(int inp)//inp:页码值
        {
            int pg = 1;
            string keyword = "";
            int totalnum = 0;
            if (Request.QueryString["pg"] != null)
            {
                // short.Parse limits pg to the Int16 range, so a value above 32767 raises
                // OverflowException.
                pg = short.Parse(Request.QueryString["pg"].ToString());
            }
            if (inp > 0)
            {
                pg = inp;
            }
            // A nonzero "tl" value lets the page links carry the total, so the count query below
            // is skipped.
            if (Request.QueryString["tl"] != null)
            {
                totalnum = int.Parse(Request.QueryString["tl"].ToString());

            }

            string table = " mvc_ad as a left join mvc_adtype as b  on a.typeid=b.id ";
            string fields = "a.id,a.typeid,a.adtitle,a.adfile,a.adlink,a.adwidth,a.adheight,a.addtime,a.hits,b.classname,b.classen";
            string unkey = "a.id";
            int pagesize = 18;
            // Two filters are kept: strwherestring inlines the keyword for bigpagedr, and strwhere
            // refers to @keyword for the count query. Both stay " 1=1 " while keyword is empty.
            string strwherestring = " 1=1 ";
            string strwhere = strwherestring;
            if (keyword != null && keyword != "")
            {
                strwherestring += " and a.adtitle like N'%" + keyword + "%' ";
                strwhere += " and a.adtitle like '%' + @keyword + '%' ";
            }

            SqlDataReader dr = FeiShareLibrary.DB.bigpagedr(table, fields, unkey, pagesize, pg, 0, strwherestring);
            // The catch fills noms only when binding throws; it then shows a single centred "no
            // records" row.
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

            //----下面开始生成分页码
            int pagenum = 0;
            int allnum = 0;
            if (totalnum != 0)
            {
                allnum = int.Parse(totalnum.ToString());
            }
            else
            {
                string sql = "";
                sql = "select count(" + unkey + ") from " + table + " where " + strwhere;

                SqlParameter[] parameters = {
				new SqlParameter("@keyword", SqlDbType.VarChar,50)
                                                };
                parameters[0].Value = keyword;



                // The @keyword parameter is always sent, even when strwhere does not use it.
                allnum = DB.ExecuteScalar(sql, parameters);
            }
            // For a non-negative total, Math.Abs(allnum / pagesize * -1) is just allnum /
            // pagesize, plus one for a partial page: 40 rows gives 2 + 1 = 3 pages, and 36 gives
            // exactly 2.
            pagenum = Math.Abs(allnum / pagesize * -1) + ((allnum % pagesize == 0) ? 0 : 1);
            string pgurl = "";
            Mvccom.Showpage shpg = new Mvccom.Showpage();
            Message.Text = shpg.morepages("ADmanage.aspx", pagenum, allnum, pg, pagesize, pgurl);
            //------生成分页码结束

        }

        protected void Submithao_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            string pn = "";
            pn = gopage.Text.ToString();
            // An empty box gives an alert and goes back a page; a value that Toint turns into zero
            // or less leaves the page from the query string in place.
            if (pn.Length > 0)
            {
                int pnum = FeiShareLibrary.Fun.Toint(pn);
                this.DataToSource(pnum);
            }
            else
            {
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
            }
        }
        protected string leftmore(string str,int len)
        {
            return FeiShareLibrary.Fun.leftmore(str, len);
        }

        /// <summary>
        /// Builds the preview cell. A file name containing ".swf" gets only a text note. Any other
        /// file gets an image wrapped in a link, with the width capped at 300 while the height is
        /// kept, so a 640x100 ad shows as 300x100.
        /// </summary>
        protected string imgshow(object adlink,object adfile, object adwidth, object adheight, object adtitle)
        {
            string img = "";
            string adwidth2 = adwidth.ToString();
            if (adfile.ToString().Contains(".swf"))
            {
                img = "动画已上传：" + (adfile != null ? adfile.ToString() : null);
            }
            else
            {
                // The link and the alt text are attribute-encoded before being put into the
                // markup.
                img = "<a href=\"" + System.Web.HttpUtility.HtmlAttributeEncode(adlink.ToString()) + "\"  target=\"_blank\">";
                if (Fun.Toint(adwidth2) > 300)
                { adwidth2 = "300"; }
                img += "<img src=\"" + FeiShareLibrary.Fun.Webdirectory + adfile.ToString() + "\" width=\"" + adwidth2 + "\" height=\"" + adheight.ToString() + "\" alt=\"" + System.Web.HttpUtility.HtmlAttributeEncode(adtitle.ToString()) + "\" /></a>";

            }
            return img;

        }
        public new Admin Master//声明一个属性
        {
            get { return (Admin)base.Master; }
        }
    }
}
