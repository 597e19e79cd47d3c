/*
 * Deletes log entries for an admin page in up to three ways in one call: all entries when
 * delaction is "all", one entry by form field id, or all entries of one type by form field
 * logtype. The checks are independent, so a request that sets several of them runs each delete,
 * and the replies are joined, for example "okok".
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
    public class Logdel : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin lg = new Checklogin();
            lg.Admincheck();
            Mvc_adminjbbll.Verifijquery("islogdel", null);
            int id = 0;
            if (Request.Form["id"] != null)
                id = int.Parse(Request.Form["id"].ToString());
            string logtype = "";
            if (Request.Form["logtype"] != null)
                logtype = int.Parse(Request.Form["logtype"].ToString()).ToString();
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(FeiShareLibrary.Fun.Webcode);

            string delaction = "";
            if (Request.QueryString["delaction"] != null)
                delaction = Request.QueryString["delaction"].ToString();
            // When present, the form value replaces the query string value.
            if (Request.Form["delaction"] != null)
                delaction = Request.Form["delaction"].ToString();
            if (delaction == "all")
            {
                Mvc_logbll myDel = new Mvc_logbll();
                int success = myDel.Delall();
                Response.Write("ok");
            }
            if (id > 0)
            {
                Mvc_logbll myDel = new Mvc_logbll();
                int success = myDel.Del(id);
                // Only the single-entry delete can answer "no"; the other two write "ok" whatever
                // count they return.
                if (success == 1) Response.Write("ok"); else Response.Write("no");
            }
            if (logtype != "")
            {
                Mvc_logbll myDel = new Mvc_logbll();
                int success = myDel.DelLogtype(Fun.Toint(logtype));
                Response.Write("ok");
            }
            Response.End();
        }
    }
}
