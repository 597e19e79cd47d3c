/*
 * Deletes news items for an admin request: the posted ids pass through Fun.rep, are split on
 * commas, converted with Fun.Toint and each given to Delnews.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using FeiShareLibrary;
using Mvcbll;

namespace Obvavo.admin.jquery
{
    public partial class NewsDel : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Checklogin chelog = new Mvcbll.Checklogin();
            chelog.Admincheck();
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);
            Mvc_adminjbbll.Verifijquery("haodel");
            string ids = "";
            if (Request.Form["ids"] != null)
                ids = Fun.rep(Request.Form["ids"].ToString());
            if (ids != "")
            {
                string[] idlist = ids.Split(',');
                int i = 0;

                foreach (string tableid in idlist)
                {
                    i = Fun.Toint(tableid.ToString());
                    int flag2 = Mvcbll.E_newsbll.Delnews(i);
                }
                // ok is written once after the loop, whatever Delnews returned; an empty ids value
                // gives an empty body.
                Response.Write("ok");
            }
            Response.End();

        }
    }
}
