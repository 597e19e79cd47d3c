using System;
using System.Web.UI.WebControls;

namespace Obvavo.admin.controls
{
    /// <summary>A picture (map, logo) chosen by path or uploaded, shown at the given width.</summary>
    public class Upmappic : System.Web.UI.UserControl
    {
        protected TextBox map_txt;
        protected FileUpload map_file;

        public string Webd { get; set; }

        public string Width { get; set; }

        public string Map
        {
            get
            {
                string saved = Uploaded.Save(map_file, "", true);
                if (saved != "") map_txt.Text = saved;
                return map_txt.Text.Trim();
            }
            set { map_txt.Text = value; }
        }
    }
}
