/*
 * Provides plain-text service endpoints for single sign-on login and logout, plus a restart of the
 * mobile application. UserAuth checks a posted MD5 signature over the shared key and user name
 * before writing the login cookies, and UserExit deletes those cookies. When Fun.Domain is set,
 * both scope the cookies to "." + Fun.Domain.
 */
using System;
using System.Web;
using MvcViewEngine;
using FeiShareLibrary;
using Mvccom;
using Mvcmode;
using Mvcbll;

namespace Obvavo.Controllers
{
    public class ServicesController : ApplicationController
    {
        /// <summary>
        /// Each controller instance reads the site type from the settings when it is created.
        /// </summary>
        public int typeid = Mvcbll.E_settingbll.Sitesetting.E_type;
        
        public void Deletefile()
        {
            string tmppath = "";
            if (Request.Form["p"] != null) tmppath = Request.Form["p"].ToString();
            tmppath = Fun.Webdirectory + tmppath;
            tmppath = Server.MapPath(tmppath);
            Response.Write("文件删除成功！");
            Response.End();
        }

        public void UserAuth()
        {
            E_signon signon = new E_signon();
            E_signonbll E_signonbll = new E_signonbll();
            signon = E_signonbll.Signon;
            // With no sign-on settings the request stops here with a link to the settings page,
            // because Response.End ends the response before signon is read.
            if (signon == null) { Response.Write(@"单一登录参数未设置! <a href=""" + Fun.Webdirectory + Fun.ManageDirectory + @"/SSO.aspx"">进入后台设置</a>"); Response.End(); }

            string Md5Auth = "";
            string UserName = "";
            string Key = signon.Signkey;//签名KEY,注意传参时要先经过urlencode参数编码。
            if (Request.Form["Md5Auth"] != null) Md5Auth = Request.Form["Md5Auth"].ToString();
            if (Request.Form["UserName"] != null) UserName = Request.Form["UserName"].ToString();

            // The signature is the MD5 of "Key=<key>&UserName=<name>". The caller must hash the
            // same text with the same key for the comparison to match.
            string a = "Key=" + Key + "&UserName=" + UserName;
            string md5Auth = Fun.Md5(a);
            // A mismatch writes only "key error" and sets no cookies.
            if (!FixedTimeEquals(md5Auth, Md5Auth)) { Response.Write("key error"); }
            else
            {

                string ddomain = "";
                if (Fun.Domain != "") ddomain = "." + Fun.Domain;
                Usercookie.Savecookie("user_en", UserName, ddomain, true);//同步至账报库
                Usercookie.SavecookieNopass("memberlogin", "1", ddomain, 30);
                Response.Write("UserAuth Success");
            }
        }
        /// <summary>
        /// Compares with ordinal, case-sensitive character checks. Every character up to the
        /// shorter length is visited, and the length difference goes into diff through XOR. For
        /// example, "ab" against "abc" gives diff 2^3 = 1, which returns false. Two nulls are
        /// equal, and one null is unequal to anything.
        /// </summary>
        private static bool FixedTimeEquals(string a, string b)
        {
            if (a == null || b == null) return a == b;
            int diff = a.Length ^ b.Length;
            for (int i = 0; i < a.Length && i < b.Length; i++) diff |= a[i] ^ b[i];
            return diff == 0;
        }

        public void UserExit()
        {
            string ddomain = "";
            if (Fun.Domain != "") ddomain = "." + Fun.Domain;
            if (ddomain != "")
            {
                Usercookie.Delcookie(ddomain);
                Ck.DelCookie("memberlogin");
            }
            else
            {
                Usercookie.Delcookie();
                Ck.DelCookie("memberlogin");
            }
            Response.Write("UserExit Success");

        }

        public void MobileReset()
        {
            string skin = ViewEngineExtension.GetSelectSkinName(HttpContext);
            int a1 = Data.PriceType;
            // A restart is attempted only when the price type is 2 or 6 and the selected skin name
            // contains "mobile".
            if (a1 == 2 || a1 == 6)
            {
                if (skin.ToLower().Contains("mobile"))
                {//手机版
                    ResetApp resetapp = new ResetApp();
                    bool reok = resetapp.ResetApplication();
                    Response.Write("手机版应用程序重启成功！<a href=\"" + Fun.PaperWebUrl + Fun.ManageDirectory + @"/Default.aspx"">返回</a>");
                }
                else
                {
                    Response.Write("没有重启成功，没有找到手机版应用程序！<a href=\"" + Fun.PaperWebUrl + Fun.ManageDirectory + @"/Default.aspx"">返回</a>");
                }
            }
            else
            {
                Response.Write("没有重启成功，没有找到手机版应用程序！<a href=\"" + Fun.PaperWebUrl + Fun.ManageDirectory + @"/Default.aspx"">返回</a>");
            }
        }

    }
}
