/*
 * After the admin check, sets Imgroot by joining Fun.Webdirectory and Fun.Savedata. When a save
 * query value is present, it is passed through Fun.haorep and stored in SaveFile; otherwise
 * SaveFile stays empty. Both are public fields.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Obvavo.admin.controls;
using FeiShareLibrary;
using Mvcbll;

namespace Obvavo.admin
{
    public class Upfile : System.Web.UI.Page
    {
        public string Imgroot = "";
        public string SaveFile = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin userlogin = new Checklogin();
            userlogin.Admincheck();


            Imgroot = Fun.Webdirectory + FeiShareLibrary.Fun.Savedata; //设置上传目录
            // Without a save query value, SaveFile keeps its empty default.
            if (Request.QueryString["save"] != null)
            {
                SaveFile = Fun.haorep(Request.QueryString["save"].ToString());
            }
        }
    }
}
