using System;
using System.IO;
using System.Web;
using FeiShareLibrary;

namespace Obvavo.Jqueryfile
{
    /// <summary>
    /// The upload target of the contribution form's file widget (Views/Userinc/Docup): saves the
    /// uploaded file under Savedata/doc/yyyyMM/ with a new name and puts its address into the
    /// form's input named inputname. Only document, picture and archive types that extname
    /// lists are taken.
    /// </summary>
    public partial class Docup : System.Web.UI.Page
    {
        static readonly string[] allowed = { "doc", "docx", "wps", "txt", "rtf", "pdf", "jpg", "jpeg", "png", "gif", "rar", "zip" };

        protected string Inputname = "doc";
        protected string Extname = "doc";
        protected string Message = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["inputname"] != null) Inputname = Fun.userrep(Request.QueryString["inputname"]);
            if (Request.QueryString["extname"] != null) Extname = Fun.userrep(Request.QueryString["extname"]).ToLower();
            if (Request.Files.Count == 0 || Request.Files[0].ContentLength == 0) return;
            HttpPostedFile file = Request.Files[0];
            string ext = Path.GetExtension(file.FileName).TrimStart('.').ToLower();
            if (Array.IndexOf(allowed, ext) < 0 || Array.IndexOf(Extname.Split(','), ext) < 0)
            {
                Message = "只能上传" + Extname + "文件！";
                return;
            }
            string folder = Fun.Savedata + "/doc/" + DateTime.Now.ToString("yyyyMM") + "/";
            Directory.CreateDirectory(Server.MapPath("~/" + folder));
            string name = DateTime.Now.ToString("yyyyMMddHHmmssfff") + new Random().Next(100, 1000) + "." + ext;
            file.SaveAs(Server.MapPath("~/" + folder + name));
            string url = folder + name;
            Message = "上传成功：<span id=\"upurl\">" + url + "</span><script type=\"text/javascript\">var f=parent.document.getElementsByName('"
                + HttpUtility.JavaScriptStringEncode(Inputname) + "');if(f.length>0)f[0].value='" + HttpUtility.JavaScriptStringEncode(url) + "';</script>";
        }
    }
}
