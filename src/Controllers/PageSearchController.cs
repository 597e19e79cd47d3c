/*
 * Handles the site's article search through two actions. Index reads criteria from the query
 * string and the posted form, with form values taking precedence. It checks them, turns them into
 * two WHERE fragments plus a SqlParameter array and a paging query string, and passes everything
 * to E_eacheditionbll.Pagesearchlist, which fills the result list, total and pager markup.
 * Advanced renders the empty search form, and Index redirects there when no criterion is given.
 * Both actions fill the same page-chrome ViewData entries: breadcrumb, top menu, date labels,
 * footer and title/keywords/description prefixes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using Mvcmode;
using Mvcbll;
using System.Data.SqlClient;
using Mvccom;
using FeiShareLibrary;

namespace Obvavo.Controllers
{
    /// <summary>
    /// Inherits from ApplicationController, and both actions read ViewData entries such as E_type,
    /// Webd, Sitename and Title that must already be present when they run.
    /// </summary>
    public class PageSearchController : ApplicationController
    {
        /// <summary>
        /// 文章搜索
        /// </summary>
        /// <returns></returns>
        [OutputCache(Duration = 6, VaryByParam = "q;pg;order;sort;y;m;qi;type;qi_year;qi_month;qi_sel;key", VaryByCustom = "skincache", Order = 1)]
        [LoginFilter(Order = 1)]
        [ValidateInput(false)]
        public ActionResult Index(FormCollection form)
        {
            // Any message longer than five characters from VersionLimit.TrialFinish is written
            // straight to the response, and the action returns an empty result instead of a view.
            string msg = VersionLimit.TrialFinish();
            if (msg.Length > 5)
            {
                Response.Write(msg);
                return new EmptyResult();
            }
            // Without a Referer header refurl stays empty, so when the domain check below applies,
            // such requests are rejected.
            string refurl = "";
            if (Request.UrlReferrer != null)
            {
                refurl = Request.UrlReferrer.ToString();
            }
            // When Fun.Domain is set to something other than the listed default, the referrer must
            // contain it (case-insensitive) or the request ends with an error message.
            if (Fun.Domain != "" && Fun.Domain != "talvera.com")
            {
                if (!refurl.ToLower().Contains(Fun.Domain.ToLower()))
                {
                    Response.Write("非法请求!");
                    return new EmptyResult();
                }
            }
            int E_type = Fun.Toint(ViewData["E_type"].ToString());
            string Webd = ViewData["Webd"].ToString();

            // Stored as the latest issue date; it is read back later to build the issuedate_cn
            // label.
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            string title = "";
            string showurl = Fun.Webdirectory + "pagesearch";
            // Defaults: date sort, 20 results per page, pn = 1 unless order=up; nowpageno stays 0
            // and is passed to Pagesearchlist as the page argument.
            string sort = "date"; string keyword = "";
            int pagesize = 20;
            int pn = 1; string order = ""; int total = 0; int nowpageno = 0;
            string pagemsg = "";
            // Both filters start from b.isshow=1. mywhere gets literal values concatenated in, and
            // mywhere2 gets the same conditions written with @ parameters; both are handed to
            // Pagesearchlist.
            string mywhere = "  b.isshow=1 ";
            string mywhere2 = "  b.isshow=1 ";
            int nowyear = 0; int nowmonth = 0; int nowqi = 0; int issearch = 0;
            //年月期

            if (Request.QueryString["y"] != null)
            {
                // A month is read only when a year is also present in the query string;
                // non-numeric values go through Fun.Toint.
                nowyear = Fun.Toint(Fun.rep(Request.QueryString["y"].Trim().ToString()));
                if (Request.QueryString["m"] != null) nowmonth = Fun.Toint(Fun.rep(Request.QueryString["m"].Trim().ToString()));
            }
            if (Request.QueryString["qi"] != null) nowqi = Fun.Toint(Fun.rep(Request.QueryString["qi"].Trim().ToString()));
            string q = "";
            if (Request.QueryString["q"] != null) q = Request.QueryString["q"].Trim().ToString();
            // Only the q value is URL-decoded; the posted key value further down is used as is,
            // after Fun.rep.
            if (q != "") keyword = Fun.Urldecode(Fun.rep(q));
            if (Request.QueryString["sort"] != null) sort = Fun.rep(Request.QueryString["sort"].ToString());
            if (Request.QueryString["order"] != null) order = Fun.rep(Request.QueryString["order"].ToString());
            int s_scope = 0;
            if (Request.QueryString["type"] != null) s_scope = Fun.Toint(Fun.rep(Request.QueryString["type"].ToString()));
            //默认选择
            if (form["type"] != null && form["type"].ToString() != "") s_scope = Fun.Toint(Fun.rep(form["type"].ToString()));
            // The posted type, when non-empty, overrides the query string type and decides which
            // column the keyword is matched against.
            ViewData["sotype"] = s_scope;
            // A posted keyword starts a fresh search: year, month and issue filters from the query
            // string are cleared.
            if (form["key"] != null && form["key"].ToString() != "")
            {

                nowpageno = 0;
                nowyear = 0; nowmonth = 0; nowqi = 0;
                keyword = Fun.rep(form["key"].ToString());
            }

            // A posted year clears any month and issue, then takes the posted month if one is
            // given.
            if (form["qi_year"] != null && form["qi_year"].ToString() != "")
            {
                nowpageno = 0;
                nowmonth = 0; nowqi = 0;
                nowyear = Fun.Toint(Fun.rep(form["qi_year"].ToString()));
                if (form["qi_month"] != null && form["qi_month"].ToString() != "") nowmonth = Fun.Toint(Fun.rep(form["qi_month"].ToString()));
            }

            // A posted issue selection is applied after the year block, so year and issue can be
            // combined.
            if (form["qi_sel"] != null && form["qi_sel"].ToString() != "")
            {
                nowpageno = 0;
                nowqi = Fun.Toint(Fun.rep(form["qi_sel"].ToString()));
            }

            if (form["sort"] != null && form["sort"].ToString() != "") sort = Fun.rep(form["sort"].ToString());
            if (form["order"] != null && form["order"].ToString() != "") order = Fun.rep(form["order"].ToString());
            // order=up sets pn to 0; pn is then passed to Pagesearchlist and also adds order=up to
            // the paging URL.
            if (order == "up")
            {
                ViewData["orderby"] = order;
                pn = 0;
            }

            // Any sort value other than "date" is normalised to "name", so Pagesearchlist and the
            // URL only ever see those two values.
            if (sort != "date") { sort = "name"; ViewData["sort"] = sort; }
            // At least one of year, month, issue or keyword must be set; otherwise the visitor is
            // sent to the Advanced form.
            if (nowyear > 0 || nowmonth > 0 || nowqi > 0 || (keyword != null && keyword != "")) issearch = 1;
            if (issearch == 0)
            {
                Response.Redirect(Fun.Webdirectory + "PageSearch/Advanced");
                return new EmptyResult();
            }
            //标题查询
            if (keyword != "" && keyword != null)
            {
                // The checks run on a lower-cased copy, so the tag and handler fragments match in
                // any letter case; each hit ends the request with an error message.
                string kw = keyword.ToLower();
                if (kw.Contains("ф") || kw.Contains("€") || kw.Contains("ュ"))
                {
                    Response.Write("非法字符！");
                    return new EmptyResult();
                }
                if (kw.Contains("<script"))
                {
                    keyword = keyword.ToLower().Replace("<script", "");
                    Response.Write("非法字符！");
                    return new EmptyResult();
                }
                if (kw.Contains("</script>"))
                {
                    keyword = keyword.ToLower().Replace("</script>", "");
                    Response.Write("非法字符！");
                    return new EmptyResult();
                }
                if (kw.Contains("<img"))
                {
                    keyword = keyword.ToLower().Replace("<img", "");
                    Response.Write("非法字符！");
                    return new EmptyResult();
                }
                if (kw.Contains("<iframe>"))
                {
                    keyword = keyword.ToLower().Replace("<iframe>", "");
                    Response.Write("非法字符！");
                    return new EmptyResult();
                }
                if (kw.Contains("onclick="))
                {
                    keyword = keyword.ToLower().Replace("onclick=", "");
                    Response.Write("非法字符！");
                    return new EmptyResult();
                }
                if (kw.Contains("onfocus="))
                {
                    keyword = keyword.ToLower().Replace("onfocus=", "");
                    Response.Write("非法字符！");
                    return new EmptyResult();
                }
                if (kw.Contains("onmouseover="))
                {
                    keyword = keyword.ToLower().Replace("onmouseover=", "");
                    Response.Write("非法字符！");
                    return new EmptyResult();
                }
                // Keywords containing these replacement-character sequences are rejected with
                // their own message.
                if (kw.Contains("�"))
                {
                    Response.Write("非法乱码字符:�！");
                    return new EmptyResult();
                }
                if (kw.Contains("锟?"))
                {
                    Response.Write("非法乱码字符:锟?！");
                    return new EmptyResult();
                }
                // Keywords longer than 26 characters are rejected, except when Data.Bkname
                // contains the marker text tested here and just below.
                if (kw.Length > 26 && !Data.Bkname.Contains("藏文"))
                {

                    Response.Write("查询字符过多！限制26个字符。");
                    return new EmptyResult();
                }
                // Doubling single quotes keeps the keyword inside the N'...' literal in mywhere;
                // e.g. O'Neil becomes O''Neil.
                string sqlkeyword = keyword.Replace("'", "''");
                // With this Bkname marker, every LIKE uses the binary Chinese_PRC_90_BIN2
                // collation, so matching is exact by code point rather than collation-aware.
                if (Data.Bkname.Contains("藏文"))
                {
                    int sosctype = s_scope;
                    switch (sosctype)
                    {
                        case 0:
                            mywhere = mywhere + " and  ( a.pagetitle collate Chinese_PRC_90_BIN2 like  N'%" + sqlkeyword + "%' ) ";
                            mywhere2 = mywhere2 + " and  (a.pagetitle collate Chinese_PRC_90_BIN2 like  '%'+@keyword+'%' ) ";
                            break;
                        case 1:
                            mywhere = mywhere + " and  (a.pagepath collate Chinese_PRC_90_BIN2 like  N'%" + sqlkeyword + "%' ) ";
                            mywhere2 = mywhere2 + " and  (a.pagepath collate Chinese_PRC_90_BIN2 like  '%'+@keyword+'%' ) ";
                            break;
                        case 2:
                            mywhere = mywhere + " and  (a.pagetitle collate Chinese_PRC_90_BIN2 like  N'%" + sqlkeyword + "%' ) ";
                            mywhere2 = mywhere2 + " and  (a.pagetitle collate Chinese_PRC_90_BIN2 like  '%'+@keyword+'%' ) ";
                            break;
                        case 3:
                            mywhere = mywhere + " and a.pagecontent collate Chinese_PRC_90_BIN2 like  N'%" + sqlkeyword + "%' ";
                            mywhere2 = mywhere2 + " and  (a.pagecontent collate Chinese_PRC_90_BIN2 like  '%'+@keyword+'%' ) ";
                            break;
                        case 4:
                            mywhere = mywhere + " and a.author collate Chinese_PRC_90_BIN2 like  N'%" + sqlkeyword + "%' ";
                            mywhere2 = mywhere2 + " and a.author collate Chinese_PRC_90_BIN2 like  '%'+@keyword+'%' ";
                            break;
                        // Type 5 matches the category name (c.typename) and adds the condition to
                        // mywhere only; mywhere2 keeps no keyword condition for this type.
                        case 5:
                            mywhere = mywhere + " and c.typename collate Chinese_PRC_90_BIN2 like  N'%" + sqlkeyword + "%' ";
                            break;
                        default:
                            mywhere = mywhere + " and a.pagetitle collate Chinese_PRC_90_BIN2 like  N'%" + sqlkeyword + "%' ";
                            mywhere2 = mywhere2 + " and a.pagetitle collate Chinese_PRC_90_BIN2 like  '%'+@keyword+'%' ";
                            break;
                    }
                }
                else
                {
                    int sosctype = s_scope;
                    // Same scope mapping without the collation: 0, 2 and unknown values search the
                    // title, 1 the page path, 3 the content, 4 the author, and 5 the category
                    // name.
                    switch (sosctype)
                    {
                        case 0:
                            mywhere = mywhere + " and  ( a.pagetitle like  N'%" + sqlkeyword + "%' ) ";
                            mywhere2 = mywhere2 + " and  (a.pagetitle like  '%'+@keyword+'%' ) ";
                            break;
                        case 1:
                            mywhere = mywhere + " and a.pagepath like  N'%" + sqlkeyword + "%' ";
                            mywhere2 = mywhere2 + " and  (a.pagepath like  '%'+@keyword+'%' ) ";
                            break;
                        case 2:
                            mywhere = mywhere + " and a.pagetitle like  N'%" + sqlkeyword + "%' ";
                            mywhere2 = mywhere2 + " and a.pagetitle like  '%'+@keyword+'%' ";
                            break;
                        case 3:
                            mywhere = mywhere + " and a.pagecontent like  N'%" + sqlkeyword + "%' ";
                            mywhere2 = mywhere2 + " and  (a.pagecontent like  '%'+@keyword+'%' ) ";
                            break;
                        case 4:
                            mywhere = mywhere + " and a.author like  N'%" + sqlkeyword + "%' ";
                            mywhere2 = mywhere2 + " and a.author like  '%'+@keyword+'%' ";
                            break;
                        case 5:
                            mywhere = mywhere + " and c.typename like  N'%" + sqlkeyword + "%' ";
                            break;
                        default:
                            mywhere = mywhere + " and a.pagetitle like  N'%" + sqlkeyword + "%' ";
                            mywhere2 = mywhere2 + " and a.pagetitle like  '%'+@keyword+'%' ";
                            break;
                    }
                }
                // Set only when a keyword survived every check above.
                ViewData["keyword"] = keyword;
            }

            //检索时间 年月期
            string nowdatestr, endm, starty, endy;
            nowdatestr = "";
            endm = "";
            starty = "";
            endy = "";
            // All four dates default to now, so the date parameters always carry a value even when
            // the SQL does not refer to them.
            DateTime startmdate = System.DateTime.Now;
            DateTime Endmdate = System.DateTime.Now;
            DateTime Startydate = System.DateTime.Now;
            DateTime Endydate = System.DateTime.Now;
            if (nowyear > 0)
            {
                // A year above 9999 cannot be formatted as a four-digit date, so it is rejected
                // before any date string is built.
                if (nowyear > 9999)
                {
                    Response.Write("年份非法！");
                    return new EmptyResult();
                }
                ViewData["nowyear"] = nowyear;
                // A month of 1 to 12 gives a one-month range; any other month value falls back to
                // the whole year.
                if (nowmonth > 0 && nowmonth < 13)
                {
                    // E.g. y=2020, m=3 gives "2020/3/1"; the end is the first day of the next
                    // month in short-date form with '-' replaced by '/', and the upper bound is
                    // exclusive.
                    nowdatestr = nowyear.ToString() + "/" + nowmonth.ToString() + "/1";
                    startmdate = Fun.Totime(nowdatestr);
                    DateTime date = Fun.Totime(nowdatestr);
                    date = date.AddMonths(1);
                    endm = date.ToShortDateString().Replace("-", "/");
                    Endmdate = Fun.Totime(endm);
                    mywhere = mywhere + " and b.issuedate>='" + nowdatestr + "'  and b.issuedate<'" + endm + "'  ";
                    mywhere2 = mywhere2 + " and b.issuedate>=@startm  and b.issuedate<@endm ";
                    ViewData["nowmonth"] = nowmonth;
                }
                else
                {
                    // E.g. y=2020 gives a start of "2020/1/1" and an exclusive end one year later,
                    // formatted the same way as the month bound.
                    starty = nowyear.ToString() + "/1/1";
                    DateTime date = Fun.Totime(starty);
                    date = date.AddYears(1);
                    endy = date.ToShortDateString().Replace("-", "/");
                    Startydate = Fun.Totime(starty);
                    Endydate = Fun.Totime(endy);
                    mywhere = mywhere + " and b.issuedate>='" + starty + "' and b.issuedate<'" + endy + "' ";
                    mywhere2 = mywhere2 + " and b.issuedate>=@starty and b.issuedate<@endy ";
                }
            }
            // The issue filter is combined with AND, so it narrows any year or month range already
            // added.
            if (nowqi > 0)
            {
                mywhere = mywhere + " and a.qiid =" + nowqi.ToString() + " ";
                mywhere2 = mywhere2 + " and a.qiid =@qiid  ";
                ViewData["nowqi"] = nowqi;
            }
            // Each part is prefixed with the HTML-escaped separator "&amp;", which is stripped
            // from the front afterwards.
            string url = "";
            if (nowyear > 0)
            {
                url = url + "&amp;y=" + nowyear.ToString();
                if (nowmonth > 0 && nowmonth < 13) url = url + "&amp;m=" + nowmonth.ToString();
            }
            if (nowqi > 0) url = url + "&amp;qi=" + nowqi.ToString();
            if (keyword != "")
            {
                string _char = Fun.Webcode;
                // The keyword is URL-encoded using the encoding named by Fun.Webcode, so the
                // paging links round-trip through Fun.Urldecode on the next request.
                url = url + "&amp;q=" + HttpUtility.UrlEncode(keyword, Encoding.GetEncoding(_char));
            }
            if (pn == 0) url = url + "&amp;order=up";
            if (s_scope > 0) url = url + "&amp;type=" + s_scope.ToString();
            if (sort != "date") url = url + "&amp;sort=" + sort;
            // Removes the leading five-character "&amp;"; e.g. "&amp;y=2020&amp;qi=3" becomes
            // "y=2020&amp;qi=3".
            if (url != "") url = url.Substring(5, url.Length - 5);//去掉第一个&
            // With a keyword, the title reads Bkname + search + the keyword in escaped quotes +
            // results; without one, only the generic form.
            title = Data.Bkname + "检索结果 ";
            if (keyword != null && keyword != "") title = Data.Bkname + "检索&quot;" + keyword + "&quot;结果 ";
            //参数组
            SqlParameter[] parameters ={ 
                                           new SqlParameter("@keyword",SqlDbType.NVarChar,50),
                                           new SqlParameter("@keyword1",SqlDbType.NVarChar,50),
                                           new SqlParameter("@keyword2",SqlDbType.NVarChar,50),
                                           new SqlParameter("@startm",SqlDbType.DateTime),
                                           new SqlParameter("@endm",SqlDbType.DateTime),
                                           new SqlParameter("@starty",SqlDbType.DateTime),
                                           new SqlParameter("@endy",SqlDbType.DateTime),
                                           new SqlParameter("@qiid",SqlDbType.Int)
                                       };

            // All eight parameters are filled every time, whether or not mywhere2 refers to them;
            // @keyword1 and @keyword2 are set to empty strings.
            parameters[0].Value = keyword;
            parameters[1].Value = "";
            parameters[2].Value = "";
            parameters[3].Value = startmdate;
            parameters[4].Value = Endmdate;
            parameters[5].Value = Startydate;
            parameters[6].Value = Endydate;
            parameters[7].Value = nowqi;

            // Pagesearchlist fills modellist, total and pagemsg through the ref arguments; the two
            // leading zeros and pagesize are passed unchanged.
            List<E_eachedition> modellist = new List<E_eachedition>();
            E_eacheditionbll.Pagesearchlist(0, 0, pagesize, nowpageno, sort, pn, mywhere, mywhere2, url, showurl, parameters, ref modellist, ref total, ref pagemsg);

            ViewData["pagemsg"] = pagemsg;
            ViewData["total"] = total;
            //1 栏面导航
            StringBuilder sbpath = new StringBuilder();
            // Breadcrumb: a link to the site root labelled with Sitename, followed by a separator
            // span.
            sbpath.Append("<a href=\"");
            sbpath.Append(ViewData["webd"].ToString());
            sbpath.Append("\" >");
            sbpath.Append(ViewData["Sitename"].ToString());
            sbpath.Append("</a>");
            sbpath.Append("<span>&gt;</span>");
            ViewData["path"] = sbpath.ToString();
            sbpath = null;
            //2 时间菜单
            string ishome = "0";
            // Reads back the value set from Maxissuedate near the top; issuedate_cn below is built
            // from it.
            string issuedate = ViewData["issuedate"].ToString();
            string topmenu = "";
            // The class menu is built only when Fun.Isnews is "1"; otherwise topmenu stays empty.
            if (Fun.Isnews == "1")
            {
                E_classbll classbll = new E_classbll();
                topmenu = classbll.Con(0, ishome, 0);
            }
            ViewData["topmenu"] = topmenu;
            ViewData["ishome"] = ishome;
            //3 日期
            Datetimeshow pubsgshow = new Datetimeshow();
            ViewData["today"] = pubsgshow.nowstr(0);
            ViewData["issuedate_cn"] = Datetimeshow.Dateshow(Fun.Totime(issuedate), 2); //当前期数
            //4 foot菜单
            string footmenu = "";
            // The footer menu and the powered-by markup are placed in ViewData for the view to
            // render.
            footmenu = Mvc_corp.Con_About(0);
            ViewData["footmenu"] = footmenu;
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.talvera.com/\" target=\"blank\">talvera.com</a></span>";
            footmenu = null;
            //五 标题等设置
            ViewData["Title"] = title + "_" + ViewData["Title"]?.ToString();
            ViewData["Keywords"] = title + "," + ViewData["Keywords"]?.ToString();
            ViewData["Description"] = title + "," + ViewData["Description"]?.ToString();
            return View(modellist);
           
        }

        /// <summary>
        /// 高级搜索
        /// </summary>
        /// <returns></returns>
        [OutputCache(Duration = 9300, VaryByParam = "none", VaryByCustom = "skincache", Order = 1)]
        [LoginFilter(Order = 1)]
        public ActionResult Advanced()
        {
            // Cached for 9300 seconds and varied only by skincache; omitting the Vary: * header
            // keeps the response cacheable downstream.
            Response.Cache.SetOmitVaryStar(true);
            // Same trial check as Index: a message longer than five characters replaces the form
            // page.
            string msg = VersionLimit.TrialFinish();
            if (msg.Length > 5)
            {
                Response.Write(msg);
                return new EmptyResult();
            }

            int E_type = Fun.Toint(ViewData["E_type"].ToString());
            string Webd = ViewData["Webd"].ToString();

            // The page title is Bkname followed by the word for search, then used below as the
            // prefix for Title, Keywords and Description.
            string titlemenu = Data.Bkname + "搜索";

            ViewData["issuedate"] = E_eachqibll.Maxissuedate();


            //1 栏面导航
            StringBuilder sbpath = new StringBuilder();
            sbpath.Append("<a href=\"");
            sbpath.Append(ViewData["webd"].ToString());
            sbpath.Append("\" >");
            sbpath.Append(ViewData["Sitename"].ToString());
            sbpath.Append("</a>");
            sbpath.Append("<span>&gt;</span>");
            ViewData["path"] = sbpath.ToString();
            sbpath = null;
            //2 时间菜单
            string ishome = "0";
            string issuedate = ViewData["issuedate"].ToString();
            string topmenu = "";
            if (Fun.Isnews == "1")
            {
                E_classbll classbll = new E_classbll();
                topmenu = classbll.Con(0, ishome, 0);
            }
            ViewData["topmenu"] = topmenu;
            ViewData["ishome"] = ishome;
            //3 日期
            Datetimeshow pubsgshow = new Datetimeshow();
            ViewData["today"] = pubsgshow.nowstr(0);
            // Unlike Index, this label adds Bkname in front of the date and the weekday of the
            // latest issue after it.
            ViewData["issuedate_cn"] = Data.Bkname + " &nbsp;" + Datetimeshow.Dateshow(Fun.Totime(issuedate), 2) + " " + pubsgshow.weekday(Fun.Totime(issuedate)); //当前期数
            //4 foot菜单
            string footmenu = "";
            footmenu = Mvc_corp.Con_About(0);
            ViewData["footmenu"] = footmenu;
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.talvera.com/\" target=\"blank\">talvera.com</a></span>";
            footmenu = null;
            //五 标题等设置
            ViewData["Title"] = titlemenu + "_" + ViewData["Title"]?.ToString();
            ViewData["Keywords"] = titlemenu + "," + ViewData["Keywords"]?.ToString();
            ViewData["Description"] = titlemenu + "," + ViewData["Description"]?.ToString();
            // Returns the view with no model; searches submitted from it post back to Index.
            return View();
        }
    }
}
