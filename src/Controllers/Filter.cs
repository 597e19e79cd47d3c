/*
 * Action filters for the management back end. SetupFilter stops any action while
 * E_settingbll.Issetup is true. It writes a link to the install page and replaces the action
 * result. LoginFilter overrides OnActionExecuting with an empty body.
 */
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Mvcbll;
using FeiShareLibrary;

namespace Obvavo.Controllers
{
    /// <summary>
    /// 用于管理后台登陆时的权限检测
    /// </summary>
    public class LoginFilter : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
        }
       
    }

    /// <summary>
    /// 用于管理后台检测安装
    /// </summary>
    public class SetupFilter : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        { 
            string returnurl = filterContext.HttpContext.Request.Url.ToString();
            if (E_settingbll.Issetup)
            {
                string msg2 = "版本错误：网站程序未安装或者数据库未连接！<a href=\"" + Fun.Webdirectory + "Install/Default.aspx?from=setup\">进入安装</a>";
                filterContext.HttpContext.Response.Write(msg2);
                // Assigning Result stops the action from running, so the written message is all
                // the client receives.
                filterContext.Result = new EmptyResult();
            }

        }
    }
}
