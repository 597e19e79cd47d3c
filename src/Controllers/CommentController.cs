/*
 * Serves the reader comment feature: a comment page for an issue, edition or news item, the
 * comment form partials, a per-page comment list, and POST handlers that save new comments and
 * replies. Every action first checks E_settingbll.Sitesetting.Isping and returns an empty result
 * when it is 0. The list actions take issue, edition and news ids (q/p/n) from the query string
 * and pass them to E_pingbll. Titles and links come from the issue, edition and news BLL classes.
 * The save handlers read form fields, store the comment through E_pingbll.Insert, and answer with
 * a script alert that sends the browser back to the referring page.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using System.Web.UI;
using System.Text.RegularExpressions;
using FeiShareLibrary;
using Mvccom;
using Mvcmode;
using Mvcbll;


namespace Obvavo.Controllers
{
    /// <summary>
    /// Controller for comment pages; it derives from ApplicationController, whose filters are
    /// expected to have placed "E_type" in ViewData before any action reads it.
    /// </summary>
    public class CommentController : ApplicationController
    {

        /// <summary>
        /// Builds the full comment page: a heading link for the most specific target, previous and
        /// next issue links, the comment list with paging text, menus and the date line.
        /// </summary>
        public ActionResult Index()
        {
            int i = Fun.Toint(ViewData["E_type"].ToString());

            // With comments switched off, no page is rendered at all.
            if (E_settingbll.Sitesetting.Isping == 0) return new EmptyResult();

            string amppath = Fun.Webdirectory;



            int q = 0;
            int p = 0;
            int n = 0;

            // Each id is read from its short query key, passed through Fun.rep, then converted
            // with Fun.Toint; an absent key leaves the id at 0.
            if (Request.QueryString["qi"] != null) { q = Fun.Toint(Fun.rep(Request.QueryString["qi"])); }
            if (Request.QueryString["pi"] != null) { p = Fun.Toint(Fun.rep(Request.QueryString["pi"])); }
            if (Request.QueryString["ns"] != null) { n = Fun.Toint(Fun.rep(Request.QueryString["ns"])); }


            int totals = 0;

            string qishow = "";
            string qidate = "";
            string qid = "";
            string title = "";
            string editionshow = "";

            string editionname = "";

            string newsshow = "";

            string newstitle = "";

            string newshref = "";
            string editionhref = "";

            string linktitle = "";

            // Runs only for an issue id; it sets qidate, which the edition and news links and
            // issuedate_cn below also use.
            if (q > 0)
            {
                qishow = E_eachqibll.Eachqin_year(q, out qidate);
                ViewData["issuedate"] = qidate;
                qid = Linkeachqi.eachqi(qidate, 0);

                linktitle = "<a href=\"" + qid + "\">" + Data.Bkname + qishow + "</a>";

                string qiprehref = "";
                string qinexthref = "";
                // QiNext fills both hrefs through ref parameters; they stay empty unless it
                // assigns them.
                E_eachqibll.QiNext(q, ref qiprehref, ref qinexthref);


                ViewData["preqihref"] = qiprehref;
                ViewData["nextqihref"] = qinexthref;


            }



            // A news id takes precedence over an edition id, and either replaces the issue link
            // built above. For example, qi=5, pi=3, ns=0 gives the edition link, while ns=7 gives
            // the news link whatever pi is.
            if (n > 0)
            {
                newstitle = E_newsbll.Newstitle(n);
                newshref = Linknews.detail(n, qidate, 1, 0);

                linktitle = "<a href=\"" + newshref + "\">" + newstitle + "</a>";

            }
            else
            {
                if (p > 0)
                {
                    editionname = E_pageclassbll.Classn_edition(p);
                    // The edition key joins id and name with an underscore, so p=3 with name "A"
                    // becomes "3_A".
                    string editions = p.ToString() + "_" + editionname;
                    editionhref = Linkeachedition.eachedition_d(qidate, editions, 0);

                    linktitle = "<a href=\"" + editionhref + "\">" + Data.Bkname + qishow + " " + editionname + "版</a>";
                }
            }

            ViewData["qiid"] = q;
            ViewData["editionid"] = p;
            ViewData["newsid"] = n;


            ViewData["linktitle"] = linktitle;







            // A returned message longer than five characters is written straight to the response,
            // and the list is never built.
            string mistaff = Mvcbll.VersionLimit.TrialFinish();
            if (mistaff.Length > 5) { Response.Write(mistaff); return new EmptyResult(); }



                string path = Fun.Webdirectory + "comment";

                int nextpage = 0;
                int total = 0;
                string pagemsg = "";


                E_pingbll bll = new E_pingbll();

                E_pingviewlist listm = new E_pingviewlist();

                // The comment folder path and the three ids go to the paged query; total and
                // pagemsg come back through out parameters for the pager.
                listm.E_pingItems = bll.pinglistmorepage(path, q, p, n, 0, 0, 0, out total, out pagemsg);



                // E_pingTotal counts only the items returned for this page, while the overall
                // count is the separate total set in ViewData below.
                listm.E_pingTotal = listm.E_pingItems.Count;


                string ishome = "0";
                string topmenu = "";
                
                // The top menu is built only when Fun.Isnews is "1"; otherwise the view gets an
                // empty string.
                if (Fun.Isnews == "1")
                {
                    E_classbll bllclass = new E_classbll();
                    topmenu = bllclass.Con(0, ishome,0);
                }

                ViewData["topmenu"] = topmenu;
                ViewData["ishome"] = ishome;


              
                Mvccom.Datetimeshow dt = new Mvccom.Datetimeshow();

                ViewData["today"] = dt.nowstr(0);
                // The date line is built from qidate, so it reflects the issue looked up above.
                ViewData["issuedate_cn"] = Data.Bkname + " &nbsp;" + Datetimeshow.Dateshow(Fun.Totime(qidate), 2) + " " + dt.weekday(Fun.Totime(qidate));

                string footmenu = "";
                footmenu = Mvc_corp.Con_About(0);

                ViewData["footmenu"] = footmenu;

                ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.talvera.com/\" target=\"blank\">talvera.com</a></span>";
                footmenu = null;


                ViewData["total"] = total;
                ViewData["pagemsg"] = pagemsg;
                return View(listm);
          
        }

        /// <summary>
        /// Renders the comment form partial and keeps the three ids as the raw strings received,
        /// with no conversion.
        /// </summary>
        public ActionResult AddComment(string qiid, string editionid,string newsid)
        {
            if (E_settingbll.Sitesetting.Isping == 0) return new EmptyResult();


            int i = Fun.Toint(ViewData["E_type"].ToString());

            string path = Fun.Webdirectory;

            ViewData["qiid"] = qiid;
          
            ViewData["editionid"] = editionid;
             ViewData["newsid"] = newsid;
            
            return PartialView();






        }
        /// <summary>
        /// Same as AddComment; as a separate action, PartialView() resolves a view named after this
        /// action, so the list page can use a different form layout.
        /// </summary>
        public ActionResult AddCommentforlist(string qiid, string editionid, string newsid)
        {
            if (E_settingbll.Sitesetting.Isping == 0) return new EmptyResult();


            int i = Fun.Toint(ViewData["E_type"].ToString());

            string path = Fun.Webdirectory;

            ViewData["qiid"] = qiid;

            ViewData["editionid"] = editionid;
            ViewData["newsid"] = newsid;

            return PartialView();


        }







        /// <summary>
        /// Renders comments for one issue, edition or news item, with ids read from the long query
        /// keys and converted without Fun.rep.
        /// </summary>
        public ActionResult PageComment()
        {
            if (E_settingbll.Sitesetting.Isping == 0) return new EmptyResult();


            int i = Fun.Toint(ViewData["E_type"].ToString());
            string path = Fun.Webdirectory;

            int q = 0;
            int p = 0;
            int n = 0;
           

            if (Request.QueryString["qiid"] != null) { q = Fun.Toint(Request.QueryString["qiid"]); }
            if (Request.QueryString["editionid"] != null) { p= Fun.Toint(Request.QueryString["editionid"]); }
            if (Request.QueryString["newsid"] != null) { n = Fun.Toint(Request.QueryString["newsid"]); }
         

           



            ViewData["qiid"] = q;
            ViewData["editionid"] = p;
            ViewData["newsid"] = n;
           
           
            E_pingbll bll = new E_pingbll();

            E_pingviewlist listm = new E_pingviewlist();



            // The ids and fixed arguments, including 1000, are passed unchanged to pagepinglist;
            // the returned list is the model.
            listm.E_pingItems = bll.pagepinglist(q,p,n,0,1000,0,0);
            

            listm.E_pingTotal = listm.E_pingItems.Count;

            // Score data is loaded only for a news item, so views must handle a missing "newsfen".
            if (n > 0)

            {
                E_pinfonews pfn = new E_pinfonews();

                pfn = E_pinfonewsbll.GetNewsFen(n);

                ViewData["newsfen"] = pfn;


            }



            // The total comes from a separate pingtotals query on the same ids, not from the list
            // count.
            ViewData["pingtotals"] = bll.pingtotals(q, p, n);
                    




            return View(listm);

        }





        /// <summary>
        /// Saves a new top-level comment, with an optional score, from the posted form.
        /// </summary>
        [System.Web.Mvc.HttpPost]
        public ActionResult Addcommentsave(FormCollection form)
        {
            if (E_settingbll.Sitesetting.Isping == 0) return new EmptyResult();

            // The encoding is set before the form is read so posted values are decoded as UTF-8.
            Request.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");





            string path = Fun.Webdirectory;

            string frompath = path;

            // The redirect target falls back to the site directory; it is JavaScript-encoded
            // because it is placed inside a single-quoted script string.
            if (Request.UrlReferrer != null) frompath = Request.UrlReferrer.ToString();

            frompath = HttpUtility.JavaScriptStringEncode(frompath);


            string author = Fun.rep(Fun.Urldecode(form["author1"]));
            // The literal text "chr(13)" in the posted content is turned back into a line break.
            string content = Fun.rep(Fun.Urldecode(form["content1"])).Replace("chr(13)", "\r\n");
            int qiid = Fun.Toint(Fun.Urldecode(form["qiid"]));

            int editionid = Fun.Toint(Fun.Urldecode(form["editionid"]));

            int newsid = Fun.Toint(Fun.Urldecode(form["newsid"]));

            int point = 0;

            // A score in the form overrides one in the query string; with neither, point stays 0.
            if (Request.QueryString["point"] != null) { point = Fun.Toint(Request.QueryString["point"].ToString()); }

            if (Request.Form["point"] != null) { point = Fun.Toint(Request.Form["point"].ToString()); }



            // The first check rejects empty content, and the second rejects content that is only
            // whitespace.
            if (content == "") { Fun.Outscriptmvc("alert(\"评论内容不能为空！\");window.location.href='" + frompath + "';"); return new EmptyResult(); }
            if (content.Trim().Length < 1) { Fun.Outscriptmvc("alert(\"评论内容太少！\");window.location.href='" + frompath + "';"); return new EmptyResult(); }



            E_pingbll bll = new E_pingbll();

            string ip = Fun.GetIP();

            string sessionid = Session.SessionID;

            int pid = 0;
            string email = "";
            int reply = 0;

            string newseditionshow = "";
            if (editionid > 0) newseditionshow = E_pageclassbll.Classn_edition(editionid);
            string newstitle = "";
            if (newsid > 0) newstitle = E_newsbll.Newstitle(newsid);

            string qidate = "";

            // The edition name, news title and issue date are looked up by id and stored with the
            // comment; an id of 0 leaves the value empty.
            if (qiid > 0) qidate = E_eachqibll.Issuedate(qiid);


            // Insert returning 1 means saved; any other value gets the duplicate or try-later
            // message.
            int t = bll.Insert(qiid, editionid, newsid, pid, author, email, content, ip, "", newseditionshow, newstitle, qidate, reply, 0, 0, 0, point);

            if (t == 1)
            {

                // The news average is updated only for a comment on a news item that carries a
                // positive score.
                if (newsid > 0 && point > 0)
                {

                    decimal newsScoreUp = 0;
                    int totalcount = 0;

                    E_sconewsbll bllnews = new E_sconewsbll();


                    int t1 = bllnews.addAverage_news(newsid, out newsScoreUp, out totalcount);









                }



             

                // The reply is the script from Fun.Outscriptmvc, so the action returns EmptyResult
                // and no view is rendered.
                Fun.Outscriptmvc("alert(\"评论发表成功!\");window.location.href='" + frompath + "';");
                return new EmptyResult();
            }
            else
            {
                Fun.Outscriptmvc("alert(\"请不要发表重复评论，或者稍后发表!\");window.location.href='" + frompath + "';");
                return new EmptyResult();
            }

        }




        /// <summary>
        /// Saves a reply; unlike Addcommentsave, it requires an author name, reads the parent
        /// comment id from "pingid", and takes no score.
        /// </summary>
        [System.Web.Mvc.HttpPost]
        public ActionResult Addreplysave(FormCollection form)
        {
            if (E_settingbll.Sitesetting.Isping == 0) return new EmptyResult();
            Request.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");






            string path = Fun.Webdirectory;

            string frompath = path;

            if (Request.UrlReferrer != null) frompath = Request.UrlReferrer.ToString();

            frompath = HttpUtility.JavaScriptStringEncode(frompath);


            string author = Fun.rep(Fun.Urldecode(form["author1"]));
            string content = Fun.rep(Fun.Urldecode(form["content1"])).Replace("chr(13)", "\r\n");
            int qiid = Fun.Toint(Fun.Urldecode(form["qiid"]));

            int editionid = Fun.Toint(Fun.Urldecode(form["editionid"]));

            int newsid = Fun.Toint(Fun.Urldecode(form["newsid"]));

            int pingid = Fun.Toint(Fun.Urldecode(form["pingid"]));


            if (author == "") { Fun.Outscriptmvc("alert(\"署名不能为空！\");window.location.href='" + frompath + "';"); return new EmptyResult(); }

            if (content == "") { Fun.Outscriptmvc("alert(\"回复内容不能为空！\");window.location.href='" + frompath + "';"); return new EmptyResult(); }
            if (content.Trim().Length < 1) { Fun.Outscriptmvc("alert(\"回复内容太少！\");window.location.href='" + frompath + "';"); return new EmptyResult(); }



            E_pingbll bll = new E_pingbll();

            string ip = Fun.GetIP();

            string sessionid = Session.SessionID;

            int pid = pingid;
            string email = "";
            int reply = 0;

            string newseditionshow = "";
            if (editionid > 0) newseditionshow = E_pageclassbll.Classn_edition(editionid);
            string newstitle = "";
            if (newsid > 0) newstitle = E_newsbll.Newstitle(newsid);

            string qidate = "";

            if (qiid > 0) qidate = E_eachqibll.Issuedate(qiid);

            int yangid = 0;


            // Compared with the comment insert, the fourth argument is 0, the parent id goes in
            // the sixteenth position, and the last argument, the score in Addcommentsave, is 0.
            int t = bll.Insert(qiid, editionid, newsid, 0, author, email, content, ip, "", newseditionshow, newstitle, qidate, reply, 0, 0, pid, yangid);

            if (t == 1)
            {

                Fun.Outscriptmvc("alert(\"回复发表成功!\");window.location.href='" + frompath + "';");
                return new EmptyResult();
            }
            else
            {
                Fun.Outscriptmvc("alert(\"请不要发表重复回复，或者稍后发表!\");window.location.href='" + frompath + "';");
                return new EmptyResult();
            }

        }


        /// <summary>
        /// Accepts a local part of word characters, hyphens and dots, then either a bracketed start
        /// of an IPv4 address or dotted labels, ending in 2–4 letters or 1–3 digits and an optional
        /// closing bracket.
        /// </summary>
        private bool IsValidEmail(string strIn)
        {
            return Regex.IsMatch(strIn, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
        }
    }

}
