/*
 * Passes JPEG files under the site directory, either one file or a whole folder tree, to
 * Map.SmallPicWidth with a width and a quality number. The width comes from Map.Jpgwidth, capped
 * by an optional limit. Edit_Click reads the posted path, quality and width, then calls
 * ProcessJpgsingle when the path contains .jpg and ProcessJpg otherwise. Both branches map the
 * path under Fun.Webdirectory and check it with Inbase before calling Map.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Mvcmode;
using Mvcbll;
using System.Collections.Generic;
using System.IO;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public partial class Webimage : System.Web.UI.Page
    {
        public Admin Master
        {
            get { return ((Admin)base.Master); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
          

            if (!IsPostBack)
            {
                string action = "";
                if (Request.QueryString["action"] != null)
                    action = Request.QueryString["action"].ToString();

                Literal1.Text = "网站图片优化工具";

               
            }
        }
        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("haoedit", null);

            
            string webdir = "";
            if (Request.Form["webdir_txt"] != null)
                webdir = Request.Form["webdir_txt"].ToString().Trim();

            // A quality converting to 0 becomes 92. A positive width below 1800 is raised to 1800,
            // so 1200 becomes 1800, while 0 leaves each file at its own width.
            int qualitynum = Fun.Toint(qualitynum_txt.Text);
            if (qualitynum == 0)
                qualitynum = 92;
            int imgwidth = Fun.Toint(imgwidth_txt.Text);
            if (imgwidth < 1800 && imgwidth > 0)
                imgwidth = 1800;

            // The test is a case-insensitive substring match, so any path containing .jpg takes
            // the single-file branch.
            if (webdir.ToLower().Contains(".jpg"))
            {
                ProcessJpgsingle(webdir, qualitynum, imgwidth);
            }
            else
            {
                webdir = Fun.Webdirectory + webdir;
               
                string dirpath = Server.MapPath(webdir);
                // A folder that is missing or lies outside the site base is skipped, yet Literal2
                // is still set below.
                if (Directory.Exists(dirpath) && Inbase(dirpath))
                {
                    ProcessJpg(webdir, qualitynum, imgwidth);
                }
            }
            Literal2.Text = webdir + "目录文件处理成功!";
        }

        protected string Webd()
        {
            return Fun.Webdirectory;
        }

        /// <summary>
        /// Both full paths get a trailing separator before comparing, so C:\web2 does not pass as
        /// inside C:\web. GetFullPath resolves .. segments first, and case is ignored.
        /// </summary>
        private bool Inbase(string physicalpath)
        {
            string sep = Path.DirectorySeparatorChar.ToString();
            string basepath = Path.GetFullPath(Server.MapPath(Fun.Webdirectory)).TrimEnd(Path.DirectorySeparatorChar) + sep;
            string fullpath = Path.GetFullPath(physicalpath).TrimEnd(Path.DirectorySeparatorChar) + sep;
            return fullpath.StartsWith(basepath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 优化单张图片
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="qualitynum">压缩质量</param>
        /// <param name="imgwidth">宽度</param>
        protected void ProcessJpgsingle(string path, int qualitynum, int imgwidth)
        {
            string webdir = (path + "\\").Replace("\\\\", "\\");
          
            // The virtual path goes to Map.Jpgwidth, and its mapped physical path goes to
            // Map.SmallPicWidth only after Inbase accepts it.
            webdir = Fun.Webdirectory + path;
            string workpath = Server.MapPath(webdir) ;
            if (!Inbase(workpath))
                return;
            Map map = new Map();
            int width = map.Jpgwidth(webdir);//原来宽度  


            // The width can only shrink. A limit of 1800 against a 2400 width gives 1800, while a
            // 1200 width stays 1200. A resulting width of 0 or less skips the file.
            if (imgwidth != 0)
            {
                if (imgwidth < width)
                    width = imgwidth;
            }
            if(width > 0)
            map.SmallPicWidth(workpath, width, qualitynum);


        }
        /// <summary>
        /// Walks the folder recursively, joining names with "/". Each file with a .jpg extension,
        /// compared case-insensitively, gets the same width rule as ProcessJpgsingle, and other
        /// types are left alone. Files reached here are not checked with Inbase, so only the
        /// starting folder is checked, by Edit_Click.
        /// </summary>
        protected void ProcessJpg(string path, int qualitynum, int imgwidth)
        {
            
            string fileName, filetype;
            string filePath;//不包含站点的文件路径
            DirectoryInfo CurFolder = new DirectoryInfo(Server.MapPath(path));
            foreach (FileSystemInfo FileOrDir in CurFolder.GetFileSystemInfos())
            {
                if (FileOrDir is FileInfo)
                {
                    FileInfo finfo = (FileInfo)FileOrDir;
                    fileName = finfo.Name;
                    // A file without an extension gets a filler type that matches no case.
                    if (finfo.Extension.Length < 1)
                    {
                        filetype = "&nbsp;";
                    }
                    else
                    {
                        filetype = finfo.Extension.Remove(0, 1);
                    }

                    switch (filetype.ToLower())
                    {
                        case "jpg":
                            // Replacing "//" avoids a doubled separator when path already ends
                            // with "/".
                            filePath = (path + "/").Replace("//", "/");
                            filePath += fileName;
                            string workpath = Server.MapPath(filePath);
                            Map map = new Map();

                            int width = map.Jpgwidth(filePath);//原来宽度                       

                            if (imgwidth != 0 && imgwidth < width)
                                width = imgwidth;

                            if (width > 0)

                                map.SmallPicWidth(workpath, width, qualitynum);

                            break;

                        case "gif":

                            break;

                        default:

                            break;
                    }


                }
                else
                {
                    // Reusing CurFolder does not change which entries are visited, because the
                    // loop iterates the array it already fetched.
                    CurFolder = (DirectoryInfo)FileOrDir;
                    fileName = CurFolder.Name;
                    filePath = (path + "/").Replace("//", "/");
                    filePath += fileName;
                    ProcessJpg(filePath, qualitynum, imgwidth);
                }

            }
        }
    }
}
