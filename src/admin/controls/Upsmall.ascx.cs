using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using FeiShareLibrary;

namespace Obvavo.admin.controls
{
    /// <summary>
    /// One file for a form (a thumbnail, an Excel file...): its address below the web directory
    /// in a box, replaced by a file chosen beside it, which is saved under Savedata/upfile when
    /// the form is posted.
    /// </summary>
    public class Upsmall : System.Web.UI.UserControl
    {
        protected TextBox picsmall_txt;
        protected FileUpload picsmall_file;
        string saved;

        public string Webd { get; set; }

        /// <summary>An extension taken besides pictures ("swf" for an ad; "xls" takes .xls and .xlsx).</summary>
        public string Extname { get; set; }

        public string Picsmall
        {
            get
            {
                if (saved == null) saved = Save(picsmall_file.PostedFile, string.IsNullOrEmpty(Extname) ? "" : "jpg,jpeg,gif,png,bmp," + Extname);
                return saved != "" ? saved : picsmall_txt.Text.Trim();
            }
            set { picsmall_txt.Text = value; }
        }

        /// <summary>
        /// Saves a posted file whose extension begins with one of extnames (comma separated; the
        /// picture types when empty) as Savedata/upfile/yyyyMM/{time}{random}.ext and returns that
        /// address below the web directory; "" when no file came or its type is not allowed.
        /// </summary>
        public static string Save(HttpPostedFile file, string extnames)
        {
            if (file == null || file.ContentLength == 0) return "";
            string ext = Path.GetExtension(file.FileName).ToLower();
            if (string.IsNullOrEmpty(extnames)) extnames = "jpg,jpeg,gif,png,bmp";
            bool ok = false;
            foreach (string x in extnames.ToLower().Split(','))
                if (x.Trim() != "" && ext.StartsWith("." + x.Trim())) ok = true;
            if (!ok) return "";
            DateTime now = DateTime.Now;
            string dir = Fun.Savedata + "/upfile/" + now.ToString("yyyyMM") + "/";
            string name = now.ToString("yyyyMMddHHmmssfff") + new Random().Next(1000, 9999) + ext;
            string real = HttpContext.Current.Server.MapPath(Fun.Webdirectory + dir);
            Directory.CreateDirectory(real);
            file.SaveAs(Path.Combine(real, name));
            return dir + name;
        }
    }
}
