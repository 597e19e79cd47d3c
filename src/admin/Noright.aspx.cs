/*
 * Shows a "back" link on the no-permission page that points to the "from" query value, keeping it
 * only when it parses as a relative URI or an absolute http or https URI.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mvcmode;
using Mvcbll;
using FeiShareLibrary;
using System.Data.SqlClient;
using Mvccom;

namespace Obvavo.admin
{
    public class Noright : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Literal Literal1;
        public new Admin Master {
            get { return (Admin)base.Master; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {

            string from = "";
            if (Request.QueryString["from"] != null) from = Request.QueryString["from"].ToString();
            Uri fromuri;
            // Any other value, such as a javascript: or other scheme, or a string that won't
            // parse, becomes an empty href; the value is then attribute-encoded for the link.
            if (!Uri.TryCreate(from.Trim(), UriKind.RelativeOrAbsolute, out fromuri)
                || (fromuri.IsAbsoluteUri && fromuri.Scheme != Uri.UriSchemeHttp && fromuri.Scheme != Uri.UriSchemeHttps))
                from = "";
            Literal1.Text = "<a href=\"" + HttpUtility.HtmlAttributeEncode(from) + "\"  style=\"color:#ff6633;font-size:14px;\" >返回</a>";
        }
    }
}
