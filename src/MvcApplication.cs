/*
 * Sets up and guards the MVC site. Application_Start registers routes in matching order: ignored
 * paths, fixed pages, issue routes picked from the site settings, then a default controller read
 * from the database. It also builds the skin-aware view engine from the template table and caches
 * the latest issue id under "lastqiid". Each request passes BeginRequest's IP block or allow list
 * and optional access logging, has its MVC handler wrapped, and loses the Server header where the
 * host allows it. Application_Error turns failures into not-found, access-denied or error pages,
 * counting or banning probe-like addresses and logging the rest.
 */
using FeiShareLibrary;
using MvcViewEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Caching;
using System.Web.Mvc;
using System.Web.Routing;
using Mvcbll;
using Mvcmode;
using System.Data.SqlClient;
using System.Data;
using System.IO;

namespace Obvavo
{
    /// <summary>
    /// ASP.NET binds the Application_* handlers below by their names, so renaming one detaches it
    /// without any error.
    /// </summary>
    public class MvcApplication : System.Web.HttpApplication
    {
        /// <summary>
        /// Routes match in the order they are added. Each specific pattern therefore sits before
        /// any broader one that would also accept its URL, and the catch-all default routes come
        /// last.
        /// </summary>
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            // Everything under the management directory is left to its own files and handlers
            // instead of MVC controllers.
            routes.IgnoreRoute(Fun.ManageDirectory + "/{*pathInfo}");

            routes.IgnoreRoute("editors/{*pathInfo}");

            routes.IgnoreRoute("Jqueryfile/{*pathInfo}");

            routes.IgnoreRoute("index.html");

            // Route constraints are matched against the whole value, anchored at both ends and
            // ignoring case. Any path ending in one of these extensions, such as img/a/b.PNG, is
            // served as a file instead of being routed.
            routes.IgnoreRoute("{*staticfile}", new { staticfile = @".*\.(jpg|png|gif|jpeg|js|json|css)$" });

            // Listed before about/{enname}, whose pattern would also accept "contribute" and send
            // it to About.Index; the same holds for tougaosave below.
            routes.MapRoute("Contribute", "about/contribute",
                new { controller = "About", action = "Contribute" });
            routes.MapRoute("Contributesave", "about/tougaosave",
                         new { controller = "About", action = "Tougaosave" });
            // The * lets enname be empty, so a bare about URL lands here with enname "" from the
            // default. A segment holding any other character, such as an underscore, fails this
            // route and falls through to later ones.
            routes.MapRoute("aboutus", "about/{enname}",
              new { controller = "About", action = "Index", enname = "" },
              new
              {
                  enname = @"[a-zA-Z0-9-]*"
              }
                                  );

            routes.MapRoute("没有文件", "Notfound",
                        new { controller = "Main", action = "Notfound" }
                        );
            routes.MapRoute("错误", "Error",
          new { controller = "Main", action = "Error" }
          );

            // Skin/blue gives skinname "blue"; Skin alone gets the empty default.
            routes.MapRoute("风格切换", "Skin/{skinname}",
      new { controller = "Main", action = "Skin", skinname = "" }
      );

            // The parameter takes the text between "all-" and ".html", so all-123.html gives
            // issuedate "123".
            routes.MapRoute("排行榜", "all-{issuedate}.html",
    new { controller = "Content", action = "Topnews", issuedate = "" }
    );

