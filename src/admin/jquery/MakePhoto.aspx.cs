/*
 * Turns an uploaded file into display images and replies with JSON {"classtable": [ {"pcpath",
 * "mobilepath", "ismany", "success"} ] }. Page_Load takes the web-relative path p, sends a .jpg
 * straight to ProcessSavejpg, and converts any other file through PdftoJpg, keeping only the first
 * page that comes back. ProcessSavejpg decides from the image's shape whether it is a single page
 * or a two-page spread. It then writes a resized PC copy and, when the site enables mobile, a
 * resized mobile copy into Fun.Savedata/year/month/. Both helpers read their size limits and
 * quality from E_settingbll.Sitesetting.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using FeiShareLibrary;
using Mvcbll;
using System.Collections.Generic;
using System.Text;
using System.Drawing.Imaging;
using System.IO;
namespace Obvavo.admin.jquery
{
    public class MakePhoto : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin lg = new Checklogin();
            lg.Admincheck();
            string pagemap = "";
            if (Request.QueryString["p"] != null)
                pagemap = Request.QueryString["p"].ToString();
            // A form value overrides one given in the query string.
            if (Request.Form["p"] != null)
                pagemap = Request.Form["p"].ToString();
            string pcpath = "";
            string mobilepath = "";
            int ismany = 0;

            // For Data.Defautlogo, or a path with no file behind it, no work is done and the
            // success JSON goes out with empty paths and ismany 0.
            if (pagemap != Data.Defautlogo)
            {
                string pdbpath = Fun.Webdirectory + pagemap;
                if (System.IO.File.Exists(Server.MapPath(pdbpath)))
                {
                    string fileExtension = System.IO.Path.GetExtension(pdbpath).ToLower();
                    // Only the ".jpg" extension, compared in lower case, takes the direct route;
                    // ".jpeg", ".png" and every other extension go to PdftoJpg.
                    if (fileExtension == ".jpg")
                    {
                        //直接处理图片
                        ProcessSavejpg(pagemap, out pcpath, out mobilepath, out ismany, fileExtension);

                    }
                    else
                    {
                        List<Pagename> pages;

                        string dir = "";
                        int ispdf = 0;
                        int isjpg = 0;
                        // ispdf and isjpg are both 0 here and are passed unchanged to the
                        // converter.
                        int successful = PdftoJpg(pdbpath, ispdf, isjpg, out pages, out dir);
                        if (successful == 1)
                        {
                            int n = 0;
                            // The loop breaks after its first pass, so only the first page's paths
                            // are reported even when the conversion returned several pages.
                            for (int i = 0; i < pages.Count; i++)
                            {
                                string PCname = "";
                                string Mobilename = "";
                                Pagename page = pages[i];
                                if (page != null)
                                {

                                    ismany = page.Ismany;
                                    // Page names are relative to dir, the folder PdftoJpg
                                    // returned, so dir is put in front of them here.
                                    PCname = dir + page.Pcname;
                                    Mobilename = page.Mobilename;
                                    // An empty mobile name stays empty instead of becoming the
                                    // bare folder path.
                                    if (Mobilename != "")
                                        Mobilename = dir + page.Mobilename;
                                    pcpath = PCname;
                                    mobilepath = Mobilename;
                                }
                                n++;
                                if (n == 1)
                                {
                                    break;
                                }
                            }

                        }
                        // On failure a JSON object with success 0 and empty paths is sent, and
                        // Response.End stops the page so the success object below is not added.
                        if (successful == 0)
                        {
                            System.Text.StringBuilder sbfail = new System.Text.StringBuilder();
                            sbfail.Append("{\"classtable\": [ ");
                            sbfail.Append("{ \"pcpath\": \"" + "" + "\", \"mobilepath\": \"" + "" + "\",\"ismany\":" + 0 + " ,\"success\":0 } ] }");
                            Response.Write(sbfail.ToString());
                            sbfail = null;
                            Response.End();
                        }
                    }

                }
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("{\"classtable\": [ ");
            // ismany is written as a bare number, and success is always 1 on this path.
            sb.Append("{ \"pcpath\": \"" + pcpath + "\", \"mobilepath\": \"" + mobilepath + "\", \"ismany\": " + ismany + ",\"success\":1 }");
            sb.Append(" ] }");
            Response.Write(sb.ToString());
            sb = null;
            Response.End();
        }

        /// <summary>
        /// Resizes one JPEG below the web root and returns, through out parameters, the PC path,
        /// the mobile path and whether the image is a spread. A source wider than it is tall counts
        /// as a spread (ismany 1) and is only resized when its height exceeds Pheight: to width
        /// 2×Pwidth if it is wider than that, otherwise to height Pheight. Any other source (ismany
        /// 0) is resized to width Pwidth when it is wider than that. When no resize is needed, the
        /// path returned is the source path itself.
        /// </summary>
        public void ProcessSavejpg(string pdf2jpg, out string pcdir, out string mobiledir, out int ismany, string fileExtension)//第二步处理save保存实际Pages
        {
            pcdir = "";
            mobiledir = "";
            ismany = 0;
            int pwidth = Mvcbll.E_settingbll.Sitesetting.Pwidth;
            int pheight = Mvcbll.E_settingbll.Sitesetting.Pheight;
            int mwidth = Mvcbll.E_settingbll.Sitesetting.Mwidth;
            Random ran1 = new Random();
            string refile = Fun.Savedata;
            string desttemp;
            // returnpath is the web-relative folder used in the reply and desttemp is the physical
            // folder; the two are extended together.
            string returnpath = refile + "/";
            desttemp = Server.MapPath(Fun.Webdirectory + returnpath);
            if (!System.IO.Directory.Exists(desttemp))
            {
                System.IO.Directory.CreateDirectory(desttemp);
            }
            string ym = "";
            ym = DateTime.Now.Year.ToString();
            returnpath = returnpath + ym + "/";
            desttemp = desttemp + ym + "/";
            if (!System.IO.Directory.Exists(desttemp))
            {
                System.IO.Directory.CreateDirectory(desttemp);
            }
            ym = DateTime.Now.Month.ToString();
            returnpath = returnpath + ym + "/";
            desttemp = desttemp + ym + "/";
            if (!System.IO.Directory.Exists(desttemp))
            {
                System.IO.Directory.CreateDirectory(desttemp);
            }
            System.Guid MyGuid = System.Guid.NewGuid();
            string strGuid = MyGuid.ToString().Replace("-", "");

            FeiShareLibrary.Map mp = new FeiShareLibrary.Map();

            string sourceimg = Server.MapPath(Fun.Webdirectory + pdf2jpg);
            // Both dimensions are read from the original file, and every decision below uses them.
            int wi = mp.Jpgwidth(Fun.Webdirectory + pdf2jpg);//图片原始宽度
            int hi = mp.Jpgheight(Fun.Webdirectory + pdf2jpg);//图片原始高度
            //PC开始

            int pcsuccess;
            // A square image counts as a single page, because the test is strictly wider than
            // tall.
            if (wi > hi)
            {
                ismany = 1;//大于当数量>1拼图
                if (hi > pheight)
                {
                    string restr = "";
                    restr = "pc" + System.DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo).Replace("-", "").Replace(":", "").Replace(" ", "") + strGuid;//根据日期与随机码组成来

                    pcdir = returnpath + restr + ".jpg";
                    string desttempPC1 = desttemp + restr + ".jpg";
                    // Example with Pwidth 1000 and Pheight 1400: a 3000×1500 spread is resized to
                    // width 2000; an 1800×1500 spread, not wider than 2000, is resized to height
                    // 1400; a 2800×1200 spread keeps its source path because its height is within
                    // 1400.
                    int anum = pwidth * 2;
                    if (wi > anum)
                        mp.SmallPic2015(sourceimg, desttempPC1, pwidth * 2, 0, Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                    else
                        mp.SmallPic2015(sourceimg, desttempPC1, 0, pheight, Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                    pcsuccess = 1;
                }
                else
                {
                    //不需要处理
                    pcdir = pdf2jpg;
                    // pcsuccess records whether a new PC file was written; it is used only in the
                    // deletion check at the end.
                    pcsuccess = 0;
                }
            }
            else
            {//小于当数量=1
                // Example: with Pwidth 1000 a 1200×1600 page is resized to width 1000, and a
                // 900×1300 page keeps its own path.
                if (wi > pwidth)
                {
                    string restr = "";
                    restr = "pc" + System.DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo).Replace("-", "").Replace(":", "").Replace(" ", "") + strGuid;//根据日期与随机码组成来

                    pcdir = returnpath + restr + ".jpg";
                    string desttempPC1 = desttemp + restr + ".jpg";
                    mp.SmallPic2015(sourceimg, desttempPC1, pwidth, 0, Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                    pcsuccess = 1;
                }
                else {
                    pcdir = pdf2jpg;
                    pcsuccess = 0;
                }
            }

            int mbsuccess = 0;
            // With mobile output off, mobiledir stays empty and mbsuccess stays 0, so the source
            // is never deleted.
            if (Mvcbll.E_settingbll.Sitesetting.Ismobile == 1)
            {
                int mbwidth = mwidth;
                // A spread is allowed twice the mobile width: with Mwidth 640 the limit becomes
                // 1280, so a 3000 wide spread is resized to width 1280 and a 1200 wide one keeps
                // the source path.
                if (ismany == 1) mbwidth = mwidth * 2;//大于1
                if (wi > mbwidth)
                {
                    string restr = "";
                    restr = "mobile" + System.DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo).Replace("-", "").Replace(":", "").Replace(" ", "") + strGuid;//根据日期与随机码组成来

                    mobiledir = returnpath + restr + ".jpg";

                    string desttempMBA1 = desttemp + restr + ".jpg";

                    mp.SmallPic2015(sourceimg, desttempMBA1, mbwidth, 0, Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                    mbsuccess = 1;
                }
                else
                {
                    mobiledir = pdf2jpg;
                    mbsuccess = 0;
                }
            }//if end
             //删除  
            if (mbsuccess == 1 && pcsuccess == 1 && fileExtension != ".jpg")//不是jpg文件就删除
            {
                if (File.Exists(sourceimg))
                {
                    File.Delete(sourceimg);
                }
            }
        }

        /// <summary>
        /// Converts the file at webpathpdf into page images in a new Fun.Savedata/year/month/
        /// folder. It returns the converter's result, which the caller treats as success when 1 and
        /// failure when 0, and hands back the page list and the web-relative folder in dir.
        /// </summary>
        public int PdftoJpg(string webpathpdf, int ispdf, int isjpg, out List<Pagename> pages, out string dir)
        {
            Random ran1 = new Random();
            string refile = Fun.Savedata;
            string restr;
            dir = refile + "/";
            string desttemp;
            desttemp = Server.MapPath(Fun.Webdirectory + dir);
            if (!System.IO.Directory.Exists(desttemp))
            {
                System.IO.Directory.CreateDirectory(desttemp);
            }
            string ym = "";
            ym = DateTime.Now.Year.ToString();
            dir = dir + ym + "/";
            desttemp = desttemp + ym + "/";
            if (!System.IO.Directory.Exists(desttemp))
            {
                System.IO.Directory.CreateDirectory(desttemp);
            }
            ym = DateTime.Now.Month.ToString();
            dir = dir + ym + "/";
            desttemp = desttemp + ym + "/";
            if (!System.IO.Directory.Exists(desttemp))
            {
                System.IO.Directory.CreateDirectory(desttemp);
            }
            System.Guid MyGuid = System.Guid.NewGuid();
            string strGuid = MyGuid.ToString().Replace("-", "");

            FeiShareLibrary.Map mp = new FeiShareLibrary.Map();

            // The source is mapped to a physical path, while dir stays web-relative so the caller
            // can put it in front of page names.
            string sourcePdf = Server.MapPath(webpathpdf);

            // Unlike the direct JPEG route, this base name has no "pc" or "mobile" prefix: it is
            // the yyyyMMdd date plus the Guid's 32 hex digits, passed to the converter as restr.
            restr = "" + System.DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo).Replace("-", "").Replace(":", "").Replace(" ", "") + strGuid;//根据日期与随机码组成来


            FeiShareLibrary.PdfChange pd = new FeiShareLibrary.PdfChange();
            int pwidth = Mvcbll.E_settingbll.Sitesetting.Pwidth;
            int pheight = Mvcbll.E_settingbll.Sitesetting.Pheight;
            int mwidth = Mvcbll.E_settingbll.Sitesetting.Mwidth;
            int ismobile = Mvcbll.E_settingbll.Sitesetting.Ismobile;
            int psdsize = 0;
            int qualitynum = Mvcbll.E_settingbll.Sitesetting.Qualitynum;
            // The size limits, the mobile switch and the quality all come from Sitesetting;
            // psdsize is 0, and the constant 3 and the zeros are passed as given.
            int successful = pd.ConvertPDF2Image(sourcePdf, desttemp, restr, ispdf, isjpg, 0, 0, null, pwidth,
                pheight, mwidth,
          ismobile, qualitynum, 3, psdsize, out pages);
            pd = null;
            return successful;
        }

    }
}
