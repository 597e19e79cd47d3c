/*
 * Clears a session's upload progress by overwriting the cache entry sessionid + "upinfo" with an
 * empty string, passing 10 as the lifetime to Fun.SetCache_Second. Without a sessionid the key is
 * just "upinfo", and GetFileSize then answers "{}" for the cleared key.
 */
using System;
using FeiShareLibrary;

namespace Obvavo.Jqueryfile
{
    /// <summary>
    /// SessionEmpty 的摘要说明。
    /// </summary>
    public partial class SessionEmpty : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string skey = "upinfo";
            if (Context.Request.QueryString["sessionid"] != null)
                skey = Context.Request.QueryString["sessionid"] + "upinfo";
            Fun.SetCache_Second(skey, "", 10);

            Response.End();
        }
    }
}
