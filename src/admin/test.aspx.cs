/*
 * Writes the result of Fun.Md5 for a fixed string as the whole response, then ends the request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Mvcbll;
using Mvccom;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public partial class test : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Write(Fun.Md5("e10adc3949ba59abbe56"));
            Response.End();
        }
    }
}
