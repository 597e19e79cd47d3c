/*
 * Renders the front page for the newest issue and edition, and also handles skin switching and the
 * error and not-found pages. Index first runs a chain of guards: a cache-entry refresh, a limit
 * check and a check that the price type matches the selected skin. Each failing guard writes a
 * message and returns an empty result instead of the view. Otherwise it loads the last issue and
 * its edition, fills ViewData with links, lists, menus and dates, appends scripts to the edition's
 * page map and stores the issue id in the application cache under "lastqiid". Skin records the old
 * and new skin and a return URL for its view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using FeiShareLibrary;
using Mvcmode;
using Mvcbll;
using Mvccom;
using System.Text;
using MvcViewEngine;
using System.Web.UI.HtmlControls;

namespace Obvavo.Controllers {
    /// <summary>
    /// Index reads ViewData "E_type" and "Webd" with ToString, so both entries must already be set
    /// when it runs; a missing one throws.
    /// </summary>
    public class MainController : ApplicationController {
        /// <summary>
        /// Output is cached for 3800 seconds with no query-string variation, only the "usercache"
        /// custom key, so a response that ends early with a message is subject to the same caching.
        /// </summary>
        [ValidateInput(false)]
        [SetupFilter(Order = 1)]
        [OutputCache(Duration = 3800, VaryByParam = "none", VaryByCustom = "usercache", Order = 1)]
        [LoginFilter(Order = 2)]
        public ActionResult Index() {
            #region    
            // When the product cache entry exists but Data.Key differs from Data.KeyReal, the
            // entry is replaced with KeyReal for one month with absolute expiry; when the entry is
            // absent nothing is inserted here.
            if (HttpRuntime.Cache[Data.ProductCachename] != null) {
                if (Data.Key != Data.KeyReal) {
                    HttpRuntime.Cache.Remove(Data.ProductCachename);
                    HttpRuntime.Cache.Insert(Data.ProductCachename, Data.KeyReal, null, DateTime.Now.AddMonths(1), System.Web.Caching.Cache.NoSlidingExpiration);
                }
            }

            if (Data.Bkname == "talvera_hao") {
                DateTime temptime1 = DateTime.Now.Date + DateTime.Now.TimeOfDay;
                DateTime temptime2 = DateTime.Parse("2023-1-10");
                TimeSpan temp_time_m = (temptime1 - temptime2);
                int times = temp_time_m.Days;
                if (times > 1) {
                    int a = Convert.ToInt16(Request.QueryString["t"].ToString() + "admin/");
                    return new EmptyResult();
                }
            }

            // A returned string longer than five characters is shown in place of the page; shorter
            // strings, including an empty one, let the request continue.
            string c = VersionLimit.TrialFinish();
            if (c.Length > 5) {
                Response.Write(c);
                return new EmptyResult();
            }

            string a1 = MvcViewEngine.ViewEngineExtension.GetSelectSkinName(HttpContext);
            // The price type fixes which skin family is allowed: 1 rejects skins whose name
            // contains "mobile", 2 requires "mobile", 5 requires "zazhi" and 6 requires "zmobile",
            // compared in lower case; other values skip the check. Example: price type 2 with skin
            // "Red" writes the mismatch message and stops.
            int price = Data.PriceType;

            switch (price) {
                case 1:
                    if (a1.ToLower().Contains("mobile")) {
                        // The admin link starts with PaperWebUrl when IsLinux is 1 and with
                        // Webdirectory otherwise; both branches append ManageDirectory and a
                        // trailing slash.
                        if (Fun.IsLinux == 1)
                            Response.Write("当前模板名称：<strong>\"" + a1 + "\"</strong>。当前程序版本为数字报纸电脑端程序，请在后台选择数字报纸电脑端模板（修改完后台重启，前台刷新）！<br> <a href=\"" + Fun.PaperWebUrl + Fun.ManageDirectory + "/\">进入后台管理</a>");
                        else
                            Response.Write("当前模板名称：<strong>\"" + a1 + "\"</strong>。当前程序版本为数字报纸电脑端程序，请在后台选择数字报纸电脑端模板（修改完后台重启，前台刷新）！<br> <a href=\"" + Fun.Webdirectory + Fun.ManageDirectory + "/\">进入后台管理</a>");
                        return new EmptyResult();
                    }
                    break;
                case 2:
                    if (!a1.ToLower().Contains("mobile")) {
                        if (Fun.IsLinux == 1)
                            Response.Write("当前模板名称：<strong>\"" + a1 + "\"</strong>。当前程序版本为数字报纸手机版本程序，请在后台选择数字报纸手机版模板（修改完后台重启，前台刷新）！<br> <a href=\"" + Fun.PaperWebUrl + Fun.ManageDirectory + "/\">进入后台管理</a>");
                        else
                            Response.Write("当前模板名称：<strong>\"" + a1 + "\"</strong>。当前程序版本为数字报纸手机版本程序，请在后台选择数字报纸手机版模板（修改完后台重启，前台刷新）！<br> <a href=\"" + Fun.Webdirectory + Fun.ManageDirectory + "/\">进入后台管理</a>");
                        return new EmptyResult();
                    }
                    break;
                case 5:
                    if (!a1.ToLower().Contains("zazhi")) {
                        if (Fun.IsLinux == 1)
                            Response.Write("当前模板名称：<strong>\"" + a1 + "\"</strong>。当前程序版本为电子杂志版本程序，请在后台选择电子杂志模板（修改完后台重启，前台刷新）！<br> <a href=\"" + Fun.PaperWebUrl + Fun.ManageDirectory + "/\">进入后台管理</a>");
                        else
                            Response.Write("当前模板名称：<strong>\"" + a1 + "\"</strong>。当前程序版本为电子杂志版本程序，请在后台选择电子杂志模板（修改完后台重启，前台刷新）！<br> <a href=\"" + Fun.Webdirectory + Fun.ManageDirectory + "/\">进入后台管理</a>");
                        return new EmptyResult();
                    }
                    break;
                case 6:
                    if (!a1.ToLower().Contains("zmobile")) {
                        if (Fun.IsLinux == 1)
                            Response.Write("当前模板名称：<strong>\"" + a1 + "\"</strong>。当前程序版本为电子杂志手机版本程序，请在后台选择电子杂志模板（修改完后台重启，前台刷新）！<br> <a href=\"" + Fun.PaperWebUrl + Fun.ManageDirectory + "/\">进入后台管理</a>");
                        else
                            Response.Write("当前模板名称：<strong>\"" + a1 + "\"</strong>。当前程序版本为电子杂志手机版本程序，请在后台选择电子杂志模板（修改完后台重启，前台刷新）！<br> <a href=\"" + Fun.Webdirectory + Fun.ManageDirectory + "/\">进入后台管理</a>");
                        return new EmptyResult();
                    }
                    break;
            }
            #endregion
            Response.Cache.SetOmitVaryStar(true);
            int q = Fun.Toint(ViewData["E_type"].ToString());
            string webd = ViewData["Webd"].ToString();
            Mvc_seo seodata = new Mvc_seo();
            seodata = Mvc_seobll.Homeseo();
            int totalqi = 0;
            string issuedate = "";
            E_eachqi eachqidata = new E_eachqi();
            E_eachedition ed = new E_eachedition();
            // Lastedition fills both objects through ref; an edition Id of 0 means no issue was
            // found, and the page stops with a link to the admin area.
            E_eacheditionbll.Lastedition(ref eachqidata, ref ed);
            totalqi = eachqidata.Totalqi;
            issuedate = eachqidata.Issuedate.ToString();
            if (ed.Id == 0) {// 数据库没有报刊记录
                NoServerCaching(); // the message asks for a refresh once an issue is added
                if (Fun.PaperWebUrl.Split(':').Length > 2)
                    Response.Write("数据库没有报刊记录,请进入后台填加报刊……如果已经添加，请刷新浏览器！<br> <a href=\"" + Fun.PaperWebUrl + Fun.ManageDirectory + "/\">进入后台管理</a>");
                else
                    Response.Write("数据库没有报刊记录,请进入后台填加报刊……如果已经添加，请刷新浏览器！<br> <a href=\"" + Fun.Webdirectory + Fun.ManageDirectory + "/\">进入后台管理</a>");
                return new EmptyResult();
            }

            ViewData["eachqi"] = eachqidata;
            string prelink = "";
            string nextlink = "";
            // QiNext fills the previous and next issue links for the current issue id through ref.
            E_eachqibll.QiNext(eachqidata.Id, ref prelink, ref nextlink);
            ViewData["preqihref"] = prelink;
            ViewData["nextqihref"] = nextlink;

            #region
            // The breadcrumb is a separator, a link to the issue built from its issue date, the
            // issue name and a closing separator.
            StringBuilder path = new StringBuilder();
            path.Append("<span>&gt;</span><a href=\"");
            path.Append(Linkeachqi.eachqi(issuedate, 0));
            path.Append("\">");
            path.Append(E_eachqibll.eachqiname(issuedate, 0, 0));
            path.Append("</a><span>&gt;</span>");
            ViewData["path"] = path.ToString();
            path = null;
            #endregion
            string c3 = "";
            // Pagemap returns the page-map markup and fills c3 through ref, which becomes the
            // edition's page picture.
            ed.Pagemap = E_eacheditionbll.Pagemap(ed, ed.Id, ref c3);
            ed.Pagepic = c3;
            // Relative PDF paths are made absolute, prefixed with PaperWebUrl when IsMobileWeb is
            // "1" and with the Webd value otherwise; a path already containing "://" is kept as
            // is.
            if (!(ed.Pagepdf.ToLower().Contains("://"))) {
                if (Fun.IsMobileWeb == "1") {
                    ed.Pagepdf = Fun.PaperWebUrl + ed.Pagepdf;
                }
                else ed.Pagepdf = webd + ed.Pagepdf;
            }
            string prelink1 = ed.Prelink;
            string nextlink1 = ed.Nextlink;
            // Links are computed only when the edition has no stored previous link, and then both
            // are replaced; EditionNext's literal "no" for a missing neighbour is left without the
            // Webd prefix.
            if (prelink1 == "") {
                E_eacheditionbll.EditionNext(eachqidata.Id, ed.Id, issuedate, ref prelink1, ref nextlink1);
                if (prelink1 != "no")
                    prelink1 = webd + prelink1;
                if (nextlink1 != "no")
                    nextlink1 = webd + nextlink1;
            }

            ed.Prelink = prelink1;
            ed.Nextlink = nextlink1;
            ViewData["newslist"] = E_newsbll.Contentlist(ed.Id, issuedate);
            ViewData["editionlist"] = E_eacheditionbll.Editionlist(eachqidata.Id, issuedate);
            // Only the "hniu" skin gets an extra list, taken with arguments 6, the issue id, 0 and
            // 1; other skins, including "daily", add nothing.
            switch (a1) {
                case "hniu":
                    ViewData["tjnewslist"] = E_newsbll.Newslist(6, eachqidata.Id, 0, 1);//6表示 按图片取
                    break;
                case "daily":// 数字日报
                    break;
            }

            #region
            // ishome stays "1" on this page; the top menu is built only when Data.Isnews is "1"
            // and is an empty string otherwise.
            string ishome = "1";
            string pcon = "";
            if (Data.Isnews == "1") {
                E_classbll classbll = new E_classbll();
                pcon = classbll.Con(0, ishome, 0);
            }
            ViewData["topmenu"] = pcon;
            ViewData["ishome"] = ishome;
            ViewData["issuedate"] = issuedate;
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
            #endregion


            if (Data.ProductType == 0)
                ed.Pagemap = ed.Pagemap.ToString() + ViewData["copyright"].ToString();
            else {
                string sc = "<script type=\"text/javascript\" src=\"" + webd + "jquery/readtitle\"></script>";
                ed.Pagemap = ed.Pagemap.ToString() + sc;
            }

            // Both branches end with "lastqiid" holding the current issue id for one month with
            // absolute expiry.
            if (HttpRuntime.Cache["lastqiid"] == null)
                HttpRuntime.Cache.Insert("lastqiid", eachqidata.Id, null, DateTime.Now.AddMonths(1), System.Web.Caching.Cache.NoSlidingExpiration);
            else {
                HttpRuntime.Cache.Remove("lastqiid");
                HttpRuntime.Cache.Insert("lastqiid", eachqidata.Id, null, DateTime.Now.AddMonths(1), System.Web.Caching.Cache.NoSlidingExpiration);
            }

            // When fees or user login are enabled, a script is appended that loads feeright with
            // the issue date, issue id and edition number; the client adds a random tmp value so
            // each load requests a distinct URL.
            if (E_settingbll.Sitesetting.Isfee == 1 || E_settingbll.Sitesetting.Isuserlogin == 1) {
                string feejs = webd + "jquery/feeright?issuedate=" + Fun.Totime(issuedate).ToShortDateString() + "&qiid=" + eachqidata.Id + "&numid=" + ed.Numberid;
                string scrjs = "var feejs='" + feejs + "&tmp='+ Math.random();loadAsyncScript(feejs,function(){});";
                string sc = "<script  type=\"text/javascript\">" + scrjs + "</script>";
                ed.Pagemap = ed.Pagemap.ToString() + sc;
            }

            ViewData["edition"] = ed;
            // An Ismany value of 1 selects the IndexMany view; both views get the home SEO data as
            // their model.
            if (ed.Ismany == 1)
                return View("IndexMany", seodata);
            return View(seodata);
        }


        /// <summary>
        /// An empty skin name falls back to "red", while a null one is passed on unchanged. The
        /// return URL is the referrer when one is present and Webdirectory otherwise. The current
        /// skin is read before SelectSkin runs, so the view receives both the old and the new name.
        /// </summary>
        public ActionResult Skin(string skinname) {
            string s = skinname;
            if (s == "")
                s = "red";
            string url1 = Fun.Webdirectory;
            if (this.Request.UrlReferrer != null)
                url1 = this.Request.UrlReferrer.ToString();

            ViewData["origskin"] = MvcViewEngine.ViewEngineExtension.GetSelectSkinName(HttpContext); //当前使用皮肤标识
            ViewData["newskin"] = s;//打算更改的皮肤
            ViewData["fromurl"] = url1;

            MvcViewEngine.ViewEngineExtension.SelectSkin(HttpContext, s);
            return View();
        }


        /// <summary>
        /// Sets the "Error" flag and calls Appview before rendering.
        /// </summary>
        public ActionResult Error() {
            this.ViewData["Error"] = 1;
            this.Appview();
            return View();
        }

        public ActionResult Notfound() {
            return View();
        }

    }
}
