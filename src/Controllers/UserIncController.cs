/*
 * Serves small page fragments and pages: a month calendar marked with a given issue date, a
 * file-upload control setup, and user-info views. The calendar actions parse the date, take its
 * year and month for E_eachqibll.Getdays, and pass the newest and oldest issue dates so the view
 * can bound navigation. The user-info actions put the request host, encrypted with
 * Fun.Encrypt_Pass, into ViewData.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;

using FeiShareLibrary;
using Mvccom;
using Mvcbll;
using Mvcmode;


namespace Obvavo.Controllers
{
    public class UserincController : ApplicationController
    {
        /// <summary>
        /// Calendar:日历,根据指定的日期：获取当月日历，并标记该日期
        /// </summary>
        /// <param name="idate">日期:如:2009/3/20 需要标记的日期</param>
        /// <returns></returns>
        //
        // GET: /Userinc/Calendarqi
        [OutputCache(Duration = 6900, VaryByParam = "*", VaryByCustom = "skincache")]
        public ActionResult Calendarqi(string idate)
        {
            // Removes the "Vary: *" header so the cached fragment can still be served from
            // downstream caches.
            Response.Cache.SetOmitVaryStar(true);
            ViewData["issuedate"] = idate;
            // Only the year and month of the parsed date pick the days. The raw idate string goes
            // to the view so it can mark that day.
            DateTime date = Fun.Totime(idate);
            int yy = date.Year;
            int mm = date.Month;
            ViewData["days"] = E_eachqibll.Getdays(yy, mm);
            ViewData["maxissuedate"] = E_eachqibll.Maxissuedate();
            ViewData["minissuedate"] = E_eachqibll.Minissuedate();
            return PartialView();
        }

        //
        // GET: /Userinc/Calendarqi2
        [OutputCache(Duration = 6500, VaryByParam = "*", VaryByCustom = "skincache")]
        public ActionResult Calendarqi2(string idate)
        {
            // Same steps as Calendarqi with a shorter cache duration; the two differ only in the
            // partial view they render.
            Response.Cache.SetOmitVaryStar(true);
            ViewData["issuedate"] = idate;
            DateTime date = Fun.Totime(idate);
            int yy = date.Year;
            int mm = date.Month;
            ViewData["days"] = E_eachqibll.Getdays(yy, mm);
            ViewData["maxissuedate"] = E_eachqibll.Maxissuedate();
            ViewData["minissuedate"] = E_eachqibll.Minissuedate();
            return PartialView();

        }


        /// <summary>
        /// 插入Docup.aspx页面文件上传操作JS控件,根据需求是否需要引用该页面以及确认是否朔入上传后返回的文件地址的text输入控件
        /// 1.通过参数upurl指定插入文件上传的路径
        /// 2.通过参数inputname指定上传成功后回写url的输入框名
        /// 
        /// </summary>
        /// <param name="upurl">上传文件保存的地址路径,相对于当前页的相对路径;如：/temp/,如果为非法路径则默认为模板文件上传地址。"</param>
        /// <param name="inputname">上传成功后插入的文件url地址到该名字的input控件,注意是/或xx.jpg全格式url地址</param>
        /// <param name="width">宽度</param>
        /// <param name="extname">文件后缀匹配,如：控制上传rar文件</param>
        /// <returns></returns>
        public ActionResult Docup(string upurl, string inputname, string width, string extname)
        {
            // Missing arguments fall back to defaults: no upload path, an input named "doc", width
            // "0" and extension "doc".
            if (upurl == null) upurl = "";
            if (inputname == null) inputname = "doc";
            if (width == null) width = "0";
            if (extname == null) extname = "doc";

            ViewData["upurl"] = upurl;
            ViewData["inputname"] = inputname;
            // The control's element id is the input name plus "up", e.g. "docup" for the default.
            ViewData["idname"] = inputname + "up";
            ViewData["width"] = width;
            ViewData["extname"] = extname;
            return PartialView("Docup");
        }
        //
        // GET: /Userinc/Userinfo

        public ActionResult Userinfo()
        {
            // The host is lowercased before encryption, so hosts that differ only in letter case
            // give the same value.
            string webhost = Request.Url.Host.ToLower().ToString();
            webhost = Fun.Encrypt(webhost, Fun.Encrypt_Pass());
            ViewData["host"] = webhost;
            return View();
        }

        //
        // GET: /Userinc/UserinfoContent
        public ActionResult UserinfoContent()
        {
            string webhost = Request.Url.Host.ToLower().ToString();
            webhost = Fun.Encrypt(webhost, Fun.Encrypt_Pass());
            ViewData["host"] = webhost;
            return View();
        }


    }
}
