/*
 * Lists top-level comments from e_ping, joined to e_eachqi for the issue date, ten per page.
 * Results can be filtered by a keyword on plsign, by year and month of issue, or by a single
 * issue. DataToSource reads the page and filters from the query string and lets posted form values
 * override them. It then sets Date_Qi1 to the chosen year, month and issue, binds one page from
 * DB.mfpagedr to Repeater1, and builds pager links that carry the same filters. The helper methods
 * produce per-row HTML for replies and status selects.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
using Mvcbll;
using System.Web.SessionState;
using System.Data.SqlClient;
using System.Text;
namespace Obvavo.admin
{
    public class Commentmanage : System.Web.UI.Page
    {
        protected Obvavo.admin.controls.Date_Qi Date_Qi1;
        protected Button Search1;
        protected Repeater Repeater1;
        protected Literal noms;
        protected Literal Message;
        protected TextBox gopage;
        protected Button Submithao;

        public int typeid = 0;
        public string keyword = "";
        public string Cur_url = "Commentmanage.aspx";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Both checks run on every request, postbacks included, before any data is read.
            VersionLimit.FreeLimit("Commentmanage.aspx", "", "58");
            Mvc_adminjbbll.Verifi("haosee");
            typeid = E_settingbll.Sitesetting.E_type;
            if (!Page.IsPostBack)
            {
                Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");

                // 0 means the page number is taken from the pg query value.
                DataToSource(0);
            }
        }
        /// <summary>
        /// An inp above 0 overrides the pg page, which is how the search and page-jump handlers
        /// choose a page. A tl query value carries a known total so the count query can be skipped.
        /// </summary>
        private void DataToSource(int inp)
        {
            int tclpg = 1;
            int tcln = 0;

            if (Request.QueryString["pg"] != null)
                tclpg = short.Parse(Request.QueryString["pg"].ToString());

            if (inp > 0)
                tclpg = inp;

            if (Request.QueryString["tl"] != null)
                tcln = int.Parse(Request.QueryString["tl"].ToString());


            string tbe = " e_ping as a left join e_eachqi as b  on a.qiid=b.id ";
            string showd = "b.issuedate,a.id,a.qiid,a.newsid,a.editionid,a.userid,a.plsign,a.pltitle,a.pldetail,a.plip,a.plfrom,a.plgood,a.istj,a.isshen,a.parentid,a.hits,a.addtime";
            string a = "a.id";
            int tclpa = 10;

            // Only comments with parentid 0 are listed; replies appear through showreply.
            string ttl = " a.parentid=0 ";

            int tcly = 0;
            int tclm = 0;
            int tclq = 0;

            //request q,y,m
            if (Request.QueryString["y"] != null)
            {
                tcly = Fun.Toint(Request.QueryString["y"].Trim().ToString());
                if (Request.QueryString["m"] != null)
                    tclm = Fun.Toint(Request.QueryString["m"].Trim().ToString());
            }
            if (Request.QueryString["qi"] != null)
                tclq = Fun.Toint(Request.QueryString["qi"].Trim().ToString());


            string key = "";
            if (Request.QueryString["q"] != null)
                key = Request.QueryString["q"].Trim().ToString();
            if (key != "")
                keyword = Fun.Urldecode(key);
            //form
            if (Request.Form["key"] != null && Request.Form["key"].ToString() != "")
            {
                // Posted values replace the query state in order. A posted key clears year, month,
                // issue and the known total. A posted year clears month, issue and total and then
                // takes its own month. A posted issue clears only the total, so posting both a key
                // and a year keeps both.
                tcln = 0;
                tcly = 0;
                tclm = 0;
                tclq = 0;
                keyword = Fun.rep(Request.Form["key"].ToString());
            }
            if (Request.Form["qi_year"] != null && Request.Form["qi_year"].ToString() != "")
            {
                tcln = 0;
                tclm = 0;
                tclq = 0;
                tcly = int.Parse(Request.Form["qi_year"].ToString());
                if (Request.Form["qi_month"] != null && Request.Form["qi_month"].ToString() != "")
                    tclm = int.Parse(Request.Form["qi_month"].ToString());

            }

            if (Request.Form["qi_sel"] != null && Request.Form["qi_sel"].ToString() != "")
            {
                tcln = 0;
                tclq = int.Parse(Request.Form["qi_sel"].ToString());
            }
            if (tcly > 0)
            {
                Date_Qi1.Year = tcly;
                if (tclm > 0)
                    Date_Qi1.Month = tclm;
            }
            if (tclq > 0)
                Date_Qi1.Qi = tclq;


            // Single quotes are doubled before the keyword goes into the LIKE pattern.
            if (keyword != null && keyword != "")
                ttl += " and a.plsign like  N'%" + keyword.Replace("'", "''") + "%' ";

            if (tcly > 0)
            {
                ttl += " and YEAR(b.issuedate) =" + tcly.ToString() + " ";
                if (tclm > 0)
                    ttl += " and MONTH(b.issuedate) =" + tclm.ToString() + " ";
            }
            // An issue filter replaces the whole condition, dropping any keyword, year or month
            // clauses built above.
            if (tclq > 0)
            {
                ttl = " a.parentid=0 and a.qiid=" + tclq.ToString() + " ";
            }




            // Fetches page tclpg of tclpa rows under the condition ttl, ordered by a.id.
            SqlDataReader dr = DB.mfpagedr(tbe, showd, a, tclpa, tclpg, 1, ttl, "a.id");


            // If binding throws, a no-records row is shown instead; the reader is closed
            // afterwards in either case.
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


            int totalpages = 0;

            int count = 0;
            // A nonzero tl is used as the total as is; otherwise a count over the same join and
            // condition supplies it.
            if (tcln != 0)
                count = int.Parse(tcln.ToString());
            else
            {
                string strCommand = "";
                strCommand = "select count(" + a + ") from " + tbe + " where " + ttl;
                count = DB.ExecuteScalar(strCommand);

            }
            // This is ceiling division for non-negative counts: 25 rows at 10 per page gives 2 + 1
            // = 3 pages, and 20 rows gives 2.
            totalpages = Math.Abs((count / tclpa) * -1) + (count % tclpa == 0 ? 0 : 1);


            // Each filter is appended as "&amp;name=value", and the first five characters, one
            // "&amp;", are then cut. So issue 7 alone gives "qi=7".
            string pgurl = "";
            if (tcly > 0)
            {
                pgurl += "&amp;y=" + tcly.ToString();
                if (tclm > 0)
                {
                    pgurl += "&amp;m=" + tclm.ToString();
                }
            }
            if (tclq > 0)
            {
                pgurl += "&amp;qi=" + tclq.ToString();
            }
            if (keyword != "")
            {
                string web_code = Fun.Webcode;
                // The keyword is URL-encoded with the Fun.Webcode encoding, and the pager links
                // return it as q, which is decoded through Fun.Urldecode.
                pgurl += "&amp;q=" + HttpUtility.UrlEncode(keyword, Encoding.GetEncoding(web_code));
            }
            if (pgurl != "")
                pgurl = pgurl.Substring(5, pgurl.Length - 5);


            Mvccom.Showpage sp = new Mvccom.Showpage();

            Message.Text = sp.morepages("Commentmanage.aspx", totalpages, count, tclpg, tclpa, pgurl);
        }

        /// <summary>
        /// Fun.Toint's result is passed as inp, so a result of 0 or less falls back to the pg query
        /// page. An empty box instead writes an alert that sends the browser back.
        /// </summary>
        protected void Submithao_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");

            string ss = "";

            ss = gopage.Text.ToString();
            if (ss.Length > 0)
            {
                int tcn = Fun.Toint(ss);
                DataToSource(tcn);
            }
            else
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
        }
        /// <summary>
        /// These protected wrappers over Fun and bll lookups are reachable from the page markup.
        /// </summary>
        protected string leftmore(string str, int len)
        {
            return Fun.leftmore(str, len);
        }
        protected string Classn(int id)
        {
            return E_classbll.Classns(id, 0);
        }
        protected string Qiname(int qiid)
        {
            return E_eachqibll.Eachissuedate(qiid);
        }
        protected string Pagename(int editionid)
        {
            return E_pageclassbll.Classn_edition(editionid);
        }
        /// <summary>
        /// Returns two option tags with show (1) preselected when isshen converts to true, and hide
        /// (0) preselected for null or false.
        /// </summary>
        protected string Plstate(object isshen)
        {

            string isshen_txt = "";
            bool tr = false;
            if (isshen == null)
                tr = false;
            else
                tr = Convert.ToBoolean(isshen);
            if (tr)
                isshen_txt = "<option value=\"1\" selected=\"selected\" style=\"color:green\">显示</option><option value=\"0\">不显示</option>";
            else
                isshen_txt = "<option value=\"1\">显示</option><option value=\"0\" selected=\"selected\" style=\"color:red\">不显示</option>";

            return isshen_txt;

        }
        protected void Search1_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");

            DataToSource(1);
        }

        /// <summary>
        /// Takes the replies for one comment from pagereplylist(80, pingid, 1). Each reply gets a
        /// status select named statustxt_ plus its id, a button calling the pingstate script with
        /// that id, and a delete link to Commentp.aspx. An empty list gives an empty string.
        /// </summary>
        public string  showreply(int pingid)
        {
            string txt = "";

            Mvcbll.E_pingbll bll = new Mvcbll.E_pingbll();
            List<Mvcmode.E_ping> mylist = bll.pagereplylist(80, pingid, 1);
            StringBuilder htmlBuilder = new StringBuilder();
            if (mylist.Count > 0)
            {
                foreach (Mvcmode.E_ping myMode in mylist)
                {
                    htmlBuilder.Append("<div class=\"replyshow\">");
                    htmlBuilder.Append("<div class=\"re_title\"><cite><strong>" + myMode.Plsign + "回复</strong></cite><span>" + myMode.Addtime.ToString() + "</span></div>");
                    htmlBuilder.Append("<div class=\"re_con\">" + Fun.Textout(myMode.Pldetail) + "</div>");
                    htmlBuilder.Append("<div class=\"edit\">");
                    htmlBuilder.Append("状态：<select id=\"statustxt_"+myMode.Id.ToString()+"\" name=\"statustxt_" + myMode.Id.ToString() + "\">");
                    htmlBuilder.Append(Plstate(myMode.Isshen));
                    htmlBuilder.Append("</select>"); 

                    htmlBuilder.Append(" <input type=\"button\" name=\"up2\" onclick=\"pingstate(" + myMode.Id.ToString() + ");\"  value=\"更新\" />");

                    htmlBuilder.Append(" <a href=\"Commentp.aspx?id=" + myMode.Id.ToString() + "&action=del\"><span onclick=\"return confirm('确实要删除吗?');\">删除</span></a>");

                    htmlBuilder.Append("</div>");
                    htmlBuilder.Append("</div>");

                }
            }
            txt = htmlBuilder.ToString();
            return txt;
        }

        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }
    }
}
