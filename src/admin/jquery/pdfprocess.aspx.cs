/*
 * Turns one stored PDF into page-image records, text segments and two text copies, replying "ok"
 * or a not-found message. It first loads the e_pdf row for the posted pdfid, but only while its
 * isextract flag is 0. The PDF then becomes a text file and page images, all under
 * PdfProcess/temppdf keyed by pname. Each visible image is converted to JPEG when needed, shrunk
 * when large and recorded. The text is then cut into blocks on blank lines and given titles, and
 * each block is stored as a segment. Last, the HTML text is saved and the row is flagged as
 * extracted, which makes a repeat request for the same id take the not-found branch.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using FeiShareLibrary;
using FeiShareLibrary.Control;
using Mvcbll;
using Mvcmode;
using System.Data.SqlClient;
using System.Data;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace Obvavo.admin.jquery
{
    public class PdfProcess : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        public StringBuilder hb = new StringBuilder();
        public int i = 0;

        protected void Page_Load(object sender, EventArgs e)
        {

            Checklogin ck = new Checklogin();
            ck.Admincheck();//用户权限检验 
             Mvc_adminjbbll.Verifijquery("haoedit", null);
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);
           
            int id = 0;
            // When pdfid is absent, id stays 0. A non-numeric value makes int.Parse throw.
            if (Request.Form["pdfid"] != null) id = int.Parse(Request.Form["pdfid"].ToString());

            #region
          
            int qiid = 0,editionid=0;
            string pname = "", pdfpath = "";
            // Only rows still marked isextract=0 match, so an already processed id leaves pdfpath
            // empty.
            string sqlstr = "select qiid,editionid,pname,pdfpath,addtime from e_pdf where isextract=0 and id= @id " ;
            SqlParameter[] prm = { new SqlParameter("@id", SqlDbType.Int, 0) };
            prm[0].Value = id;
            SqlDataReader sdr = DB.DataReader(sqlstr, prm);
            // Only the first row is read. With no row, every field keeps its empty or zero
            // default.
            if (sdr.Read())
            {
                qiid = Fun.Toint(sdr["qiid"].ToString());
                editionid = Fun.Toint(sdr["editionid"].ToString());
                pname = sdr["pname"].ToString();
                pdfpath = sdr["pdfpath"].ToString();
            }
            // The reader is closed before any other database call on this request.
            sdr.Close();
            sdr.Dispose();
            #endregion

            #region
            string webdirectory = Fun.Webdirectory;
            string txtpath = "";
            string pdfpicpath = "";
            // When no row matched, the request answers so and ends before any conversion.
            if (pdfpath.Length > 0)
            {
                PdfCode.PdfExport pdfe = new PdfCode.PdfExport();
                string dpdfpath = System.Web.HttpContext.Current.Server.MapPath(webdirectory + pdfpath);
                // The text file is written here as pname.txt. It is read back from the same path
                // later.
                txtpath = "PdfProcess/temppdf/" + pname + ".txt";
                txtpath = System.Web.HttpContext.Current.Server.MapPath(webdirectory + txtpath);
                //转为文档
                pdfe.Pdftotext(dpdfpath, txtpath); 
                //生成封面图片
                
                //根据pdf生成 jpg ，然后转换成jpg  

                pdfpicpath = System.Web.HttpContext.Current.Server.MapPath(webdirectory + "PdfProcess/temppdf/" + pname + "/");
                // Page images go into a folder named after pname, and that folder is listed after
                // the wait below.
                pdfe.Pdftoimage(dpdfpath , 1, pdfpicpath); 
                // The request thread blocks for eight seconds. Only files that exist when GetFiles
                // runs are recorded.
                System.Threading.Thread.Sleep(8000);
            }
            else
            {
                Response.Write("该PDF任务已处理或不存在！");
                Response.End();
            }

            DirectoryInfo theFolder = new DirectoryInfo(pdfpicpath);
            FileInfo[] pdfjpglist = theFolder.GetFiles();

            // The resize is triggered above 2600 pixels, but the target side is capped at 3000.
            int maxwidth = 3000;
            int maxheight = 3000;

            int imgwidth = 0;
            int imgheight = 0;
            string jpgname = "";
            string jpgpath = "";
            string jpgpath0 = ""; 
            string picpath = "";
            string filetype = "";
            E_pdfpicbll pdfpic = new E_pdfpicbll();
            Map m = new Map();
            foreach (FileInfo fi in pdfjpglist)
            {
                if ((fi.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)//必须是正常的文件
                {
                    jpgname = fi.Name;
                    // jpgpath0 keeps the file's own name and jpgpath gets a .jpg extension. For
                    // "p-1.ppm" these are ".../p-1.ppm" and ".../p-1.jpg", and both are stored at
                    // the Insert below.
                    jpgpath0 = "PdfProcess/temppdf/" + pname + "/" + jpgname;
                    jpgpath = "PdfProcess/temppdf/" + pname + "/" + jpgname.Substring(0, jpgname.Length - 4) + ".jpg";

                    // The last four characters, lowercased, decide the case. A name shorter than
                    // four characters makes Substring throw.
                    filetype = jpgname.Substring(jpgname.Length - 4, 4).ToLower();

                    // A .ppm file is converted into the .jpg path and a .jpg is used as it is.
                    // Every other type keeps its own name, lowercased.
                    switch (filetype)
                    {
                        case ".ppm":
                            picpath = Server.MapPath(webdirectory + jpgpath);
                            pdfpic.ConvertJpeg(fi.FullName, picpath);
                             
                            break;
                        case ".jpg":
                            picpath = Server.MapPath(webdirectory + jpgpath);
                            break;
                        case ".gif":
                            jpgpath = "PdfProcess/temppdf/" + pname + "/" + jpgname.ToLower();
                            picpath = Server.MapPath(webdirectory + jpgpath);
                            break;
                        case ".png":
                            jpgpath = "PdfProcess/temppdf/" + pname + "/" + jpgname.ToLower();
                            picpath = Server.MapPath(webdirectory + jpgpath);
                            break;
                        default:
                            jpgpath = "PdfProcess/temppdf/" + pname + "/" + jpgname.ToLower();
                            picpath = Server.MapPath(webdirectory + jpgpath);
                            break;
                    }
                    
                    // The size is read from the web-relative path, so for .ppm input this measures
                    // the converted JPEG.
                    imgwidth = m.Jpgwidth(webdirectory + jpgpath);
                    imgheight = m.Jpgheight(webdirectory + jpgpath);
                    if (imgwidth > 2600 || imgheight > 2600)
                    {
                        // imgheight / imgwidth is integer division. For a taller image the test
                        // passes only at a ratio of 2 or more. 3000x1400 gives 2 and takes the
                        // height branch, while 3000x2000 gives 1 and takes the width branch.
                        if (imgheight > imgwidth && Math.Abs(imgheight / imgwidth * -1) > 1)
                        {
                            // A side between 2600 and 3000 keeps its value. The picture is then
                            // re-saved at that same size with the site quality setting.
                            if (imgheight > maxheight) imgheight = maxheight;
                            m.SmallPicHeight(picpath, imgheight, E_settingbll.Sitesetting.Qualitynum);
                        }
                        else
                        {
                            if (imgwidth > maxwidth) imgwidth = maxwidth;
                            m.SmallPicWidth(picpath, imgwidth, E_settingbll.Sitesetting.Qualitynum);
                        }
                    }
                    // One row is inserted per visible file, whether or not it was resized.
                    pdfpic.Insert(id, jpgpath, jpgpath0, 0);
                }

            }
            #endregion

            #region  正文提取
            // The relative path is kept because it is stored by UpdateText below. The mapped path
            // is used for reading.
            txtpath = "PdfProcess/temppdf/" + pname + ".txt";
            string localtxtpath = System.Web.HttpContext.Current.Server.MapPath(webdirectory + txtpath);
            string txtcontent = File.ReadAllText(localtxtpath, Encoding.GetEncoding("utf-8"));
            string date = "";
            string qihaoecho = "";

            string[] conarry;//查询出来的对应的文档内容数组
            // Blocks are separated by an empty line, which is two consecutive CRLFs.
            conarry = Regex.Split(txtcontent, "\r\n\r\n", RegexOptions.IgnoreCase);
            StringBuilder str = new StringBuilder();
            StringBuilder stre = new StringBuilder();
            StringBuilder subcon = new StringBuilder("");
            string strtxtbigtitle = "";
            string conten = "";
            string newconten = "";
            string subtext = "";
            int j = 0;
            int k = 0;
            bool isbigtitle = false;
            E_pdfconbll pdfconbll = new E_pdfconbll();
            foreach (string ccn in conarry)
            {
                // j is the 1-based block number used in fallback titles.
                j++;
                conten = "";
                newconten = "";
                picpath = "";
                date = "";
                isbigtitle = false;


                // Each line break becomes a "<br>" marker so the block can be split into lines
                // later.
                conten = System.Text.RegularExpressions.Regex.Replace(ccn, "\r\n", "<br>\r\n", RegexOptions.IgnoreCase);
                // A space followed by two full-width spaces marks a paragraph indent. It is
                // shielded by a placeholder so that the removal of plain spaces on the next line
                // spares it.
                conten = System.Text.RegularExpressions.Regex.Replace(conten, " 　　", "#prebreakblock#", RegexOptions.IgnoreCase);

                conten = System.Text.RegularExpressions.Regex.Replace(conten, " ", "", RegexOptions.IgnoreCase);

                conten = System.Text.RegularExpressions.Regex.Replace(conten, "#prebreakblock#", " 　　", RegexOptions.IgnoreCase);

                // Each indent is placed on a new line. The next two replacements collapse a
                // doubled break before an indent, and turn a break-indent that directly follows
                // another into a single indent.
                conten = System.Text.RegularExpressions.Regex.Replace(conten, " 　　", "<br>\r\n 　　", RegexOptions.IgnoreCase);
                conten = System.Text.RegularExpressions.Regex.Replace(conten, "<br>\r\n<br>\r\n 　　", "<br>\r\n 　　", RegexOptions.IgnoreCase);
                conten = System.Text.RegularExpressions.Regex.Replace(conten, "<br>\r\n 　　<br>\r\n 　　", " 　　", RegexOptions.IgnoreCase);

                // conarry now holds the lines of this block. The outer foreach still walks the
                // original block array, because foreach evaluated it once.
                conarry = System.Text.RegularExpressions.Regex.Split(conten, "<br>\r\n", RegexOptions.IgnoreCase);
                // In a multi-line block, a first line shorter than 30 trimmed characters becomes
                // the title and is dropped from the body. If it has at most one character, the
                // title becomes the fallback plus j. Either way, any pending one-line title is
                // discarded.
                if (conarry.Length > 1)
                {
                    if (conarry[0].Trim().Length < 30)
                    {
                        if (conarry[0].Trim().Length > 1)
                        {
                            strtxtbigtitle = conarry[0];
                            isbigtitle = true;
                            qihaoecho = "";
                        }
                        else
                        {
                            strtxtbigtitle = "未知标题" + j.ToString();
                            isbigtitle = true;
                            qihaoecho = "";
                        }
                    }
                    else
                    {
                        // A long first line is body text. The title is the pending one-line title
                        // if there is one, otherwise the fallback.
                        strtxtbigtitle = "未知标题" + j.ToString();
                        if (qihaoecho != "") strtxtbigtitle = qihaoecho;
                        qihaoecho = "";
                    }
                }
                else
                {
                    // A short one-line block produces no segment. Its text becomes the pending
                    // title for the next block, so "第一版" followed by a long block gives that block
                    // the title "第一版". A line of at most one character gives the marker, which is
                    // cleared below.
                    if (conarry[0].Trim().Length < 30)
                    {
                        if (conarry[0].Trim().Length > 1)
                            qihaoecho = conarry[0];
                        else
                            qihaoecho = "未知标题";
                    }
                    else
                    {
                        strtxtbigtitle = "未知标题" + j.ToString();
                        if (qihaoecho != "") strtxtbigtitle = qihaoecho;
                        qihaoecho = "";
                    }
                }

                k = 0;
                 subcon = new StringBuilder();
                // The lines are joined with no separator. "T<br>\r\nA<br>\r\nB" with T as the
                // title yields "AB".
                foreach (string smcc in conarry)
                {
                    k++;
                    //判断是否是大标题
                    if (isbigtitle && k==1)
                    {
                        subcon.Append("");
                    }
                    else
                    {   
                        subcon.Append(smcc);
                    }
                }
                subtext = subcon.ToString();
                //插入到表
                if (qihaoecho=="" && qihaoecho !="未知标题")
                pdfconbll.Insert(id,qiid,editionid,strtxtbigtitle,subtext,0);
                if (qihaoecho == "未知标题") qihaoecho = "";
                // Every block goes into both outputs, inserted or not: str as HTML paragraphs, and
                // stre with the markers turned back into CRLF and a blank line between blocks.
                str.Append("<p>");
                str.Append(conten);
                str.Append("</p>\r\n");
                newconten = System.Text.RegularExpressions.Regex.Replace(conten, "<br>\r\n", "\r\n", RegexOptions.IgnoreCase);
                stre.Append(newconten);
                stre.Append("\r\n\r\n");

            }
            txtcontent = str.ToString();
            #endregion


            #region 记录正文
            //记录文档
            E_pdfbll pdfbll = new E_pdfbll();
            // The row gets the HTML text and the relative text path. It is then flagged as
            // extracted, so the query at the top no longer finds it.
            pdfbll.UpdateText(txtcontent, txtpath, id);//更新txt文档
            pdfbll.UpdateIsextract(1, id);

            #endregion

            #region 另存文档
            txtcontent = stre.ToString();
            // "_up" goes before the four-character extension, so ".../name.txt" becomes
            // ".../name_up.txt".
            string txtpath2 = localtxtpath.Substring(0, localtxtpath.Length - 4) + "_up" + localtxtpath.Substring(localtxtpath.Length - 4, 4);
            PdfCode.PdfReader pdfwrite = new PdfCode.PdfReader();

            pdfwrite.WriteFile(txtpath2, txtcontent, "utf-8");
            #endregion
            Response.Write("ok");
            str = null;
            stre = null;
            subcon = null;
            Response.End();
        }
    }
}
