/*
 * Replies in plain text with the pixel width and height of an image on the site, given its virtual
 * path in the picfile query or form field.
 */
using System;
using FeiShareLibrary;

namespace Obvavo.Jqueryfile
{
    /// <summary>
    /// GetImgSize 的摘要说明。
    /// </summary>
    public partial class GetImgSize : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");
            string picfile = "";
            if (Request.QueryString["picfile"] != null)
                picfile = Fun.rep(Request.QueryString["picfile"].ToString());
            // A form value, when present, overrides the query string value.
            if (Request.Form["picfile"] != null)
                picfile = Fun.rep(Request.Form["picfile"].ToString());
            // Response.End stops the request here, so an empty path never reaches MapPath.
            if (picfile == "")
            {
                Response.Write("找不到路径!");
                Response.End();
            }
            string re = "";
            string sFullFileName = Server.MapPath(picfile);
            // The image is loaded from disk and disposed once its size is read, which releases the
            // lock on the file.
            System.Drawing.Image iimage = System.Drawing.Image.FromFile(sFullFileName);
            int imgwidth; //宽度
            int imgheight; //高度 
            imgwidth = iimage.Width;
            imgheight = iimage.Height;
            iimage.Dispose();
            // For example, a 640 by 480 image gives "640,480".
            re = imgwidth.ToString() + "," + imgheight.ToString();
            Response.Write(re);
            Response.End();
        }
    }
}
