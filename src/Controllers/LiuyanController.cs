/*
 * Serves the public guestbook page and handles its posted form. Index loads one page of stored
 * messages through Mvc_msgbll. It prefills the sender name and email from login cookies for
 * members, or from the Liuyancookie values that AddSave stores for guests. AddSave checks the
 * session captcha, then cleans and validates the form fields. It inserts the message with the
 * client IP and session id, remembers the name and email in cookies, and mails an HTML copy to the
 * SMTP account's own address. AddSave never renders a view, and each of its exits returns an
 * EmptyResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Mvcmode;
using Mvcbll;
using FeiShareLibrary;
using Mvccom;

namespace Obvavo.Controllers
{

    public class LiuyanController : ApplicationController
    {
        //
        // GET: /Liuyan/
        /// <summary>
        /// 在线留言
        /// </summary>
        public ActionResult Index(FormCollection form)
        {
            string weburl = Fun.Webdirectory;
            string strReturnUrl = weburl + "liuyan";

            List<Mvc_msg> msglist = new List<Mvc_msg>();
            string pagemsg = "";
            int recordCount = 0;

            Mvc_msgbll msgobj = new Mvc_msgbll();
            // Pagelist fills msglist, recordCount and pagemsg through its out parameters, and the
            // view gets them as msglist, total and pagemsg.
            msgobj.Pagelist(0, strReturnUrl, 0, out msglist, out recordCount, out pagemsg);
            ViewData["pagemsg"] = pagemsg;
            ViewData["total"] = recordCount;
            ViewData["msglist"] = msglist;

            // A non-empty user_en cookie marks a signed-in member; null and empty both count as
            // signed out.
            string username = Usercookie.Getcookie("user_en", true);
            if (username != null && username != "")
            {
                ViewData["islogin"] = "1";
                string realname = Usercookie.Getcookie("realname",true);
                string username2 = Usercookie.Getcookie("usernick",false);
                // The display name prefers usernick and falls back to realname when the nickname
                // is missing or empty.
                if (username2 == null || username2 == "") username2 = realname;
                
                ViewData["plsign"] = username2;
                ViewData["plemail"] = "";
            }
            else
            {
                ViewData["islogin"] = "0";
                // Guests see the name and email that AddSave saved after their last accepted post,
                // or nothing if there was none.
                string plsign = FeiShareLibrary.Liuyancookie.Getcookie("plsign");
                string plemail = FeiShareLibrary.Liuyancookie.Getcookie("plemail");

                ViewData["plsign"] = plsign;
                ViewData["plemail"] = plemail;
            }
            ViewData["powerby"] = "<span id=\"powerby\">制作单位：<a title=\"数字报刊解决方案提供商\" href=\"http://www.talvera.com/\" target=\"blank\">talvera.com</a></span>";
            return View();
        }

        /// <summary>
        /// 提交及处理数据
        /// </summary>
        [HttpPost()]
        public ActionResult AddSave(FormCollection form)
        {
            string weburl = Fun.Webdirectory;
            string strReturnUrl = weburl + "liuyan";
            // Every message below links back one browser history step, replacing the liuyan
            // address built just above.
            strReturnUrl = "javascript:history.go(-1);";

            Request.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");
            bool trueimg = true;
            if (Request.Form["verifyCode"] == null)
            {
                trueimg = false;
            }
            // The captcha passes only when the session code and the posted verifyCode both exist
            // and match ignoring case, so session "A7kQ" accepts "a7kq". A missing session code
            // fails, as after an expired session or a repeat post once the code was consumed.
            string checkcode = Session["CheckCode"] as string;
            if ((checkcode != null) && (Request.Form["verifyCode"] != null))
            {
                if (string.Compare(checkcode, Request.Form["verifyCode"].ToString(), true) != 0)
                {
                    trueimg = false;
                }
            }
            else
            {
                trueimg = false;
            }
            if (!trueimg)
            {
                Response.Write("请输入正确的验证码! <a href=\"" + strReturnUrl + "\">返回</a>");
                return new EmptyResult();
            }

            string plsign = "";
            string plemail = "";
            string plcompany = "";
            string plcompanyurl = "";
            string plfrom = "";
            string pltel = "";
            string plcon = "";
            // Each present field is URL-decoded and then passed through Fun.rep; absent fields
            // stay empty strings.
            if (form["contact"] != null) plsign = Fun.rep(Fun.Urldecode(form["contact"]));
            if (form["email"] != null) plemail = Fun.rep(Fun.Urldecode(form["email"]));
            if (form["company"] != null) plcompany = Fun.rep(Fun.Urldecode(form["company"]));
            if (form["companyurl"] != null) plcompanyurl = Fun.rep(Fun.Urldecode(form["companyurl"]));
            if (form["fromtxt"] != null) plfrom = Fun.rep(Fun.Urldecode(form["fromtxt"]));
            if (form["tel"] != null) pltel = Fun.rep(Fun.Urldecode(form["tel"]));
            // The literal text chr(13) inside the message is turned back into a CRLF line break.
            if (form["des"] != null) plcon = Fun.rep(Fun.Urldecode(form["des"])).Replace("chr(13)", "\r\n");

            // Checks run in order and the first failure stops the post. The name is required. The
            // email is optional but must pass IsValidEmail when given. The message is required and
            // needs at least 6 characters, so "hello" (5) is rejected.
            if (plsign == "")
            {
                Fun.Outscriptmvc("alert(\"姓名不能为空！\");window.location.href='" + strReturnUrl + "';");
                return new EmptyResult();
            }
            else if (plemail != "" && IsValidEmail(plemail) == false)
            {
                Fun.Outscriptmvc("alert(\"Email格式不对!\");window.location.href='" + strReturnUrl + "';");
                return new EmptyResult();
            }
            else if (plcon == "")
            {
                Fun.Outscriptmvc("alert(\"留言内容不能为空！\");window.location.href='" + strReturnUrl + "';");
                return new EmptyResult();
            }
            else if (plcon.Length < 6)
            {
                Fun.Outscriptmvc("alert(\"留言内容太少！\");window.location.href='" + strReturnUrl + "';");
                return new EmptyResult();
            }

            //写入数据
            Session.Remove("CheckCode");
            Mvcbll.Mvc_msgbll msgobj = new Mvcbll.Mvc_msgbll();
            string uip = Fun.GetRealIP();
            string uip2 = "";
            int classid = 0;
            string sessionid = Session.SessionID;
            // uip holds the address from Fun.GetRealIP, and the row also records the session id
            // and class 0.
            int backid = msgobj.Insert(plsign, plemail, uip2, plcompany, plcompanyurl, plfrom, pltel, plcon, uip, sessionid, classid);

            string Domain = "";
            // A configured domain such as site.com becomes .site.com, so the cookies cover its
            // subdomains; with none configured, an empty domain is passed.
            if (Fun.Domain != "") Domain = "." + Fun.Domain;
            // Index reads these cookies back to prefill the form for guests.
            FeiShareLibrary.Liuyancookie.Savecookie("plsign", plsign, Domain,360);
            FeiShareLibrary.Liuyancookie.Savecookie("plemail", plemail, Domain,360);

            string emailfrom = FeiShareLibrary.Data.Bkname + "网站在线留言";
            string emailbody = "";
            StringBuilder sb = new StringBuilder();
            // Each user field is HTML-encoded before it goes into the mail table, while the
            // message text goes through Fun.Textout instead.
            sb.Append("<p align=\"center\" style=\"line-height:1.5em;font-size:19px;\"><strong>在线留言</strong></p>  \r\n                        <table width=\"90%\" border=\"0\" align=\"center\" cellpadding=\"3\" style=\"line-height:1.5em;font-size:12px;\" cellspacing=\"0\">  \r\n                           <tr>  \r\n                            <td>姓名：</td>  \r\n                             <td>");
            sb.Append(HttpUtility.HtmlEncode(plsign));
            sb.Append("</td>  \r\n              </tr>  \r\n              <tr>  \r\n                <td>邮箱：</td>  \r\n                <td>");
            sb.Append(HttpUtility.HtmlEncode(plemail));
            sb.Append("</td>  \r\n               </tr>  \r\n               <tr>  \r\n                <td>公司名：</td>  \r\n                <td>");
            sb.Append(HttpUtility.HtmlEncode(plcompany));
            sb.Append("</td>  \r\n               </tr>  \r\n               <tr>  \r\n                <td>公司网址：</td>  \r\n                <td>");
            sb.Append(HttpUtility.HtmlEncode(plcompanyurl));
            sb.Append("</td>  \r\n              </tr>  \r\n               <tr>  \r\n                <td>信息来源：</td>  \r\n                <td>");
            sb.Append(HttpUtility.HtmlEncode(plfrom));
            sb.Append("</td>  \r\n              </tr>  \r\n               <tr>  \r\n                 <td>电话：</td>  \r\n                <td>");
            sb.Append(HttpUtility.HtmlEncode(pltel));
            sb.Append("</td>  \r\n               </tr>  \r\n               <tr>  \r\n               <td valign=\"top\">留言信息：</td>  \r\n                <td valign=\"top\">");
            sb.Append(Fun.Textout(plcon));
            sb.Append("</td>  \r\n              </tr>  \r\n            </table>");
            emailbody = sb.ToString();
            sb = null;
            //最后内容
            string emailsubject = plsign + "在线留言";
            //正式发送

            //读取smtp配置

            Mvcmode.E_smtp mailmodel = new Mvcmode.E_smtp();
            // The SMTP settings come from the cached E_smtpbll.Smtpcache, replacing the fresh
            // instance created above.
            mailmodel = E_smtpbll.Smtpcache;

            EmailAsync oemail = new EmailAsync();
            string logemail = mailmodel.Smtpemail;
            string logemail404 = logemail;

            // The mail is addressed to the SMTP account's own address, which is passed for both
            // address arguments, and SendMailSmtp delivers it with UTF-8 encoding.
            oemail.SendMailSmtp(emailfrom + "-请勿回复此系统邮件!", emailbody, emailsubject, logemail404, logemail, "", "utf-8", mailmodel);
            emailbody = "";

            ViewData["Title"] = "留言成功_" + ViewData["Title"];
            ViewData["Keywords"] = "留言成功," + ViewData["Keywords"];
            ViewData["Description"] = "留言成功," + ViewData["Description"];
            // Success is written straight to the response, and the EmptyResult means no view is
            // rendered.
            Response.Write("留言成功！ <a href=\"" + strReturnUrl + "\">返回</a>");
            return new EmptyResult();
        }

        private Boolean IsValidEmail(string strIn)
        {
            //email正则
            return Regex.IsMatch(strIn, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
        }


    }
}
