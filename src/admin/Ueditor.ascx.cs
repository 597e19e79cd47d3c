/*
 * Code-behind for an editor user control. It keeps its text in a plain field, reads the editor's
 * name from the editorname hidden field, and exposes the site's web directory and upload paths to
 * its markup.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
using Newtonsoft.Json.Linq;

namespace Obvavo.admin
{
    public partial class Ueditor : System.Web.UI.UserControl
    {
        private string _text;

        public string Text
        {
            get { return this._text; }
            set { this._text = value; }
        }
        public string Heightpx { get; set; }
        /// <summary>
        /// Read from the hidden field on each access, so the value is whatever the markup or
        /// postback put there.
        /// </summary>
        public string Haoid
        {
            get
            {
                return this.editorname.Value;
            }
        }
        /// <summary>
        /// 程序集文件夹名称
        /// </summary>
        protected string Webd
        {
            get
            {
                return Fun.Webdirectory;
            }

        }
        public string Upfile { get; set; }
        public string Updownfile { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Defaults to 400 when Heightpx is null or empty; otherwise Fun.Toint converts it.
            int heightpx = 400;
            if (Heightpx != null && Heightpx != "")
            {
                heightpx = Fun.Toint(Heightpx);
            }

        }

    }
}
