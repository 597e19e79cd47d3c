/*
 * Deletes one comment when called with action=del and a nonzero id. It then alerts the outcome and
 * sends the browser back to the referring page, or to Commentmanage.aspx when there is no
 * referrer. Any other first request only reads settings and renders the page.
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

namespace Obvavo.admin
{
    public class Commentp : System.Web.UI.Page
    {
        protected Literal Literal1;

        public int typeid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            string webd = Webd();

            typeid = E_settingbll.Sitesetting.E_type;
       

            if (!Page.IsPostBack)
            {

                string action = "";
                if (Request.QueryString["action"] != null)
                    action = Request.QueryString["action"].ToString();


                string aurl = "Commentmanage.aspx";
                if (Request.UrlReferrer != null)
                    aurl = Request.UrlReferrer.ToString();
                int lid = 0;

                if (Request.QueryString["id"] != null)
                    lid = int.Parse(Request.QueryString["id"].ToString());

                if (action == "del" && lid != 0)
                {
                    // The check with "haodel" runs only on the delete path and before the delete.
                    Mvc_adminjbbll.Verifi("haodel", "Commentmanage.aspx");
                    E_pingbll mydelbll = new E_pingbll();
                    int deln = mydelbll.Delping(lid);
                    // Success is reported only when Delping returns exactly 1; any other count
                    // gets the failure alert.
                    if (deln == 1)
                    {
                        // The return address is JavaScript-string-encoded before it goes inside
                        // the script's quoted location.
                        Response.Write("<script>alert('评论删除成功！');this.location.href='" + HttpUtility.JavaScriptStringEncode(aurl) + "';</script>");
                        Response.End();
                    }
                    else
                    {
                        Response.Write("<script>alert('评论没有删除成功！');this.location.href='" + HttpUtility.JavaScriptStringEncode(aurl) + "';</script>");
                        Response.End();
                    }
                }

            }
        }
        protected string Webd()
        {
            return Fun.Webdirectory;
        }
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }
    }
}