            // RouteUser chooses Content or Magazine controllers from the site settings and throws
            // when those cannot be read. The catch then registers the Content set instead,
            // including the second-page route, whatever the page setting is.
            try
            {
                RouteUser(routes); //先注册
            }
            catch (Exception ex)
            {
                // The digit constraints must fit whole pieces of the segment. So content/12-3/4
                // matches, while content/world-news/4 does not.
                routes.MapRoute(
         "报刊多少期首页(报纸)", // Route name
         // URL with parameters
         "content/{yyyy}-{mm}/{dd}",
         new { controller = "Content", action = "Eachqi", yyyy = "", mm = "", dd = "" }, // Parameter defaults

         new
         {
             yyyy = @"[0-9]+",
             mm = @"[0-9]+",
             dd = @"[0-9]+"
         }
         );

                // Registered before content/{yyyy}-{mm}/{dd}/{pageen}, which would otherwise take
                // "menu" as a page name.
                routes.MapRoute(
                   "报刊多少期版面概览", // Route name
                   // URL with parameters
                   "content/{yyyy}-{mm}/{dd}/menu",
                   new { controller = "Content", action = "Menu", yyyy = "", mm = "", dd = "" }, // Parameter defaults

                       new
                       {
                           yyyy = @"[0-9]+",
                           mm = @"[0-9]+",
                           dd = @"[0-9]+"
                       }
                );


                //报刊多少期内容详细页--第二页
                routes.MapRoute(
"内容详细页_第二页(报刊)", // Route name
// URL with parameters
"content/{yyyy}-{mm}/{dd}/{id}_{page}.html",
new
{
    controller = "Content",
    action = "View",
    yyyy = "",
    mm = "",
    dd = "",
    id = "",
    page = ""
}, // Parameter defaults

new
{
    yyyy = @"[0-9]+",
    mm = @"[0-9]+",
    dd = @"[0-9]+",
    id = @"[0-9]+"
});


                //报刊多少期内容详细页
                routes.MapRoute(
                   "内容详细页(报刊)", // Route name
                   // URL with parameters
                   "content/{yyyy}-{mm}/{dd}/{id}.html",
                   new
                   {
                       controller = "Content",
                       action = "View",
                       yyyy = "",
                       mm = "",
                       dd = "",
                       id = "",
                       page = ""
                   }, // Parameter defaults

                   new
                   {
                       yyyy = @"[0-9]+",
                       mm = @"[0-9]+",
                       dd = @"[0-9]+",
                       id = @"[0-9]+"
                   });



                //报刊多少期版面详细页
                routes.MapRoute(
                   "报刊多少期A1版(报刊)", // Route name
                   // URL with parameters
                   "content/{yyyy}-{mm}/{dd}/edition{pageen}.html",
                   new { controller = "Content", action = "Edition", yyyy = "", mm = "", dd = "", pageen = "" }, // Parameter defaults
                   new
                   {
                       yyyy = @"[0-9]+",
                       mm = @"[0-9]+",
                       dd = @"[0-9]+"
                   });


                // This is the broadest content pattern and takes any fourth segment no earlier
                // route claimed. It stays after the menu and .html routes so that they win.
                routes.MapRoute(
                    "报刊多少期A1版(报刊)2", // Route name
                    // URL with parameters
                    "content/{yyyy}-{mm}/{dd}/{pageen}",
                    new { controller = "Content", action = "Edition", yyyy = "", mm = "", dd = "", pageen = "" }, // Parameter defaults
                    new
                    {
                        yyyy = @"[0-9]+",
                        mm = @"[0-9]+",
                        dd = @"[0-9]+"
                    });


                //报刊新闻列表链接
                routes.MapRoute(
    "内容列表(新闻)", // Route name
    // URL with parameters
    "content/{classen}/c{id}.do",
    new
    {
        controller = "Content",
        action = "Catalog",
        classen = "",
        id = ""
    }, // Parameter defaults
    new
    {
        classen = @"[a-zA-Z0-9-]*",
        id = @"(\d)+"
    }
                    );
            }
            finally
            {

            }
            // Only the first settings row by id counts; its defaultpage column names the
            // controller the default routes fall back to.
            string sql = "select top 1 defaultpage from e_setting order by id  ";
            // A failing query, for example before the database exists, lands in the catch, which
            // maps the default routes with Main as the controller.
            try
            {
                Route(sql, 0, routes);//执行此步会出错
            }
            catch (Exception ex)
            {
                sql = ex.ToString();
                // The four-segment pattern comes first; with both ids optional it also accepts
                // shorter URLs such as main/index.
                routes.MapRoute(
        "默认2", // Route name
        "{controller}/{action}/{id}/{id2}", // URL with parameters
        new { controller = "Main", action = "Index", id = UrlParameter.Optional, id2 = UrlParameter.Optional } // Parameter defaults
        );
                routes.MapRoute(
                               "默认", // Route name
                               "{controller}/{action}/{id}", // URL with parameters
                               new { controller = "Main", action = "Index", id = UrlParameter.Optional }
                               );
            }
            finally
            {

            }

        }

        /// <summary>
        /// The context argument is not read. The worker request comes from HttpContext.Current,
        /// which as an IServiceProvider hands out the HttpWorkerRequest serving this request, or
        /// null when there is no current request.
        /// </summary>
        HttpWorkerRequest GetWorkerRequest(HttpContext context)
        {

            IServiceProvider service = System.Web.HttpContext.Current as IServiceProvider;
            if (service != null)
                return (HttpWorkerRequest)service.GetService(typeof(HttpWorkerRequest));
            return null;
        }
        protected void Application_PreSendRequestHeaders(object sender, EventArgs e)
        {
            HttpApplication app = sender as HttpApplication;
            if (app != null && app.Context != null)
            {
                string servername = "";
                // The worker-request type name is looked up once and cached under "iisrequest"
                // through Fun.SetCacheDays with 60. An empty name is not cached, so each request
                // retries until a lookup succeeds.
                if (Fun.GetCache("iisrequest") == null)
                {
                    HttpContext ctx = app.Context;
                    HttpWorkerRequest wr = GetWorkerRequest(ctx);
                    if (wr != null)
                    {

                        Type t = wr.GetType();
                        servername = t.FullName;
                        Fun.SetCacheDays("iisrequest", servername, 60);
                    }
                }
                else
                {
                    servername = Fun.GetCache("iisrequest").ToString();

                }


                // Response.Headers can be edited only under the IIS integrated pipeline. Hosts
                // whose worker-request type name contains ISAPI or VisualStudio keep the header,
                // and so does an empty name, when no worker request was found.
                if (servername != "" && servername.Contains("ISAPI") == false && servername.Contains("VisualStudio") == false)
                    app.Context.Response.Headers.Remove("Server");
            }
        }


        protected void Application_Start()
        {


            // Routes are registered before anything below that can throw or return early.
            RegisterRoutes(RouteTable.Routes);
            // Clearing drops the built-in Web Forms and Razor engines, so views resolve only
            // through the SelectViewEngine added below.
            ViewEngines.Engines.Clear();

            SelectViewEngine engine = new SelectViewEngine();
            try
            {
                // If the template query fails, the empty engine created above gets the same
                // default and "blue" pair that AddEngine uses for an empty table.
                engine = AddEngine();
            }
            catch
            {
                SelectWebFormViewEngine wf = new SelectWebFormViewEngine();
                engine.Engines.Add(wf.Name, wf);
                SelectWebFormViewEngine wfblue = new SelectWebFormViewEngine("blue");
                engine.Engines.Add(wfblue.Name, wfblue);
            }
            ViewEngines.Engines.Add(engine);

            // While Issetup holds, "lastqiid" is cached as 0 instead of being read from the
            // edition tables. In both branches the entry has a fixed one-month expiry with no
            // sliding renewal.
            if (E_settingbll.Issetup)
            {
                HttpRuntime.Cache.Insert("lastqiid", 0, null, DateTime.Now.AddMonths(1), Cache.NoSlidingExpiration);
            }
            else
            {
                E_eachqi eqlast = new E_eachqi();
                E_eachedition ed = new E_eachedition();
                // Lastedition_Global fills both objects by reference; only the issue id is kept.
                E_eacheditionbll.Lastedition_Global(ref eqlast, ref ed);
                if (HttpRuntime.Cache["lastqiid"] == null)
                    HttpRuntime.Cache.Insert("lastqiid", eqlast.Id, null, DateTime.Now.AddMonths(1), Cache.NoSlidingExpiration);
                else
                {
                    HttpRuntime.Cache.Remove("lastqiid");
                    HttpRuntime.Cache.Insert("lastqiid", eqlast.Id, null, DateTime.Now.AddMonths(1), Cache.NoSlidingExpiration);
                }
                try
                {
                    Mvc_keybll.Mvc_keysimsSetCache();
                }
                catch
                {
                    // A failure here returns at once, so this start skips both
                    // DisableMvcResponseHeader and the IP cache load below.
                    return;
                }

            }
            // Stops MVC from adding its X-AspNetMvc-Version header to responses.
            MvcHandler.DisableMvcResponseHeader = true;
            try
            {
                // Called here with an empty string, and any failure is ignored. Application_Error
                // calls it with the requester's IP when it bans one.
                IpCachebll.IpCachelistSet("");
            }
            catch
            {

            }

        }

