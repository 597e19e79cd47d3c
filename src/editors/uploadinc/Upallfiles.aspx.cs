using System;
using System.IO;
using System.Web;
using System.Web.Caching;
using FeiShareLibrary;
using Mvcbll;
using Mvcmode;

namespace Obvavo.editors.uploadinc
{
    /// <summary>
    /// Saves the file posted as "file" under Savedata/year/month/ when its type is one of the
    /// query's extname (comma separated); answers JSON {"success":1,"path":"Savedata/..."} or
    /// {"success":0,"msg":...}, and leaves the upload's size for Jqueryfile/GetFileSize.
    /// </summary>
    public class Upallfiles : System.Web.UI.Page
    {
        protected virtual string Extnames
        {
            get { return (Request.QueryString["extname"] ?? "").ToLower(); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            new Checklogin().Admincheck();
            Response.ContentType = "application/json";
            HttpPostedFile file = Request.Files["file"];
            string ext = file == null ? "" : Path.GetExtension(file.FileName).ToLower().TrimStart('.');
            if (file == null || file.ContentLength == 0 || ext == "" || Array.IndexOf(Extnames.Split(','), ext) < 0)
            {
                Response.Write("{\"success\":0,\"msg\":\"" + Fun.String2Json("请上传 " + Extnames + " 文件！") + "\"}");
                Response.End();
            }
            string dir = Fun.Savedata + "/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/";
            Directory.CreateDirectory(Server.MapPath(Fun.Webdirectory + dir));
            string path = dir + DateTime.Now.ToString("yyyyMMddHHmmss") + Guid.NewGuid().ToString("N").Substring(0, 8) + "." + ext;
            string diskfile = Server.MapPath(Fun.Webdirectory + path);
            file.SaveAs(diskfile);
            Saved(path, diskfile);
            string size = (file.ContentLength / 1024.0).ToString("0.0") + "KB";
            HttpRuntime.Cache.Insert(Session.SessionID + "upinfo", new Upfileinfo { Filesize = size, Havesize = size, Percentwidth = "100", Perspeed = "", AllTime = "", Nowtimestr = "", Totals = "1" },
                null, DateTime.Now.AddMinutes(10), Cache.NoSlidingExpiration);
            Response.Write("{\"success\":1,\"path\":\"" + Fun.String2Json(path) + "\"}");
            Response.End();
        }

        /// <summary>What is done with the file (path below the web directory, file on disk) once saved: nothing here.</summary>
        protected virtual void Saved(string path, string file)
        {
        }
    }
}
