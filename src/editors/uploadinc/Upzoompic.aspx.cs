/*
 * Limits the base upload page to jpg, jpeg, gif and png. Once a file is saved, it is scaled to the
 * query's width.
 */
using System;
using FeiShareLibrary;

namespace Obvavo.editors.uploadinc
{
    /// <summary>Upallfiles for pictures, scaled down to the query's width when wider.</summary>
    public class Upzoompic : Upallfiles
    {
        protected override string Extnames
        {
            get { return "jpg,jpeg,gif,png"; }
        }

        protected override void Saved(string path, string file)
        {
            int width = Fun.Toint(Request.QueryString["width"]);
            Map map = new Map();
            // A width of 0 or less, or a picture no wider, leaves the file as saved.
            if (width > 0 && map.Jpgwidth(Fun.Webdirectory + path) > width)
                map.SmallPicWidth(file, width, Mvcbll.E_settingbll.Sitesetting.Qualitynum);
        }
    }
}
