/*
 * A popup file picker over the site's data directory. Page_Load checks the admin login first. With
 * a long enough fsel, it writes the chosen path into the opener window's input named by n and
 * closes. Otherwise it lists fpath if that lies under Imgroot, or lists the root, and r=1 lists
 * the parent instead. BindFile builds one table row per entry, with links that reopen this page:
 * folders get fpath and files get fsel. InImgroot keeps every listing inside Imgroot by comparing
 * full physical paths.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using Mvcbll;

namespace Obvavo.admin
{
    public partial class FileBrowse : System.Web.UI.Page
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.Table Table1;
      
        protected void Page_Load(object sender, System.EventArgs e)
        {
            Checklogin checklogin = new Checklogin();
            checklogin.Admincheck();
            // Imgroot is a virtual path, the web directory joined with the data folder.
            Imgroot = FeiShareLibrary.Fun.Webdirectory + FeiShareLibrary.Fun.Savedata;
            string fpath = "";
            string fsel = "";
            if (Request.QueryString["fpath"] != null)
                fpath = Request.QueryString["fpath"].ToString();
            if (Request.QueryString["n"] != null)
                Inputname = Request.QueryString["n"].ToString();
            if (Request.QueryString["fsel"] != null)
                fsel = Request.QueryString["fsel"].ToString();

            //选中后返回子域的页面~~~需要路径含有\
            if (fsel.Length > 3)//含有\
            {
                fsel = fsel.Replace("\\", "/");
                int tmpwebdircount = FeiShareLibrary.Fun.Webdirectory.Length;
                if (FeiShareLibrary.Fun.left(fsel, tmpwebdircount) == FeiShareLibrary.Fun.Webdirectory)
                    fsel = FeiShareLibrary.Fun.right(fsel, fsel.Length - tmpwebdircount);
                // Both values are JavaScript-string-encoded before they go into the script.
                Response.Write("<script type=\"text/javascript\">window.opener.document.getElementById(\"" + HttpUtility.JavaScriptStringEncode(Inputname) + "\").value=\"" + HttpUtility.JavaScriptStringEncode(fsel) + "\";window.close();</script>");
                Response.End();
            }

            int r = 0;//默认不返回目录
            if (Request.QueryString["r"] != null)
                r = FeiShareLibrary.Fun.Toint(Request.QueryString["r"].ToString());

            //选中回到URL==========================================================================
           
            if (fpath.Length > 1 && InImgroot(fpath))//含有\，且位于根目录之下
            {
                //在当前目录文件列表显示
                Curpath = fpath;
                Label2.Text = Curpath;//显示当前目录
                // r=1 lists the parent of fpath instead of fpath itself.
                if (r == 1)
                    Return_Click(Curpath, Inputname);
                else
                    BindFile(Curpath, Inputname);
            }
            else
            {
                //在根目录文件列表显示
                Curpath = Imgroot;
                Label2.Text = Curpath;
                BindFile(Curpath, Inputname);
            }

        }

        /// <summary>
        ///根据目录实现返回上一级目录
        /// </summary>
        protected void Return_Click(string curpath, string inname)
        {
            // A trailing separator is removed so GetParent returns the real parent and not the
            // same folder.
            if (FeiShareLibrary.Fun.right(curpath, 1) == "/" || FeiShareLibrary.Fun.right(curpath, 1) == "\\")
                curpath = FeiShareLibrary.Fun.left(curpath, curpath.Length - 1);
            // When already at the root, no listing is bound.
            if (curpath != Imgroot)
            {
                System.String tmppar = System.IO.Directory.GetParent(Server.MapPath(curpath)).FullName;
                // The physical parent is turned back into a site path by cutting off the mapped
                // web directory. The substring starts one character early so the result keeps a
                // leading separator.
                tmppar = (tmppar + "/").Replace("//", "/");
                string orialroot = Server.MapPath(FeiShareLibrary.Fun.Webdirectory);
                string tmpparpath = tmppar.Substring(orialroot.Length - 1, tmppar.Length - orialroot.Length + 1);
                // A parent outside Imgroot falls back to the root.
                if (!InImgroot(tmpparpath))
                    tmpparpath = Imgroot;
                Curpath = tmpparpath;
                Label2.Text = Curpath;
                BindFile(tmpparpath, inname);//这里经过修正的才能反绑定
            }
        }

        /// <summary>
        /// 判断目录是否位于根目录之下
        /// </summary>
        private bool InImgroot(string path)
        {
            // Both paths are made absolute and given exactly one trailing "/", so a folder named
            // data does not match datab. The comparison ignores case.
            string root = System.IO.Path.GetFullPath(Server.MapPath(Imgroot)).TrimEnd('/') + "/";
            string full = System.IO.Path.GetFullPath(Server.MapPath(path)).TrimEnd('/') + "/";
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 绑定列表
        /// </summary>
        protected void BindFile(string path, string inname)
        {
            //标题
            TableCell tb;
            // Header row; the five columns match the cells added for each entry below.
            TableRow r = new TableRow();
            //
            tb = new TableCell();
            tb.Text = "名称";
            tb.CssClass = "th";
            r.Cells.Add(tb);
            tb = new TableCell();
            tb.Text = "大小";
            tb.Width = 90;
            tb.CssClass = "th";
            r.Cells.Add(tb);
            tb = new TableCell();
            tb.Text = "类型";
            tb.Width = 38;
            tb.CssClass = "th";
            r.Cells.Add(tb);
            tb = new TableCell();
            tb.Text = "修改时间";
            tb.Width = 100;
            tb.CssClass = "th";
            r.Cells.Add(tb);
            tb = new TableCell();
            tb.Text = "操作";
            tb.Width = 38;
            tb.CssClass = "th";
            r.Cells.Add(tb);
            Table1.Rows.Add(r);
            //简单处理
            string FileName, tSize, ED, Type, tLine1;
            HyperLink lnk1;
            System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(Server.MapPath(path));
            // GetFileSystemInfos returns an array, so reusing dir inside the loop does not change
            // what is being enumerated.
            foreach (System.IO.FileSystemInfo fi in dir.GetFileSystemInfos())//搜索从指定目录很多的文件和子目录
            {
                //文件
                if (fi is System.IO.FileInfo)
                {
                    System.IO.FileInfo fc = (System.IO.FileInfo)fi;
                    FileName = fc.Name;

                    // Type is the extension without its dot, or a non-breaking space when the file
                    // has none.
                    if (fc.Extension.Length < 1)
                    {
                        Type = "&nbsp;";
                    }
                    else
                    {
                        Type = fc.Extension.Remove(0, 1);

                    }
                    // Sizes use steps of 1000, not 1024: 2,500,000 bytes gives 2500, which is over
                    // 1000, so the result is 2.5MB.
                    float size = fc.Length;
                    size /= 1000f;
                    if (size > 1000)
                    {
                        size /= 1000f;
                        tSize = size.ToString() + "MB";
                    }
                    else
                    {
                        tSize = size.ToString() + "KB";
                    }
                    ED = fc.LastWriteTime.ToString();



                    // The icon match is case-sensitive, so "PDF" gets the generic file icon.
                    switch (Type)
                    {
                        case "pdf":
                            tLine1 = "<img src=\"images/pdf.jpg\" alt=\"\" /> ";
                            break;
                        case "jpg":
                            tLine1 = "<img src=\"images/jpg.jpg\" alt=\"\" /> ";
                            break;
                        case "gif":
                            tLine1 = "<img src=\"images/gif.jpg\" alt=\"\" /> ";
                            break;
                        default:
                            tLine1 = "<img src=\"images/file.jpg\" alt=\"\" /> ";
                            break;
                    }
                }
                //目录
                else
                {
                    dir = (System.IO.DirectoryInfo)fi;
                    FileName = dir.Name;
                    Type = "文件夹";
                    tSize = "&nbsp;";
                    ED = dir.LastWriteTime.ToString();
                    tLine1 = "<img src=\"images/di.jpg\" alt=\"\" /> ";
                }
                //文件列表



                r = new TableRow();
                String MyPath = path;
                // Makes sure the path ends with a single slash before the entry name is added.
                MyPath = (MyPath + "/").Replace("//", "/");
                //文件夹
                if (fi is System.IO.DirectoryInfo)
                {
                    lnk1 = new HyperLink();
                    lnk1.Text = tLine1 + FileName;
                    // Folder links reopen the picker on that folder; n is carried along so the
                    // final choice still reaches the same input.
                    lnk1.NavigateUrl = "FileBrowse.aspx?fpath=" + MyPath + FileName + "&n=" + inname;
                    tb = new TableCell();
                    tb.Controls.Add(lnk1);
                }
                else
                {//文件---能选中则直接返回本路径=目录+文件名
                    lnk1 = new HyperLink();
                    lnk1.Text = tLine1 + FileName;
                    // File links use fsel, which switches the next request into select mode.
                    lnk1.NavigateUrl = "FileBrowse.aspx?fsel=" + MyPath + FileName + "&n=" + inname;
                    tb = new TableCell();
                    tb.Controls.Add(lnk1);
                }
                r.Cells.Add(tb);
                //文件大小
                tb = new TableCell();
                // Size, type and time are added as raw literal text.
                tb.Controls.Add(new LiteralControl(tSize));
                r.Cells.Add(tb);
                //文件类型
                tb = new TableCell();
                tb.Controls.Add(new LiteralControl(Type));
                r.Cells.Add(tb);
                //修改时间
                tb = new TableCell();
                tb.Controls.Add(new LiteralControl(ED));
                r.Cells.Add(tb);
                //操作
                if (fi is System.IO.DirectoryInfo)
                {
                    //文件夹
                    lnk1 = new HyperLink();
                    lnk1.Text = "打开";
                    lnk1.NavigateUrl = "FileBrowse.aspx?fpath=" + MyPath + FileName + "&n=" + inname;
                    tb = new TableCell();
                    tb.Controls.Add(lnk1);
                    r.Cells.Add(tb);
                }
                else
                {
                    //文件====改成选择----参数fsel
                    lnk1 = new HyperLink();
                    lnk1.Text = "选择";
                    lnk1.NavigateUrl = "FileBrowse.aspx?fsel=" + MyPath + FileName + "&n=" + inname;
                    tb = new TableCell();
                    tb.Controls.Add(lnk1);
                    r.Cells.Add(tb);
                }
                Table1.Rows.Add(r);
            }

        }

        /// <summary>
        /// Imgroot and Curpath are set in Page_Load, and Curpath is changed again by Return_Click.
        /// </summary>
        public string Imgroot = "";
        public string Curpath = "";//全局变量
        /// <summary>
        /// Default target input id in the opener window; the n query value replaces it.
        /// </summary>
        public string Inputname = "pagepdf_txt2";
    }
}
