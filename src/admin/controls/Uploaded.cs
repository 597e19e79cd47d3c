using System;
using System.IO;
using System.Web;
using System.Web.UI.WebControls;
using FeiShareLibrary;

namespace Obvavo.admin.controls
{
    /// <summary>
    /// Saves a file posted through an upload control's file box under Savedata/upfile/yyyyMM/
    /// and gives its path from the site root (as the tables store paths), or "" when none came.
    /// Only pictures and the extra extensions named by the control (comma list) are kept.
    /// </summary>
    public static class Uploaded
    {
        const string pictures = "jpg,jpeg,gif,png,bmp";

        public static string Save(FileUpload box, string extname, bool picturesonly)
        {
            if (box == null || !box.HasFile) return "";
            string ext = Path.GetExtension(box.FileName).TrimStart('.').ToLower();
            string allowed = (picturesonly ? pictures + "," : "") + (extname ?? "").ToLower();
            if (ext == "" || Array.IndexOf(allowed.Split(',', '|'), ext) < 0) return "";
            string dir = Fun.Savedata + "/upfile/" + DateTime.Now.ToString("yyyyMM") + "/";
            string name = DateTime.Now.ToString("ddHHmmssfff") + new Random().Next(1000, 9999) + "." + ext;
            string full = HttpContext.Current.Server.MapPath("~/" + dir);
            Directory.CreateDirectory(full);
            box.SaveAs(Path.Combine(full, name));
            return dir + name;
        }
    }
}
