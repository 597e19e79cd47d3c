/*
 * Publishes an uploaded PDF as the page editions of one issue and answers the admin page with one
 * JSON object holding classtable, msg, page and success. Page_Load reads the request and refuses
 * if the issue already has editions. Otherwise it copies the inputs into the page fields and calls
 * PdftoJpg, which renders the PDF into a dated folder and leaves the page list in pages, the
 * folder in dir and the page count in Flag. ProcessMulSaveData then inserts one edition row per
 * page, and a final pass rewrites each edition's next and back links. PdftoJpg must therefore run
 * before ProcessMulSaveData on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.IO;
using FeiShareLibrary;

namespace Obvavo.admin.jquery
{
    public partial class MakeqiPhoto : System.Web.UI.Page
    {
        /// <summary>
        /// Page descriptors filled by PdftoJpg through the out parameter of ConvertPDF2Image; null
        /// until PdftoJpg runs.
        /// </summary>
        public List<Pagename> pages = null;
        /// <summary>
        /// Site-relative folder for this run, built by PdftoJpg as Fun.Savedata/year/month/ and put
        /// in front of the stored file names in ProcessMulSaveData.
        /// </summary>
        public string dir = "";
        /// <summary>
        /// Webpathpdf, Ispdf, Isjpg and Qiid carry the request values from Page_Load into PdftoJpg,
        /// which takes no parameters.
        /// </summary>
        public string Webpathpdf;
        public int Ispdf;
        public int Isjpg;
        public int Qiid;
        /// <summary>
        /// Return value of ConvertPDF2Image, which Page_Load reads as the page count; it stays 0
        /// when no conversion ran.
        /// </summary>
        public int Flag;

        /// <summary>
        /// Each exit writes one JSON object and then calls Response.End, which stops the request,
        /// so no later branch can append a second object.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //失败返回：success:0(pdf引擎错误)，3(失败！本期已有发布版面！)
            //失败返回：pcpath=""; mobilepath="";
            //成功都返回success:1,msg:本期版面发布成功！
            //page： 发布的版面数量 
            Mvcbll.Checklogin chelog = new Mvcbll.Checklogin();
            chelog.Admincheck();
            string src = "";
            if (Request.QueryString["p"] != null)
                src = Request.QueryString["p"].ToString();
            // A form value named p replaces a query-string value of the same name when both are
            // present.
            if (Request.Form["p"] != null)
                src = Request.Form["p"].ToString();
            int qiid = 0;
            if (Request.Form["id"] != null)
                qiid = Fun.Toint(Request.Form["id"].ToString());
            int isjpg = 0;
            if (Request.Form["jpg"] != null)
                isjpg = Fun.Toint(Request.Form["jpg"].ToString());
            int ispdf = 0;
            if (Request.Form["pdf"] != null)
                ispdf = Fun.Toint(Request.Form["pdf"].ToString());

            // Asking for the PDF option cancels the JPG option, so at most one of the two is 1
            // when PdftoJpg runs.
            if (ispdf == 1)
            {
                isjpg = 0;
            }
            int bigpageid = 0;
            if (Request.Form["bigpageid"] != null)
                bigpageid = Fun.Toint(Request.Form["bigpageid"].ToString());

            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);
            string pcmapjs = "";
            string mobilemapjs = "";

            int istopage = 0;

            // When p equals Data.Defautlogo nothing is converted, and the request goes straight to
            // the success reply with page 0.
            if (src != Data.Defautlogo)
            {
                string sSavePath = Fun.Webdirectory + src;
                if (File.Exists(Server.MapPath(sSavePath)))
                {
                    // Only an existing file with a .pdf extension, in any letter case, is
                    // converted; any other file leaves Flag at 0 and gets the PDF environment
                    // error reply below.
                    string strExt = Path.GetExtension(sSavePath).ToLower();
                    if (strExt != ".pdf")
                    {
                        istopage = 0;
                    }
                    else
                    {
                        bool isexist1 = Mvcbll.E_eacheditionbll.Isedition(qiid);
                        // An issue that already has editions is refused with success 3;
                        // Response.End stops the request there, so the isexist1 == false branch
                        // never runs after it.
                        if (isexist1 == true)
                        {
                            StringBuilder sb1 = new StringBuilder();
                            sb1.Append("{\"classtable\": [ ");
                            sb1.Append("{ \"pcpath\": \"\", \"mobilepath\": \"\"} ],\"msg\":\"发布失败！本期已有发布版面！\",\"page\":0 ,\"success\":3 }");
                            Response.Write(sb1.ToString());
                            sb1 = null;
                            Response.End();
                        }
                        if (isexist1 == false)
                        {
                            Webpathpdf = sSavePath;
                            Ispdf = ispdf;
                            Isjpg = isjpg;
                            Qiid = qiid;
                            // PdftoJpg fills pages, dir and Flag, and the next call reads all
                            // three.
                            PdftoJpg();
                            if (Flag > 0)
                            {
                                // Editions are inserted before the link pass below, so that query
                                // finds every page of the new issue.
                                ProcessMulSaveData(pages, dir, Flag, qiid, bigpageid);

                                string nextlink = "";
                                string backlink = "";

                                string selectsql1 = "select a.id,b.issuedate from e_eachedition as a left join  e_eachqi as  b on a.qiid=b.id where a.qiid=@qiid ";
                                SqlParameter[] sqlprams1 = new SqlParameter[]{
		          	         		    new SqlParameter("@qiid",SqlDbType.Int,0)                               
                                };
                                sqlprams1[0].Value = qiid;
                                SqlDataReader reader1 = DB.DataReader(selectsql1, sqlprams1);

                                int ids = 0;
                                string issuedates = "";
                                while (reader1.Read())
                                {
                                    // Both links are reset for each row, so a value from the
                                    // previous edition is never carried over.
                                    nextlink = "";
                                    backlink = "";
                                    ids = Fun.Toint(reader1[0].ToString());
                                    issuedates = reader1[1].ToString();

                                    Mvcbll.E_eacheditionbll.EditionNext(qiid, ids, issuedates, ref nextlink, ref backlink);

                                    // An empty link from EditionNext is stored as the text no.
                                    if (nextlink == "")
                                        nextlink = "no";
                                    if (backlink == "")
                                        backlink = "no";

                                    int flag1 = Mvcbll.E_eacheditionbll.Update_Edition_Href(ids, nextlink, backlink);

                                }
                                reader1.Close();
                                reader1.Dispose();
                            }
                        }

                    }

                }
                // Only a Flag of exactly 0 gives this reply; a failed conversion gives it, and so
                // does a missing or non-PDF file, because Flag keeps its default then.
                if (Flag == 0)
                {
                    StringBuilder sb1 = new StringBuilder();
                    sb1.Append("{\"classtable\": [ ");
                    sb1.Append("{ \"pcpath\": \"\", \"mobilepath\": \"\" } ],\"msg\":\"发布失败！原因：服务器PDF环境错误。\" ,\"page\":0 ,\"success\":0 }");
                    Response.Write(sb1.ToString());
                    sb1 = null;
                    Response.End();
                }
            }

            // pcmapjs and mobilemapjs are not assigned anywhere in this method, so pcpath and
            // mobilepath are sent empty, and page carries Flag.
            StringBuilder sb = new StringBuilder();
            sb.Append("{\"classtable\": [ ");
            sb.Append("{ \"pcpath\": \"");
            sb.Append(pcmapjs);
            sb.Append("\", \"mobilepath\": \"");
            sb.Append(mobilemapjs);
            sb.Append("\" }");
            sb.Append(" ] ,\"msg\":\"本期版面发布成功！\" ,\"page\":" + Flag.ToString() + " ,\"success\":1}");
            Response.Write(sb.ToString());
            sb = null;
            Response.End();
        }

        /// <summary>
        /// Inserts one edition row per page. i1 is the page number stored with each row and passed
        /// to PageidFromNum, and a spread page (Ismany 1) uses two numbers. Example: pages single,
        /// spread, single are stored as numbers 1, 2 and 4.
        /// </summary>
        public void ProcessMulSaveData(List<Pagename> pages, string dir, int pagenum, int qiid, int bigpageid)
        {

            int i1 = 0;
            int pagesi = pages.Count;
            // If pages holds more entries than the converter reported, the extra entries are
            // ignored.
            if (pagesi > pagenum)
                pagesi = pagenum;

            for (int i = 0; i < pagesi; i++)
            {
                int ismany = 0;
                string pcfilename = "";
                string mobilefilename = "";
                string pdfname = "";
                Pagename page = pages[i];
                // A null entry still produces a row, with empty file names and ismany 0.
                if (page != null)
                {
                    ismany = page.Ismany;
                    pcfilename = dir + page.Pcname;
                    mobilefilename = page.Mobilename;
                    // Mobile and PDF names stay empty when the page has none, rather than becoming
                    // the bare folder path; pcfilename always gets the folder prefix.
                    if (mobilefilename != "")
                        mobilefilename = dir + page.Mobilename;
                    pdfname = page.Pdfname;
                    if(pdfname != "")
                        pdfname = dir + page.Pdfname;
                }
                i1++;
                string districtname = "";
                // PageidFromNum turns the page number and the posted bigpageid into a page class
                // id, and fills districtname through ref.
                int cateid = Mvcbll.E_pageclassbll.PageidFromNum(i1, bigpageid, ref districtname);
                int flag = 0;

                string cname = Mvcbll.E_pageclassbll.Classn(cateid, ismany);

                string pagename = "Page " + cname;

                // Only the first page updates the issue's picture, and only when pcfilename is
                // longer than 10 characters.
                if (pcfilename.Length > 10 && i1 == 1)
                    Mvcbll.E_eachqibll.UpdateDown_Qipic(pcfilename, mobilefilename, qiid);

                flag = Mvcbll.E_eacheditionbll.Insert(qiid, cateid, i1, pagename, pcfilename, pdfname, "",
                         mobilefilename, 0, "", districtname, ismany);

                // The second increment makes a spread take two page numbers, so the next page is
                // numbered after both halves.
                if (ismany == 1)
                    i1++;
            }

        }

        //输出多彩版面，单彩版面都输出
        //输出宽度  PCwidth WapWidth jpgwidth
        //都输出后删除对应PDF图片
        public void ProcessJpg(string pdf2jpg, string dir, string path2, int pwidth, int mwidth, string pcfilename,
                               string mobilefilename, string pdfname, int isjpg, out string pcdir, out string mobiledir, out string pdfdir, out int ismany)
        {
            //dir=conten/ymd/   path=Server.MapPath(conten/ymd)
            //需要大小：docwidth PCwidth WapWidth ismanyPageHeight
            //filename 没有后缀的文件名

            pcdir = "";//最大；小文件名
            // Every out value is reset first, so pdfdir stays empty when isjpg is not 1, and
            // mobiledir stays empty when the mobile setting is off.
            mobiledir = "";
            pdfdir = "";
            ismany = 0;//记录是否是多彩版面
            Map map1 = new Map();//以下包含获取图片宽度

            //PDF生成的大图片（全名）
            string pdfpic = Server.MapPath(Fun.Webdirectory + pdf2jpg);


            //pdf生成图片宽度与高度
            int pdfpicwidth = map1.Jpgwidth(Fun.Webdirectory + pdf2jpg);
            // The size is read through the site-relative path while pdfpic is the physical path of
            // the same image; a width greater than the height marks a spread.
            int pdfpicheight = map1.Jpgheight(Fun.Webdirectory + pdf2jpg);

            //长方形是多彩
            if (pdfpicwidth > pdfpicheight)
                ismany = 1;
            else
                ismany = 0;

            //pcdir,pdfdir,mobiledir判断后赋值 XXXX.jpg 
            int flag1 = 0;

            // (pcdir-上传的XXXXX_mini.jpg)及(mobiledir-上传的XXXXXX_mini.jpg)
            //多彩长方形图
            if (ismany == 1)
            {
                // For a spread, the Pheight setting decides whether a PC copy is made: only images
                // taller than it are resized.
                int mh1 = Mvcbll.E_settingbll.Sitesetting.Pheight;
                if (pdfpicheight > mh1)//原图高度大于mh1 生成大小图
                {
                    pcdir = dir + pcfilename + ".jpg";//XX/XXX_min.jpg;
                    string pchui = path2 + pcfilename + ".jpg";//*/XX/XXX_min.jpg
                    int newwidth = pwidth * 2;//双版面 宽度*2

                    // A spread is compared with twice the PC width. Example: with pwidth 800, an
                    // image 2400 pixels wide is shrunk by width to 1600, while one 1500 pixels
                    // wide is shrunk by height to Pheight.
                    if (pdfpicwidth > newwidth)
                        map1.SmallPic2015(pdfpic, pchui, newwidth, 0, Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                    else
                        map1.SmallPic2015(pdfpic, pchui, 0, mh1, Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                    flag1 = 1;
                }
                else
                {
                    // When no smaller copy is needed, the rendered image itself is the PC image,
                    // and flag1 0 keeps it from being deleted.
                    pcdir = pdf2jpg;
                    flag1 = 0;
                }

            }
            else
            {
                //原图宽度大于pwidth 生成
                if (pdfpicwidth > pwidth)
                {
                    pcdir = dir + pcfilename + ".jpg";//XX/XXX_min.jpg;
                    string pchui = path2 + pcfilename + ".jpg";//*/XX/XXX_min.jpg

                    map1.SmallPic2015(pdfpic, pchui, pwidth, 0, Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                    flag1 = 1;
                }
                else
                {
                    pcdir = pdf2jpg;
                    flag1 = 0;
                }
            }


            //以下计算pfd大小 flag2!=0 pdfpic删除
            int sizelimit = 0;
            int flag2 = 1;
            // The high-resolution cap is 1900 pixels, or 3200 for a spread; when isjpg is not 1,
            // flag2 stays 1, so this step never blocks deletion.
            if (isjpg == 1)
            {
                sizelimit = 1900;
                if (ismany == 1)
                    sizelimit = 3200;

                if (pdfpicwidth > sizelimit)
                {
                    pdfdir = dir + pdfname + ".jpg";//XX/XXX_min.jpg;
                    string pdfhui = path2 + pdfname + ".jpg";//*/XX/XXX_min.jpg
                    map1.SmallPic2015(pdfpic, pdfhui, sizelimit, 0, Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                    flag2 = 1;
                }
                else
                {
                    pdfdir = pdf2jpg;
                    flag2 = 0;
                }


            }

            //以下计算mobile尺寸
            int flag3 = 1;
            if (Mvcbll.E_settingbll.Sitesetting.Ismobile == 1)
            {
                // For a spread the mobile limit is doubled; mwidth 640 gives a limit of 1280.
                int mobsizelimit = mwidth;//多彩为双倍和宽度比较
                if (ismany == 1)
                    mobsizelimit = mwidth * 2;

                if (pdfpicwidth > mobsizelimit)
                {
                    mobiledir = dir + mobilefilename + ".jpg";//XX/XXX_min.jpg;
                    string mobhui = path2 + mobilefilename + ".jpg";//*/XX/XXX_min.jpg
                    map1.SmallPic2015(pdfpic, mobhui, mobsizelimit, 0, Mvcbll.E_settingbll.Sitesetting.Qualitynum);
                    flag3 = 1;
                }
                else
                {
                    mobiledir = pdf2jpg;
                    flag3 = 0;
                }


            }

            // The source is deleted only when none of pcdir, pdfdir or mobiledir points at it.
            // Example: a portrait page 1200 pixels wide with pwidth 800, isjpg 0 and mobile off
            // sets flag1 to 1 and leaves flag2 and flag3 at 1, so the source is deleted.
            if (flag3 == 1 && flag1 == 1 && flag2 == 1)
            {
                //再删除源图片
                if (File.Exists(pdfpic))
                    File.Delete(pdfpic);
            }

        }

        /// <summary>
        /// Creates the year and month folders under Fun.Savedata, converts Webpathpdf through
        /// PdfChange.ConvertPDF2Image into them, and leaves the results in dir, pages and Flag.
        /// </summary>
        public void PdftoJpg()
        {

            //以下生成原始文件名和文件文件夹内容：XXXXXXXXXXXXX(12位)
            System.Random rand = new System.Random();
            string saveDir = Fun.Savedata;
            dir = saveDir + "/";
            string pdfPath = HttpContext.Current.Server.MapPath(Fun.Webdirectory + dir);
            // Each folder level is created if missing; the site-relative dir and the physical
            // pdfPath grow in step.
            if (!Directory.Exists(pdfPath))
            {
                Directory.CreateDirectory(pdfPath);
            }
            //稍后存PDF文件的子目录在DateTime基础上的存储方式，存储到相应年月目录
            string ym = DateTime.Now.Year.ToString();
            dir += ym + "/";
            pdfPath += ym + "/";
            if (!Directory.Exists(pdfPath))
            {
                Directory.CreateDirectory(pdfPath);
            }
            // The month is not zero-padded, so the third month gives a folder named 3.
            ym = DateTime.Now.Month.ToString();
            dir += ym + "/";
            pdfPath += ym + "/";
            if (!Directory.Exists(pdfPath))
            {
                Directory.CreateDirectory(pdfPath);
            }

            Map map1 = new Map();
            //获取PDF文档的路径,获取生成jpg的目录
            string pdfFile = Server.MapPath(Webpathpdf);
            string jpgPath = "";
            // The base name for the generated images is the current date as eight digits, year
            // first, followed by Qiid.
            jpgPath = DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo).Replace("-", "").Replace(":", "").Replace(" ", "") + Qiid.ToString();


            PdfChange pdfc = new PdfChange();
            int pwidth = Mvcbll.E_settingbll.Sitesetting.Pwidth;
            int pheight = Mvcbll.E_settingbll.Sitesetting.Pheight;
            int mwidth = Mvcbll.E_settingbll.Sitesetting.Mwidth;
            int ismobile = Mvcbll.E_settingbll.Sitesetting.Ismobile;
            int quality = Mvcbll.E_settingbll.Sitesetting.Qualitynum;

            // The site settings go in together with Ispdf and Isjpg, and pages is filled through
            // the out parameter.
            int qq = pdfc.ConvertPDF2Image(pdfFile, pdfPath, jpgPath, Ispdf, Isjpg, 0, 0, System.Drawing.Imaging.ImageFormat.Jpeg,
                pwidth, pheight, mwidth, ismobile, quality, 3, 1, out pages);

            pdfc = null;

            // Page_Load reads this value: 0 selects the error reply, and a positive value selects
            // the insert step.
            Flag = qq;
        }
    }

}
