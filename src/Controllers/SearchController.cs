/*
 * Handles the site's search pages: Index runs a keyword, date and issue search, and Advanced
 * renders the search form that Index redirects to when it gets nothing usable. Index reads
 * criteria first from the query string, then lets non-empty form fields override them. From these
 * it builds two parallel WHERE clauses, one with inlined literals and one with named placeholders,
 * plus a matching SqlParameter array and a paging query string, and hands all of them to
 * E_newsbll.Newssearchlist. Both actions then fill the same page-chrome ViewData entries before
 * returning the view.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Data.SqlClient;
using System.Web.Mvc;
using FeiShareLibrary;
using Mvccom;
using Mvcmode;
using Mvcbll;

namespace Obvavo.Controllers
{
    /// <summary>
    /// 检索
    /// </summary>
    public class SearchController : ApplicationController
    {
        //
        // GET: /Search/
        [OutputCache(Duration = 6, VaryByParam = "q;pg;order;sort;y;m;qi;type;qi_year;qi_month;qi_sel;key", VaryByCustom = "skincache", Order = 1)]
        [LoginFilter(Order = 1)]
        [ValidateInput(false)]
        public ActionResult Index(System.Web.Mvc.FormCollection form)
        {
            // A result longer than five characters is treated as a message to show in place of the
            // page, so shorter results let the request through.
            string rs = VersionLimit.TrialFinish();
            if (rs.Length > 5)
            {
                Response.Write(rs);
                return new EmptyResult();
            }
            // For this one configured site name, searching needs an Adminuser session entry; other
            // visitors are sent to the advanced search form.
            if (Data.Bkname == "miribex")
            {
                System.Object admin = Session["Adminuser"];
                if (admin == null)
                {
                    Response.Redirect(Fun.Webdirectory + "Search/Advanced");
                    return new EmptyResult();
                }
            }
            //只允许bang域名调用
            string refer = "";
            if (Request.UrlReferrer != null) refer = Request.UrlReferrer.ToString();
            // When Fun.Domain is set (and is not the one excluded value), the referrer must
            // contain it, compared case-insensitively. A request with no referrer leaves refer
            // empty and is rejected.
            if (Fun.Domain != "" && Fun.Domain != "talvera.com")
            {
                if (!refer.ToLower().Contains(Fun.Domain.ToLower()))
                {
                    Response.Write("非法请求!");
                    return new EmptyResult();
                }
            }
            int typeid = Fun.Toint(ViewData["E_type"].ToString());
            string webdir = ViewData["Webd"].ToString();
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            string title = "";
            string backurl = Fun.Webdirectory + "search";
            string sort = "date";
            string stitle = "";
            int ps = 20;
            int orderby = 1;
            string order = "";
            int totalrecord = 0;
            int page = 0;
            string pagemsg = "";
            // Stays 0 on every path below and is passed to Newssearchlist unchanged.
            int Backissuedateid = 0;
            //普通简体检索
            string strwhere = "  b.isshow=1 ";
            string wherenul = "  b.isshow=1 ";
            int ysy = 0;
            int ysm = 0;
            int yqi = 0;
            int qy = 0;

           
            // The month is read only when a year is present, so m alone has no effect.
            if (Request.QueryString["y"] != null)
            {
                ysy = Fun.Toint(Fun.rep(Request.QueryString["y"].Trim().ToString()));
                if (Request.QueryString["m"] != null) ysm = Fun.Toint(Fun.rep(Request.QueryString["m"].Trim().ToString()));
            }
            if (Request.QueryString["qi"] != null) yqi = Fun.Toint(Fun.rep(Request.QueryString["qi"].Trim().ToString()));
            string q = "";
            if (Request.QueryString["q"] != null) q = Request.QueryString["q"].Trim().ToString();
            if (q != "")

                stitle = Fun.Urldecode(Fun.rep(q));

            if (Request.QueryString["sort"] != null) sort = Fun.rep(Request.QueryString["sort"].ToString());
            if (Request.QueryString["order"] != null) order = Fun.rep(Request.QueryString["order"].ToString());

            int sotype = 0;//检索类型
            if(Data.Bkname == "prisatro")
            {
                sotype = 3;//专辑
            }
            // Query-string type overrides the site default, and a non-empty form type overrides
            // both.
            if (Request.QueryString["type"] != null) sotype = Fun.Toint(Fun.rep(Request.QueryString["type"].ToString()));
            if (form["type"] != null && form["type"].ToString() != "") sotype = Fun.Toint(Fun.rep(form["type"].ToString()));
            ViewData["sotype"] = sotype;
            // A form keyword replaces any query-string keyword and clears year, month and issue,
            // starting a fresh site search.
            if (form["key"] != null && form["key"].ToString() != "")//站中搜索-对象
            {
                Backissuedateid = 0;
                ysy = 0;
                ysm = 0;
                yqi = 0;
                stitle = Fun.rep(form["key"].ToString());

            }
            // Runs after the key block, so a form year can narrow a form keyword search; it clears
            // month and issue unless qi_month or qi_sel supply new ones.
            if (form["qi_year"] != null && form["qi_year"].ToString() != "")
            {
                Backissuedateid = 0;
                ysm = 0;
                yqi = 0;
                ysy = Fun.Toint(Fun.rep(form["qi_year"].ToString()));
                if (form["qi_month"] != null && form["qi_month"].ToString() != "") ysm = Fun.Toint(Fun.rep(form["qi_month"].ToString()));
            }
            if (form["qi_sel"] != null && form["qi_sel"].ToString() != "")
            {
                Backissuedateid = 0;
                yqi = Fun.Toint(Fun.rep(form["qi_sel"].ToString()));
            }
            if (form["sort"] != null && form["sort"].ToString() != "") sort = Fun.rep(form["sort"].ToString());
            if (form["order"] != null && form["order"].ToString() != "") order = Fun.rep(form["order"].ToString());
            // Only the literal "up" switches to ascending (orderby 0); any other value keeps
            // orderby 1.
            if (order == "up")
            {
                ViewData["orderby"] = order;
                orderby = 0;
            }


            if (Data.Bkname == "ixvalix")
            {
                sort = "issuedate";
            }

            // Collapses any unknown sort value to "name", so only date, issuedate and name reach
            // the query layer.
            if (sort != "date" && sort != "issuedate") sort = "name";
            ViewData["sort"] = sort;

            // At least one criterion is needed: a year, month, issue or non-empty keyword.
            // Otherwise the user goes to the advanced form.
            if (ysy > 0 || ysm > 0 || yqi > 0 || (stitle != null && stitle != ""))
            {
                qy = 1;
            }

            if (qy == 0)
            {
                Response.Redirect(Fun.Webdirectory + "Search/Advanced");
                return new EmptyResult();
            }

            string stitle1 = "";
            string stitle2 = "";


            if (stitle != null && stitle != "")
            {
                string kw = stitle.ToLower();
                // Checks run on the lowercased keyword, so listed markup fragments match in any
                // letter case; the first match ends the request with a message.
                if (kw.Contains("ф") || kw.Contains("€") || kw.Contains("ュ"))
                {
                    Response.Write("非法字符！");
                    return new EmptyResult();
                }

                //<script代填入非法乱码
                if (kw.Contains("<script"))
                {
                    stitle = stitle.ToLower().Replace("<script", "");
                    Response.Write("非法字符！");
                    return new EmptyResult();
                }
                //</script>代填入非法乱码
                if (kw.Contains("</script>"))
                {
                    stitle = stitle.ToLower().Replace("</script>", "");
                    Response.Write("非法字符！");
                    return new EmptyResult();
                }
                //<img代填入非法乱码
                if (kw.Contains("<img"))
                {
                    stitle = stitle.ToLower().Replace("<img", "");
                    Response.Write("非法字符！");
                    return new EmptyResult();
                }
                //<iframe>代填入非法乱码
                if (kw.Contains("<iframe>"))
                {
                    stitle = stitle.ToLower().Replace("<iframe>", "");
                    Response.Write("非法字符！");
                    return new EmptyResult();
                }
                if (kw.Contains("onclick="))
                {
                    stitle = stitle.ToLower().Replace("onclick=", "");
                    Response.Write("非法字符！");
                    return new EmptyResult();
                }

                if (kw.Contains("onfocus="))
                {
                    stitle = stitle.ToLower().Replace("onfocus=", "");
                    Response.Write("非法字符！");
                    return new EmptyResult();
                }
                if (kw.Contains("onmouseover="))
                {
                    stitle = stitle.ToLower().Replace("onmouseover=", "");
                    Response.Write("非法字符！");
                    return new EmptyResult();
                }
                if (kw.Contains("\uFFFD"))
                {
                    Response.Write("非法乱码字符:\uFFFD！");
                    return new EmptyResult();
                }

                if (kw.Contains("锟?"))
                {
                    Response.Write("非法乱码字符:锟?！");
                    return new EmptyResult();
                }
                // The 26-character cap is measured on the lowercased keyword and is skipped for
                // site names containing 藏文.
                if (kw.Length > 26 && !Data.Bkname.Contains("藏文"))
                {
                    Response.Write("查询字符过多！限制26个字符。");
                    return new EmptyResult();
                }

                // Doubling single quotes lets the keyword sit inside the N'...' literals of
                // strwhere; wherenul uses @keyword placeholders instead.
                string sqlkey = stitle.Replace("'", "''");
                // Sites whose name contains 藏文 compare with the binary collation
                // Chinese_PRC_90_BIN2, so LIKE matches by exact code points, not by the column's
                // default collation rules.
                if (Data.Bkname.Contains("藏文"))
                {
                    // Type 1 searches author and reporter, type 2 the content, and every other
                    // value, including the default 3, the three title columns.
                    switch (sotype)
                    {
                        case 1:


                            // For a two-character name, a second pattern is added with a space
                            // between the two characters. stitle1 and stitle2 feed @keyword1 and
                            // @keyword2 and stay empty in every other case.
                            if (stitle.Length == 2)
                            {
                                stitle1 = stitle;
                                stitle2 = Fun.left(stitle, 1) + " " + Fun.right(stitle, 1);
                                string sqlkey2 = stitle2.Replace("'", "''");
                                strwhere += " and  (b.[author] collate Chinese_PRC_90_BIN2 like  N'%" + sqlkey + "%' or  b.[author]  collate Chinese_PRC_90_BIN2 like  N'%" + sqlkey2 + "%' or b.[reporter]  collate Chinese_PRC_90_BIN2 like  N'%" + sqlkey + "%' or  b.[reporter] collate Chinese_PRC_90_BIN2 like  N'%" + sqlkey2 + "%' )  ";
                                wherenul += " and  (b.[author] collate Chinese_PRC_90_BIN2  like  '%'+@keyword1+'%' or  b.[author] collate Chinese_PRC_90_BIN2 like  '%'+@keyword2+'%'  or b.[reporter] collate Chinese_PRC_90_BIN2 like  '%'+@keyword1+'%' or  b.[reporter] collate Chinese_PRC_90_BIN2 like  '%'+@keyword2+'%')  ";
                            }
                            else
                            {
                                strwhere += " and (b.[author] collate Chinese_PRC_90_BIN2 like  N'%" + sqlkey + "%' or  b.[reporter]  collate Chinese_PRC_90_BIN2 like  N'%" + sqlkey + "%') ";
                                wherenul += " and (b.[author] collate Chinese_PRC_90_BIN2 like  '%'+@keyword+'%' or b.[reporter] collate Chinese_PRC_90_BIN2 like  '%'+@keyword+'%') ";
                            }
                            break;
                        case 2:
                            strwhere += " and b.[content] collate Chinese_PRC_90_BIN2 like  N'%" + (sqlkey) + "%' ";
                            wherenul += " and b.[content] collate Chinese_PRC_90_BIN2 like  '%'+@keyword+'%' ";
                            break;
                        default:
                            strwhere += " and  ( b.title collate Chinese_PRC_90_BIN2 like  N'%" + (sqlkey) + "%' or  b.jiantitle collate Chinese_PRC_90_BIN2 like  N'%" + (sqlkey) + "%'  or  b.subtitle collate Chinese_PRC_90_BIN2 like  N'%" + (sqlkey) + "%') ";
                            wherenul += " and  (b.title  collate Chinese_PRC_90_BIN2 like   '%'+@keyword+'%' or b.jiantitle collate Chinese_PRC_90_BIN2 like  '%'+@keyword+'%' or b.subtitle collate Chinese_PRC_90_BIN2 like  '%'+@keyword+'%') ";
                            break;

                    }

                }
                else
                {
                    // Same field choice as the branch above, but under the columns' own collation.
                    switch (sotype)
                    {
                        case 1:
                            if (stitle.Length == 2)
                            {
                                stitle1 = stitle;
                                stitle2 = Fun.left(stitle, 1) + " " + Fun.right(stitle, 1);
                                string sqlkey2 = stitle2.Replace("'", "''");
                                strwhere += " and  (b.[author] like  N'%" + sqlkey + "%' or  b.[author] like  N'%" + sqlkey2 + "%' or b.[reporter] like  N'%" + sqlkey + "%' or  b.[reporter] like  N'%" + sqlkey2 + "%' )  ";
                                wherenul += " and  (b.[author] like  '%'+@keyword1+'%' or  b.[author] like  '%'+@keyword2+'%'  or b.[reporter] like  '%'+@keyword1+'%' or  b.[reporter] like  '%'+@keyword2+'%')  ";
                            }
                            else
                            {
                                strwhere += " and (b.[author] like  N'%" + sqlkey + "%' or  b.[reporter] like  N'%" + sqlkey + "%') ";
                                wherenul += " and (b.[author] like  '%'+@keyword+'%' or b.[reporter] like  '%'+@keyword+'%') ";
                            }
                            break;
                        case 2:
                            strwhere += " and b.[content] like  N'%" + (sqlkey) + "%' ";
                            wherenul += " and b.[content] like  '%'+@keyword+'%' ";
                            break;
                        default:
                            strwhere += " and  ( b.title like  N'%" + (sqlkey) + "%' or  b.jiantitle like  N'%" + (sqlkey) + "%'  or  b.subtitle like  N'%" + (sqlkey) + "%') ";
                            wherenul += " and  (b.title like  '%'+@keyword+'%' or b.jiantitle like  '%'+@keyword+'%' or b.subtitle like  '%'+@keyword+'%') ";
                            break;

                    }


                }
                ViewData["keyword"] = stitle;
            }
            string startdate = "";
            string enddate = "";
            string startyear = "";
            string endyear = "";

            DateTime aa = DateTime.Now;
            DateTime bb = DateTime.Now;
            DateTime cc = DateTime.Now;
            DateTime dd = DateTime.Now;
            if (ysy > 0)
            {
                // DateTime cannot hold years above 9999, so larger years are rejected before any
                // date is built.
                if (ysy > 9999)
                {
                    Response.Write("年份非法！");
                    return new EmptyResult();
                }

                ViewData["nowyear"] = ysy;
                // A month of 1 to 12 limits the search to that month; any other month falls back
                // to the whole year.
                if (ysm > 0 && ysm < 13)
                {
                    // The range is half-open, from the first of the month up to but not including
                    // the first of the next. For y=Y&m=12, AddMonths(1) rolls into January of Y+1.
                    // The end text comes from ToShortDateString with '-' turned into '/', so its
                    // format follows the server culture.
                    startdate = Convert.ToString(ysy) + "/" + Convert.ToString(ysm) + "/1";
                    aa = Fun.Totime(startdate);
                    DateTime t = Fun.Totime(startdate);
                    t = t.AddMonths(1);
                    enddate = t.ToShortDateString().Replace("-", "/");
                    bb = Fun.Totime(enddate);
                    strwhere = strwhere + " and a.issuedate>='" + startdate + "'  and a.issuedate<'" + enddate + "'  ";
                    wherenul += " and a.issuedate>=@startm  and a.issuedate<@endm ";
                    ViewData["nowmonth"] = ysm;
                }
                else
                {
                    // The year range runs from Y/1/1 up to but not including the start of year
                    // Y+1.
                    startyear = Convert.ToString(ysy) + "/1/1";
                    DateTime t = Fun.Totime(startyear);
                    t = t.AddYears(1);
                    endyear = t.ToShortDateString().Replace("-", "/");
                    cc = Fun.Totime(startyear);
                    dd = Fun.Totime(endyear);
                    strwhere = strwhere + " and a.issuedate>='" + startyear + "' and a.issuedate<'" + endyear + "' ";
                    wherenul += " and a.issuedate>=@starty and a.issuedate<@endy ";
                }
            }
            if (yqi > 0)
            {
                strwhere = strwhere + " and a.qiid =" + yqi.ToString() + " ";
                wherenul += " and a.qiid =@qiid  ";
                ViewData["nowqi"] = yqi;
            }
            // Rebuilds the active criteria as a query string for the paging links, with each pair
            // prefixed by the HTML-escaped separator "&amp;".
            string yqs = "";
            if (ysy > 0)
            {
                yqs = yqs + "&amp;y=" + ysy.ToString();
                if (ysm > 0 && ysm < 13) yqs = yqs + "&amp;m=" + ysm.ToString();
            }
            if (yqi > 0) yqs = yqs + "&amp;qi=" + yqi.ToString();
            string webcode = Fun.Webcode;
            // The keyword is URL-encoded in the site's configured encoding (Fun.Webcode) so the
            // paging links carry the same text back.
            if (stitle != "") yqs = yqs + "&amp;q=" + System.Web.HttpUtility.UrlEncode(stitle, System.Text.Encoding.GetEncoding(webcode));
            if (orderby == 0) yqs = yqs + "&amp;order=up";
            if (sotype > 0) yqs = yqs + "&amp;type=" + sotype.ToString();


            // The default "date" sort is left out of the link; name and issuedate are written out.
            if (sort != "date") yqs = yqs + "&amp;sort=" + sort;
            // Drops the leading five-character "&amp;" so the string can follow a '?'. For
            // example, "&amp;y=Y&amp;qi=3" becomes "y=Y&amp;qi=3".
            if (yqs != "") yqs = yqs.Substring(5, yqs.Length - 5);
            title = Data.Bkname + "检索结果 ";
            if (stitle != null && stitle != "") title = Data.Bkname + "检索&quot;" + stitle + "&quot;结果 ";

            // Each placeholder in wherenul has a slot here, and all eight are filled whether or
            // not wherenul uses them. Unused date slots keep the DateTime.Now values set above,
            // and @qiid is 0 when no issue was chosen.
            SqlParameter[] param = { 
                                    new SqlParameter("@keyword", SqlDbType.NVarChar, 50),
                                    new SqlParameter("@keyword1", SqlDbType.NVarChar, 50),
                                    new SqlParameter("@keyword2", SqlDbType.NVarChar, 50),
                                    new SqlParameter("@startm", SqlDbType.DateTime),
                                    new SqlParameter("@endm", SqlDbType.DateTime),
                                    new SqlParameter("@starty", SqlDbType.DateTime),
                                    new SqlParameter("@endy", SqlDbType.DateTime),
                                    new SqlParameter("@qiid", SqlDbType.Int)
                                   };
            param[0].Value = stitle;
            param[1].Value = stitle1;
            param[2].Value = stitle2;
            param[3].Value = aa;
            param[4].Value = bb;
            param[5].Value = cc;
            param[6].Value = dd;
            param[7].Value = yqi;

            List<E_news> list = new List<E_news>();
            // Newssearchlist fills list, totalrecord and pagemsg through ref arguments, with ps =
            // 20 rows per page and yqs and backurl for building page links.
            E_newsbll.Newssearchlist(0, 0, ps, Backissuedateid, sort, orderby, strwhere, wherenul, yqs, backurl, param, ref list, ref totalrecord, ref pagemsg);
            ViewData["pagemsg"] = pagemsg;
            ViewData["total"] = totalrecord;
            StringBuilder sb0 = new StringBuilder();

            // The breadcrumb is a link to the site root labelled with the site name, followed by a
            // separator.
            sb0.Append("<a href=\"");
            sb0.Append(ViewData["webd"].ToString());
            sb0.Append("\" >");
            sb0.Append(ViewData["Sitename"].ToString());
            sb0.Append("</a>");
            sb0.Append("<span>&gt;</span>");
            ViewData["path"] = sb0.ToString();
            sb0 = null;
            string ss0 = "0";

            string sstr0 = ViewData["issuedate"].ToString();
            string Aconstr = "";

            // The top menu is built only when Fun.Isnews is "1"; otherwise it is an empty string.
            if (Fun.Isnews == "1")
            {
                E_classbll E_cc = new E_classbll();
                Aconstr = E_cc.Con(0, ss0, 0);
            }

            ViewData["topmenu"] = Aconstr;
            ViewData["ishome"] = ss0;
            Datetimeshow dd0 = new Datetimeshow();
            ViewData["today"] = dd0.nowstr(0);
            ViewData["issuedate_cn"] = Datetimeshow.Dateshow(Fun.Totime(sstr0), 2);
            string footmenu = "";
            footmenu = Mvc_corp.Con_About(0);
            ViewData["footmenu"] = footmenu;
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.talvera.com/\" target=\"blank\">talvera.com</a></span>";

            footmenu = null;
            // Prefixes the search title to the Title, Keywords and Description values already in
            // ViewData.
            ViewData["Title"] = title + "_" + ViewData["Title"];
            ViewData["Keywords"] = title + "," + ViewData["Keywords"];
            ViewData["Description"] = title + "," + ViewData["Description"];
            return View(list);

        }

        //
        // GET: /Search/Advanced
        [OutputCache(Duration = 9300, VaryByParam = "none", VaryByCustom = "skincache", Order = 1)]
        [LoginFilter(Order = 1)]
        public ActionResult Advanced()
        {
            // Removes the "Vary: *" header so the 9300-second output cache stays usable by
            // downstream caches.
            Response.Cache.SetOmitVaryStar(true);

            string rs = VersionLimit.TrialFinish();
            if (rs.Length > 5)
            {
                Response.Write(rs);
                return new EmptyResult();
            }
            int typeid = Fun.Toint(ViewData["E_type"].ToString());
            string webdir = ViewData["Webd"].ToString();
            string title = Data.Bkname + "搜索";
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            StringBuilder sb0 = new StringBuilder();

            sb0.Append("<a href=\"");
            sb0.Append(ViewData["webd"].ToString());
            sb0.Append("\" >");
            sb0.Append(ViewData["Sitename"].ToString());
            sb0.Append("</a>");
            sb0.Append("<span>&gt;</span>");
            ViewData["path"] = sb0.ToString();
            sb0 = null;
            string ss0 = "0";

            string sstr0 = ViewData["issuedate"].ToString();
            string Aconstr = "";

            if (Fun.Isnews == "1")
            {
                E_classbll E_cc = new E_classbll();
                Aconstr = E_cc.Con(0, ss0, 0);
            }

            ViewData["topmenu"] = Aconstr;
            ViewData["ishome"] = ss0;
            Datetimeshow dd0 = new Datetimeshow();
            ViewData["today"] = dd0.nowstr(0);
            // Unlike Index, this heading adds the site name in front and the weekday of the latest
            // issue date after it.
            ViewData["issuedate_cn"] = Data.Bkname + " &nbsp;" + Datetimeshow.Dateshow(Fun.Totime(sstr0), 2) + " " + dd0.weekday(Fun.Totime(sstr0));

            string footmenu = "";
            footmenu = Mvc_corp.Con_About(0);
            ViewData["footmenu"] = footmenu;
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.talvera.com/\" target=\"blank\">talvera.com</a></span>";

            footmenu = null;
            ViewData["Title"] = title + "_" + ViewData["Title"];
            ViewData["Keywords"] = title + "," + ViewData["Keywords"];
            ViewData["Description"] = title + "," + ViewData["Description"];
            return View();
        }
    }
}
