/*
 * Deletes a small image file whose site-relative path comes from form field p. Both exits write a
 * success message. A path containing /images/logo.png, or one equal to Data.Defautlogo, is left on
 * disk. Any other path is mapped under Webdirectory and removed only when the file exists inside
 * the Savedata folder. The login and Verifijquery checks run first.
 */
using System;
using System.Text;
using FeiShareLibrary;
using System.Data.SqlClient;
using System.IO;

namespace Obvavo.admin.jquery
{
    public partial class Delsmallpic : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Checklogin login = new Mvcbll.Checklogin();
            login.Admincheck();
            Mvcbll.Mvc_adminjbbll.Verifijquery("haodel", null);
            string path = "";
            if (Request.Form["p"] != null) path = Request.Form["p"].ToString();
            // Response.End stops the request here, so this logo path is never mapped or deleted.
            // The reply still reports success.
            if (path.Contains(@"/images/logo.png"))
            {
                Response.Write("删除成功！");
                Response.End();
            }
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);
            if (path != Data.Defautlogo)
            {
                //删除小图硬盘上
                path = Fun.Webdirectory + path;
                // MapPath resolves the site-relative path to disk. GetFullPath below then
                // normalizes any .. segments before the folder prefix is compared.
                path = Server.MapPath(path);
                // Only files under the upload folder (Savedata) are deleted.
                if (File.Exists(path) && Path.GetFullPath(path).StartsWith(Path.GetFullPath(Server.MapPath(Fun.Webdirectory + Fun.Savedata)) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                {
                    File.Delete(path);
                }
            }

            Response.Write("图片删除成功！");
            Response.End();
        }

    }
}
