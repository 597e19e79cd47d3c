/*
 * Renders the archive of published issues and a page listing recent issues. Index stops early with
 * the limit-check message, builds a breadcrumb and reads an optional year from the "y" query
 * value. It then pages issues ten at a time and fills ViewData with the latest issue, menus, dates
 * and title-prefixed SEO text. It also writes a message and returns an empty result when no latest
 * issue exists. Paper loads 20 issues plus the edition list of the newest one. nowstr formats a
 * date followed by its weekday.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Text;
using FeiShareLibrary;
using Mvcmode;
using Mvccom;
using Mvcbll;

namespace Obvavo.Controllers {
    public class ReviewController : ApplicationController {
        /// <summary>
        /// The cache varies by the pg, tl, sort and y query values and by the skin key, so each
        /// page, year and skin combination is cached separately for 4580 seconds.
        /// </summary>
        [OutputCache(Duration = 4580, VaryByParam = "pg;tl;sort;y", VaryByCustom = "skincache", Order = 1)]
        [LoginFilter(Order = 2)]
        public ActionResult Index() {
            Response.Cache.SetOmitVaryStar(true);
            #region
            string c = VersionLimit.TrialFinish();
            if (c.Length > 5) {
                Response.Write(c);
                return new EmptyResult();
            }

            #endregion
            int q = Fun.Toint(ViewData["E_type"].ToString());
            string webd = ViewData["Webd"].ToString();
            string pagetitle = ViewData["Sitename"] + " | 出版刊期";
            // The English title replaces the default when Isen is "1".
            if (Fun.Isen == "1")
                pagetitle = ViewData["Sitename"] + " | BROWSE ALL ISSUES";

            #region
            StringBuilder path = new StringBuilder();
            path.Append("<a href=\"");
            // ViewData keys compare case-insensitively, so "webd" reads the same entry as "Webd".
            path.Append(ViewData["webd"].ToString());
            path.Append("\" >");
            path.Append(ViewData["Sitename"].ToString());
            path.Append("</a>");
            path.Append("<span>&gt;</span>");
            ViewData["path"] = path.ToString();
            path = null;
            #endregion

            string patharticle = webd + "review";

            List<E_eachqi> items = new List<E_eachqi>();
            string pagemsg = "";

            int total2 = 0;
            // random2 is 1 except for the "kailin" skin, where it is 0; it goes to Qipagelist
            // together with a page size of 10.
            int random2 = 1;
            string skinname = MvcViewEngine.ViewEngineExtension.GetSelectSkinName(HttpContext);
            switch (skinname) {
                case "kailin":
                    random2 = 0;
                    break;
            }

            int pagesize2 = 10;

            int yearnum = 0;
            // A missing "y" leaves the year at 0; a present value is trimmed and passed through
            // Fun.rep and Fun.Toint. Qipagelist fills the items, total and paging markup through
            // ref.
            if (Request.QueryString["y"] != null)
                yearnum = Fun.Toint(Fun.rep(Request.QueryString["y"].Trim().ToString()));
            ViewData["year"] = yearnum;
            E_eachqibll.Qipagelist(0, pagesize2, patharticle, yearnum, random2, ref items, ref total2, ref pagemsg);

            ViewData["pagemsg"] = pagemsg;
            ViewData["total"] = total2;
            //查最新一期
            E_eachqi eachqi = E_eachqibll.Lastqi(1);
            ViewData["lastqi"] = eachqi;
            // Stopping here is required because ViewData "issuedate" is set only from this issue
            // and is read with ToString below; without the check that read would throw.
            if (eachqi == null) {
                Response.Write("没有找到出版刊期，请在后台发布数字报刊，再重启刷新访问！");
                return new EmptyResult();
            }

            if (eachqi != null)
                ViewData["issuedate"] = eachqi.Issuedate;


            #region
            string ishome = "0";
            string issuedate = ViewData["issuedate"].ToString();
            string pcon = "";
            if (Fun.Isnews == "1") {
                E_classbll classbll = new E_classbll();
                pcon = classbll.Con(0, ishome, 0);
            }
            ViewData["topmenu"] = pcon;
            ViewData["ishome"] = ishome;



            Datetimeshow d = new Datetimeshow();
            ViewData["today"] = d.nowstr(0);
            ViewData["issuedate_cn"] = Datetimeshow.Dateshow(Fun.Totime(issuedate), 2);
            string c1 = "";
            c1 = Mvc_corp.Con_About(0);
            ViewData["footmenu"] = c1;
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.talvera.com/\" target=\"blank\">talvera.com</a></span>";
            c1 = null;
            string b = webd + "jquery/powerby";
            ViewData["copyright"] = "<script type=\"text/javascript\" src=\"" + b + "\"></script>";

            // Title, keywords and description are prefixed with the page title, joined by an
            // underscore for Title and by commas for the others.
            ViewData["Title"] = pagetitle + "_" + ViewData["Title"];
            ViewData["Keywords"] = pagetitle + "," + ViewData["Keywords"];
            ViewData["Description"] = pagetitle + "," + ViewData["Description"];
            #endregion

            return View(items);
        }
        [OutputCache(Duration = 8100, VaryByParam = "none", VaryByCustom = "skincache", Order = 1)] 
        [LoginFilter(Order = 2)]
        public ActionResult Paper() {
            Response.Cache.SetOmitVaryStar(true);
            List<E_eachqi> items = new List<E_eachqi>();
            // The model is the list from qilist(20, 3), while the edition list comes from the
            // newest issue found by Lastedition, independent of the listed issues.
            items = E_eachqibll.qilist(20, 3);//20期
            E_eachqi lastqi = new E_eachqi();
            E_eachedition lastedition = new E_eachedition();
            E_eacheditionbll.Lastedition(ref lastqi, ref lastedition);
            int totalqi = lastqi.Totalqi;
            string issuedate = lastqi.Issuedate.ToString();
            ViewData["editionlist"] = E_eacheditionbll.Editionlist(lastqi.Id, issuedate);
            ViewData["Title"] = Data.Bkname + "动画_" + ViewData["Title"];
            ViewData["Keywords"] = Data.Bkname + "动画," + ViewData["Keywords"];
            ViewData["Description"] = Data.Bkname + "动画," + ViewData["Description"];
            return View(items);
        }


        /// <summary>
        /// Joins Dateshow format 4 of the date, a space and the weekday of the same date.
        /// </summary>
        protected string nowstr(DateTime qitime) {
            StringBuilder nowstring = new StringBuilder();
            Datetimeshow nowinfo = new Datetimeshow();
            nowstring.Append(Datetimeshow.Dateshow(qitime, 4));
            nowstring.Append(" ");
            nowstring.Append(nowinfo.weekday(qitime));
            string b = nowstring.ToString();
            nowstring = null;
            return b;
        }

    }
}
