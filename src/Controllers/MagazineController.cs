using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvccom;
using Mvcbll;
using Mvcmode;
using MvcViewEngine;


namespace Obvavo.Controllers
{
    public class MagazineController : ApplicationController
    {
        /// <summary>
        /// Served from the output cache for 935 seconds. VaryByParam "none" means query-string
        /// values do not split the cache, but yyyy/mm/dd come from the route path, which is part of
        /// the cache key, so each issue date is cached separately. VaryByCustom "usercache" adds
        /// the key computed by the application's GetVaryByCustomString.
        /// </summary>
        [OutputCache(Duration = 935, VaryByParam = "none", VaryByCustom = "usercache", Order = 2)]
        public ActionResult Eachqi(string yyyy, string mm, string dd)
        {
            // Stops ASP.NET from sending "Vary: *", which would keep browsers and proxies from
            // reusing the cached response.
            Response.Cache.SetOmitVaryStar(true);
            string BuyString = VersionLimit.TrialFinish();
            // TrialFinish returns a message longer than five characters only when the page must be
            // blocked. In that case the message is written out raw and no view is rendered.
            if (BuyString.Length > 5)
            {
                Response.Write(BuyString);
                return new EmptyResult();
            }

            int E_type = Fun.Toint(ViewData["E_type"].ToString());
            string Webd = ViewData["Webd"].ToString();
            string EachqiDate = "";

            E_eachqi qi = new E_eachqi();
            // getqi resolves the issue for the given date parts. An Id of 0 is treated below as
            // "no issue found".
            qi = E_eachqibll.getqi(yyyy, mm, dd);
            ViewData["eachqi"] = qi;
            EachqiDate = qi.Issuedate.ToString();

            ViewData["issuedate"] = EachqiDate;
            // Id 0 means there is no issue record to show. The response is just a link to the
            // admin area, and only the base URL differs between Linux and other hosts.
            if (qi.Id == 0)
            {
                if (Fun.IsLinux == 1) Response.Write("数据库没有报刊记录,请进入后台填加报刊……<br> <a href=\"" + Fun.PaperWebUrl + Fun.ManageDirectory + "/\">进入后台管理</a>");
                else Response.Write("数据库没有报刊记录,请进入后台填加报刊……<br> <a href=\"" + Fun.Webdirectory + Fun.ManageDirectory + "/\">进入后台管理</a>");
                return new EmptyResult();
            }

            List<E_eachqi> allqi = new List<E_eachqi>();
            // Loads the 50 entries of page 1 for the issue picker.
            allqi = E_eachqibll.qilist(50, 1);
            ViewData["allqi"] = allqi;

            string preqihref = "";
            string nextqihref = "";
            // QiNext fills both hrefs by reference, so they must start as empty strings, not null.
            E_eachqibll.QiNext(qi.Id, ref preqihref, ref nextqihref);

            ViewData["preqihref"] = preqihref;
            ViewData["nextqihref"] = nextqihref;


            List<E_qiclass> qiclass = new List<E_qiclass>();

            E_qiclassbll Eqc = new E_qiclassbll();
            // Gets the section list for this issue. The meaning of the three trailing numbers is
            // defined inside e_qiclass_list.
            qiclass = Eqc.e_qiclass_list(qi.Id, 0, 0, 3);

            ViewData["qiclasslist"] = qiclass;

            string skinitem = MvcViewEngine.ViewEngineExtension.GetSelectSkinName(this.HttpContext);
            // The "kailin" skin never reads three_editions, so the lookup of the four neighbouring
            // issues is skipped for it.
            switch (skinitem)
            {
                case "kailin":
                    break;
                default:
                    string threeqinum = E_eachqibll.threeqiids(qi.Id, 4); ;
                    List<E_eachedition> three_editions = new List<E_eachedition>();
                    E_eacheditionbll.Threeedition(threeqinum, ref three_editions);
                    ViewData["three_editions"] = three_editions;
                    break;
            }

            string eachqinm = E_eachqibll.eachqiname(EachqiDate, qi.Totalqi, 0);

            // Title, Keywords and Description already hold site-wide values set before the action
            // runs. Each action prepends its own text to them rather than replacing them.
            ViewData["Title"] = eachqinm + "_" + ViewData["Title"];
            ViewData["Keywords"] = eachqinm + "," + ViewData["Keywords"];
            ViewData["Description"] = eachqinm + "," + ViewData["Description"];

            string ishome = "0";
            string topmenu = "";
            // The top menu is built only when Fun.Isnews is "1". Otherwise the view receives an
            // empty string.
            if (Fun.Isnews == "1")
            {
                E_classbll Ec = new E_classbll();
                topmenu = Ec.Con(0, ishome, 0);
            }
            ViewData["topmenu"] = topmenu;
            ViewData["ishome"] = ishome;





            Datetimeshow Ds = new Datetimeshow();
            ViewData["today"] = Ds.nowstr(0);
            // Produces a header such as "<paper name> <date> <weekday>". EachqiDate is parsed back
            // from the date string.
            ViewData["issuedate_cn"] = Data.Bkname + " &nbsp;" + Datetimeshow.Dateshow(Fun.Totime(EachqiDate), 2) + " " + Ds.weekday(Fun.Totime(EachqiDate));


            string footmenu = "";
            footmenu = Mvc_corp.Con_About(0); ViewData["footmenu"] = footmenu;
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.talvera.com/\" target=\"blank\">talvera.com</a></span>";

            return View();
        }


