/*
 * Lists news items for the admin news page, 32 rows per page, filtered by year, month, issue and
 * title keyword. DataToSource gathers those filters from the query string and the posted form and
 * builds two matching where clauses. It reads one page through a paged reader into Repeater1, then
 * counts matching rows unless the total came in the query string, and renders the pager into
 * Message. Page_Load binds on the first request, and the search and go-to-page buttons rebind on
 * postback. The other protected methods are helpers for the repeater markup that turn row values
 * into class, issue and page names and badge HTML.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mvcbll;
using FeiShareLibrary;
using Mvccom;
using Mvcmode;
namespace Obvavo.admin
{
    public class Newsmanage : System.Web.UI.Page
    {
        protected controls.Date_Qi Date_Qi1;
        protected System.Web.UI.WebControls.Button Search1;
        protected System.Web.UI.WebControls.Repeater Repeater1;
        protected System.Web.UI.WebControls.Literal noms;
        protected System.Web.UI.WebControls.Literal Message;
        protected System.Web.UI.WebControls.TextBox gopage;
        protected System.Web.UI.WebControls.Button Submithao;
        /// <summary>
        /// Set from the site setting on every request, postbacks included.
        /// </summary>
        public int typeid = 0;
        /// <summary>
        /// Title search text shared by the filter and the pager links; empty means no title filter.
        /// </summary>
        public String keyword = "";
        /// <summary>
        /// URL-encoded link back to this list with the current filters; stays empty when no filter
        /// is set.
        /// </summary>
        public string Fromurl = "";
        /// <summary>
        /// Typed access to the master page; the cast throws if the page runs under a master of
        /// another type.
        /// </summary>
        public new Admin Master {
            get { return (Admin)base.Master; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page_Load runs before any click handler, so typeid is already set when a handler
            // rebinds the list.
            typeid = E_settingbll.Sitesetting.E_type;
            // Only the first GET binds here; on postback the button handlers call DataToSource, so
            // the list is bound once per request.
            if (!IsPostBack)
            {
                // The client-side check val_num receives the go-to-page box's client id and can
                // cancel the postback by returning false.
                Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
                DataToSource(0);
            }
        }
        //将字符串由GB2312转换成UTF-8
        public static String gb2312_utf8(String text)
        {
            // The text is encoded with the source encoding, the bytes are transcoded, and the
            // result is decoded with the target, so only characters both encodings can represent
            // come back unchanged.
            System.Text.Encoding from = System.Text.Encoding.GetEncoding("gb2312");
            System.Text.Encoding to = System.Text.Encoding.GetEncoding("utf-8");
            byte[] barr = from.GetBytes(text);
            barr = System.Text.Encoding.Convert(from, to, barr);
            return to.GetString(barr);
        }
        //将字符串由UTF-8转换成GB2312
        static String utf8_gb2312(String text)
        {
            System.Text.Encoding from = System.Text.Encoding.GetEncoding("utf-8");
            System.Text.Encoding to = System.Text.Encoding.GetEncoding("gb2312");
            byte[] barr = from.GetBytes(text);
            barr = System.Text.Encoding.Convert(from, to, barr);
            return to.GetString(barr);
        }
        //将字符串由UTF-8转换成Unicode
        static String utf8_unicode(String text)
        {
            System.Text.Encoding from = System.Text.Encoding.GetEncoding("utf-8");
            System.Text.Encoding to = System.Text.Encoding.GetEncoding("unicode");
            byte[] barr = from.GetBytes(text);
            barr = System.Text.Encoding.Convert(from, to, barr);
            return to.GetString(barr);
        }
        /// <summary>
        /// inp is a page number from a button; a value of 0 or less leaves the page from the "pg"
        /// query value, or 1 if there is none.
        /// </summary>
        private void DataToSource(int inp)
        {
            int page = 1;
            int total = 0;
            int year = 0, month = 0, qi = 0;
            string issuedate = "";
            // Int16.Parse throws on a non-numeric value and caps the page at 32767.
            if (Request.QueryString["pg"] != null) page = Int16.Parse(Request.QueryString["pg"].ToString());
            if (inp > 0) page = inp;
            // A total passed as "tl" lets the method skip the count query further down.
            if (Request.QueryString["tl"] != null) total = int.Parse(Request.QueryString["tl"].ToString());
            string sql = " e_news as a left join mvc_info as b  on a.infoid=b.id ";
            string fields = "a.id,a.infoid,a.classid,a.qiid,b.title,b.istj,b.ispic,b.tvurl,b.addtime,b.hits,b.iscms";
            string key = "a.id";
            int pagesize = 32;
            // strwhere uses SQL parameters and feeds the count query, while strwherestring embeds
            // the values as literals and feeds the paged reader; every filter must go into both so
            // the rows and the count agree.
            string strwhere = " 1=1 ";
            string strwherestring = " 1=1 ";

            // The month is read only together with a year, so "m" without "y" is ignored.
            if (Request.QueryString["y"] != null)
            {
                year = Fun.Toint(Request.QueryString["y"].Trim().ToString());
                if (Request.QueryString["m"] != null) month = Fun.Toint(Request.QueryString["m"].Trim().ToString());
            }
            if (Request.QueryString["qi"] != null) qi = Fun.Toint(Request.QueryString["qi"].Trim().ToString());
            string q = "";
            if (Request.QueryString["q"] != null) q = Request.QueryString["q"].Trim().ToString();
            if (q != "") keyword = Fun.Urldecode(q);
            // A posted keyword starts a new search: it drops the year, month and issue from the
            // query string and forces a recount.
            if (Request.Form["key"] != null)
            {
                if (Request.Form["key"].ToString() != "")
                {
                    total = 0; 
                    year = 0;
                    month = 0;
                    qi = 0;
                    keyword = Fun.haorep(Request.Form["key"].ToString());
                }
            }
            // A posted year replaces month and issue, but a posted month or issue that follows it
            // still applies, because these blocks run in this order.
            if (Request.Form["qi_year"] != null)
            {
                if (Request.Form["qi_year"].ToString() != "")
                {
                    total = 0; month = 0; qi = 0;
                    year = int.Parse( Request.Form["qi_year"].ToString());
                    if (Request.Form["qi_month"] != null)
                        if (Request.Form["qi_month"].ToString() != "") month = int.Parse(Request.Form["qi_month"].ToString());
                }
            }
            if (Request.Form["qi_sel"] != null)
            {
                if (Request.Form["qi_sel"].ToString() != "")
                {
                    total = 0; 
                    qi = int.Parse(Request.Form["qi_sel"].ToString());
                }
            }
            // Pushes the active filter back into the date/issue picker so it shows the current
            // selection.
            if (year > 0) { Date_Qi1.Year = year; if(month>0) Date_Qi1.Month = month; }
            if (qi > 0) Date_Qi1.Qi = qi;
            if (keyword != null && keyword != "")
            {
                // Doubling single quotes keeps the keyword inside the N'...' literal used by
                // strwherestring.
                string safekeyword = keyword.Replace("'", "''");
                // With the binary collation the title match compares code points instead of the
                // default collation's rules.
                if (Data.Bkname.Contains("藏文"))
                {
                    strwhere += " and b.title collate Chinese_PRC_90_BIN2 like  '%'+@keyword+'%' ";
                    strwherestring += " and b.title collate Chinese_PRC_90_BIN2 like  N'%" + safekeyword + "%' ";
                }
                else
                {
                    strwhere += " and b.title like  '%'+@keyword+'%' ";
                    strwherestring += " and b.title like  N'%" + safekeyword + "%' ";
                }
            }
            DateTime startdate; DateTime enddate;
            if (year > 0)
            {
                // With month 12 of year Y, the range starts at Y/12/1, and AddMonths(1) moves the
                // end to the first of January of Y+1, which is excluded.
                if (month > 0)
                {
                    issuedate = year.ToString() + "/" + month.ToString() + "/1";
                    startdate = Fun.Totime(issuedate);
                    DateTime dfs = Fun.Totime(issuedate);
                    // Any '-' in the culture's short date is turned into '/' so the end literal
                    // has the same form as the start literal.
                    dfs = dfs.AddMonths(1); string eds = dfs.ToShortDateString().Replace("-", "/");
                    enddate = Fun.Totime(eds);
                    strwherestring += " and a.issuedate>='" + issuedate + "' and a.issuedate<'" + eds + "'";
                    strwhere += " and a.issuedate>=@startdate and a.issuedate<@enddate ";
                }
                else
                {
                    // With no month the range covers the whole year, from Y/1/1 up to but not
                    // including the first day of Y+1.
                    issuedate = year.ToString() + "/1/1";
                    DateTime dfs = Fun.Totime(issuedate);
                    dfs = dfs.AddYears(1); string eds = dfs.ToShortDateString().Replace("-", "/");
                    startdate = Fun.Totime(issuedate);
                    enddate = Fun.Totime(eds);
                    strwherestring += " and a.issuedate>='" + issuedate + "' and a.issuedate<'" + eds + "'";
                    strwhere += " and a.issuedate>=@startdate and a.issuedate<@enddate ";
                }
            }
            else { startdate = System.DateTime.Now; enddate = System.DateTime.Now; }
            if (qi > 0)
            {
                strwhere += " and a.qiid =@qiid ";
                strwherestring += " and a.qiid =" + qi.ToString() + " ";
            }
            System.Data.SqlClient.SqlDataReader reader;
            // Reads just the requested page of pagesize rows ordered by a.id, using the literal
            // where clause.
            reader = FeiShareLibrary.DB.mfpagedr(sql, fields, key, pagesize, page, 1, strwherestring, key);
            try
            {
                Repeater1.DataSource = reader;
                Repeater1.DataBind();
            }
            catch
            {
                noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
            }
            // The repeater consumes the reader in one pass during DataBind, so the reader can be
            // closed right after.
            reader.Close(); reader.Dispose();
            int count = 0;
            int totalTemp = 0;
            // A nonzero total from "tl" is reused as is; every filter change above resets total to
            // 0, which forces the count below.
            if (total != 0)
                totalTemp = int.Parse(total.ToString());
            else
            {                
                 string countsql = "";
                    countsql = "select count(" + key + ") from " + sql + " where " + strwhere;
                    // All four parameters are always supplied; any that strwhere does not mention
                    // go unused by the query.
                    System.Data.SqlClient.SqlParameter[] countparameters = new System.Data.SqlClient.SqlParameter[]
                       {
                            new System.Data.SqlClient.SqlParameter("@startdate",System.Data.SqlDbType.DateTime),
                            new System.Data.SqlClient.SqlParameter("@enddate",System.Data.SqlDbType.DateTime),
                            new System.Data.SqlClient.SqlParameter("@qiid",System.Data.SqlDbType.Int),
                            new System.Data.SqlClient.SqlParameter("@keyword",System.Data.SqlDbType.NVarChar,255)

                        };
                    countparameters[0].Value = startdate;
                    countparameters[1].Value = enddate;
                    countparameters[2].Value = qi;

                    countparameters[3].Value = keyword;
                    totalTemp = FeiShareLibrary.DB.ExecuteScalar(countsql, countparameters);
              }
            // Rounds up: 70 rows with pagesize 32 gives 70/32 = 2 plus 1 for the remainder 6, so 3
            // pages; 64 rows gives exactly 2.
            count = Math.Abs(totalTemp / pagesize * -1) + ((totalTemp % pagesize) == 0 ? 0 : 1);
            string url = "";
            string Fromstr = "";
            if (year > 0)
            {
                // url goes into HTML pager links, so it uses "&amp;"; Fromstr is a raw query
                // string, so it uses "&".
                url += "&amp;y=" + year.ToString();
                Fromstr += "&y=" + year.ToString();
                if (month > 0)
                {
                    url += "&amp;m=" + month.ToString();
                    Fromstr += "&m=" + month.ToString();
                }
            }
            if (qi > 0)
            {
                url += "&amp;qi=" + qi.ToString();
                Fromstr += "&qi=" + qi.ToString();
            }
            if (keyword != "")
            {
                string webcode = FeiShareLibrary.Fun.Webcode;
                // The keyword is encoded with the site's configured web code page so the q value
                // decodes back to the same text on the next request.
                url += "&amp;q=" + System.Web.HttpUtility.UrlEncode(keyword, System.Text.Encoding.GetEncoding(webcode));
                Fromstr += "&q=" + System.Web.HttpUtility.UrlEncode(keyword, System.Text.Encoding.GetEncoding(webcode));
            }
            if (url != "")
            {
                // Removes the leading "&amp;" (5 characters) and the leading "&" so each string
                // starts with its first name=value pair.
                url = url.Substring(5, url.Length - 5);
                Fromstr = Fromstr.Substring(1, Fromstr.Length - 1);
                Fromurl = Server.UrlEncode(FeiShareLibrary.Fun.Webdirectory + FeiShareLibrary.Fun.ManageDirectory + "/Newsmanage.aspx?" + Fromstr);
            }
            Mvccom.Showpage sp = new Mvccom.Showpage();
            // Builds the pager HTML from the page count, total, current page and the filter query
            // string.
            Message.Text = sp.morepages("Newsmanage.aspx", count, totalTemp, page, pagesize, url);
        }
        /// <summary>
        /// Handles the go-to-page button: an empty box shows an alert and goes back in history,
        /// otherwise it rebinds at the typed page.
        /// </summary>
        protected void Submithao_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            string t = "";
            t = gopage.Text.ToString();
            if (t.Length > 0)
            {
                // A result of 0 or less falls back to the query-string page in DataToSource.
                int i = FeiShareLibrary.Fun.Toint(t);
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
        /// When the Isintime setting is 1, the class name comes from Mvc_classbll; otherwise it
        /// comes from E_classbll.
        /// </summary>
        protected string Classn(int id)
        {
            if (Mvcbll.E_settingbll.Sitesetting.Isintime == 1) return Mvc_classbll.Classn(id);
            else
                return E_classbll.Classns(id, 0);
        }
        protected string Qiname(int qiid)
        {
            return E_eachqibll.Eachissuedate(qiid);
        }
        /// <summary>
        /// Splits the edition ids and the matching page names and joins the names by position: ids
        /// "3,5" with names "A1,A2" give "A1,A2". There must be at least as many names as ids.
        /// </summary>
        protected string Pagename(int newsid)
        {
            string editionids = "0";
            Mvcbll.E_newsbanbll ban = new E_newsbanbll();
            editionids = ban.Editionids(newsid);
            string ids = editionids;
            string pagename = Mvcbll.E_eacheditionbll.Pagenames(editionids);
            string re = "";
            string[] Array1 = ids.Split(',');
            string[] Array2 = pagename.Split(',');
            if (Array1.Length > 0)
            {
                for (int i = 0; i < Array1.Length; i++)
                {
                    if (re == "") re = Array2[i];
                    else re += "," + Array2[i];
                }
            }
            return re;
        }
        /// <summary>
        /// A search always restarts at page 1.
        /// </summary>
        protected void Search1_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            DataToSource(1);
        }
        /// <summary>
        /// Builds badge HTML in a fixed order: recommended, picture, video, then content image.
        /// Null flags count as false.
        /// </summary>
        protected string Showmsg(object infoid, object istj, object ispic, object tvurl)
        {
            string modemsg = "";
            string picurl = "images/image.gif"; string tvurllinkurl = "images/tv.gif";
            string conurl = "images/conimage.png";
            bool istj0 = false; bool ispic0 = false;
            if (istj != DBNull.Value) istj0 = Convert.ToBoolean(istj);
            if (ispic != DBNull.Value) ispic0 = Convert.ToBoolean(ispic);
            bool istv0 = false;
            // DBNull prints as an empty string, so a null video URL gives no video badge; anything
            // longer than 3 characters counts as a video.
            if (tvurl.ToString().Length > 3) istv0 = true;
            if (istj0) modemsg = "<span class=\"istj\">推荐</span>";
            if (ispic0)
                modemsg = modemsg + "<span class=\"ispic\"><img src=\"" + picurl + "\" alt=\"推荐图片\" width=\"16\" height=\"16\" /></span>";

            if (istv0)
                modemsg = modemsg + "<span class=\"istv\"><img src=\"" + tvurllinkurl + "\" alt=\"推荐视频\" width=\"16\" height=\"16\" /></span>";
            // The content-image badge comes from a separate lookup per row, based on the info id.
            if (Mvc_infopicbll.Ispic(Fun.Toint(infoid.ToString())) == 1)
                modemsg = modemsg + "<span class=\"istv\"><img src=\"" + conurl + "\" alt=\"内容图片\" width=\"16\" height=\"16\" /></span>";
            return modemsg;
        }
        /// <summary>
        /// Shows the "not synced" tag only when the site's Iscms setting is 1 and the row's flag is
        /// null or false; otherwise it returns an empty string.
        /// </summary>
        protected string Showfabu(object iscms)
        {
            string modemsg = "";
            if (Mvcbll.E_settingbll.Sitesetting.Iscms == 1)
            {
                bool iscms0 = iscms != DBNull.Value && Convert.ToBoolean(iscms);
                if (!iscms0) modemsg = "<span class=\"istj\">未同步</span>";
            }
            return modemsg;
        }
    }
}
