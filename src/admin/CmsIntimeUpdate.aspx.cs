/*
 * Marks a news item through Mvc_info.UpdateIntime, using the newsid query value or 0 when it is
 * absent, then writes 1 and ends the response. The 1 is written whatever the update does, and a
 * non-numeric newsid throws from int.Parse before any update.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
using Mvcbll;
using System.Web.SessionState;
using Mvccom;

namespace Obvavo.admin
{
    public class CmsIntimeUpdate : System.Web.UI.Page
    {
        protected Literal Literal1;

        protected void Page_Load(object sender, EventArgs e)
        {

            int  newsid = 0;
            if (Request.QueryString["newsid"] != null)

                newsid = int.Parse(Request.QueryString["newsid"].ToString());
            // flag=1 同步成功
            Mvc_info.UpdateIntime(newsid );

           
            Response.Write("1");
            Response.End();
        }
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }
         

    }
}
