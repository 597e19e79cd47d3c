/*
 * Renames a picture record: form field id selects the mvc_infopic row and picname gives the new
 * name. The number returned by Mvc_infopicbll.UpdateName is written as the reply.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using FeiShareLibrary;
using System.Data.SqlClient;
using Mvcbll;
namespace Obvavo.admin.jquery
{
    public class Infopicupdate : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin lg = new Checklogin();
            lg.Admincheck();
            int pid = 0;
            if (Request.Form["id"] != null)
                pid = Fun.Toint(Request.Form["id"].ToString());
            string edname = "";
            if (Request.Form["picname"] != null)
                edname = Fun.rep(Fun.Urldecode(Request.Form["picname"].ToString().Trim()));
            string tablename = "e_news";
            int success = 1;
            // tablename is fixed to "e_news" just above, so this case is the one that runs, and
            // the starting success value of 1 is always replaced by the update result.
            switch (tablename)
            {
                case "e_news":
                    tablename = "mvc_infopic";
                    success = Mvcbll.Mvc_infopicbll.UpdateName(edname, pid);

                    break;
                   
            }
            Response.Write(success);
            Response.End();
        }
    }
}