        /// <summary>
        /// Cached for 370 seconds. The page code in pageen is a route value, so each page gets its
        /// own cache entry.
        /// </summary>
        [OutputCache(Duration = 370, VaryByParam = "none", VaryByCustom = "usercache", Order = 2)]
        public ActionResult Edition(string yyyy, string mm, string dd, string pageen)
        {
            Response.Cache.SetOmitVaryStar(true);
            string BuyString = VersionLimit.TrialFinish();
            if (BuyString.Length > 5)
            {
                Response.Write(BuyString);
                return new EmptyResult();
            }


            int E_type = Fun.Toint(ViewData["E_type"].ToString());
            string Webd = ViewData["Webd"].ToString();
            int Totalqi = 0;
            string EachqiDate = "";
            E_eachqi qi = new E_eachqi();
            E_eachedition ed = new E_eachedition();

            // pageen is expected to look like "<id>_<page name>". Only the part after the first
            // underscore (name[1]) is used, for the "第…版" title. Input without an underscore is
            // rejected before any lookup.
            string[] name = pageen.Split('_');
            if (name.Length < 2)
            {
                Response.Write("找不到所在版面!"); Response.End();
                return new EmptyResult();
            }
            // each_edition fills qi and ed by reference. A null qi means the issue does not exist
            // or is not set to show on the front end, and gets a 404.
            E_eacheditionbll.each_edition(yyyy, mm, dd, pageen, ref qi, ref ed);
            if (qi == null)
            {

                Response.StatusCode = 404;
                Response.Clear();
                Response.Write("找不到所在刊期!或者刊期未设为前台显示");
                return new EmptyResult();
            }

            Totalqi = qi.Totalqi; EachqiDate = qi.Issuedate.ToString();
            ViewData["eachqi"] = qi;

            string pgnm = name[1];
            // A found issue with Id 0 is also treated as missing, but unlike the null case it
            // keeps a 200 status.
            if (qi.Id == 0)
            {
                Response.Write("找不到所在刊期!");
                Response.End();
                return new EmptyResult();
            }

            string Title = "";
            // When E_type is 0 the page is called "版" (newspaper page); any other value uses "面".
            if (E_settingbll.Sitesetting.E_type == 0) Title = "第" + pgnm + "版：" + ed.Pagetitle;
            else Title = "第" + pgnm + "面：" + ed.Pagetitle;

            ViewData["issuedate"] = EachqiDate;


            string preqihref = "";
            string nextqihref = "";
            E_eachqibll.QiNext(qi.Id, ref preqihref, ref nextqihref);

            ViewData["preqihref"] = preqihref;
            ViewData["nextqihref"] = nextqihref;

            StringBuilder path = new StringBuilder();
            string eachqinm = E_eachqibll.eachqiname(EachqiDate, 0,0);
            path.Append("<a href=\"");
            path.Append(ViewData["webd"].ToString());
            path.Append("\" >");
            path.Append(ViewData["Sitename"].ToString());
            path.Append("</a>");
            path.Append("<span>&gt;</span><a href=\"");
            path.Append(Linkeachqi.eachqi(EachqiDate, 0));
            path.Append("\">");
            path.Append(eachqinm);
            path.Append("</a><span>&gt;</span>");

            ViewData["path"] = path.ToString(); path = null;

            string mapstring = "";
            // Pagemap returns the image-map HTML and, by reference, the page picture, which
            // replaces Pagepic.
            ed.Pagemap = E_eacheditionbll.Pagemap(ed, ed.Id,ref  mapstring);
            ed.Pagepic = mapstring;
            if (!ed.Pagepdf.ToLower().Contains("://"))
            {
                if (Fun.IsMobileWeb == "1") ed.Pagepdf = Fun.PaperWebUrl + ed.Pagepdf;
                else ed.Pagepdf = Webd + ed.Pagepdf;
            }

            string prelink = ed.Prelink;
            string nextlink = ed.Nextlink;
            // An empty Prelink means no stored neighbour links exist, so they are computed from
            // the page order. EditionNext returns "no" when there is no neighbour. That
            // marker is left without the Webd prefix so the view can still recognise it.
            if (prelink == "")
            {
                E_eacheditionbll.EditionNext(qi.Id, ed.Id, EachqiDate, ref prelink, ref nextlink);
                if (prelink != "no") prelink = Webd + prelink;
                if (nextlink != "no") nextlink = Webd + nextlink;
            }
            ed.Prelink = prelink;
            ed.Nextlink = nextlink;

            List<E_news> newsList = new List<E_news>();
            newsList = E_newsbll.Contentlist(ed.Id, EachqiDate);
            ViewData["newslist"] = newsList;

            List<E_eachedition> pagelist = new List<E_eachedition>();
            pagelist = E_eacheditionbll.Editionlist(qi.Id, EachqiDate);
            ViewData["editionlist"] = pagelist;


            // Loads pages from three issues for the "recent issues" strip. Index/Eachqi asks for
            // four.
            string threeqinum = E_eachqibll.threeqiids(qi.Id,3);
            List<E_eachedition> three_editions = new List<E_eachedition>();
            E_eacheditionbll.Threeedition(threeqinum, ref three_editions);
            ViewData["three_editions"] = three_editions;

            string ishome = "0";
            string topmenu = "";
            if (Fun.Isnews == "1")
            {
                E_classbll Ec = new E_classbll();
                topmenu = Ec.Con(0, ishome, 0);
            }
            ViewData["topmenu"] = topmenu;
            ViewData["ishome"] = ishome;


            Datetimeshow Ds = new Datetimeshow();
            ViewData["today"] = Ds.nowstr(0);
            ViewData["issuedate_cn"] = Data.Bkname + " &nbsp;" + Datetimeshow.Dateshow(Fun.Totime(EachqiDate), 2) + " " + Ds.weekday(Fun.Totime(EachqiDate));


            string footmenu = "";
            footmenu = Mvc_corp.Con_About(0);
            ViewData["footmenu"] = footmenu;
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.talvera.com/\" target=\"blank\">talvera.com</a></span>";


            string updateurl = Webd + "jquery/powerby";
            ViewData["copyright"] = "<script type=\"text/javascript\" src=\"" + updateurl + "\"></script>";
            // The credit script (ProductType 0) or the read-title script is appended to the
            // image-map HTML, so it always renders wherever the page map renders.
            if (Data.ProductType == 0)
                ed.Pagemap = ed.Pagemap.ToString() + ViewData["copyright"].ToString();
            else
            {
                string script = "<script type=\"text/javascript\" src=\"" + Webd + "jquery/readtitle\"></script>";

                ed.Pagemap = ed.Pagemap.ToString() + script;
            }
            ViewData["edition"] = ed;

            ViewData["Title"] = eachqinm + Title + "_" + ViewData["Title"]; ;
            ViewData["Keywords"] = ed.Pagetitle + "," + ViewData["Keywords"];
            ViewData["Description"] = ed.Pagetitle + "," + ViewData["Description"];
            return View();

        }