        /// <summary>
        /// Builds one SelectWebFormViewEngine per template folder name (classen) of the site type
        /// in e_moban, ordered by each folder's lowest sortid. E_type falls back to 0 when the
        /// settings cannot be read. A query that throws propagates to the catch in
        /// Application_Start.
        /// </summary>
        protected static SelectViewEngine AddEngine()
        {
            int a = 0;
            try
            {
                a = E_settingbll.Sitesetting.E_type;
            }
            catch
            {
            }
            SelectViewEngine engine = new SelectViewEngine();

            string sql = "";
            sql = "SELECT classen FROM e_moban where typeid=@typeid GROUP BY classen order by min(sortid) ";
            SqlParameter[] arParms = new SqlParameter[]
            {
    new SqlParameter("@typeid",SqlDbType.Int,2)
            };
            arParms[0].Value = a;
            using (DataTable tb = DB.ExecuteReader(sql, arParms))
            {
                string currentfilename = "";

                // A missing or empty table falls back to the default engine plus one named "blue".
                if (tb != null && tb.Rows.Count > 0)
                {
                    foreach (DataRow dr in tb.Rows)
                    {
                        // GROUP BY makes each classen appear once, and Trim keeps stray spaces out
                        // of the engine name.
                        currentfilename = dr.ItemArray[0].ToString().Trim();
                        SelectWebFormViewEngine wf = new SelectWebFormViewEngine(currentfilename);
                        engine.Engines.Add(wf.Name, wf);
                    }
                }
                else
                {
                    SelectWebFormViewEngine wf = new SelectWebFormViewEngine();
                    engine.Engines.Add(wf.Name, wf);
                    SelectWebFormViewEngine wfblue = new SelectWebFormViewEngine("blue");
                    engine.Engines.Add(wfblue.Name, wfblue);
                }
            }
            return engine;
        }


