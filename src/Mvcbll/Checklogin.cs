using System;
using System.Web;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>Sign-in checks.</summary>
    public class Checklogin
    {
        /// <summary>Sends a request without a signed-in manager to the management login page.</summary>
        public void Admincheck()
        {
            HttpContext ctx = HttpContext.Current;
            if (ctx.Session["Id"] == null || ctx.Session["Adminuser"] == null)
            {
                ctx.Response.Redirect(Fun.Webdirectory + Fun.ManageDirectory + "/login/Default.aspx", false);
                ctx.Response.End();
            }
        }

        /// <summary>True when a reader is signed in: the encrypted user_en cookie reads back to a name.</summary>
        public bool Usercheck()
        {
            return Usercookie.Getcookie("user_en", true) != "";
        }

        /// <summary>Signs the reader out: removes the sign-in and subscription cookies.</summary>
        public void Userout()
        {
            string domain = "";
            if (Fun.Domain != "") domain = "." + Fun.Domain;
            Usercookie.Delcookie(domain);
        }
    }
}