        /// <summary>
        /// Cached for 136 seconds, the shortest of these actions. The id route value gives each
        /// article its own cache entry.
        /// </summary>
        [OutputCache(Duration = 136, VaryByParam = "none", VaryByCustom = "usercache", Order = 2)]
        public ActionResult View(string yyyy, string mm, string dd, int id, string page)
        {
            Response.Cache.SetOmitVaryStar(true);
            string BuyString = VersionLimit.TrialFinish();
            if (BuyString.Length > 5)
            {
                Response.Write(BuyString);
                return new EmptyResult();
            }

            string currentpage = "1";
            string CurPage = "1";
            // A null or empty page value falls back to page "1".
            if (page != null) CurPage = page;
            if (CurPage == "") CurPage = "1";
            currentpage = CurPage;
            ViewData["CurPage"] = currentpage;

            int E_type = Fun.Toint(ViewData["E_type"].ToString());
            string Webd = ViewData["Webd"].ToString();


            E_news content = new E_news();
            string nBanids = "0";
            int classid = 0;
            int infoid = 0;
            string newstitle = "";
            string keywords = "";
            string EachqiDate = "";

            // This is a left join, so an e_news row whose mvc_info record is missing or hidden
            // (isshow other than 1) still returns one row with null info columns. The article then
            // shows blank text, not the "not found" message. Columns are read by position below,
            // so the select list order must not change.
            string sql = "select a.classid,a.qiid,b.jiantitle,b.title,b.subtitle,b.[content],b.froms,b.fromsurl,b.author,b.reporter,b.editer,b.auditor,b.keywords,b.hits,b.referurl,b.isrefer,b.prelink,b.nextlink,b.tvurl,b.goods,b.edittime,b.id from e_news a left join  mvc_info b on a.infoid=b.id and b.isshow=1  where a.id=@id ";

            // The id is passed as a typed parameter and not concatenated into the SQL text.
            SqlParameter[] pars = { new SqlParameter("@id", SqlDbType.Int) };
            pars[0].Value = id;

            SqlDataReader reader = DB.DataReader(sql, pars);
            if (reader.Read())
            {
                classid = Fun.Toint(reader[0].ToString());
                content.Id = id;
                content.Classname = E_classbll.Classlink(classid);
                content.Qiid = Fun.Toint(reader[1].ToString());


                E_newsbanbll Eb = new E_newsbanbll();
                // Editionids returns the ids of the pages this article appears on, as a
                // comma-separated list.
                nBanids = Eb.Editionids(id);

                content.Editionids = nBanids;
                content.Jiantitle = reader[2].ToString();
                newstitle = reader[3].ToString();
                content.Title = newstitle;
                content.SubTitle = reader[4].ToString();
                content.Content = reader[5].ToString();
                content.Author = reader[8].ToString();
                content.Reporter = reader[9].ToString();
                content.Editer = reader[10].ToString();
                content.Auditor = reader[11].ToString();
                keywords = reader[12].ToString();
                content.Keywords = keywords;

                content.Hits = Fun.Toint(reader[13].ToString());
                content.Prelink = reader["prelink"].ToString();
                content.Nextlink = reader["nextlink"].ToString();

                string tmpurl = reader["tvurl"].ToString();
                // A tvurl longer than three characters is treated as a relative video path and
                // gets Fun.Webdirectory prepended. Shorter values pass through unchanged.
                if (tmpurl.Length > 3)
                    content.Tvurl = Fun.Webdirectory + tmpurl;
                else
                    content.Tvurl = tmpurl;

                content.Goods = Fun.Toint(reader["goods"].ToString());
                content.Edittime = Fun.Totime(reader["edittime"].ToString());

                infoid = Fun.Toint(reader["id"].ToString());

            }
            else
            {
                reader.Close();
                Response.Write("没有找到新闻记录！"); return new EmptyResult();
            }

            reader.Close();
            reader.Dispose();

            int banid = 0;
            string banidstr = "";
            // The article is shown on its first listed page. For "12,15" banid becomes 12. For a
            // single id, the whole string is used. An empty string leaves banid at 0.
            string[] ids = nBanids.Split(',');
            if (ids.Length > 1)
            {
                banidstr = ids[0];
            }
            else banidstr = nBanids;


            if (banidstr.Length > 0)
                banid = Fun.Toint(banidstr);

            ViewData["newsid"] = id;

            string preqihref = "";
            string nextqihref = "";
            E_eachqibll.QiNext(content.Qiid, ref preqihref, ref nextqihref);

            ViewData["preqihref"] = preqihref;
            ViewData["nextqihref"] = nextqihref;

            int qiid = 0;
            int totalq = 0;
            E_eachqi qi = new E_eachqi();
            E_eachedition ed = new E_eachedition();

            // Loads the issue and the page for the article. Everything from here on uses qi.Id
            // from this call, not content.Qiid.
            E_eacheditionbll.view_edition(content.Qiid, banid, ref qi, ref ed);

            totalq = qi.Totalqi;

            EachqiDate = qi.Issuedate.ToString();


            ViewData["eachqi"] = qi;

            string banname = ed.Pagename;
            string Title = "";

            if (E_settingbll.Sitesetting.E_type == 0) Title = "第" + banname + "版：" + ed.Pagetitle;
            else Title = "第" + banname + "面：" + ed.Pagetitle;

            ViewData["issuedate"] = EachqiDate;

            string numberid = "00" + ed.Numberid.ToString();
            ViewData["numberid"] = Fun.right(numberid, 2);
             // Page link id in the same "<id>_<page name>" form that Edition splits.
             string banlinkid = ed.Id + "_" + banname;

            string nowpagelink = Linkeachedition.eachedition_d(EachqiDate, banlinkid, 0);
            ViewData["nowpagelink"] = nowpagelink;
            StringBuilder path = new StringBuilder();
            string eachqinm = E_eachqibll.eachqiname(EachqiDate, 0, 0);
            path.Append("<a href=\"");
            path.Append(ViewData["webd"].ToString());
            path.Append("\" >");
            path.Append(ViewData["Sitename"].ToString());
            path.Append("</a>");
            path.Append("<span>&gt;</span><a href=\"");
            path.Append(Linkeachqi.eachqi(EachqiDate, 0));
            path.Append("\">");
            path.Append(eachqinm);
            path.Append("</a><span>&gt;</span>");

            ViewData["path"] = path.ToString(); path = null;
            ViewData["fromurl"] = Request.UrlReferrer;




            string mapstring = "";
            // Unlike Edition, the map is built for banid, the article's own page.
            ed.Pagemap = E_eacheditionbll.Pagemap(ed, banid, ref  mapstring);
            ed.Pagepic = mapstring;
            if (!ed.Pagepdf.ToLower().Contains("://"))
            {
                if (Fun.IsMobileWeb == "1") ed.Pagepdf = Fun.PaperWebUrl + ed.Pagepdf;
                else ed.Pagepdf = Webd + ed.Pagepdf;
            }

            string updateurl = Webd + "jquery/powerby";
            ViewData["copyright"] = "<script type=\"text/javascript\" src=\"" + updateurl + "\"></script>";

            if (Data.ProductType == 0)
                ed.Pagemap = ed.Pagemap.ToString() + ViewData["copyright"].ToString();
            else
            {
                string script = "<script type=\"text/javascript\" src=\"" + Webd + "jquery/readtitle\"></script>";

                ed.Pagemap = ed.Pagemap.ToString() + script;
            } 
            // Hits are counted by a separate script request. That way every view is counted even
            // while this page's HTML is served from the output cache.
            updateurl = Webd + "jquery/Updatehits?infoid=" + infoid.ToString();
            ViewData["updatehits"] = "<script type=\"text/javascript\" src=\"" + updateurl + "\"></script>";

            // Page-level neighbour links are resolved into ed first. The prelink and nextlink
            // variables are then reused for article-level neighbours, so these two steps must stay
            // in this order.
            string prelink = ed.Prelink;
            string nextlink = ed.Nextlink;
            if (prelink == "") E_eacheditionbll.EditionNext(qi.Id, banid, EachqiDate, ref prelink, ref nextlink);

            ed.Prelink = prelink;
            ed.Nextlink = nextlink;


            prelink =  content.Prelink ;
           nextlink = content.Nextlink ;

           string pretitle = "";
           string nexttitle = "";
           // EnewsNext_Qi resolves the neighbours within the same issue and also returns their
           // titles, all four set afresh from the articles of the issue.
           E_newsbll.EnewsNext_Qi(qi.Id, id, EachqiDate, ref prelink, ref nextlink, ref pretitle, ref nexttitle);

           content.Prelink = prelink;
            content.Nextlink = nextlink;
            content.Pretitle = pretitle;
            content.Nexttitle = nexttitle;

          
           

            string ishome = "0";
            string topmenu = "";
            if (Fun.Isnews == "1")
            {
                E_classbll Ec = new E_classbll();
                topmenu = Ec.Con(0, ishome, 0);
            }
            ViewData["topmenu"] = topmenu;
            ViewData["ishome"] = ishome;




            Datetimeshow Ds = new Datetimeshow();
            ViewData["today"] = Ds.nowstr(0);
            ViewData["issuedate_cn"] = Data.Bkname + " &nbsp;" + Datetimeshow.Dateshow(Fun.Totime(EachqiDate), 2) + " " + Ds.weekday(Fun.Totime(EachqiDate));


            string footmenu = "";
            footmenu = Mvc_corp.Con_About(0); ViewData["footmenu"] = footmenu;
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.talvera.com/\" target=\"blank\">talvera.com</a></span>";


            string skinitem = MvcViewEngine.ViewEngineExtension.GetSelectSkinName(this.HttpContext);
            // Only the "blue" skin shows a different issue-day text. Every other skin uses the
            // helper at the bottom of this class.
            switch (skinitem)
            {
                case "default":
                    ViewData["issueday"] = nowstr(Fun.Totime(EachqiDate));
                    break;
                case "xyweek":
                    ViewData["issueday"] = nowstr(Fun.Totime(EachqiDate));
                    break;
                case "blue":
                    ViewData["issueday"] = "《" + Data.Bkname + "》（" + Datetimeshow.Dateshow(Fun.Totime(EachqiDate), 2) + "&nbsp; " + ViewData["numberid"].ToString() + " 面）";
                    break;
                default:
                    ViewData["issueday"] = nowstr(Fun.Totime(EachqiDate));
                    break;
            }

            ViewData["Title"] = newstitle + " " + eachqinm + Title + "_" + ViewData["Title"]; ;

            ViewData["edition"] = ed;


            // Article keywords, when present, replace the site keywords outright. Otherwise the
            // article title is prepended to them.
            if (keywords != "")
            {
                ViewData["Keywords"] = keywords;
                ViewData["Description"] = keywords + "," + ViewData["Description"];
            }
            else
            {
                ViewData["Keywords"] = newstitle + "," + ViewData["Keywords"];
                ViewData["Description"] = newstitle + "," + ViewData["Description"];
            }

            return View(content);

        }