        /// <summary>
        /// Decides what a failing request gets. An error left uncleared goes on to ASP.NET's usual
        /// error handling; that happens to non-404 errors when Fun.Islocal is not "0".
        /// </summary>
        private void Application_Error(object sender, EventArgs e)
        {
            //网站出现错误后直接清空错误退出站点

            Exception ex = System.Web.HttpContext.Current.Server.GetLastError();
            if (ex != null)
            {
                // Keeps IIS from replacing the page written below with its own custom error page.
                HttpContext.Current.Response.TrySkipIisCustomErrors = true;
                string lasturl = HttpContext.Current.Request.Url.ToString();
                string extension = "";

                // Path.GetExtension rejects characters that are not allowed in paths. This first
                // call, on the full URL with its query, therefore works as a character check, and
                // such URLs end with a not-found page and no log entry.
                try
                {
                    extension = Path.GetExtension((lasturl)).ToLower();

                }
                catch
                {
                    this.Server.ClearError();
                    Fun.To404("网址带有非法字符！");
                    return;
                }
                // The extension is then taken without the query, so /a/b.php?x=1 gives ".php".
                lasturl = lasturl.Split('?')[0];
                extension = Path.GetExtension((lasturl)).ToLower();
                string msg = "";
                // An HttpException keeps its own status code, for example 404 for a missing page;
                // access denial becomes 403 and anything else 500.
                int errornum = 500;
                if (ex is HttpException)
                {
                    errornum = (ex as HttpException).GetHttpCode();
                }
                else if (ex is UnauthorizedAccessException)
                {
                    errornum = 403;
                }
                // Missing images, styles and scripts get a short not-found page and are neither
                // counted nor logged.
                if (extension == ".jpg" || extension == ".gif" || extension == ".png" || extension == ".css" || extension == ".js")
                {
                    if (errornum == 404)
                    {
                        this.Server.ClearError();
                        msg = "相关资源找不到！<a href=\"/\">返回</a>";
                        Fun.To404(msg);
                        return;
                    }

                }


                string urlreferrer = "";
                string useragent = "";

                if (HttpContext.Current.Request.UserAgent != null)

                    useragent = HttpContext.Current.Request.UserAgent;

                if (HttpContext.Current.Request.UrlReferrer != null)

                    urlreferrer = HttpContext.Current.Request.UrlReferrer.ToString();

                // RawUrl is lower-cased, so every substring test below ignores case.
                string url = HttpContext.Current.Request.RawUrl.ToLower();
                // The log title carries the status, for example "nouser:404".
                string msgtitle = "nouser:" + errornum.ToString();
                string myip = Fun.GetRealIP();

                int isip = 0;
                int isstop = 0;

                // IsAllowIP 1 is the allow-list mode that BeginRequest uses, and it turns off
                // every ban below. Only 0 lets this handler add IPs through
                // IpCachebll.IpCachelistSet.
                isip = E_settingbll.Sitesetting.IsAllowIP;

                // Requests that look like probes are counted per session. The count is stored as a
                // string. The first hit stores "1", and the fifth raises it to 5, which exceeds 4
                // and bans the IP. An error raised before session state is acquired (an address
                // no page takes, such as a missing .axd) has no session and is not counted.
                if (extension == ".php" || extension == ".jsp" || extension == ".asp" || url.Contains("win.ini") || url.Contains(".action") || url.Contains("(select") || url.Contains("waitfor"))
                {
                    int stopclick = 1;
                    System.Web.SessionState.HttpSessionState session = HttpContext.Current.Session;

                    if (session != null && session["stopcount"] != null)
                    {
                        stopclick = Fun.Toint(session["stopcount"].ToString());
                        stopclick++;
                        session["stopcount"] = stopclick.ToString();
                    }
                    else if (session != null)
                        session["stopcount"] = "1";

                    if (stopclick > 4)
                    {
                        if (isip == 0)
                        {
                            IpCachebll.IpCachelistSet(myip);
                            isstop = 1;
                            Mvc_logbll.Insert(2, 2, msgtitle, url, urlreferrer, "处理结果：非法访问，IP：" + myip + "已被禁用。" + "\r\n" + "信息: " + ex.GetBaseException().Message + Environment.NewLine + "。" + "\r\n" + "堆叠内容: " + ex.StackTrace + Environment.NewLine + "\r\n" + "扩展名: " + extension, myip);

                        }
                    }

                }
                // A ban from the probe count takes precedence over the status code: that request
                // gets access denied whatever its status.
                if (isstop == 1)
                {
                    this.Server.ClearError();
                    msg = "access denied! <a href=\"/\">返回</a>";
                    Fun.To404(msg);
                }
                else if (errornum == 404)
                {

                    // Old shoujibao URLs are sent by 301 to the same path under shouji. For
                    // example, /shoujibao/a.html splits into "/" and "/a.html", which gives
                    // Fun.Webdirectory + "shouji/a.html".
                    if (url.Contains("shoujibao/"))
                    {
                        string[] abc = System.Text.RegularExpressions.Regex.Split(url, "shoujibao", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        string newurl = "";
                        if (abc.Length > 1)
                        {
                            newurl = Fun.Webdirectory + "shouji" + abc[1];
                            this.Server.ClearError();
                            Fun.To301mvc(newurl);
                            return;
                        }
                    }

                    // Search crawler user agents get a plain not-found page, with no ban and no
                    // log entry.
                    if (useragent.Contains("Baiduspider"))
                    {

                        this.Server.ClearError();
                        msg = "服务器错误！<a href=\"/\">返回</a>";
                        Fun.To404(msg);

                    }
                    else if (useragent.Contains("Googlebot"))
                    {
                        this.Server.ClearError();
                        msg = "服务器错误！<a href=\"/\">返回</a>";
                        Fun.To404(msg);
                    }
                    else
                    {
                        // For other 404s, requests for the listed installer, admin,
                        // backup-archive, editor or database-tool paths ban the IP when IsAllowIP
                        // is 0, and any .7z request is banned outright. Such a request still gets
                        // the not-found page below, not the access-denied one.
                        if (extension == ".php")
                        {
                            if (url.Contains("/setup.php") || url.Contains("login.php") || url.Contains("/download.php") || url.Contains("/mycak.php") || url.Contains("/service.php") || url.Contains("/md5.php") || url.Contains("/admin.php")
                                || url.Contains("/install.php") || url.Contains("/install/index.php") || url.Contains("admin/index.php") || url.Contains("laobiao.php") ||
                                url.Contains("/inc.php") || url.Contains("/editor.php"))
                            {
                                if (isip == 0)
                                {
                                    isstop = 1;
                                    IpCachebll.IpCachelistSet(myip);
                                }
                            }
                        }
                        else if (extension == ".7z")
                        {
                            if (isip == 0)
                            {
                                IpCachebll.IpCachelistSet(myip);
                                isstop = 1;
                            }
                        }
                        else if (extension == ".zip")
                        {
                            if (url.Contains("/www.zip") || url.Contains("/1.zip") || url.Contains("/web.zip") || url.Contains("/wwwroot.zip") || url.Contains("/database.zip"))
                            {
                                if (isip == 0)
                                {
                                    isstop = 1;
                                    IpCachebll.IpCachelistSet(myip);
                                }
                            }
                        }
                        else if (extension == ".rar")
                        {
                            if (url.Contains("/www.rar") || url.Contains("/1.rar") || url.Contains("/web.rar") || url.Contains("/wwwroot.rar") || url.Contains("/database.rar"))
                            {
                                if (isip == 0)
                                {
                                    IpCachebll.IpCachelistSet(myip);
                                    isstop = 1;
                                }
                            }
                        }
                        else if (extension == ".action")
                        {
                            if (url.Contains("login.action") || url.Contains("search.action") || url.Contains("/reg.action") || url.Contains("/init.action"))
                            {
                                if (isip == 0)
                                {
                                    IpCachebll.IpCachelistSet(myip);
                                    isstop = 1;
                                }
                            }
                        }
                        else if (extension == ".asp")
                        {
                            if (url.Contains("inc/data.asp") || url.Contains("img/manage.asp") || url.Contains("/uploadfile/index.asp") ||
                                url.Contains("/css.asp") || url.Contains("/mdb.asp") || url.Contains("/hack.asp") || url.Contains("/abc.asp") || url.Contains("/cmd.asp") || url.Contains("/10.asp") || url.Contains("admin/x.asp"))
                            {
                                if (isip == 0)
                                {
                                    IpCachebll.IpCachelistSet(myip);
                                    isstop = 1;
                                }
                            }
                        }
                        else
                        {
                            if (url.Contains("/fckeditor") || url.Contains("/phpmyadmin") || url.Contains("/phpadmin"))
                            {
                                if (isip == 0)
                                {
                                    IpCachebll.IpCachelistSet(myip);
                                    isstop = 1;
                                }
                            }
                        }
                        // When Fun.Islocal is "1", missing content pages (.html under /content/)
                        // and newly banned IPs are logged; every other 404 is cleared silently.
                        if (Fun.Islocal == "1")
                        {
                            if ((extension == ".html" && url.Contains("/content/")) || isstop == 1)
                            {
                                Mvc_logbll.Insert(2, 2, msgtitle, url, urlreferrer, "IP已被禁止 " + "信息: " + ex.GetBaseException().Message + Environment.NewLine + "。" + "\r\n" + "堆叠内容: " + ex.StackTrace + Environment.NewLine + "\r\n" + "扩展名: " + extension, myip);

                            }
                            this.Server.ClearError();
                        }
                        else
                        {
                            this.Server.ClearError();
                        }
                        msg = "找不到页面！<a href=\"/\">返回</a>";
                        Fun.To404(msg);

                    }
                }
                else
                {
                    // Every error reaching this branch is logged with its base message and stack
                    // trace before the page is chosen.
                    Mvc_logbll.Insert(2, 2, msgtitle, url + "", urlreferrer, "错误信息: " + ex.GetBaseException().Message + Environment.NewLine + "。" + "\r\n" + "堆叠内容: " + ex.StackTrace, myip);

                    // The error is cleared and a generic page shown only when Islocal is "0";
                    // otherwise it stays for ASP.NET's own error display.
                    if (Fun.Islocal == "0")
                    {
                        this.Server.ClearError();
                        msg = "服务器错误！<a href=\"/\">返回</a>";
                        Fun.To404(msg);

                    }
                    else
                    {
                    }
                }
            }
        }
        /// <summary>
        /// E_type 0 maps the issue routes to Content and any other value to Magazine, and Ispage 1
        /// adds the {id}_{page}.html route. A failure reading the settings is rethrown so that
        /// RegisterRoutes falls back.
        /// </summary>
        protected static void RouteUser(RouteCollection routes)
        {

            int newpaperid = 0;
            int pagemode = 0;
            //中文新路由
            try
            {
                newpaperid = E_settingbll.Sitesetting.E_type;
                pagemode = E_settingbll.Sitesetting.Ispage;
            }
            catch (Exception ex)

            {
                throw ex;
            }
            if (newpaperid == 0)
            {

                routes.MapRoute(
                    "报刊多少期首页(报刊)", // Route name
                    // URL with parameters
                    "content/{yyyy}-{mm}/{dd}",
                    new { controller = "Content", action = "Eachqi", yyyy = "", mm = "", dd = "" }, // Parameter defaults
                    new
                    {
                        yyyy = @"[0-9]+",
                        mm = @"[0-9]+",
                        dd = @"[0-9]+"
                    }
                    );
                //报刊多少期版面概览列表


                routes.MapRoute(
                    "报刊多少期版面概览", // Route name
                    // URL with parameters
                    "content/{yyyy}-{mm}/{dd}/menu",
                    new { controller = "Content", action = "Menu", yyyy = "", mm = "", dd = "" }, // Parameter defaults
                    new
                    {
                        yyyy = @"[0-9]+",
                        mm = @"[0-9]+",
                        dd = @"[0-9]+"
                    }
                    );




                //报刊多少期内容详细页--第二页
                if (pagemode == 1)
                {
                    // Must precede the {id}.html route: content/12-3/4/42_2.html gives id 42 and
                    // page 2. Without this route, that URL fails {id}.html, whose id must be all
                    // digits, and lands on the {pageen} route with pageen "42_2.html".
                    routes.MapRoute(
                "内容详细页-第二页(报刊)", // Route name
                // URL with parameters
                "content/{yyyy}-{mm}/{dd}/{id}_{page}.html",
                new
                {
                    controller = "Content",
                    action = "View",
                    yyyy = "",
                    mm = "",
                    dd = "",
                    id = "",
                    page = ""
                }, // Parameter defaults
                new
                {
                    yyyy = @"[0-9]+",
                    mm = @"[0-9]+",
                    dd = @"[0-9]+",
                    id = @"[0-9]+"
                }
                );
                }
                //报刊多少期内容详细页
                routes.MapRoute(
                   "内容详细页(报刊)", // Route name
                   // URL with parameters
                   "content/{yyyy}-{mm}/{dd}/{id}.html",
                   new
                   {
                       controller = "Content",
                       action = "View",
                       yyyy = "",
                       mm = "",
                       dd = "",
                       id = "",
                       page = ""
                   }, // Parameter defaults
                   new
                   {
                       yyyy = @"[0-9]+",
                       mm = @"[0-9]+",
                       dd = @"[0-9]+",
                       id = @"[0-9]+"
                   }
                   );
                //报刊多少期版面详细页

                routes.MapRoute(
                  "报刊多少期A1版(报刊)", // Route name
                  // URL with parameters
                  "content/{yyyy}-{mm}/{dd}/edition{pageen}.html",
                  new { controller = "Content", action = "Edition", yyyy = "", mm = "", dd = "", pageen = "" }, // Parameter defaults
                  new
                  {
                      yyyy = @"[0-9]+",
                      mm = @"[0-9]+",
                      dd = @"[0-9]+"
                  }
                  );
                // Takes any fourth segment not claimed above, so it stays after the menu and .html
                // routes.
                routes.MapRoute(
                  "报刊多少期A1版(报刊)2", // Route name
                  // URL with parameters
                  "content/{yyyy}-{mm}/{dd}/{pageen}",
                  new { controller = "Content", action = "Edition", yyyy = "", mm = "", dd = "", pageen = "" }, // Parameter defaults
                  new
                  {
                      yyyy = @"[0-9]+",
                      mm = @"[0-9]+",
                      dd = @"[0-9]+"
                  }
                  );


                // A URL such as content/world-news/c12.do gives classen "world-news" and id 12.
                // The date routes reject it because yyyy must be digits.
                routes.MapRoute(
   "内容列表(新闻)", // Route name
   // URL with parameters
   "content/{classen}/c{id}.do",
   new
   {
       controller = "Content",
       action = "Catalog",
       classen = "",
       id = ""
   }, // Parameter defaults
   new
   {

       classen = @"[a-zA-Z0-9-]*",
       id = @"(\d)+"
   }
   );

            }
            else
            {//杂志

                //报刊多少期首页
                routes.MapRoute(
                    "报刊多少期首页(杂志)", // Route name
                                      // URL with parameters
                    "content/{yyyy}-{mm}/{dd}",
                    new { controller = "Magazine", action = "Eachqi", yyyy = "", mm = "", dd = "" }, // Parameter defaults

                    new
                    {
                        yyyy = @"[0-9]+",
                        mm = @"[0-9]+",
                        dd = @"[0-9]+"
                    }
                    );
                //报刊多少期版面概览列表


                routes.MapRoute(
                    "报刊多少期版面概览(杂志)", // Route name
                    // URL with parameters
                    "content/{yyyy}-{mm}/{dd}/menu",
                    new { controller = "Magazine", action = "Menu", yyyy = "", mm = "", dd = "" }, // Parameter defaults
                    new
                    {
                        yyyy = @"[0-9]+",
                        mm = @"[0-9]+",
                        dd = @"[0-9]+"
                    }
                    );

                //报刊多少期内容详细页--第二页
                if (pagemode == 1)
                {
                    // The same page split as the newspaper branch, sent to Magazine.View.
                    routes.MapRoute(
                "内容详细页-第二页(杂志)", // Route name
                // URL with parameters
                "content/{yyyy}-{mm}/{dd}/{id}_{page}.html",
                new { controller = "Magazine", action = "View", yyyy = "", mm = "", dd = "", id = "", page = "" }, // Parameter defaults
                new
                {
                    yyyy = @"[0-9]+",
                    mm = @"[0-9]+",
                    dd = @"[0-9]+",
                    id = @"[0-9]+"
                }
                );
                }
                //报刊多少期内容详细页
                routes.MapRoute(
                   "内容详细页(杂志)", // Route name
                                   // URL with parameters
                   "content/{yyyy}-{mm}/{dd}/{id}.html",
                   new { controller = "Magazine", action = "View", yyyy = "", mm = "", dd = "", id = "", page = "" }, // Parameter defaults
                   new
                   {
                       yyyy = @"[0-9]+",
                       mm = @"[0-9]+",
                       dd = @"[0-9]+",
                       id = @"[0-9]+"
                   }
                   );
                //报刊多少期版面详细页
                routes.MapRoute(
                  "报刊多少期A1面(杂志)", // Route name
                  // URL with parameters
                  "content/{yyyy}-{mm}/{dd}/edition{pageen}.html",
                  new { controller = "Magazine", action = "Edition", yyyy = "", mm = "", dd = "", pageen = "" }, // Parameter defaults
                  new
                  {
                      yyyy = @"[0-9]+",
                      mm = @"[0-9]+",
                      dd = @"[0-9]+"
                  }
                  );
                routes.MapRoute(
                  "报刊多少期A1面(杂志)2", // Route name
                  // URL with parameters
                  "content/{yyyy}-{mm}/{dd}/{pageen}",
                  new { controller = "Magazine", action = "Edition", yyyy = "", mm = "", dd = "", pageen = "" }, // Parameter defaults
                  new
                  {
                      yyyy = @"[0-9]+",
                      mm = @"[0-9]+",
                      dd = @"[0-9]+"
                  }
                  );


                routes.MapRoute(
  "内容列表(杂志)", // Route name
  // URL with parameters
  "content/{classen}/c{id}.do",
  new { controller = "Magazine", action = "Catalog", classen = "", id = "" }, // Parameter defaults
  new
  {
      classen = @"[a-zA-Z0-9-]*",
      id = @"(\d)+"
  }
  );

            }




        }

        /// <summary>
        /// Maps routes from the rows of sql. Type 0 sets the default controller of the two
        /// catch-all routes from the first column. Type 1 maps three news routes per row and uses
        /// the row index to keep route names distinct. An empty result maps nothing; only an
        /// exception sends RegisterRoutes to its fallback.
        /// </summary>
        protected static void Route(string sql, int type, RouteCollection routes)
        {
            string dalei = "";
            using (DataTable tb = DB.ExecuteReader(sql, null))
            {
                int i = 0;
                if (tb != null && tb.Rows.Count > 0)
                {
                    foreach (DataRow dr in tb.Rows)
                    {
                        // The first column is URL-encoded, then trimmed, before it is used as a
                        // controller name or URL segment.
                        dalei = Fun.Urlencode(dr.ItemArray[0].ToString()).Trim();
                        if (type == 0)
                        {
                            // Values longer than two characters name the controller. Shorter ones,
                            // including empty, fall back to Home when E_type is 8 and to Main
                            // otherwise.
                            if (dalei.Trim().Length > 2)
                            {
                                routes.MapRoute(
                                    "默认2", // Route name
                                    "{controller}/{action}/{id}/{id2}", // URL with parameters
                                    new { controller = dalei, action = "Index", id = UrlParameter.Optional, id2 = UrlParameter.Optional } // Parameter defaults
                                    );
                                routes.MapRoute(
                                               "默认", // Route name
                                               "{controller}/{action}/{id}", // URL with parameters
                                               new { controller = dalei, action = "Index", id = UrlParameter.Optional }
                                               );
                            }
                            else
                            {
                                if (E_settingbll.Sitesetting.E_type == 8)
                                {

                                    routes.MapRoute(
                                   "默认2", // Route name
                                   "{controller}/{action}/{id}/{id2}", // URL with parameters
                                   new { controller = "Home", action = "Index", id = UrlParameter.Optional, id2 = UrlParameter.Optional } // Parameter defaults
                                   );
                                    routes.MapRoute(
                                                   "默认", // Route name
                                                   "{controller}/{action}/{id}", // URL with parameters
                                                   new { controller = "Home", action = "Index", id = UrlParameter.Optional }
                                                   );
                                }
                                else
                                {
                                    routes.MapRoute(
                                   "默认2", // Route name
                                   "{controller}/{action}/{id}/{id2}", // URL with parameters
                                   new { controller = "Main", action = "Index", id = UrlParameter.Optional, id2 = UrlParameter.Optional } // Parameter defaults
                                   );
                                    routes.MapRoute(
                                                   "默认", // Route name
                                                   "{controller}/{action}/{id}", // URL with parameters
                                                   new { controller = "Main", action = "Index", id = UrlParameter.Optional }
                                                   );
                                }
                            }




                        }
                        else if (type == 1)
                        {
                            // An empty category name writes a message with the row's second column
                            // and a link to the admin area, then ends the response.
                            if (dalei == "")
                            {
                                System.Web.HttpContext.Current.Response.Write("大分类英文名不能为空：" + dr.ItemArray[1].ToString());
                                System.Web.HttpContext.Current.Response.Write("<br />" + "这里进入后台： " + "<a href=\"admin\">后台管理</a>");
                                System.Web.HttpContext.Current.Response.End();
                            }
                            // For a category "sports" this maps news/sports,
                            // news/sports/item/{name} and news/sports/view/{id}.html.
                            routes.MapRoute(
                            "新闻大分类" + i.ToString(), // Route name
                            "news/" + dalei, // URL with parameters
                            new { controller = "News", action = "Index", massenname = dalei } // Parameter defaults
                             );


                            routes.MapRoute(
    "新闻分类列表页" + i.ToString(), // Route name
   "news/" + dalei + "/item/{name}", // URL with parameters
    new { controller = "News", action = "Item", massenname = dalei, name = "" } // Parameter defaults
    );



                            routes.MapRoute(
                            "新闻大分类详细信息页" + i.ToString(), // Route name
                            "news/" + dalei + "/view/{id}.html", // URL with parameters
                            new { controller = "News", action = "View", classen = dalei, id = "" } // Parameter defaults
                            );
                        }

                        i++;

                    }
                }

            }
        }

        /// <summary>
        /// MVC's handler is run through its synchronous entry, where Mono ends a request that
        /// Response.Redirect or Response.End stops inside an action as ASP.NET does, instead of
        /// reporting the thread abort as an error.
        /// </summary>
        protected void Application_PostMapRequestHandler(object sender, EventArgs e)
        {
            // Handler is an MvcHandler only for requests routed to MVC; ignored routes and other
            // handlers are left as they are.
            MvcHandler mvc = HttpContext.Current.Handler as MvcHandler;
            if (mvc != null)
                HttpContext.Current.Handler = new SyncMvcHandler(mvc);
        }

        /// <summary>
        /// An answer that sets a cookie is not served to others from the output cache, as ASP.NET
        /// keeps no such answer; Mono's would hand the first reader's session cookie to everyone.
        /// </summary>
        protected void Application_PostReleaseRequestState(object sender, EventArgs e)
        {
            // Runs after the handler and the release of session state, so cookies added while the
            // request ran are counted.
            if (Response.Cookies.Count > 0) Response.Cache.AddValidationCallback(Refuse, null);
        }

        /// <summary>Refuses a kept answer whenever it would be served from the output cache.</summary>
        internal static void Refuse(HttpContext context, object data, ref HttpValidationStatus status)
        {
            // Invalid drops the cached copy, and the request is then handled afresh.
            status = HttpValidationStatus.Invalid;
        }

        /// <summary>
        /// The IRequiresSessionState marker keeps session state loaded: ASP.NET checks the handler
        /// set here, not the wrapped MvcHandler, when it acquires session state later in the
        /// pipeline.
        /// </summary>
        class SyncMvcHandler : IHttpHandler, System.Web.SessionState.IRequiresSessionState
        {
            readonly IHttpHandler mvc;

            public SyncMvcHandler(IHttpHandler mvc) { this.mvc = mvc; }

            /// <summary>
            /// Each wrapper carries one request's MvcHandler, so it is not reused.
            /// </summary>
            public bool IsReusable { get { return false; } }

            public void ProcessRequest(HttpContext context) { mvc.ProcessRequest(context); }
        }

        bool flag(string userdomain)
        {
            bool isHave = false;
            return isHave;
        }


        protected void Application_BeginRequest(object sender, EventArgs e)
        {


            string url = System.Web.HttpContext.Current.Request.Url.ToString();
            // Only the path is matched below: a query string or host naming a skipped folder
            // does not skip the IP checks.
            string nowurl = System.Web.HttpContext.Current.Request.Path.ToLower();

            // Both names are wrapped in slashes, so only a whole segment matches: a value of data
            // gives /data/, which matches /data/x.jpg but not /mydata/x.jpg.
            string adminpath = "/" + Fun.ManageDirectory.ToLower() + "/";
            string savepath = "/" + Fun.Savedata.ToLower() + "/";

            // Admin, data, install, API, theme, script, editor and icon paths skip the IP checks
            // and logging below.
            if (nowurl.Contains(adminpath))
            {
                return;
            }
            if (nowurl.Contains(savepath))
            {
                return;
            }
            if (nowurl.Contains("install/"))
            {
                return;
            }
            if (nowurl.Contains("/comja/"))
            {
                return;
            }
            if (nowurl.Contains("/api/"))
            {
                return;
            }
            if (nowurl.Contains("themes/"))
            {
                return;
            }
            if (nowurl.Contains("jquery/"))
            {
                return;
            }
            if (nowurl.Contains("jqueryfile/"))
            {
                return;
            }
            if (nowurl.Contains("/userinc/"))
            {
                return;
            }
            if (nowurl.Contains("favicon"))
            {
                return;
            }

            if (nowurl.Contains("editors/"))
            {
                return;
            }
            if (nowurl.Contains("webresource.axd"))
            {
                return;
            }
            // A .php or .jsp anywhere in the path gets a not-found page before the IP lookup, and
            // Response.End stops the request there.
            if (nowurl.Contains(".php") || nowurl.Contains(".jsp"))
            {
                HttpContext.Current.Response.TrySkipIisCustomErrors = true;
                string msg = "404 error";
                Fun.To404(msg);
                HttpContext.Current.Response.End();
            }

            string myip = Fun.GetRealIP();
           bool isip = false;
            try
            {
                // StartIP throwing is taken to mean that setup or the database is missing, so the
                // request gets an install link instead.
                isip = IpCachebll.StartIP(myip);
            }
            catch
            {
                string msg = "IP库读取错误：网站程序未安装或者数据库未连接！<a href=\"/Install/Default.aspx\">进入安装</a>";
                Fun.To404(msg);
                HttpContext.Current.Response.End();
                return;
            }

            // isip means different things in each mode. With IsAllowIP 0 a hit blocks the IP; with
            // IsAllowIP 1 only a hit lets it in.
            if (E_settingbll.Sitesetting != null)
            {
                int isallowip = 0;

                isallowip = E_settingbll.Sitesetting.IsAllowIP;

                if (isip)
                {
                    if (isallowip == 0)
                    {
                        HttpContext.Current.Response.TrySkipIisCustomErrors = true;
                        string msg = "您没有权限访问！IP:" + myip + "被禁止！";
                        Fun.To403(msg);//无权限访问
                        HttpContext.Current.Response.End();
                        return;
                    }


                }
                else
                {
                    if (isallowip == 1)
                    {
                        // In allow-list mode, loopback and an empty IP are let through, returning
                        // before the logging step.
                        if (myip == "127.0.0.1" || myip == "" || myip == "::1")
                        {
                            return;
                        }

                        HttpContext.Current.Response.TrySkipIisCustomErrors = true;

                        // One configured site name is redirected to Api/NoRight instead of being
                        // shown the 403 page.
                        if (Data.Bkname == "示例日报")
                        {
                            HttpContext.Current.Response.Redirect(Fun.Webdirectory + "Api/NoRight");
                        }
                        else
                        {
                            string msg = "您没有权限访问，请检查你的IP是否在白名单内！";
                            Fun.To403(msg);//无权限访问
                        }



                        HttpContext.Current.Response.End();
                        return;
                    }
                }


                int isincc = 0;
                isincc = E_settingbll.Sitesetting.IsCC;
                // Access logging runs only when IsCC is 1 and the site is not in allow-list mode.
                // A cached "adminlog" entry switches it from IP-only records to full ones with
                // URL, agent, referrer, X-Forwarded-For and socket address.
                if (isincc == 1 && isallowip == 0)
                {
                    if (myip != "")
                    {


                        string ccname = "adminlog";

                        if (HttpRuntime.Cache[ccname] != null)
                        {
                            string useragent = "";


                            if (HttpContext.Current.Request.UserAgent != null)

                                useragent = HttpContext.Current.Request.UserAgent;



                            string urlreferrer = "";

                            if (HttpContext.Current.Request.UrlReferrer != null)

                                urlreferrer = HttpContext.Current.Request.UrlReferrer.ToString();

                            string IPagent = "";
                            if (HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] != null)

                                IPagent = HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"].ToString();

                            IpLogMorebll ip = new IpLogMorebll();
                            ip.Url1 = url;
                            ip.Userip = myip;
                            ip.Useragent = useragent;
                            ip.Referurl = urlreferrer;
                            ip.IPagent = IPagent;
                            // UserHostAddress is the connecting address, kept beside Userip, which
                            // comes from Fun.GetRealIP.
                            ip.IPaddr = Request.UserHostAddress;
                            ip.StartLogThread();
                        }
                        else
                        {
                            IpLogbll iplog = new IpLogbll();
                            iplog.Userip = myip;
                            iplog.StartLogThread();

                        }

                    }
                }
            }
        }

        /// <summary>
        /// The output-cache keys the actions name: "skincache" varies by the reader's skin,
        /// "usercache" by the skin and the signed-in reader (cookie user_en), so no reader is
        /// given a page cached for another skin or another reader.
        /// </summary>
        public override string GetVaryByCustomString(HttpContext context, string custom)
        {
            string skin = ViewEngineExtension.GetSelectSkinName(new HttpContextWrapper(context));
            switch (custom)
            {
                case "skincache":
                    return "skin=" + skin;
                case "usercache":
                    HttpCookie user = context.Request.Cookies["user_en"];
                    // With skin "blue" and a cookie value of "abc" this gives
                    // "skin=blue;user=abc"; without the cookie it gives "skin=blue;user=".
                    return "skin=" + skin + ";user=" + (user == null ? "" : user.Value);
            }
            // Other strings go to the base class, which handles "browser".
            return base.GetVaryByCustomString(context, custom);
        }
    }
}
