/*
 * Prepares a page image for display at the site's configured size and replies with the web path to
 * use. The image path comes from form field p, relative to Fun.Webdirectory, and form field many
 * chooses the rule: 0 limits the width to Sitesetting.Pwidth, and any other value limits the
 * height to Sitesetting.Pheight. An image over the limit is resized by Map.SmallPic2015 into a new
 * file under Fun.Savedata/year/month/, and that new relative path is written; an image within the
 * limit returns p unchanged. The reply is empty when p equals Data.Defautlogo or the file does not
 * exist.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using FeiShareLibrary;
using Mvcbll;
namespace Obvavo.admin.jquery
{
    public class MakePagemap : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin lg = new Checklogin();
            lg.Admincheck();
            string pagemap = "";
            if (Request.Form["p"] != null)
                pagemap = Request.Form["p"].ToString();
            int ismany = 0;
            if (Request.Form["many"] != null)
                ismany = Fun.Toint(Request.Form["many"].ToString());
            string dirmap = "";
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);
            // Data.Defautlogo is ruled out before any file access, so that value is never resized.
            if (pagemap != Data.Defautlogo)
            {
                string pdbpath = Fun.Webdirectory + pagemap;
                if (System.IO.File.Exists(Server.MapPath(pdbpath)))
                {
                    int pwidth = Mvcbll.E_settingbll.Sitesetting.Pwidth;
                    int pheight = Mvcbll.E_settingbll.Sitesetting.Pheight;
                    FeiShareLibrary.Map mp = new FeiShareLibrary.Map();
                    int wi = mp.Jpgwidth(pdbpath);//图片原始宽度
                    int hi = mp.Jpgheight(pdbpath);//图片原始高度
                    // Example with Pwidth 1000: a 2400 pixel wide image gets a new file made with
                    // width target 1000, while an 800 pixel wide one returns p as it is.
                    if (ismany == 0)
                    {
                        if (wi > pwidth)
                        {
                            Random ran1 = new Random();
                            string refile = Fun.Savedata;
                            // dirmap is the web-relative path sent back to the client and
                            // desttemp1 is the matching physical path; both grow by the same
                            // segments so they keep naming the same file.
                            dirmap = refile + "/";
                            string desttemp1 = Server.MapPath(Fun.Webdirectory + dirmap);
                            // Each folder level is created when it is absent, so the first image
                            // of a new year or month needs no setup.
                            if (!System.IO.Directory.Exists(desttemp1))
                            {
                                System.IO.Directory.CreateDirectory(desttemp1);
                            }
                            string restr;
                            string ym = "";
                            ym = DateTime.Now.Year.ToString();
                            dirmap = dirmap + ym + "/";
                            desttemp1 = desttemp1 + ym + "/";
                            if (!System.IO.Directory.Exists(desttemp1))
                            {
                                System.IO.Directory.CreateDirectory(desttemp1);
                            }
                            // The month is not zero-padded, so March gives folder 3, not 03.
                            ym = DateTime.Now.Month.ToString();
                            dirmap = dirmap + ym + "/";
                            desttemp1 = desttemp1 + ym + "/";
                            if (!System.IO.Directory.Exists(desttemp1))
                            {
                                System.IO.Directory.CreateDirectory(desttemp1);
                            }
                            System.Guid MyGuid = System.Guid.NewGuid();
                            string strGuid = MyGuid.ToString().Replace("-", "");
                            // The file name is "pc", then the eight-digit yyyyMMdd date, then the
                            // 32 hex digits of a new Guid, which keeps names distinct within one
                            // day.
                            restr = "pc" + DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo).Replace("-", "").Replace(":", "").Replace(" ", "") + strGuid;//根据日期与随机码组成来
                            // The source extension is kept, in lower case.
                            string ext = System.IO.Path.GetExtension(pdbpath).ToLower();
                            dirmap = dirmap + restr + ext;
                            desttemp1 = desttemp1 + restr + ext;
                            string sourceimg = Server.MapPath(pdbpath);
                            // Width target pwidth and height 0 are passed, with the site quality
                            // setting.
                            mp.SmallPic2015(sourceimg, desttemp1, pwidth, 0, E_settingbll.Sitesetting.Qualitynum);
                        }
                        else {dirmap = pagemap; }
                    }
                    else
                    {
                        // With many set, the limit is on height instead, and height target pheight
                        // is passed with width 0; the folder and naming steps are the same as in
                        // the width branch.
                        if (hi > pheight)//大于默认高度
                        {
                            Random ran1 = new Random();
                            string refile = Fun.Savedata;
                            dirmap = refile + "/";
                            string desttemp1 = Server.MapPath(Fun.Webdirectory + dirmap);
                            if (!System.IO.Directory.Exists(desttemp1))
                            {
                                System.IO.Directory.CreateDirectory(desttemp1);
                            }
                            string restr;
                            string ym = "";
                            ym = DateTime.Now.Year.ToString();
                            dirmap = dirmap + ym + "/";
                            desttemp1 = desttemp1 + ym + "/";
                            if (!System.IO.Directory.Exists(desttemp1))
                            {
                                System.IO.Directory.CreateDirectory(desttemp1);
                            }
                            ym = DateTime.Now.Month.ToString();
                            dirmap = dirmap + ym + "/";
                            desttemp1 = desttemp1 + ym + "/";
                            if (!System.IO.Directory.Exists(desttemp1))
                            {
                                System.IO.Directory.CreateDirectory(desttemp1);
                            }
                            System.Guid MyGuid = System.Guid.NewGuid();
                            string strGuid = MyGuid.ToString().Replace("-", "");
                            restr = "pc" + DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo).Replace("-", "").Replace(":", "").Replace(" ", "") + strGuid;//根据日期与随机码组成来
                            string ext = System.IO.Path.GetExtension(pdbpath).ToLower();
                            dirmap = dirmap + restr + ext;
                            desttemp1 = desttemp1 + restr + ext;
                            string sourceimg = Server.MapPath(pdbpath);
                            mp.SmallPic2015(sourceimg, desttemp1, 0, pheight, E_settingbll.Sitesetting.Qualitynum);
                        }
                        else { dirmap = pagemap; }

                    }

                }
            }

            // dirmap is still empty on the Defautlogo and missing-file paths, so those cases reply
            // with an empty string.
            Response.Write(dirmap);
            Response.End();
        }
    }
}
