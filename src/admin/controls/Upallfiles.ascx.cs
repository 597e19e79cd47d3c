using System;
using System.Web.UI.WebControls;

namespace Obvavo.admin.controls
{
    /// <summary>An attached file of the given extensions, chosen by path or uploaded.</summary>
    public class Upallfiles : System.Web.UI.UserControl
    {
        protected TextBox map_txt;
        protected FileUpload map_file;

        public string Webd { get; set; }

        /// <summary>The extensions taken (comma list), e.g. txt.</summary>
        public string Extname { get; set; }

        /// <summary>The name the page's script knows the box by.</summary>
        public string Upid { get; set; }

        public string Map
        {
            get
            {
                string saved = Uploaded.Save(map_file, Extname, false);
                if (saved != "") map_txt.Text = saved;
                return map_txt.Text.Trim();
            }
            set { map_txt.Text = value; }
        }
    }
}
