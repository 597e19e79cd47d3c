using System;
using FeiShareLibrary;
using Mvcbll;

namespace Obvavo.editors.uploadinc
{
    /// <summary>
    /// The text box's picture upload for an article: saves the picture posted as "file" as the
    /// article's pictures are saved (Upcon), records it in mvc_infopic for the form to give to its
    /// article, and answers JSON {"success":1,"id":..,"url":"/Savedata/..."} (the record, and the
    /// address for the img tag) or {"success":0,"msg":...}.
    /// </summary>
    public class Up : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            new Checklogin().Admincheck();
            Response.ContentType = "application/json";
            string path = Obvavo.admin.controls.Upsmall.Save(Request.Files["file"], null);
            if (path == "")
                Response.Write("{\"success\":0,\"msg\":\"" + Fun.String2Json("请上传 jpg,jpeg,gif,png,bmp 图片！") + "\"}");
            else
                Response.Write("{\"success\":1,\"id\":" + Insert(path) + ",\"url\":\"" + Fun.String2Json(Fun.Webdirectory + path) + "\"}");
            Response.End();
        }

        /// <summary>Records the picture saved at path (below the web directory); its id.</summary>
        protected virtual int Insert(string path)
        {
            return Mvc_infopicbll.Insert(path, "");
        }
    }
}
