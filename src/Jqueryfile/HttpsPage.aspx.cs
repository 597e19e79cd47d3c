/*
 * Fetches a page of this site named by the url query parameter and writes its HTML back. Every
 * double-quoted src and href value in it is prefixed with the http query parameter. A url that
 * does not start with the site address produces an empty response.
 */
using System;
using FeiShareLibrary;

namespace Obvavo.Jqueryfile
{
    /// <summary>
    /// HttpsPage 的摘要说明。
    /// </summary>
    public partial class HttpsPage : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
           
            string url = "";
            if (Request.QueryString["url"] != null)
                url = Request.QueryString["url"].ToString();

            string http = "";
            if (Request.QueryString["http"] != null)
                http = Request.QueryString["http"].ToString();

            // Only this site's own pages are fetched.
            if (url.StartsWith(Fun.GetWeburl, StringComparison.OrdinalIgnoreCase))
            {
                string strhtml = Mvccom.HttpService.Get(url);

                //修改img src
                var re = new System.Text.RegularExpressions.Regex(@"src=""(.*?)""",
                     System.Text.RegularExpressions.RegexOptions.IgnoreCase |
                      System.Text.RegularExpressions.RegexOptions.Compiled
                );
                // $1 keeps the original value after the prefix, so prefix P and src="img/a.jpg"
                // give src="Pimg/a.jpg". Values that are already absolute are prefixed too. The
                // prefix is attribute-encoded, so a quote in it does not end the attribute.
                strhtml = re.Replace(strhtml, "src=\"" + System.Web.HttpUtility.HtmlAttributeEncode(http) + "$1\"");

                //修改 css
                var re2 = new System.Text.RegularExpressions.Regex(@"href=""(.*?)""",
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase |
                     System.Text.RegularExpressions.RegexOptions.Compiled
               );
                // Same rewrite for href, which covers stylesheet links and also ordinary anchors.
                strhtml = re2.Replace(strhtml, "href=\"" + System.Web.HttpUtility.HtmlAttributeEncode(http) + "$1\"");

                 Response.Write(strhtml);
            }
            // Reached on both branches, so a rejected url ends with an empty body.
            Response.End();
        }
    }
}
