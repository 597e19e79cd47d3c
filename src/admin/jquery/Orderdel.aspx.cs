/*
 * Deletes one order for an admin request and answers ok when Delorder_admin returns 1, or no for
 * any other result.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using FeiShareLibrary;
using Mvcbll;

namespace Obvavo.admin.jquery
{
    public partial class Orderdel : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Checklogin chelog = new Mvcbll.Checklogin();
            chelog.Admincheck();
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);
            Mvc_adminjbbll.Verifijquery("haodel");

            int id = 0;
            if (Request.Form["id"] != null)
                id = int.Parse(Request.Form["id"].ToString());
            // An id of 0 or less, including a missing id, skips the deletion and returns an empty
            // body.
            if (id > 0)
            {
                Mvcbll.E_orderbll orderbll = new Mvcbll.E_orderbll();
                int flag = orderbll.Delorder_admin(id);
                if (flag == 1)
                    Response.Write("ok");
                else
                    Response.Write("no");
            }
            Response.End();

        }
    }
}
