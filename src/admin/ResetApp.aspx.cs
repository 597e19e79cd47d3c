/*
 * Admin page whose button restarts the web application. The click handler checks the "adminedit"
 * key with Verifi, calls Mvccom.ResetApp.ResetApplication, and alerts success or failure before
 * returning to Default.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Mvccom;

namespace Obvavo.admin
{
    public class ResetApplication : System.Web.UI.Page
    {
        protected Button Button1;
        protected Button Button2;

        protected void Page_Load(object sender, EventArgs e)
        {
            // If the user declines the browser confirm, it returns false and the click does not
            // post back.
            Button1.Attributes.Add("onclick", "return confirm('确定重启?')");  
        }

        protected void Button1_Click(object sender, EventArgs e)
        { 
            Mvcbll.Mvc_adminjbbll.Verifi("adminedit");
            Mvccom.ResetApp app = new Mvccom.ResetApp();
          // A failed restart is reported as failed.
          bool isreset=  app.ResetApplication();
            Response.Write("<script>alert('" + (isreset ? "重启成功！" : "重启失败！") + "');this.location.href='Default.aspx';</script>");
             Response.End();  
        }
    }
}
