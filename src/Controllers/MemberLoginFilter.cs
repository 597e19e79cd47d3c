/*
 * Guards member-only actions. It first blocks every action with an install-page message while
 * E_settingbll.Issetup is true. Visitors that Checklogin.Usercheck rejects are sent to the local
 * account/login page or to the single sign-on address from E_signonbll. Accepted members pass
 * through untouched.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Mvcmode;
using Mvcbll;
using FeiShareLibrary;
using Mvccom;

namespace Obvavo.Controllers
{
    public class MemberLoginFilter : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            //判断是否安装
            if (E_settingbll.Issetup)
            {
                string msg2 = "版本错误：网站程序未安装或者数据库未连接！<a href=\"" + Fun.Webdirectory + "Install/Default.aspx?from=setup\">进入安装</a>";
                filterContext.HttpContext.Response.Write(msg2);
                filterContext.Result = new EmptyResult();
                return;
            }

            //判断是否未登录,如果未登录,则跳入登录页面            
            Checklogin chk = new Checklogin();
            bool isok = chk.Usercheck();
            if (isok == false)
            {
                Mvcmode.E_signon signmodel = new Mvcmode.E_signon();
                Mvcbll.E_signonbll objsignon = new Mvcbll.E_signonbll();
                signmodel = objsignon.Signon;
                string userurl = "";
                // Without sign-on settings, userurl stays empty, and the length test below sends
                // it to local login.
                if (signmodel != null)
                {
                    userurl = signmodel.Userurl;
                }

                // An address under 3 characters counts as absent. Passing true to Redirect ends
                // the response at once.
                if (userurl.Length < 3)
                {
                    filterContext.HttpContext.Response.Redirect( Fun.Webdirectory + "account/login" ,true);
                }
                else
                {
                    //单一登录设置
                    if (userurl.Contains("http://") && userurl.Length < 10)
                    {
                        filterContext.HttpContext.Response.Write("单一登录参数未设置!<br>转向网址不能为空!<br> <a href=\"" + Fun.Webdirectory + Fun.ManageDirectory + "/SSO.aspx\">进入后台设置</a>");
                    }
                    else
                    {
                        filterContext.HttpContext.Response.Redirect(userurl ,true);
                    }
                }
                // Replacing the result keeps the protected action from running on the message
                // path.
                filterContext.Result = new EmptyResult();
            }
        }
    }
}
