/*
 * A popup file picker over the folder tree under Imgroot. A fpath query value opens that folder if
 * IsUnderRoot accepts it, otherwise the root is listed, and r=1 lists the folder's parent instead.
 * A fsel value ends the browsing: the path, minus the web directory prefix, is written into the
 * opener's input named by n and the window closes. BindFile builds the table, and its links carry
 * the current path and input name forward into the next request.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using FeiShareLibrary;

using System.IO;
using Mvcbll;
using System.Text.RegularExpressions;

namespace Obvavo.admin
{
    public partial class DirBrowse : System.Web.UI.Page
    {
        /// <summary>
        /// Root of the browsable tree, rebuilt on every load from the web directory and
        /// Fun.Savedata.
        /// </summary>
        public string Imgroot = "";
        public string Curpath = "";
        public string Inputname = "webdir_txt"; //接受文件的文本框id,如果专业区分的，可以在后面带上该专业mourl

        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin checklogin = new Checklogin();
            // The admin check runs before any query value is read or any file path is touched.
            checklogin.Admincheck();
            
            Imgroot = Fun.Webdirectory + Fun.Savedata;

            string strdir = "";string curfile = "";
            if (Request.QueryString["fpath"] != null) strdir = Request.QueryString["fpath"].ToString();
            //为了和后面的n一样使用，把控件名称在点击文件夹的情况下，也一起传上
            if (Request.QueryString["n"] != null) Inputname = Request.QueryString["n"].ToString();
            if (Request.QueryString["fsel"] != null) curfile = Request.QueryString["fsel"].ToString();

            // Values of three characters or fewer count as no selection. Backslashes become '/',
            // and a leading web directory prefix is cut off; with a web directory of /site/,
            // fsel=/site/upload/a.jpg gives upload/a.jpg.
            if (curfile.Length > 3)
            {
                curfile = curfile.Replace(@"\", "/");
                int rlen = Fun.Webdirectory.Length;
                if (Fun.left(curfile, rlen) == Fun.Webdirectory)
                    curfile = Fun.right(curfile, curfile.Length - rlen);
                // Both values are JavaScript-encoded before they go into the script that fills the
                // opener's input and closes the popup; Response.End then keeps the table from
                // being built.
                Response.Write("<script type=\"text/javascript\">window.opener.document.getElementById(\"" + HttpUtility.JavaScriptStringEncode(Inputname) + "\").value=\"" + HttpUtility.JavaScriptStringEncode(curfile) + "\";window.close();</script>");

                Response.End();
            }
            int isreturn = 0;
            if (Request.QueryString["r"] != null) isreturn = Fun.Toint(Request.QueryString["r"].ToString());

            // Only a path longer than one character that IsUnderRoot accepts is used; anything
            // else, including a missing fpath, lists Imgroot.
            if (strdir.Length > 1 && IsUnderRoot(strdir))
            {
                Curpath = strdir;
                Label2.Text = HttpUtility.HtmlEncode(Curpath);
                if (isreturn == 1)
                    Return_Click(Curpath, Inputname);
                else
                    BindFile(Curpath, Inputname);
            }
            else
            {
                Curpath = Imgroot;
                Label2.Text = HttpUtility.HtmlEncode(Curpath);
                BindFile(Curpath, Inputname);
            }


        }

        /// <summary>
        /// Maps both virtual paths to physical ones, lets Path.GetFullPath resolve any '..'
        /// segments, gives each one trailing '/', and accepts the path only when it starts with the
        /// root, ignoring case. The trailing '/' keeps a sibling folder whose name merely begins
        /// with the root's name from matching. Any exception from mapping or resolving counts as
        /// outside the root.
        /// </summary>
        private bool IsUnderRoot(string path)
        {
            try
            {
                string root = Path.GetFullPath(Server.MapPath(Imgroot)).TrimEnd('/') + "/";
                string full = Path.GetFullPath(Server.MapPath(path)).TrimEnd('/') + "/";
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Lists the parent of curpath after dropping one trailing '/' or '\'. When the trimmed
        /// path equals Imgroot nothing is bound, so the table stays empty.
        /// </summary>
        protected void Return_Click(string curpath, string inname)
        {
            if (Fun.right(curpath, 1) == "/" || Fun.right(curpath, 1) == @"\")
                curpath = Fun.left(curpath, curpath.Length - 1);//去掉最后的一个分隔符

            if (curpath != Imgroot)
            {
                string p = System.IO.Directory.GetParent(Server.MapPath(curpath)).FullName;//父文件夹
                                                                                           //这里还原分号，因为传进来时被系统处理过
                p = (p + "/").Replace("//", "/");
                //截取相对目录
                string fh1 = Server.MapPath(Fun.Webdirectory);
                // The relative path is taken from the parent's physical path by cutting off the
                // mapped web directory except its final character; a result that IsUnderRoot
                // rejects is replaced by Imgroot.
                string retpath = p.Substring(fh1.Length - 1, p.Length - fh1.Length + 1);
                if (!IsUnderRoot(retpath))
                    retpath = Imgroot;
                Curpath = retpath;
                Label2.Text = HttpUtility.HtmlEncode(Curpath);
                BindFile(retpath, inname);
            }
        }

        //自定义方法
        protected void BindFile(string path, string inname)
        {
            // Builds the header row, then one row per entry of the mapped folder with a name link,
            // size, type, modified time and action links.
            TableCell tc;
            TableRow tr = new TableRow();
            tc = new TableCell();
            tc.Text = "名称";
            tc.CssClass = "th";
            tr.Cells.Add(tc);

            tc = new TableCell();
            tc.Text = "大小";
            tc.Width = 80;
            tc.CssClass = "th";
            tr.Cells.Add(tc);

            tc = new TableCell();
            tc.Text = "类型";
            tc.Width = 38;
            tc.CssClass = "th";
            tr.Cells.Add(tc);

            tc = new TableCell();
            tc.Text = "修改时间";
            tc.Width = 100;
            tc.CssClass = "th";
            tr.Cells.Add(tc);

            tc = new TableCell();
            tc.Text = "操作";
            tc.Width = 75;
            tc.CssClass = "th";
            tr.Cells.Add(tc);

            Table1.Rows.Add(tr);


            string fileName, fileExtension, fileLastWriteTime, fileShowSize, fileImg;//初始化列表需要的变量
            HyperLink TmpHyperLink;
            // GetFileSystemInfos returns its array before the loop starts, so reusing MyDirectory
            // for each subfolder below does not change what is enumerated.
            System.IO.DirectoryInfo MyDirectory = new System.IO.DirectoryInfo(Server.MapPath(path));//建立文件夹对象
            foreach (System.IO.FileSystemInfo MyFileOrDirectory in MyDirectory.GetFileSystemInfos())
            {
                //=====================开始做超级图标=========================//

                if (MyFileOrDirectory is FileInfo) //如果是文件             
                {
                    FileInfo MyFile = (FileInfo)MyFileOrDirectory;
                    fileName = MyFile.Name;

                    // A file without extension shows &nbsp; as its type; otherwise the leading dot
                    // is removed. The switch is case-sensitive, so JPG gets the generic icon.
                    if (MyFile.Extension.Length < 1)
                    {
                        fileExtension = "&nbsp;";
                    }
                    else
                    {
                        fileExtension = MyFile.Extension.Remove(0, 1);
                    }

                    // Sizes use steps of 1000: 500,000 bytes shows 500KB, while 2,500,000 bytes
                    // becomes 2500 and then 2.5MB. The float is printed unrounded.
                    float flength = MyFile.Length;
                    flength = flength / 1000;
                    if (flength > 1000)
                    {
                        flength = flength / 1000;
                        fileShowSize = flength.ToString() + "MB";
                    }
                    else
                    {
                        fileShowSize = flength.ToString() + "KB";
                    }
                    fileLastWriteTime = MyFile.LastWriteTime.ToString();

                    switch (fileExtension)
                    {
                        case "pdf":
                            fileImg = "<img src=\"images/pdf.jpg\" alt=\"\" /> ";
                            break;
                        case "jpg":
                            fileImg = "<img src=\"images/jpg.jpg\" alt=\"\" /> ";
                            break;
                        case "gif":
                            fileImg = "<img src=\"images/gif.jpg\" alt=\"\" /> ";
                            break;
                        default:
                            fileImg = "<img src=\"images/file.jpg\" alt=\"\" /> ";
                            break;
                    }


                }
                else //如果是文件夹
                {



                    MyDirectory = (DirectoryInfo)MyFileOrDirectory;//建立一个临时文件夹

                    fileName = MyDirectory.Name;
                    fileExtension = "文件夹";
                    fileShowSize = "&nbsp;";
                    fileLastWriteTime = MyDirectory.LastWriteTime.ToString();

                    fileImg = "<img src=\"images/di.jpg\" alt=\"\" /> ";

                }
                tr = new TableRow();

                string MyPath = path;
                // Makes sure the path ends in exactly one '/' before a name is appended; /a/ and
                // /a both give /a/.
                MyPath = (MyPath + "/").Replace("//", "/");
                // Folder names link to fpath so they open; file names link to fsel so they are
                // picked at once.
                if (MyFileOrDirectory is DirectoryInfo)
                {
                    TmpHyperLink = new HyperLink();
                    TmpHyperLink.Text = fileImg + fileName;
                    TmpHyperLink.NavigateUrl = "DirBrowse.aspx?fpath=" + MyPath + fileName + "&n=" + inname;

                    tc = new TableCell();
                    tc.Controls.Add(TmpHyperLink);
                }
                else
                {
                    TmpHyperLink = new HyperLink();
                    TmpHyperLink.Text = fileImg + fileName;
                    TmpHyperLink.NavigateUrl = "DirBrowse.aspx?fsel=" + MyPath + fileName + "&n=" + inname;
                    tc = new TableCell();
                    tc.Controls.Add(TmpHyperLink);
                }
                tr.Cells.Add(tc);

                tc = new TableCell();
                tc.Controls.Add(new LiteralControl(fileShowSize));
                tr.Cells.Add(tc);

                tc = new TableCell();
                tc.Controls.Add(new LiteralControl(fileExtension));
                tr.Cells.Add(tc);

                tc = new TableCell();
                tc.Controls.Add(new LiteralControl(fileLastWriteTime));
                tr.Cells.Add(tc);

                // Folders get both open and select links, files only select. Every link carries
                // inname as n so the chosen path still reaches the same opener input.
                if (MyFileOrDirectory is DirectoryInfo) //文件夹操作处理
                {

                    TmpHyperLink = new HyperLink();
                    TmpHyperLink.Text = "打开";
                    TmpHyperLink.NavigateUrl = "DirBrowse.aspx?fpath=" + MyPath + fileName + "&n=" + inname;

                    HyperLink TmpHyperLink2 = new HyperLink();
                    TmpHyperLink2.Text = "选择";
                    TmpHyperLink2.NavigateUrl = "DirBrowse.aspx?fsel=" + MyPath + fileName + "&n=" + inname;
                    tc = new TableCell();
                    tc.Controls.Add(TmpHyperLink);
                    tc.Controls.Add(TmpHyperLink2);
                    tr.Cells.Add(tc);
                }
                else
                {
                    //填写文件操作的表格
                    TmpHyperLink = new HyperLink();
                    TmpHyperLink.Text = "选择";
                    TmpHyperLink.NavigateUrl = "DirBrowse.aspx?fsel=" + MyPath + fileName + "&n=" + inname;
                    tc = new TableCell();
                    tc.Controls.Add(TmpHyperLink);
                    tr.Cells.Add(tc);
                }
                Table1.Rows.Add(tr);

            }

        }

    }
}