        /// <summary>
        /// Cached for 680 seconds, varying on the skin rather than the user.
        /// </summary>
        [OutputCache(Duration = 680, VaryByParam = "none", VaryByCustom = "skincache")]
        public ActionResult Menu(string yyyy, string mm, string dd)
        {
            Response.Cache.SetOmitVaryStar(true);
            string BuyString = VersionLimit.TrialFinish();
            if (BuyString.Length > 5)
            {
                Response.Write(BuyString);
                return new EmptyResult();
            }

            int E_type = 0;
            E_type = Fun.Toint(ViewData["E_type"].ToString());
            string Webd = ViewData["Webd"].ToString();

            int Totalqi = 0;
            string EachqiDate = "";
            E_eachqi qi = new E_eachqi();
            E_eachedition ed = new E_eachedition();
            // qi_edition gives the issue for the date plus one page, which is used for the map and
            // PDF shown beside the overview.
            E_eacheditionbll.qi_edition(yyyy, mm, dd, ref qi, ref ed);
          
            Totalqi = qi.Totalqi;

            EachqiDate = qi.Issuedate.ToString();
            ViewData["eachqi"] = qi;

           
            string preqihref = "";
            string nextqihref = "";
            E_eachqibll.QiNext(qi.Id, ref preqihref, ref nextqihref);


            ViewData["preqihref"] = preqihref;
            ViewData["nextqihref"] = nextqihref;

            string eachqinm = E_eachqibll.eachqiname(EachqiDate, 0, 0);
            ViewData["eachqinname"] = eachqinm;


            ViewData["issuedate"] = EachqiDate;
            StringBuilder path = new StringBuilder();
           
            path.Append("<a href=\"");
            path.Append(ViewData["webd"].ToString());
            path.Append("\" >");
            path.Append(ViewData["Sitename"].ToString());
            path.Append("</a>");
            path.Append("<span>&gt;</span><a href=\"");
            path.Append(Linkeachqi.eachqi(EachqiDate, 0));
            path.Append("\">");
            path.Append(eachqinm);
            path.Append("</a><span>&gt;</span>");
            ViewData["path"] = path.ToString(); path = null;
         
            string mapstring = "";
            ed.Pagemap = E_eacheditionbll.Pagemap(ed, ed.Id, ref  mapstring);
            ed.Pagepic = mapstring;
            if (!ed.Pagepdf.ToLower().Contains("://"))
            {
                if (Fun.IsMobileWeb == "1") ed.Pagepdf = Fun.PaperWebUrl + ed.Pagepdf;
                else ed.Pagepdf = Webd + ed.Pagepdf;
            }


            List<E_eachedition> editions = new List<E_eachedition>();
            // The model is the full page list of the issue.
            editions = E_eacheditionbll.Geteditions(qi.Id);

            ViewData["edition"] = ed;

           
            string ishome = "0";
            string topmenu = "";
            if (Fun.Isnews == "1")
            {
                E_classbll Ec = new E_classbll();
                topmenu = Ec.Con(0, ishome, 0);
            }
            ViewData["topmenu"] = topmenu;
            ViewData["ishome"] = ishome;


            Datetimeshow Ds = new Datetimeshow();
            ViewData["today"] = Ds.nowstr(0);
            ViewData["issuedate_cn"] = Data.Bkname + " &nbsp;" + Datetimeshow.Dateshow(Fun.Totime(EachqiDate), 2) + " " + Ds.weekday(Fun.Totime(EachqiDate));


         
            string footmenu = "";
            footmenu = Mvc_corp.Con_About(0); ViewData["footmenu"] = footmenu;
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.talvera.com/\" target=\"blank\">talvera.com</a></span>";


            ViewData["Title"] = eachqinm + "页面导航_" + ViewData["Title"];
            ViewData["Keywords"] = eachqinm + "页面导航," + ViewData["Keywords"];
            ViewData["Description"] = eachqinm + "页面导航," + ViewData["Description"];

            return View(editions);

        }


