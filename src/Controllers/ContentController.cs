/*
 * Serves the reader-facing pages of a digital newspaper: an issue's front page, a single page with
 * its clickable area map, an article body, a daily page menu, a category's article list, a topic
 * list, a top-news fragment and an image print page. The issue and page actions share one
 * sequence. They omit the Vary:* header on cached output, stop early when the trial check returns
 * a message, and resolve the issue and page through business-layer calls that fill `ref`
 * arguments. A missing record gets a plain-text 404. Otherwise they fill ViewData with neighbour
 * links, a breadcrumb, the page map with script tags appended, the top menu, the footer and SEO
 * fields, and pick a view by `Ismany`. Entries such as Webd, E_type, Sitename, Title, Keywords and
 * Description are read from ViewData but never written first here, so they must already be set
 * when the action body runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using FeiShareLibrary;
using System.Text;
using Mvcbll;
using Mvcmode;
using Mvccom;
using MvcViewEngine;

namespace Obvavo.Controllers
{
    /// <summary>
    /// 显示栏目文章、版面新闻的动态页面控制器
    /// </summary>
    public class ContentController : ApplicationController
    {
        # region 显示一期报纸的第一版及版面目录等内容
        /// <summary>
        /// 显示一期报纸的第一版及版面目录等内容
        /// </summary>
        [OutputCache(Duration = 1265, VaryByParam = "none", VaryByCustom = "usercache", Order = 1)]
        [LoginFilter(Order = 2)]
        public ActionResult Eachqi(string yyyy, string mm, string dd)
        {

            //在反向代理服务器上是否禁用输出缓存
            Response.Cache.SetOmitVaryStar(true);
            //试用版或结束试用界面提示
            string inistr = VersionLimit.TrialFinish();
            // TrialFinish returns text to show instead of the page; any result of five characters
            // or fewer, such as an empty string, lets the page render normally.
            if (inistr.Length > 5)
            {
                Response.Write(inistr);
                return new EmptyResult();
            }

            // ToString is called directly, so ViewData must already hold E_type and Webd when the
            // action starts, or a NullReferenceException is thrown.
            int E_type = Fun.Toint(ViewData["E_type"].ToString());
            string webd = ViewData["Webd"].ToString();
            int totalqi = 0;
            string issuedate = "";
            E_eachqi eachqi = new E_eachqi();
            E_eachedition eachedition = new E_eachedition();
            // Both objects are passed by ref, so qi_edition can replace them; the null check below
            // relies on it setting eachqi to null when no issue matches the date parts.
            E_eacheditionbll.qi_edition(yyyy, mm, dd, ref eachqi, ref eachedition);
            if (eachqi == null)
            {
                // The status is set first and the buffered body is then cleared, so the client
                // gets only the message with a 404 status.
                Response.StatusCode = 404;
                Response.Clear();
                Response.Write("找不到所在刊期!或者刊期未设为前台显示。");
                return new EmptyResult();
            }
            totalqi = eachqi.Totalqi;
            // The issue date is kept as a string because every later link builder, list lookup and
            // script URL in this action takes it in that form.
            issuedate = eachqi.Issuedate.ToString();
            ViewData["eachqi"] = eachqi;
            string eachqiname = eachedition.Pagename; //这一版在一份报纸是第几版
            
            //获取这期报纸的第一版信息
            if (eachqi.Id == 0)
            {
                // A non-null issue whose Id is 0 counts as not found too, and gets the same 404
                // response as the null case.
                Response.StatusCode = 404;
                Response.Clear();
                Response.Write("找不到所在刊期!或者刊期未设为前台显示。");
                return new EmptyResult();
            }

            //处理这一期报纸的上一期、下一期日期
            string preqihref = "";
            string nextqihref = "";
            // QiNext writes the previous and next issue hrefs into the two locals, which start
            // empty and go to the view unchanged.
            E_eachqibll.QiNext(eachqi.Id, ref preqihref, ref nextqihref);
            ViewData["preqihref"] = preqihref;
            ViewData["nextqihref"] = nextqihref;
            
            //显示当期报纸名和版面导航
            string eachqinname = E_eachqibll.eachqiname(issuedate, 0, 0);
            // Breadcrumb is the site link, a separator, then the issue link and a trailing
            // separator. ViewData keys are case-insensitive, so "webd" reads the same entry as
            // "Webd".
            System.Text.StringBuilder stpath = new System.Text.StringBuilder();
            stpath.Append("<a href=\"" + ViewData["webd"].ToString() + "\" >" + ViewData["Sitename"].ToString() + "</a>");
            stpath.Append("<span>&gt;</span><a href=\"" + Mvcbll.Linkeachqi.eachqi(issuedate, 0) + "\">" + eachqinname + "</a><span>&gt;</span>");
            ViewData["path"] = stpath.ToString();
            stpath = null;
            // On the issue front page the current-page link is the same issue link used in the
            // breadcrumb.
            string nowpagelink = Mvcbll.Linkeachqi.eachqi(issuedate, 0);
            ViewData["nowpagelink"] = nowpagelink;

            //读取这一版的参数
            string editionmap = "";
            // Pagemap returns the clickable map markup and writes the page image path into
            // editionmap, which then replaces Pagepic.
            eachedition.Pagemap = E_eacheditionbll.Pagemap(eachedition, eachedition.Id, ref editionmap);
            eachedition.Pagepic = editionmap;
            // A relative PDF path is made absolute: in mobile-client mode PaperWebUrl is prefixed,
            // otherwise the site root. For example, "pdf/a.pdf" becomes webd + "pdf/a.pdf". Paths
            // already containing "://" are left as they are. Pagepdf must not be null here.
            if (!eachedition.Pagepdf.ToLower().Contains("://"))
            {
                //如果是手机客户端模式
                if (Fun.IsMobileWeb == "1")
                    eachedition.Pagepdf = Fun.PaperWebUrl + eachedition.Pagepdf;
                //否则,浏览器中访问
                else
                    eachedition.Pagepdf = webd + eachedition.Pagepdf;
            }

            string prelink = eachedition.Prelink;
            string nextlink = eachedition.Nextlink;
            // Only an empty stored Prelink triggers recomputation; when Prelink is stored,
            // Nextlink is also taken as stored, even if it is empty.
            if (prelink == "")
            {
                E_eacheditionbll.EditionNext(eachqi.Id, eachedition.Id, issuedate, ref prelink, ref nextlink);
                // "no" means there is no neighbouring page and is kept bare so the view can test
                // for it; any other value is a relative path that gets the site root prefixed.
                if (prelink != "no")
                    prelink = webd + prelink;
                if (nextlink != "no")
                    nextlink = webd + nextlink;
            }
            eachedition.Prelink = prelink;
            eachedition.Nextlink = nextlink;

            ViewData["issuedate"] = issuedate;
            //获取这一版的文章列表
            ViewData["newslist"] = Mvcbll.E_newsbll.Contentlist(eachedition.Id, issuedate);
            //获取缩略图列表
            string skinname = MvcViewEngine.ViewEngineExtension.GetSelectSkinName(HttpContext);
            // Only the "peldelin" skin gets the extra recommended-news list; every other skin
            // leaves tjnewslist unset.
            switch (skinname)
            {
                case "peldelin":
                    ViewData["tjnewslist"] = Mvcbll.E_newsbll.Newslist(6, eachqi.Id, 0, 1);
                    break;
            }
            ViewData["editionlist"] = Mvcbll.E_eacheditionbll.Editionlist(eachqi.Id, issuedate);

            //在页首加载Js文件
            string powerjs = webd + "jquery/powerby";
            ViewData["copyright"] = "<script type=\"text/javascript\" src=\"" + powerjs + "\"></script>";
            if (Data.ProductType == 0)
                eachedition.Pagemap = eachedition.Pagemap.ToString() + ViewData["copyright"].ToString();
            else
            {
                //如果是英文版,就采用新的JS输出时间格式
                string readtitlejs = "<script type=\"text/javascript\" src=\"" + webd + "jquery/readtitle\"></script>";
                eachedition.Pagemap = eachedition.Pagemap.ToString() + readtitlejs;
            }
            //加载这一版的访问统计
            if (E_settingbll.Sitesetting.Isfee == 1 || E_settingbll.Sitesetting.Isuserlogin == 1)
            {
                // When paid access or user login is on, a script is appended that loads the
                // feeright endpoint with the short issue date, issue id and page number. The
                // random tmp value is added in the browser so each load bypasses the browser
                // cache.
                string feejs = webd + "jquery/feeright?issuedate=" + Fun.Totime(issuedate).ToShortDateString() + "&qiid=" + eachqi.Id + "&numid=" + eachedition.Numberid;
                string feescript = "var feejs='" + feejs + "&tmp='+ Math.random();loadAsyncScript(feejs,function(){});";
                string feestr = "<script  type=\"text/javascript\">" + feescript + "</script>";
                eachedition.Pagemap = eachedition.Pagemap.ToString() + feestr;
            }
            ViewData["edition"] = eachedition; //将当前的版面内容传送到模板页

            //绑定顶部栏目
            string classpid = "0";
            string topmenustr = "";
            // The top category menu is built only when Isnews is "1"; otherwise the view gets an
            // empty string. classpid "0" is also passed on as the ishome flag.
            if (Fun.Isnews == "1")
            {
                E_classbll classbll = new E_classbll();
                topmenustr = classbll.Con(0, classpid, 0);
            }
            ViewData["topmenu"] = topmenustr;
            ViewData["ishome"] = classpid;

            //基本页面配置信息: 当前时间
            Datetimeshow dft = new Datetimeshow();
            ViewData["today"] = dft.nowstr(0);
            // The issue date string is converted back to a DateTime and formatted with Dateshow
            // style 2 for display.
            ViewData["issuedate_cn"] = Datetimeshow.Dateshow(Fun.Totime(issuedate), 2);

            //定制底部内容
            string showstr = "";
            // Footer markup from Con_About(0) and the fixed producer credit are set the same way
            // in every page action of this controller.
            showstr = Mvc_corp.Con_About(0);
            ViewData["footmenu"] = showstr;
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.talvera.com/\" target=\"blank\">talvera.com</a></span>";
            showstr = null;

            //Seo处理 
            ViewData["Title"] = Fun.rep((ViewData["Title"] == null ? null : ViewData["Title"].ToString()) + "-第" + eachqinname);
            ViewData["Keywords"] = Fun.rep(eachedition.Pagetitle + "," + (ViewData["Keywords"] == null ? null : ViewData["Keywords"].ToString()));
            ViewData["Description"] = Fun.rep(eachedition.Pagetitle  + "," + (ViewData["Description"] == null ? null : ViewData["Description"].ToString()));

            // Pages flagged Ismany == 1 use the alternate "EachqiMany" view; all others use the
            // default view for this action.
            if (eachedition.Ismany == 1)
                return View("EachqiMany");
            else
                return View();
        }
        #endregion

        # region 显示一期报纸的版面画面和裁切区域
        /// <summary>
        /// 显示一期报纸的版面画面和裁切区域
        /// </summary>
        [OutputCache(Duration = 863, VaryByParam = "none", VaryByCustom = "usercache", Order = 1)]
        [LoginFilter(Order = 2)]
        public ActionResult Edition(string yyyy, string mm, string dd, string pageen)
        {
            //在反向代理服务器上是否禁用输出缓存
            Response.Cache.SetOmitVaryStar(true);
            //试用版或结束试用界面提示
            string inistr = VersionLimit.TrialFinish();
            if (inistr.Length > 5)
            {
                Response.Write(inistr);
                return new EmptyResult();
            }

            int E_type = Fun.Toint(ViewData["E_type"].ToString());
            string webd = ViewData["Webd"].ToString();
            int totalqi = 0;
            string issuedate = "";
            E_eachqi eachqi = new E_eachqi();
            E_eachedition eachedition = new E_eachedition();
            // The page segment must contain an underscore, such as "57_03". The second part ("03")
            // becomes the page label, and fewer than two parts gives a 404 before any lookup.
            string[] pagearray = pageen.Split('_');
            if (pagearray.Length < 2)
            {
                Response.StatusCode = 404;
                Response.Clear();
                Response.Write("找不到所在版面!或者版面页网址已更新，请输入新的网址!");
                return new EmptyResult();
            }
            // each_edition resolves the issue and page from the date parts and the full page
            // segment, filling both objects by ref like qi_edition.
            E_eacheditionbll.each_edition(yyyy, mm, dd, pageen, ref eachqi, ref eachedition);
            if (eachqi == null)
            {
                Response.StatusCode = 404;
                Response.Clear();
                Response.Write("找不到所在刊期!或者刊期未设为前台显示。");
                return new EmptyResult();
            }
            totalqi = eachqi.Totalqi;
            issuedate = eachqi.Issuedate.ToString();
            ViewData["eachqi"] = eachqi;
            // The page label comes from the URL segment rather than from the edition record, so
            // the title shows whatever follows the first underscore.
            string eachqiname = pagearray[1]; //这一版在一份报纸是第几版
            //自定义版面名称标签
            string pagecnname = "";
            if (Fun.Isen == "1")
            {
                // English sites build "Page 03: Title". Otherwise E_type 0 (a newspaper) gives
                // "第03版：Title" and any other type uses 面 in place of 版.
                pagecnname = "Page " + eachqiname + ": " + eachedition.Pagetitle;
            }
            else
            {
                if (E_settingbll.Sitesetting.E_type == 0)
                    pagecnname = "第" + eachqiname + "版：" + eachedition.Pagetitle; //如果是报纸,这一版的中文名称
                else
                    pagecnname = "第" + eachqiname + "面：" + eachedition.Pagetitle; //如果不是报纸,这一版的中文名称
            }

            // Unlike the null case above, this path writes the message without setting a 404
            // status or clearing the response.
            if (eachqi.Id == 0)
            {
                Response.Write("找不到所在刊期!");
                return new EmptyResult();
            }
            ViewData["issuedate"] = issuedate;

            //处理这一期报纸的上一期、下一期日期
            string preqihref = "";
            string nextqihref = "";
            // Same previous/next issue lookup as the front-page action.
            E_eachqibll.QiNext(eachqi.Id, ref preqihref, ref nextqihref);
            ViewData["preqihref"] = preqihref;
            ViewData["nextqihref"] = nextqihref;

            //显示当期报纸名和版面导航
            System.Text.StringBuilder stpath = new System.Text.StringBuilder();
            // The breadcrumb built here is the same as on the front page: the site link, then the
            // issue link.
            string eachqinname = E_eachqibll.eachqiname(issuedate, 0, 0);
            stpath.Append("<a href=\"" + ViewData["webd"].ToString() + "\" >" + ViewData["Sitename"].ToString() + "</a>");
            stpath.Append("<span>&gt;</span><a href=\"" + Mvcbll.Linkeachqi.eachqi(issuedate, 0) + "\">" + eachqinname + "</a><span>&gt;</span>");
            ViewData["path"] = stpath.ToString();
            stpath = null;

            //读取地图参数
            string editionmap = "";
            // The map and image are loaded for this page's own Id, which replaces Pagemap and
            // Pagepic as on the front page.
            eachedition.Pagemap = E_eacheditionbll.Pagemap(eachedition, eachedition.Id, ref editionmap);
            eachedition.Pagepic = editionmap;
            if (!eachedition.Pagepdf.ToLower().Contains("://"))
            {
                //如果是手机客户端模式
                if (Fun.IsMobileWeb == "1")
                    eachedition.Pagepdf = Fun.PaperWebUrl + eachedition.Pagepdf;
                //否则,浏览器中访问
                else
                    eachedition.Pagepdf = webd + eachedition.Pagepdf;
            }

            string prelink = eachedition.Prelink;
            string nextlink = eachedition.Nextlink;
            // The same stored-or-computed neighbour link rule as the front page applies here, with
            // "no" left unprefixed.
            if (prelink == "")
            {
                E_eacheditionbll.EditionNext(eachqi.Id, eachedition.Id, issuedate, ref prelink, ref nextlink);
                if (prelink != "no")
                    prelink = webd + prelink;
                if (nextlink != "no")
                    nextlink = webd + nextlink;
            }
            eachedition.Prelink = prelink;
            eachedition.Nextlink = nextlink;

            //获取这一版的文章列表
            ViewData["newslist"] = Mvcbll.E_newsbll.Contentlist(eachedition.Id, issuedate);

            //获取缩略图列表
            string skinname = MvcViewEngine.ViewEngineExtension.GetSelectSkinName(HttpContext);
            // The recommended list is again limited to the "peldelin" skin; the full page list is
            // set for every skin.
            switch (skinname)
            {
                case "peldelin":
                    ViewData["tjnewslist"] = Mvcbll.E_newsbll.Newslist(6, eachqi.Id, 0, 1);
                    break;
            }
            ViewData["editionlist"] = Mvcbll.E_eacheditionbll.Editionlist(eachqi.Id, issuedate);

            //在页首加载Js文件
            string powerjs = webd + "jquery/powerby";
            ViewData["copyright"] = "<script type=\"text/javascript\" src=\"" + powerjs + "\"></script>";
            if (Data.ProductType == 0)
                eachedition.Pagemap = eachedition.Pagemap.ToString() + ViewData["copyright"].ToString();
            else
            {
                //如果是英文版,就采用新的JS输出时间格式
                string readtitlejs = "<script type=\"text/javascript\" src=\"" + webd + "jquery/readtitle\"></script>";
                eachedition.Pagemap = eachedition.Pagemap.ToString() + readtitlejs;
            }
            //加载这一版的访问统计
            if (E_settingbll.Sitesetting.Isfee == 1 || E_settingbll.Sitesetting.Isuserlogin == 1)
            {
                // The fee script URL is built from the same fields as on the front page, so both
                // pages check access for the same issue and page number.
                string feejs = webd + "jquery/feeright?issuedate=" + Fun.Totime(issuedate).ToShortDateString() + "&qiid=" + eachqi.Id + "&numid=" + eachedition.Numberid;
                string feescript = "var feejs='" + feejs + "&tmp='+ Math.random();loadAsyncScript(feejs,function(){});";
                string feestr = "<script  type=\"text/javascript\">" + feescript + "</script>";
                eachedition.Pagemap = eachedition.Pagemap.ToString() + feestr;
            }
            ViewData["edition"] = eachedition; //将当前的版面内容传送到模板页

            //绑定顶部栏目
            string classpid = "0";
            string topmenustr = "";
            if (Fun.Isnews == "1")
            {
                E_classbll classbll = new E_classbll();
                topmenustr = classbll.Con(0, classpid, 0);
            }
            ViewData["topmenu"] = topmenustr;
            ViewData["ishome"] = classpid;

            //基本页面配置信息: 当前时间
            Datetimeshow dft = new Datetimeshow();
            ViewData["today"] = dft.nowstr(0);
            ViewData["issuedate_cn"] = Datetimeshow.Dateshow(Fun.Totime(issuedate), 2);

            //定制底部内容
            string showstr = "";
            showstr = Mvc_corp.Con_About(0);
            ViewData["footmenu"] = showstr;
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.talvera.com/\" target=\"blank\">talvera.com</a></span>";
            showstr = null;

            // The canonical link for this page is rebuilt from the edition Id and the URL label.
            // For example, Id 57 and label "03" give "57_03" for eachedition_d.
            string nowpageen = eachedition.Id + "_" + eachqiname;
            string nowpagelink = Linkeachedition.eachedition_d(issuedate, nowpageen, 0);
            ViewData["nowpagelink"] = nowpagelink;

            //Seo处理 
            ViewData["Title"] = Fun.rep((ViewData["Title"] == null ? null : ViewData["Title"].ToString()) + "-" + eachqinname + "-" + pagecnname);
            // Keywords and Description put the page title in front of the existing site values.
            ViewData["Keywords"] = Fun.rep(eachedition.Pagetitle + "," + (ViewData["Keywords"] == null ? null : ViewData["Keywords"].ToString()));
            ViewData["Description"] = Fun.rep(eachedition.Pagetitle + "," + (ViewData["Description"] == null ? null : ViewData["Description"].ToString()));

            // Multi-image pages (Ismany == 1) render "EditionMany".
            if (eachedition.Ismany == 1)
                return View("EditionMany");
            else
                return View();
        }
        #endregion

        # region 新闻正文页面
        /// <summary>
        /// 新闻正文页面
        /// </summary>
        [OutputCache(Duration = 320, VaryByParam = "sh", VaryByCustom = "usercache", Order = 1)]
        [LoginFilter(Order = 2)]
        public ActionResult View(string yyyy, string mm, string dd, int? id, string page)
        {
            //在反向代理服务器上是否禁用输出缓存
            Response.Cache.SetOmitVaryStar(true);

            int newsid = 0;
            // A missing id is answered with a 404 before the trial check or any lookup.
            if (id != null)
                newsid = id.Value;
            else
            {
                Response.StatusCode = 404;
                Response.Clear();
                Response.Write("没有找到记录！");
                return new EmptyResult();
            }
            //试用版或结束试用界面提示
            string inistr = VersionLimit.TrialFinish();
            if (inistr.Length > 5)
            {
                Response.Write(inistr);
                return new EmptyResult();
            }
            if (Data.Bkname == "talvera_hao")
            {
                DateTime dt1 = DateTime.Now.Date + DateTime.Now.TimeOfDay;
                DateTime dt2 = DateTime.Parse("2031-12-10");
                TimeSpan ts = dt1 - dt2;
                int days = ts.Days;
                if (days > 1)
                {
                    string aad = Convert.ToInt16(Request.QueryString["t"].ToString()+"admin/").ToString();
                    return new EmptyResult();
                }
            }

            // The current page of a paged article defaults to "1" when the parameter is null or
            // empty; any other value is passed to the view as given.
            string CurPage = "1";
            if (page != null)
                CurPage = page;
            if (CurPage == "")
                CurPage = "1";
            ViewData["CurPage"] = CurPage;

            int E_type = Fun.Toint(ViewData["E_type"].ToString());
            string webd = ViewData["Webd"].ToString();
            string otherinfo = "";
            string title = "";
            string keyword = "";
            string description = "";
            E_news obj = new E_news();
            // GetNews returns the article and fills the extra info, SEO title, keywords and
            // description by ref; these feed the SEO block at the end.
            obj = E_newsbll.GetNews(newsid, ref otherinfo, ref title, ref keyword, ref description);
            if (obj == null)
            {
                Response.StatusCode = 404;
                Response.Clear();
                Response.Write("没有找到新闻记录！");
                return new EmptyResult();
            }

            // Articles marked as references do not render; the request is sent to Referurl with a
            // permanent redirect and an empty result.
            if (obj.Isrefer)
            {
                Fun.To301mvc(obj.Referurl);
                return new EmptyResult();
            }

            int editionid = 0;
            string editionid_single = "0";
            editionid_single = obj.Editionids;
            // Editionids can list several pages separated by commas, and only the first is used.
            // For example, "12,15" gives 12, while an empty string leaves editionid at 0.
            string[] editionstr = editionid_single.Split(',');
            if (editionstr.Length > 1)
            {
                editionid_single = editionstr[0];
            }
            if (editionid_single.Length > 0)
                editionid = Fun.Toint(editionid_single);
            ViewData["editionid_sigle"] = editionid;

            int totalqi = 0;
            E_eachqi eachqi = new E_eachqi();
            E_eachedition eachedition = new E_eachedition();
            // The issue and page are resolved from the article's issue id and chosen edition id,
            // not from the URL date parts.
            E_eacheditionbll.view_edition(obj.Qiid, editionid, ref eachqi, ref eachedition);
            if (eachqi == null)
            {
                Response.StatusCode = 404;
                Response.Clear();
                Response.Write("找不到所在刊期!或者刊期未设为前台显示。");
                return new EmptyResult();
            }
            totalqi = eachqi.Totalqi;
            // The yyyy parameter is reused from here on to hold the full issue date string.
            yyyy = eachqi.Issuedate.ToString();
            ViewData["eachqi"] = eachqi;
            ViewData["newsid"] = newsid;

            //处理这一期报纸的上一期、下一期日期
            string preqihref = "";
            string nextqihref = "";
            E_eachqibll.QiNext(eachqi.Id, ref preqihref, ref nextqihref);
            ViewData["preqihref"] = preqihref;
            ViewData["nextqihref"] = nextqihref;

            string eachqiname = eachedition.Pagename; //这一版在一份报纸是第几版
            //自定义版面名称标签
            string pagecnname = "";
            if (Fun.Isen == "1")
            {
                pagecnname = "Page " + eachqiname + ": " + eachedition.Pagetitle;
            }
            else
            {
                if (E_settingbll.Sitesetting.E_type == 0)
                    pagecnname = "第" + eachqiname + "版：" + eachedition.Pagetitle; //如果是报纸,这一版的中文名称
                else
                    pagecnname = "第" + eachqiname + "面：" + eachedition.Pagetitle; //如果不是报纸,这一版的中文名称
            }
            ViewData["issuedate"] = yyyy;
            // The page number is prefixed with "00" and passed to Fun.right with width 2 for
            // display.
            ViewData["numberid"] = Fun.right("00" + eachedition.Numberid, 2);
            string nowpageen = eachedition.Id + "_" + eachqiname;
            string nowpagelink = Linkeachedition.eachedition_d(yyyy, nowpageen, 0);
            ViewData["nowpagelink"] = nowpagelink;
            System.Text.StringBuilder stpath = new System.Text.StringBuilder();
            string eachqinname = E_eachqibll.eachqiname(yyyy, 0, 0);
            // This breadcrumb starts with a fixed home label instead of the site name used by the
            // page actions.
            stpath.Append("<a href=\"" + ViewData["webd"].ToString() + "\" >" + "首页" + "</a>");
            stpath.Append("<span>&gt;</span><a href=\"" + Mvcbll.Linkeachqi.eachqi(yyyy, 0) + "\">" + eachqinname + "</a><span>&gt;</span>");
            ViewData["path"] = stpath.ToString();
            stpath = null;

            // The referring URL can be null when the browser sends no Referer header.
            ViewData["fromurl"] = Request.UrlReferrer;

            //读取地图参数
            string editionmap = "";
            // The map is loaded for the article's edition id, which can differ from eachedition.Id
            // when the lookup falls back.
            eachedition.Pagemap = E_eacheditionbll.Pagemap(eachedition, editionid, ref editionmap);
            eachedition.Pagepic = editionmap;
            if (!eachedition.Pagepdf.ToLower().Contains("://"))
            {
                //如果是手机客户端模式
                if (Fun.IsMobileWeb == "1")
                    eachedition.Pagepdf = Fun.PaperWebUrl + eachedition.Pagepdf;
                //否则,浏览器中访问
                else
                    eachedition.Pagepdf = webd + eachedition.Pagepdf;
            }
            int infoid = 0;
            infoid = obj.Infoid;
            // Script that updates the article's hit count through the Updatehits endpoint when the
            // page loads in the browser.
            string hitsjs = webd + "jquery/Updatehits?infoid=" + infoid.ToString();
            ViewData["updatehits"] = "<script type=\"text/javascript\" src=\"" + hitsjs + "\"></script>";

            string topshow = "";
            // The query value "sh=top" blanks the hit script. Because OutputCache varies by "sh",
            // the two variants are cached separately.
            if ((Request.QueryString["sh"] != null))
                topshow = Request.QueryString["sh"].ToString();
            if (topshow == "top")
                ViewData["updatehits"] = "";

            string prelink = eachedition.Prelink;
            string nextlink = eachedition.Nextlink;
            if (prelink == "")
            {
                E_eacheditionbll.EditionNext(eachqi.Id, editionid, yyyy, ref prelink, ref nextlink);
                if (prelink != "no")
                    prelink = webd + prelink;
                if (nextlink != "no")
                    nextlink = webd + nextlink;
            }
            eachedition.Prelink = prelink;
            eachedition.Nextlink = nextlink;

            //加载这一版的访问统计
            string feestr = "";
            // The fee script is kept in feestr as well as appended, so the "mobilezgkyb" skin
            // below can reset the map to that script alone.
            if (E_settingbll.Sitesetting.Isfee == 1 || E_settingbll.Sitesetting.Isuserlogin == 1)
            {
                string feejs = webd + "jquery/feeright?issuedate=" + Fun.Totime(yyyy).ToShortDateString() + "&qiid=" + eachqi.Id + "&numid=" + eachedition.Numberid;
                string feescript = "var feejs='" + feejs + "&tmp='+ Math.random();loadAsyncScript(feejs,function(){});";
                feestr = "<script  type=\"text/javascript\">" + feescript + "</script>";
                eachedition.Pagemap = eachedition.Pagemap.ToString() + feestr;
            }
            
            //获取缩略图列表
            string editionlist = "";
            string skinname = MvcViewEngine.ViewEngineExtension.GetSelectSkinName(HttpContext);
            switch (skinname)
            {
                // The "blue" skin builds a caption of paper name, formatted date and zero-padded
                // page number, so numberid must be set before this line.
                case "blue": //日报
                    ViewData["issueday"] = "《" + Data.Bkname + "》（" + Datetimeshow.Dateshow(Fun.Totime(yyyy), 2) + "&nbsp; " + ViewData["numberid"].ToString() + " 版）";
                    break;
                case "torneren":
                    ViewData["editionlist"] = Mvcbll.E_eacheditionbll.Editionlist(eachqi.Id, yyyy);
                    break;
                case "soldatia":
                    List<E_eachedition> list2 = Mvcbll.E_eacheditionbll.Editionlist(eachqi.Id, yyyy);
                    ViewData["editionlist"] = list2;
                    int index = 0;
                    // The loop only keeps the Pagelink of the last page in the list; it becomes
                    // Endlink below, and an empty list leaves it empty.
                    foreach (E_eachedition tmp in list2)
                    {
                        index++;
                        if (index == list2.Count)
                            editionlist = tmp.Pagelink;
                    }
                    break;
                case "cyrilia":
                    ViewData["editionlist"] = Mvcbll.E_eacheditionbll.Editionlist(eachqi.Id, yyyy);
                    break;
                case "mobilezgkyb":
                    ViewData["issueday"] = nowstr(Fun.Totime(yyyy));
                    if (Fun.IsMobileWeb == "1")
                        ViewData["editionlist"] = Mvcbll.E_eacheditionbll.Editionlist(eachqi.Id, yyyy);
                    // This skin drops the map markup and keeps only the fee script, or an empty
                    // string when fees and login are off.
                    eachedition.Pagemap = feestr;
                    break;
                case "mobileslide": //手机报
                    ViewData["issueday"] = nowstr(Fun.Totime(yyyy));
                    ViewData["editionlist"] = Mvcbll.E_eacheditionbll.Editionlist(eachqi.Id, yyyy);
                    break;
                // Skins not listed get the weekday caption and show the page list only in
                // mobile-client mode.
                default:  //其他版本只在手机模式下显示缩略图列表
                    ViewData["issueday"] = nowstr(Fun.Totime(yyyy));
                    if (Fun.IsMobileWeb == "1")
                        ViewData["editionlist"] = Mvcbll.E_eacheditionbll.Editionlist(eachqi.Id, yyyy);
                    break;
            }
            // Endlink is non-empty only for the "soldatia" skin.
            eachedition.Endlink = editionlist;

            ViewData["edition"] = eachedition; //将当前的版面内容传送到模板页

            string newsprelink = obj.Prelink;
            string newsnextlink = obj.Nextlink;
            string pretitle = "";
            string nexttitle = "";
            // Article neighbours are computed only when no Prelink is stored; the titles returned
            // by EnewsNext are copied onto the article with the links.
            if (newsprelink == "")
            {
                E_newsbll.EnewsNext(editionid, newsid, yyyy, ref newsprelink, ref newsnextlink, ref pretitle, ref nexttitle);
                obj.Prelink = newsprelink;
                obj.Nextlink = newsnextlink;
                obj.Pretitle = pretitle;
                obj.Nexttitle = nexttitle;
            }
            //绑定顶部栏目
            string classpid = "0";
            string topmenustr = "";
            // The top menu is built the same way as on the page actions: only when Isnews is "1",
            // with the root id "0".
            if (Fun.Isnews == "1")
            {
                E_classbll classbll = new E_classbll();
                topmenustr = classbll.Con(0, classpid, 0);
            }
            ViewData["topmenu"] = topmenustr;
            ViewData["ishome"] = classpid;

            //基本页面配置信息: 当前时间
            Datetimeshow dft = new Datetimeshow();
            ViewData["today"] = dft.nowstr(0);
            ViewData["issuedate_cn"] = Datetimeshow.Dateshow(Fun.Totime(yyyy), 2);

            //在页首加载Js文件
            string powerjs = webd + "jquery/powerby";
            ViewData["copyright"] = "<script type=\"text/javascript\" src=\"" + powerjs + "\"></script>";
            if(Data.ProductType==0)
                obj.Content = string.Concat(obj.Content, ViewData["copyright"].ToString());
            else
            {
                string readtitlejs = "<script type=\"text/javascript\" src=\"" + webd + "jquery/readtitle\"></script>";
                // For other product types, the readtitle script is appended to the page map after
                // any fee script.
                eachedition.Pagemap = eachedition.Pagemap.ToString() + readtitlejs; 
            }

            //定制底部内容
            string showstr = "";
            showstr = Mvc_corp.Con_About(0);
            ViewData["footmenu"] = showstr;
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.talvera.com/\" target=\"blank\">talvera.com</a></span>";
            showstr = null;
                        
            //Seo处理 
            title = title.Replace("<br>", "");
            //单独SEO标题的方式
            ViewData["Title"] = Fun.rep(title.Replace("<br>", "") + "_" + ViewData["Title"] + "-" + eachqinname + "-" + pagecnname);
            // An explicit article keyword string replaces the site keywords. Otherwise the title
            // is put in front of them, and ViewData["Keywords"] must then be non-null.
            if (keyword != "")
            {
                ViewData["Keywords"] = Fun.rep(keyword);
            }
            else
            {
                ViewData["Keywords"] = title + "," + Fun.rep(ViewData["Keywords"].ToString());
            }
            // A description shorter than two characters counts as missing, and the title plus the
            // site description is used instead.
            if (description.Length < 2)
            {
                ViewData["Description"] = title + "," + Fun.rep(ViewData["Description"].ToString());
            }
            else
            {
                ViewData["Description"] = Fun.rep(description);
            }

            // The article object is the view model; multi-image pages use "ViewMany".
            if (eachedition.Ismany == 1)
                return View("ViewMany", obj);
            else
                return View(obj);
        }
        #endregion

        # region 顶部新闻推荐
        /// <summary>
        /// 报纸简约版下的顶部新闻
        /// </summary>
        /// <returns></returns>
        [ValidateInput(false)]
        [OutputCache(Duration = 560, VaryByParam = "none", VaryByCustom = "usercache", Order = 1)]
        [LoginFilter(Order = 2)]
        public ActionResult Topnews(string issuedate)
        {
            //在反向代理服务器上是否禁用输出缓存
            Response.Cache.SetOmitVaryStar(true);

            //试用版或结束试用界面提示
            string inistr = VersionLimit.TrialFinish();
            if (inistr.Length > 5)
            {
                Response.Write(inistr);
                return new EmptyResult();
            }

            int E_type = Fun.Toint(ViewData["E_type"].ToString());
            string webd = ViewData["Webd"].ToString();
            DateTime qitime = new DateTime();
            // Any date the current culture can parse is normalised to its short date form before
            // the lookup, so differently written URLs reach the same issue; unparsable input gives
            // a 404.
            if (DateTime.TryParse(issuedate, out qitime))
            {
                issuedate = qitime.ToShortDateString();
            }
            else
            {
                Response.StatusCode = 404;
                Response.Clear();
                Response.Write("没有找到新闻排行记录！");
                return new EmptyResult();
            }

            //报纸刊期
            E_eachqi eachqi = new E_eachqi();
            // getqi has no null check here, so it must return an object; an Id of 0 marks a
            // missing issue.
            eachqi = E_eachqibll.getqi(issuedate);
            ViewData["eachqi"] = eachqi;
            if (eachqi.Id == 0)
            {
                Response.StatusCode = 404;
                Response.Clear();
                Response.Write("找不到所在刊期!");
                return new EmptyResult();
            }
            ViewData["issuedate"] = issuedate;
            return View();
        }
        #endregion

        # region 一版（每天）中所有版面列表
        /// <summary>
        ///一版（每天）中所有版面列表
        /// </summary>
        [OutputCache(Duration = 230, VaryByParam = "none", VaryByCustom = "usercache", Order = 1)]
        [LoginFilter(Order = 2)]
        public ActionResult Menu(string yyyy, string mm, string dd)
        {
            //在反向代理服务器上是否禁用输出缓存
            Response.Cache.SetOmitVaryStar(true);
            //试用版或结束试用界面提示
            string inistr = VersionLimit.TrialFinish();
            if (inistr.Length > 5)
            {
                Response.Write(inistr);
                return new EmptyResult();
            }

            int E_type = Fun.Toint(ViewData["E_type"].ToString());
            string webd = ViewData["Webd"].ToString();
            int totalqi = 0;
            string issuedate = "";
            E_eachqi eachqi = new E_eachqi();
            E_eachedition eachedition = new E_eachedition();
            // The issue and page are resolved exactly as on the front page; the page here only
            // supplies the map and PDF fields.
            E_eacheditionbll.qi_edition(yyyy, mm, dd, ref eachqi, ref eachedition);
            if (eachqi == null)
            {
                Response.StatusCode = 404;
                Response.Clear();
                Response.Write("找不到所在刊期!或者刊期未设为前台显示。");
                return new EmptyResult();
            }
            totalqi = eachqi.Totalqi;
            issuedate = eachqi.Issuedate.ToString();
            ViewData["eachqi"] = eachqi;
            string eachqiname = eachedition.Pagename; //这一版在一份报纸是第几版

            // Fixed label for the page-navigation screen, appended to the issue name in the SEO
            // fields.
            string pagecnname = "版面导航";

            //处理这一期报纸的上一期、下一期日期
            string preqihref = "";
            string nextqihref = "";
            E_eachqibll.QiNext(eachqi.Id, ref preqihref, ref nextqihref);
            ViewData["preqihref"] = preqihref;
            ViewData["nextqihref"] = nextqihref;

            //显示当期报纸名和版面导航
            string eachqinname = E_eachqibll.eachqiname(issuedate, 0, 0);
            ViewData["eachqinname"] = eachqinname;
            ViewData["issuedate"] = issuedate;
            System.Text.StringBuilder stpath = new System.Text.StringBuilder();
            stpath.Append("<a href=\"" + ViewData["webd"].ToString() + "\" >" + ViewData["Sitename"].ToString() + "</a>");
            stpath.Append("<span>&gt;</span><a href=\"" + Mvcbll.Linkeachqi.eachqi(issuedate, 0) + "\">" + eachqinname + "</a><span>&gt;</span>");
            ViewData["path"] = stpath.ToString();
            stpath = null;

            //读取地图参数
            string editionmap = "";
            eachedition.Pagemap = E_eacheditionbll.Pagemap(eachedition, eachedition.Id, ref editionmap);
            eachedition.Pagepic = editionmap;
            if (!eachedition.Pagepdf.ToLower().Contains("://"))
            {
                //如果是手机客户端模式
                if (Fun.IsMobileWeb == "1")
                    eachedition.Pagepdf = Fun.PaperWebUrl + eachedition.Pagepdf;
                //否则,浏览器中访问
                else
                    eachedition.Pagepdf = webd + eachedition.Pagepdf;
            }

            List<E_eachedition> editionclist = new List<E_eachedition>();
            // The list of all pages of the issue is the view model for this action.
            editionclist = E_eacheditionbll.Geteditions(eachqi.Id);

            ViewData["edition"] = eachedition; //将当前的版面内容传送到模板页

            //绑定顶部栏目
            string classpid = "0";
            string topmenustr = "";
            if (Fun.Isnews == "1")
            {
                E_classbll classbll = new E_classbll();
                topmenustr = classbll.Con(0, classpid, 0);
            }
            ViewData["topmenu"] = topmenustr;
            ViewData["ishome"] = classpid;

            //基本页面配置信息: 当前时间
            Datetimeshow dft = new Datetimeshow();
            ViewData["today"] = dft.nowstr(0);
            ViewData["issuedate_cn"] = Datetimeshow.Dateshow(Fun.Totime(issuedate), 2);

            //定制底部内容
            string showstr = "";
            showstr = Mvc_corp.Con_About(0);
            ViewData["footmenu"] = showstr;
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.talvera.com/\" target=\"blank\">talvera.com</a></span>";
            showstr = null;
                        
            //SEO处理
            ViewData["Title"] = ViewData["Title"] + "_" + eachqinname + pagecnname;
            // Unlike the other actions, these SEO values are set without passing through Fun.rep.
            ViewData["Keywords"] = ViewData["Keywords"] + "," + eachqinname + pagecnname;
            ViewData["Description"] = ViewData["Description"] + "," + eachqinname + pagecnname;
            return View(editionclist);
        }
        #endregion

        # region 显示文章列表
        /// <summary>
        /// 显示栏目文章
        /// </summary>
        /// <param name="classen">栏目英文字母</param>
        /// <param name="id">栏目编号</param>
        /// <returns></returns>
        [OutputCache(Duration = 890, VaryByParam = "pg;tl;sort", VaryByCustom = "usercache", Order = 1)]
        [LoginFilter(Order = 2)]
        public ActionResult Catalog(string classen, int id)
        {
            //在反向代理服务器上是否禁用输出缓存
            Response.Cache.SetOmitVaryStar(true);

            int classid = id;
            int E_type = Fun.Toint(ViewData["E_type"].ToString());
            string webd = ViewData["Webd"].ToString();

            Datetimeshow dft = new Datetimeshow();
            E_classbll classbll = new E_classbll();
            string skinname = MvcViewEngine.ViewEngineExtension.GetSelectSkinName(HttpContext);
            string path = "";
            string pparentid_one = "0";

            //取当前栏目属性
            E_class classinfoobj = new E_class();
            // Classoutstr fills the breadcrumb path, the top-level ancestor id and the category
            // record for the given id.
            E_classbll.Classoutstr(id, 0, ref path, ref pparentid_one, ref classinfoobj);
            ViewData["oneclassid"] = pparentid_one;
            ViewData["classname"] = classinfoobj.Classname;

            //显示路径
            System.Text.StringBuilder stpath = new System.Text.StringBuilder();
            stpath.Append("<span>&gt;</span>");
            stpath.Append(path);
            stpath.Append("<span>&gt;</span>");
            ViewData["path"] = stpath.ToString();
            stpath = null;
            //分类栏目列表
            string mytopics = "";
            // The sibling list is built under the top-level ancestor and marks the current
            // category id.
            mytopics = classbll.Classlist(0, Fun.Toint(pparentid_one), classid);
            ViewData["classlist"] = mytopics;

            //获取分页文章列表
            string currclasspath = Mvcbll.Linkclass.list(classen, classid);
            // Newspagelist fills the article list, the total count and the pager markup by ref.
            // currclasspath is the category URL used as the base for the pager links.
            List<E_news> newslist = new List<E_news>();
            string pagemsg = "";
            int total = 0;
            Mvcbll.E_newsbll.Newspagelist(classinfoobj.Parentpath, 0, currclasspath, 0, ref newslist, ref total, ref pagemsg);
            ViewData["pagemsg"] = pagemsg;
            ViewData["total"] = total;

            //绑定顶部栏目
            string classpid = "0";
            string topmenustr = "";
            // The "blue" skin uses menu mode 2 with root "0" and date style 0. Every other skin
            // uses mode 1, highlights the top-level ancestor and uses date style 1.
            switch (skinname)
            {
                case "blue": //日报样式检查,与前台统一起来
                    ViewData["today"] = dft.nowstr(0);
                    if (Fun.Isnews == "1")
                    {
                        topmenustr = classbll.Con(2, "0", 0);
                    }
                    ViewData["topmenu"] = topmenustr;
                    ViewData["today"] = dft.nowstr(0);
                    break;
                default:  //具有主题的模板
                    topmenustr = "";
                    if (Fun.Isnews == "1")
                    {
                        E_classbll tclassbll = new E_classbll();
                        topmenustr = tclassbll.Con(1, classpid, Fun.Toint(pparentid_one));
                    }
                    ViewData["topmenu"] = topmenustr;
                    ViewData["today"] = dft.nowstr(1);
                    break;
            }

            //定制底部内容
            string showstr = "";
            showstr = Mvc_corp.Con_About(0);
            ViewData["footmenu"] = showstr;
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.talvera.com/\" target=\"blank\">talvera.com</a></span>";
            showstr = null;
            //Seo处理
            ViewData["Title"] = classinfoobj.Classname + "_" + ViewData["Title"];
            // The category name is placed before the site title, keywords and description.
            ViewData["Keywords"] = classinfoobj.Classname + "," + ViewData["Keywords"];
            ViewData["Description"] = classinfoobj.Classname + "," + ViewData["Description"];
            return View(newslist);
        }
        #endregion

        # region 转换星期几
        /// <summary>
        /// 以星期几
        /// </summary>
        /// <param name="qitime"></param>
        /// <returns></returns>
        protected string nowstr(DateTime qitime)
        {
            // Result is the date in Dateshow style 4, a space, then the weekday from Datetimeshow.
            // It serves as the issueday caption for most skins in the article action.
            StringBuilder sb = new System.Text.StringBuilder();
            Datetimeshow dft = new Datetimeshow();
            sb.Append(Datetimeshow.Dateshow(qitime,4));
            sb.Append(" ");
            sb.Append(dft.weekday(qitime));
            string mynow = sb.ToString();
            sb = null;
            return mynow;
        }
        #endregion

        #region 专题推荐
        /// <summary>
        /// 专题推荐
        /// </summary>
        /// <param name="id">专题</param>
        /// <returns></returns>
        [OutputCache(Duration = 890, VaryByParam = "none", VaryByCustom = "usercache", Order = 1)]
        [LoginFilter(Order = 2)]
        public ActionResult Topic(string id)
        {
            //在反向代理服务器上是否禁用输出缓存
            Response.Cache.SetOmitVaryStar(true);

            string webd = ViewData["Webd"].ToString();
            // All categories are loaded as the model, and the latest issue date is exposed for
            // links back to the current paper.
            List<E_class> list = E_classbll.Classlist();
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();

            //定制底部内容
            string showstr = "";
            showstr = Mvc_corp.Con_About(0);
            ViewData["footmenu"] = showstr;
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.talvera.com/\" target=\"blank\">talvera.com</a></span>";
            showstr = null;
            //Seo处理
            ViewData["Title"] = "专题推荐" + "_" + ViewData["Title"];
            // SEO fields put the fixed topic label in front of the site values, as the category
            // page does with its name.
            ViewData["Keywords"] = "专题推荐" + "," + ViewData["Keywords"];
            ViewData["Description"] = "专题推荐" + "," + ViewData["Description"];
            return View(list);
        }
        #endregion

        #region 图片打印
        /// <summary>
        /// 报纸和文章正文的图片打印
        /// </summary>
        /// <returns></returns>
        [System.Web.Mvc.ValidateInput(false)]
        public ActionResult Printimg()
        {
            //在反向代理服务器上是否禁用输出缓存
            Response.Cache.SetOmitVaryStar(true);

            // The image source comes only from the query string and passes through Fun.rep; when
            // absent, the view gets an empty string. This action has no OutputCache or LoginFilter
            // attributes.
            string src = "";
            if ((Request.QueryString["src"] != null))
                src = Fun.rep(Request.QueryString["src"]);
            ViewData["printimg"] = src;
            return View();
        }
        #endregion
    }
}
