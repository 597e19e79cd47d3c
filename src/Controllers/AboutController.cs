/*
 * Serves the site's "about" pages from the mvc_corp table and accepts reader submissions. Index
 * and Contribute each load one mvc_corp row by its classen value and fill ViewData with its name,
 * content and SEO fields. They then call Menushow, which renders the left menu tree into the
 * shared hb builder, and read hb back right after that call. The selected skin name decides the
 * login check, date format, top menu and footer menu. Tougaosave checks the session captcha, the
 * login for the "dali" skin and the required fields, inserts the submission through E_articlebll
 * and answers with a plain-text status.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;
using FeiShareLibrary;
using Mvccom;
using Mvcbll;
using MvcViewEngine;
using Mvccom.Custom;

namespace Obvavo.Controllers
{
    public class AboutController : ApplicationController
    {
        /// <summary>
        /// The cached copy lives 1200 seconds and varies by the custom "skincache" key, not by
        /// query-string parameters.
        /// </summary>
        [OutputCache(Duration = 1200, VaryByParam = "none", VaryByCustom = "skincache")]
        [LoginFilter(Order = 1)]
        public ActionResult Index(string enname)
        {
            // Keeps the cached response from carrying a "Vary: *" header, which would otherwise
            // stop downstream caches from reusing it.
            Response.Cache.SetOmitVaryStar(true);
            string skinname = HttpContext.GetSelectSkinName();
            switch (skinname)
            {
                // Only the "dali" skin gets ViewData["userlogin"] (1 when logged in, 0 otherwise);
                // other skins leave it unset.
                case "dali":
                    Checklogin checklogin = new Checklogin();
                    bool isuserlogin = checklogin.Usercheck();
                    int userlogin = 0;
                    if (isuserlogin) userlogin = 1;
                    ViewData["userlogin"] = userlogin;
                    break;
            }
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            int nowid = 0;
            string classname = "";
            string classkey = "";
            string classdes = "";
            string content = "";
            // The page is chosen by its classen value, passed as a parameter of up to 50
            // characters; only the first matching row is read.
            string strsql = "SELECT id,classname,classkey,classdes,[content] FROM mvc_corp WHERE classen = @classen ";
            SqlParameter[] parameters =
            {
               new SqlParameter("@classen",SqlDbType.VarChar,50)
            };
            parameters[0].Value = enname;
            SqlDataReader dr = DB.DataReader(strsql, parameters);
            // When no row matches, nowid stays 0 and the name, keywords, description and content
            // stay empty strings.
            if (dr.Read())
            {
                nowid = Fun.Toint(dr[0].ToString());
                classname = dr[1].ToString();
                classkey = dr[2].ToString();
                classdes = dr[3].ToString();
                content = dr[4].ToString();
            }
            // The reader is closed before Menushow runs its own queries.
            dr.Close();
            dr.Dispose();
            ViewData["classname"] = classname;
            ViewData["content"] = content;
            string corpleft = "";
            // Starts the menu at the top-level rows (parentid 0); Menushow appends into hb, so hb
            // is read only after this call returns.
            Menushow(0, 0, nowid);
            corpleft = hb.ToString();
            ViewData["corpleft"] = corpleft;
            // Breadcrumb text: an escaped ">" separator followed by the page name.
            ViewData["path"] = "<span>&gt;</span>" + classname;
            Datetimeshow datetime = new Datetimeshow();
            // The "blue" skin uses date format 0; every other skin uses format 1.
            switch (skinname)
            {
                case "blue":
                    ViewData["today"] = datetime.nowstr(0);
                    break;
                default:
                    ViewData["today"] = datetime.nowstr(1);
                    break;
            }
            // ss0 and ss5 are fixed at "0"; non-blue skins pass them to Con, while "blue" calls
            // Con(2, "0", 0). The top menu stays empty unless Fun.Isnews is "1".
            string ss0 = "0";
            string ss5 = "0";
            string topclass = "";
            switch (skinname)
            {
                case "blue":
                    topclass = "";
                    if (Fun.Isnews == "1")
                    {
                        E_classbll e_ClassBLL3 = new E_classbll();
                        topclass = e_ClassBLL3.Con(2, "0", 0);
                    }
                    ViewData["topmenu"] = topclass;
                    break;
                default:
                    topclass = "";
                    if (Fun.Isnews == "1")
                    {
                        E_classbll e_ClassBLL = new E_classbll();
                        topclass = e_ClassBLL.Con(0, ss0, Fun.Toint(ss5));
                    }
                    ViewData["topmenu"] = topclass;
                    break;
            }
            string footmenu = "";
            ViewData["mvc_companyinfo"] = Mvc_companyinfobll.Mvc_companyinfo;
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.talvera.com/\" target=\"blank\">talvera.com</a></span>";
            // Only the "blue" and "hniu" skins get a footer menu; other skins get no "footmenu"
            // entry.
            switch (skinname)
            {
                case "blue":
                    footmenu = Mvc_corp.Con_About(0);
                    ViewData["footmenu"] = footmenu;
                    break;
                case "hniu":
                    footmenu = Mvc_corp.Con_About(0);
                    ViewData["footmenu"] = footmenu;
                    break;
            }
            // Keywords and description fall back to the page name when empty. For example,
            // classname "Contact" with empty classkey gives Keywords "Contact," followed by the
            // value already in ViewData.
            string webtitle = classname;
            string webkeywords = classkey;
            if (webkeywords == "") webkeywords = webtitle;
            string webdes = classdes;
            if (webdes == "") webdes = webtitle;
            // Prepends the page name to the title already in ViewData, e.g. "Contact_" plus the
            // existing title.
            ViewData["Title"] = webtitle + "_" + ViewData["Title"];
            ViewData["Keywords"] = webkeywords + "," + ViewData["Keywords"];
            ViewData["Description"] = webdes + "," + ViewData["Description"];
            return View();
        }

        /// <summary>
        /// Cached for 1500 seconds and varied by the custom "usercache" key, not by the "skincache"
        /// key Index uses.
        /// </summary>
        [OutputCache(Duration = 1500, VaryByParam = "none", VaryByCustom = "usercache")]
        [LoginFilter(Order = 1)]
        public ActionResult Contribute()
        {
            Response.Cache.SetOmitVaryStar(true);
            string skinname = HttpContext.GetSelectSkinName();
            // Set on every request, before the login redirect below can return.
            Session["updoc"] = "1";
            switch (skinname)
            {
                case "dali":
                    Checklogin checklogin = new Checklogin();
                    bool isuserlogin = checklogin.Usercheck();
                    int userlogin = 0;
                    if (isuserlogin) userlogin = 1;
                    ViewData["userlogin"] = userlogin;
                    // A "dali" visitor who is not logged in is sent to the login page with fromurl
                    // pointing back here. The base URL is Fun.PaperWebUrl when Fun.IsLinux is 1
                    // and Fun.GetWeburl otherwise.
                    if (userlogin == 0)
                    {
                        if (Fun.IsLinux == 1)
                            return Redirect(Fun.Webdirectory + "account/login?fromurl=" + Fun.PaperWebUrl + "about/contribute");
                        else
                            return Redirect(Fun.Webdirectory + "account/login?fromurl=" + Fun.GetWeburl + "about/contribute");
                    }
                    break;
            }
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            // From here the action matches Index with the classen fixed to "contribute", plus the
            // fromurl entry below.
            string enname = "contribute";
            int nowid = 0;
            string classname = "";
            string classkey = "";
            string classdes = "";
            string content = "";
            string strsql = "SELECT id,classname,classkey,classdes,[content] FROM mvc_corp WHERE classen =@classen ";
            SqlParameter[] parameters =
            {
               new SqlParameter("@classen",SqlDbType.VarChar,50)
            };
            parameters[0].Value = enname;
            SqlDataReader dr = DB.DataReader(strsql, parameters);
            if (dr.Read())
            {
                nowid = Fun.Toint(dr[0].ToString());
                classname = dr[1].ToString();
                classkey = dr[2].ToString();
                classdes = dr[3].ToString();
                content = dr[4].ToString();
            }
            dr.Close();
            dr.Dispose();
            ViewData["classname"] = classname;
            ViewData["content"] = content;
            // Gives the view the return address of this page.
            ViewData["fromurl"] = Fun.Webdirectory + "about/contribute";
            string corpleft = "";
            Menushow(0, 0, nowid);
            corpleft = hb.ToString();
            ViewData["corpleft"] = corpleft;
            ViewData["path"] = "<span>&gt;</span>" + classname;
            Datetimeshow datetime = new Datetimeshow();
            switch (skinname)
            {
                case "blue":
                    ViewData["today"] = datetime.nowstr(0);
                    break;
                default:
                    ViewData["today"] = datetime.nowstr(1);
                    break;
            }
            string ss0 = "0";
            string ss5 = "0";
            string topclass = "";
            switch (skinname)
            {
                case "blue":
                    topclass = "";
                    if (Fun.Isnews == "1")
                    {
                        E_classbll e_ClassBLL3 = new E_classbll();
                        topclass = e_ClassBLL3.Con(2, "0", 0);
                    }
                    ViewData["topmenu"] = topclass;
                    break;
                default:
                    if (Fun.Isnews == "1")
                    {
                        E_classbll e_ClassBLL = new E_classbll();
                        topclass = e_ClassBLL.Con(0, ss0, Fun.Toint(ss5));
                    }
                    ViewData["topmenu"] = topclass;
                    break;
            }
            string footmenu = "";
            ViewData["mvc_companyinfo"] = Mvc_companyinfobll.Mvc_companyinfo;
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.talvera.com/\" target=\"blank\">talvera.com</a></span>";
            switch (skinname)
            {
                case "blue":
                    footmenu = Mvc_corp.Con_About(0);
                    ViewData["footmenu"] = footmenu;
                    break;
                case "hniu":
                    footmenu = Mvc_corp.Con_About(0);
                    ViewData["footmenu"] = footmenu;
                    break;
            }
            string webtitle = classname;
            string webkeywords = classkey;
            if (webkeywords == "") webkeywords = webtitle;
            string webdes = classdes;
            if (webdes == "") webdes = webtitle;
            ViewData["Title"] = webtitle + "_" + ViewData["Title"];
            ViewData["Keywords"] = webkeywords + "," + ViewData["Keywords"];
            ViewData["Description"] = webdes + "," + ViewData["Description"];
            return View();
        }

        /// <summary>
        /// True only when the whole string is 4 to 20 word characters: "user_01" passes, while
        /// "abc" (too short) and "a b c d" (spaces) fail.
        /// </summary>
        private bool IsValidUser(string str)
        {
            Regex reg = new Regex("^[\\w]{4,20}$");
            return reg.IsMatch(str);
        }

        /// <summary>
        /// Writes its answer straight to the response instead of returning a view.
        /// ValidateInput(false) lets fields containing markup reach the action; each field is then
        /// passed through Fun.rep or Fun.haorep.
        /// </summary>
        [LoginFilter(Order = 1)]
        [ValidateInput(false)]
        public void Tougaosave(FormCollection form)
        {
            string fromurl = Fun.Webdirectory + "about/contribute";
            if (Request.UrlReferrer != null) fromurl = Request.UrlReferrer.ToString();
            // The captcha passes only when the session CheckCode and the posted checkcode both
            // exist and match ignoring case, e.g. "aB3d" against "AB3D".
            bool trueimg = true;
            if (Request.Form["checkcode"] == null)
            {
                trueimg = false;
            }
            string checkcode = Session["CheckCode"] as string;
            if (checkcode != null && Request.Form["checkcode"] != null)
            {
                if (string.Compare(checkcode, Request.Form["checkcode"].ToString(), true) != 0)
                {
                    trueimg = false;
                }
            }
            else
            {
                trueimg = false;
            }
            // Response.End stops the request here, so nothing after this block runs for a wrong or
            // missing captcha.
            if (!trueimg)
            {
                Response.Write("请输入正确的验证码! ");
                Response.End();
            }
            string skinname = HttpContext.GetSelectSkinName();
            // The "dali" skin requires a login before saving; otherwise the visitor is redirected
            // and the request ends.
            switch (skinname)
            {
                case "dali":
                    Checklogin checklogin = new Checklogin();
                    bool isuserlogin = checklogin.Usercheck();
                    int userlogin = 0;
                    if (isuserlogin) userlogin = 1;
                    ViewData["userlogin"] = userlogin;
                    if (userlogin == 0)
                    {
                        Response.Redirect(Fun.Webdirectory + "account/login?fromurl=" + Fun.GetWeburl + "about/contribute");
                        Response.End();
                    }
                    break;
            }
            // Sets UTF-8 as the request's content encoding ahead of the field reads below.
            Request.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");
            int tcid = Fun.Toint((ViewData["E_type"]).ToString());
            string title = "";
            // Each field is URL-decoded and then filtered; a missing field becomes "". Title,
            // contact and tel go through Fun.rep, while detail, doc and email go through
            // Fun.haorep.
            if (form["title"] != null) title = Fun.rep(Fun.Urldecode(form["title"]));
            string content = "";
            // The literal text "chr(13)" in the body is turned back into CRLF line breaks.
            if (form["detail"] != null) content = Fun.haorep(Fun.Urldecode(form["detail"])).Replace("chr(13)", "\r\n");
            string imgpath = "";
            if (form["doc"] != null) imgpath = Fun.haorep(Fun.Urldecode(form["doc"]));
            string contactman = "";
            if (form["contactman"] != null) contactman = Fun.rep(Fun.Urldecode(form["contactman"]));
            string tel = "";
            if (form["tel"] != null) tel = Fun.rep(Fun.Urldecode(form["tel"]));
            string email = "";
            if (form["email"] != null) email = Fun.haorep(Fun.Urldecode(form["email"]));
            // Title, content and email are required, each with its own short message; doc, contact
            // and tel may be empty.
            if (title == "")
            {
                Response.Write("empty title");
                Response.End();
            }
            if (content == "")
            {
                Response.Write("empty con");
                Response.End();
            }
            if (email == "")
            {
                Response.Write("empty email");
                Response.End();
            }
            int recordcount = 0;
            int istop = 0;
            E_articlebll e_ArticleBll = new E_articlebll();
            // Removing the code before the insert means one captcha answer can be used for only
            // one submission.
            Session.Remove("CheckCode");
            // The new article is always saved with istop 0. Insert's result of 1 yields "success";
            // any other count yields "have save".
            recordcount = e_ArticleBll.Insert(title, content, imgpath, contactman, tel, email, istop);
            if (recordcount == 1) //保存成功
            {
                Response.Write("success");
                Response.End();
            }
            else
            {
                Response.Write("have save");
                Response.End();
            }
        }

        /// <summary>
        /// Collects the menu HTML across all recursive Menushow calls; callers read it after the
        /// top-level call returns.
        /// </summary>
        public StringBuilder hb = new StringBuilder();
        /// <summary>
        /// Builds the menu depth-first. Each call loads the children of pid ordered by sortid,
        /// writes one item per child, and recurses into that child before closing its tag. The
        /// comma-separated path from Classpath(nowid) holds one id per level, and the row whose id
        /// equals the entry for the current level gets the "hover" class.
        /// </summary>
        protected void Menushow(int level, int pid, int nowid)
        {
            Mvc_corp e_classBLL = new Mvc_corp();
            string classpath = e_classBLL.Classpath(nowid);
            // Example: a classpath of "3,7" gives length 2, so row 3 is highlighted at level 0 and
            // row 7 at level 1. Levels 2 and deeper have no entry and are never highlighted.
            string[] path = classpath.Split(',');
            int length = path.Length;
            int p = 0;
            string sql0 = "select id,classname,referurl,isrefer,classen from mvc_corp where parentid= @parentid  order by sortid ";
            SqlParameter[] par =
            {
                new SqlParameter("@parentid",SqlDbType.Int)
            };
            par[0].Value = pid;
            // A parent with no children appends nothing, so leaf items get no empty list wrapper.
            using (DataTable dt = DB.ExecuteReader(sql0, par))
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    int Count = dt.Rows.Count;
                    int classid = 0;
                    string classname = "";
                    string url0 = "";
                    string class0 = "";
                    int i = 0;
                    string isrefer = "False";
                    string classen = "";
                    string target = "";
                    string nofollow = "";
                    foreach (DataRow dr in dt.Rows)
                    {
                        classid = int.Parse(dr.ItemArray[0].ToString());
                        classname = dr.ItemArray[1].ToString();
                        url0 = dr.ItemArray[2].ToString();
                        isrefer = dr.ItemArray[3].ToString();
                        classen = dr.ItemArray[4].ToString();
                        p = 0;
                        class0 = "";
                        target = "";
                        // A relative referurl is prefixed with Fun.Webdirectory and "//" is
                        // collapsed. For example, "/" plus "/news" gives "//news", which becomes
                        // "/news".
                        if (url0.Length > 0 && !url0.Contains("http://")) url0 = (Fun.Webdirectory + url0).Replace("//", "/");
                        if (isrefer == "False")
                            url0 = Linkurl.about_link(classen);
                        else
                        {
                            if (url0.Length > 0 && url0.Contains("http://"))
                                target = " target=\"_blank\" ";
                        }
                        // Level 0 renders as ul/li with a span around the name. The first item
                        // also gets "ff" and the last gets "ll", and these combine with "hover"
                        // when the item is on the current path.
                        switch (level)
                        {
                            case 0: //一级目录
                                if (level <= length - 1)
                                {
                                    p = Fun.Toint(path[level].ToString());
                                    if (classid == p)
                                    {
                                        class0 = " class=\"hover\" ";
                                    }
                                }
                                // The first row opens the list; the last row closes it after its
                                // own li.
                                if (i == 0)
                                {
                                    hb.Append("<ul>");
                                    if (class0 != "") class0 = " class=\"hover ff\" ";
                                    else class0 = " class=\"ff\" ";
                                }
                                if (i == (Count - 1))
                                {
                                    if (class0 != "") class0 = " class=\"hover ll\" ";
                                    else class0 = " class=\"ll\" ";
                                }
                                hb.Append("<li");
                                hb.Append(class0);
                                hb.Append("><a href=\"");
                                hb.Append(url0);
                                hb.Append("\"");
                                hb.Append(target);
                                hb.Append(nofollow);
                                hb.Append("><span>");
                                hb.Append(classname);
                                hb.Append("</span></a>");
                                // Recursing before the closing li nests the child list inside this
                                // item.
                                Menushow(level + 1, classid, nowid);
                                hb.Append("</li>");
                                if (i == (Count - 1))
                                {
                                    hb.Append("</ul>");
                                }
                                break;
                            // Level 1 renders as dl/dd with only the "hover" class and no span or
                            // first/last markers.
                            case 1: //二级菜单
                                if (level <= length - 1)
                                {
                                    p = Fun.Toint(path[level].ToString());
                                    if (classid == p)
                                    {
                                        class0 = " class=\"hover\" ";
                                    }
                                }
                                if (i == 0)
                                {
                                    hb.Append("<dl>");
                                }
                                hb.Append("<dd");
                                hb.Append(class0);
                                hb.Append("><a href=\"");
                                hb.Append(url0);
                                hb.Append("\"");
                                hb.Append(target);
                                hb.Append(">");
                                hb.Append(classname);
                                hb.Append("</a>");
                                Menushow(level + 1, classid, nowid);
                                hb.Append("</dd>");
                                if (i == (Count - 1))
                                {
                                    hb.Append("</dl>");
                                }
                                break;
                            // Levels 2 and deeper use the same dl/dd markup as level 1, nesting
                            // one dl inside each dd.
                            default:
                                if (level <= length - 1)
                                {
                                    p = Fun.Toint(path[level].ToString());
                                    if (classid == p)
                                    {
                                        class0 = " class=\"hover\" ";
                                    }
                                }
                                if (i == 0)
                                {
                                    hb.Append("<dl>");
                                }
                                hb.Append("<dd");
                                hb.Append(class0);
                                hb.Append("><a href=\"");
                                hb.Append(url0);
                                hb.Append("\"");
                                hb.Append(target);
                                hb.Append(">");
                                hb.Append(classname);
                                hb.Append("</a>");
                                Menushow(level + 1, classid, nowid);
                                hb.Append("</dd>");
                                if (i == (Count - 1))
                                {
                                    hb.Append("</dl>");
                                }
                                break;
                        }
                        // Counts the rows written at this level so the first row (0) and the last
                        // row (Count - 1) can open and close the list.
                        i++;
                    }
                }
            }
        }
    }
}