        /// <summary>
        /// The only action whose cache varies on query values. pg (page number), tl and sort each
        /// give a separate cached copy. Unlike the other actions, it has no trial check.
        /// </summary>
        [OutputCache(Duration = 580, VaryByParam = "pg;tl;sort", VaryByCustom = "skincache")]
        public ActionResult Catalog(string classen, int id)
        {
            Response.Cache.SetOmitVaryStar(true);
            int channelid=id;
            int E_type = 0;
            E_type = Fun.Toint(ViewData["E_type"].ToString());
            string Webd = ViewData["Webd"].ToString();

            Datetimeshow Tm = new Datetimeshow();
            E_classbll Ecb = new E_classbll();


            string skinitem = MvcViewEngine.ViewEngineExtension.GetSelectSkinName(this.HttpContext);
            // The "blue" skin gets a top menu in mode 2 here. "default" and "xyweek" get a mode-1
            // menu, scoped to the parent section, further down.
            switch (skinitem)
            {
                case "default":
                    ViewData["today"] = Tm.nowstr(1);
                    break;

                case "blue":
                    ViewData["today"] = Tm.nowstr(0);
                
                    string topmenu = "";
                    if (Fun.Isnews == "1")
                    {
                        topmenu = Ecb.Con(2, "0", 0);
                    }
                    ViewData["topmenu"] = topmenu;
                    break;
                default:
                    ViewData["today"] = Tm.nowstr(1);
                    break;
            }
            string classpath = "";
            string parentid = "0";
            E_class ec=new E_class();
            // Classoutstr fills the breadcrumb HTML, the parent section id (left as "0" if
            // unchanged) and the section record, all by reference.
            Mvcbll.E_classbll.Classoutstr(id, 0, ref classpath, ref parentid,ref ec);

            ViewData["oneclassid"] = parentid;
            ViewData["classname"] = ec.Classname;
            StringBuilder columnpath = new StringBuilder();
            columnpath.Append("<span>&gt;</span>");
            columnpath.Append(classpath);
            columnpath.Append("<span>&gt;</span>");
            ViewData["path"] = columnpath.ToString();
            columnpath = null;


            string classlist = "";
            // Lists the sibling sections under the parent, with the current section id passed for
            // highlighting.
            classlist = Ecb.Classlist(0, Fun.Toint(parentid), channelid);
            ViewData["classlist"] = classlist;


            string linkid = Linkclass.list(classen, channelid);
            List<E_news> newsList = new List<E_news>();
            string pginfo = "";
            int total = 0;

            // Fills the article list, the total count and the pager HTML by reference. The
            // section's Parentpath restricts it to this branch of the section tree.
            E_newsbll.Newspagelist(ec.Parentpath,0, linkid, 0, ref newsList, ref total, ref pginfo);

            ViewData["pagemsg"] = pginfo;
            ViewData["total"] = total;


           string ishome = "0";
            switch (skinitem)
            {
                case "default":
                case "xyweek":
                    string topmenu = "";
                    if (Fun.Isnews == "1")
                    {
                        E_classbll Ec = new E_classbll();
                        topmenu = Ec.Con(1, ishome, Fun.Toint(parentid));
                    }
                    ViewData["topmenu"] = topmenu;
                    break;
                case "blue":
                    break;
                default:
                    break;
            }

                // This runs after both switches, so every skin ends up with format 0 here.
                ViewData["today"] = Tm.nowstr(0);

            string footmenu = "";
            footmenu = Mvc_corp.Con_About(0); ViewData["footmenu"] = footmenu;

            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.talvera.com/\" target=\"blank\">talvera.com</a></span>";
          
            ViewData["Title"] = ec.Classname + "_" + ViewData["Title"];
            ViewData["Keywords"] = ec.Classname + "," + ViewData["Keywords"];
            ViewData["Description"] = ec.Classname + "," + ViewData["Description"];
            return View(newsList);
        }


       

       

        /// <summary>
        /// Formats an issue date as "&lt;date in format 4&gt; &lt;weekday&gt;" for the article page
        /// header.
        /// </summary>
        protected string nowstr(DateTime qitime)
        {
            StringBuilder nws = new StringBuilder();
            Datetimeshow Ds = new Datetimeshow();

            nws.Append(Datetimeshow.Dateshow(qitime, 4));
            nws.Append(" ");
            nws.Append(Ds.weekday(qitime));
            string re = nws.ToString();
            nws = null;
            return re;
        }
    }
}
