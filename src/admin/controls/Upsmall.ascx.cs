using System;
using System.Web.UI.WebControls;

namespace Obvavo.admin.controls
{
    /// <summary>A small picture (or a file of the extra extension) chosen by path or uploaded.</summary>
    public class Upsmall : System.Web.UI.UserControl
    {
        protected TextBox picsmall_txt;
        protected FileUpload picsmall_file;

        public string Webd { get; set; }

        /// <summary>Another extension taken besides pictures, e.g. swf.</summary>
        public string Extname { get; set; }

        /// <summary>The uploaded file's path when one was posted, else the path in the box.</summary>
        public string Picsmall
        {
            get
            {
                string saved = Uploaded.Save(picsmall_file, Extname, true);
                if (saved != "") picsmall_txt.Text = saved;
                return picsmall_txt.Text.Trim();
            }
            set { picsmall_txt.Text = value; }
        }
    }
}
