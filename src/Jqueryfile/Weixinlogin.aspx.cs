/*
 * Completes a Weixin login posted as a form with userinfo JSON, an encrypted openid and a return
 * address. The openid in the JSON must equal the decrypted enopenid. When it does, an existing
 * user found by unionid and openid is logged in, or a new user is registered, and the browser is
 * redirected. With an empty userinfo the handler does nothing.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Mvcmode;
using Newtonsoft.Json;
using FeiShareLibrary;
using Mvccom;
using Encoding = System.Text.Encoding;

namespace Obvavo.Jqueryfile
{
    /// <summary>
    /// Weixinlogin 的摘要说明。
    /// </summary>
    public partial class Weixinlogin : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            //初始 
            string fromurl = "";
            if (Request.Form["fromurl"] != null)
                fromurl = Request.Form["fromurl"].ToString();
            string fromurl2 = "";
            if (Request.Form["fromurl2"] != null)
                fromurl2 = Request.Form["fromurl2"].ToString();
            string userinfo = "";
            if (Request.Form["userinfo"] != null)
                userinfo = Request.Form["userinfo"].ToString();

            if (userinfo != "") //登陆
            {
                string openidtoen = "";
                string enopenid = "";
                if (Request.Form["enopenid"] != null)
                    enopenid = Request.Form["enopenid"].ToString();
                // Decrypted with the key from Fun.Encrypt_Pass; the posted user info is acted on
                // only if it names this same openid.
                openidtoen = DESEncrypt.Decrypt(enopenid, Fun.Encrypt_Pass());

                // userinfo is parsed and logged before any check. A missing "openid" key makes the
                // lookup below throw KeyNotFoundException.
                Dictionary<string, object> model = JsonConvert.DeserializeObject<Dictionary<string, object>>(userinfo);
                Funs.Savelog(userinfo);
                string openid = ((string)model["openid"]);
                // unionid is optional and becomes an empty string when absent.
                string unionid = model.ContainsKey("unionid") ? Convert.ToString(model["unionid"]) : "";
                if (openid == openidtoen)
                {
                    Mvcbll.Mvc_userweixinbll userwxbll = new Mvcbll.Mvc_userweixinbll();
                    // A positive id means a linked account already exists; otherwise Weixinreg is
                    // called with userid passed by ref.
                    int userid = Mvcbll.Mvc_userweixinbll.UseridGet(unionid, openid);
                    if (userid > 0)
                    {
                        userwxbll.Weixinlogin(model, userid);
                    }
                    else
                    {
                        userwxbll.Weixinreg(model, ref userid);
                    }
                    // Only this site's own addresses (its address, the paper's, or a path on it).
                    if (!fromurl.StartsWith(Fun.GetWeburl, StringComparison.OrdinalIgnoreCase) && !fromurl.StartsWith(Fun.PaperWebUrl, StringComparison.OrdinalIgnoreCase)
                        && !(fromurl.StartsWith("/") && !fromurl.StartsWith("//") && !fromurl.StartsWith("/\\")))
                        fromurl = Fun.Webdirectory + "account/";
                    // Under the check above, "/news/1" is kept as is, while "//host" or "/\host"
                    // are replaced by Webdirectory + "account/".
                    Response.Redirect(fromurl);
                }
                // Reached when the openid check fails, giving an empty response; after a match,
                // Response.Redirect has already ended the request.
                Response.End();
            }
        }

    }
}
