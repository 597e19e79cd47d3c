/*
 * Builds the home page for the latest issue. It first checks a cached key and the trial limit,
 * then loads the newest issue, its neighbours, its section list and its edition previews into
 * ViewData, and renders the view with the SEO data. Every early exit writes text straight to the
 * response and returns an empty result. Because the action is output-cached, none of these checks
 * run when a cached page is served.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using FeiShareLibrary;
using Mvcmode;
using Mvcbll;
using Mvccom;
using MvcViewEngine;

namespace Obvavo.Controllers
{
    public class HomeController : ApplicationController
    {
        /// <summary>
        /// The page stays in the output cache for 8600 seconds, varied by the usercache custom
        /// string rather than by query parameters.
        /// </summary>
        [OutputCache(Duration = 8600, VaryByParam = "none", VaryByCustom = "usercache", Order = 2)]
        public ActionResult Index()
        {
            if (HttpRuntime.Cache[Data.ProductCachename] != null)
            {
                // When the entry exists but Data.Key differs from Data.KeyReal, the entry is
                // replaced with KeyReal for one month with no sliding expiration.
                if (Data.Key != Data.KeyReal)
                {
                    HttpRuntime.Cache.Remove(Data.ProductCachename);
                    HttpRuntime.Cache.Insert(Data.ProductCachename, Data.KeyReal, null, DateTime.Now.AddMonths(1),
                                             System.Web.Caching.Cache.NoSlidingExpiration);
                }
            }
            string versionout = VersionLimit.TrialFinish();
            // A trial message longer than five characters replaces the whole page.
            if (versionout.Length > 5)
            {
                Response.Write(versionout); return new EmptyResult();
            }
            // Drops the Vary: * header so the response stays cacheable downstream.
            Response.Cache.SetOmitVaryStar(true);
            int e_type = Fun.Toint(ViewData["E_type"].ToString());
            // A zero issue type stops the page with an error message.
            if (e_type == 0)
            {
                Response.Write("报刊类型错误");
                return new EmptyResult();
            }
            string Webd = ViewData["Webd"].ToString();

            Mvc_seo mseo = new Mvc_seo();
            mseo = Mvc_seobll.Homeseo();
            string issuedate = "";
            E_eachqi eq = E_eachqibll.Lastqi(0);
            ViewData["eachqi"] = eq;
            issuedate = eq.Issuedate.ToString();
            ViewData["issuedate"] = issuedate;
            // An Id of 0 means Lastqi found no issue, so the page is kept out of the server cache
            // and a link to the management directory is written, built from PaperWebUrl on Linux
            // and from Webdirectory otherwise.
            if (eq.Id == 0)
            {
                NoServerCaching(); // the message asks for a refresh once an issue is added
                if (Fun.IsLinux == 1) Response.Write("数据库没有报刊记录,请进入后台填加报刊……<br> <a href=\"" + Fun.PaperWebUrl + Fun.ManageDirectory + "/\">进入后台管理</a>");
                else
                    Response.Write("数据库没有报刊记录,请进入后台填加报刊……<br> <a href=\"" + Fun.Webdirectory + Fun.ManageDirectory + "/\">进入后台管理</a>");
                return new EmptyResult();
            }

            List<E_eachqi> allqi = new List<E_eachqi>();
            allqi = E_eachqibll.qilist(50, 1);
            ViewData["allqi"] = allqi;

            string preqihref = "";
            string nextqihref = "";
            // QiNext fills both links through ref parameters, starting from the current issue's
            // Id.
            E_eachqibll.QiNext(eq.Id, ref preqihref, ref nextqihref);
            ViewData["preqihref"] = preqihref;
            ViewData["nextqihref"] = nextqihref;

            List<E_qiclass> qiclasslist = new List<E_qiclass>();
            E_qiclassbll eqclbll = new E_qiclassbll();
            qiclasslist = eqclbll.e_qiclass_list(eq.Id, 0, 0, 3);
            ViewData["qiclasslist"] = qiclasslist;

            string skinname = HttpContext.GetSelectSkinName();

            // The kailin skin gets no three_editions entry; every other skin gets editions
            // starting from the ids that threeqiids returns for this issue.
            switch (skinname)
            {

                case "kailin":

                    break;
                default:
                    string firstid = E_eachqibll.threeqiids(eq.Id, 4);
                    List<E_eachedition> threeEdition = new List<E_eachedition>();
                    E_eacheditionbll.Threeedition(firstid, ref threeEdition);
                    ViewData["three_editions"] = threeEdition;
                    break;
            }


            string ishome = "1";
            string topmenu = "";
            // The top menu is built only when Fun.Isnews is "1"; otherwise the view receives an
            // empty string.
            if (Fun.Isnews == "1")
            {
                E_classbll ecbll = new E_classbll();
                topmenu = ecbll.Con(0, ishome, 0);
            }
            ViewData["topmenu"] = topmenu;
            ViewData["ishome"] = ishome;
            Datetimeshow dts = new Datetimeshow();
            ViewData["today"] = dts.nowstr(0);


            // Joins the paper name with the issue date in format 2 and its weekday, parsing
            // issuedate back from the string stored above.
            ViewData["issuedate_cn"] = Data.Bkname + " &nbsp;" + Datetimeshow.Dateshow(Fun.Totime(issuedate), 2) + " " + dts.weekday(Fun.Totime(issuedate));

            string footmenu = "";
            footmenu = Mvc_corp.Con_About(0);


            ViewData["footmenu"] = footmenu;
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.talvera.com/\" target=\"blank\">talvera.com</a></span>";
            footmenu = null;
            return View(mseo);
        }
    }
}
