/*
 * Adds one edition page record to a chosen issue, then refreshes the next-page links of every page
 * in that issue. Page_Load configures the upload and date controls from site settings on each
 * request. Add_Click checks rights and a year limit and takes a cache flag as a lock. It then
 * reads the issue, the deepest chosen page class and the image or pdf source picked by forpdf, and
 * calls Insert. On success it rewrites each page's next links; on failure it deletes the files
 * just uploaded and reports a duplicate.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data.SqlClient;
using System.Data;

using Mvcmode;

using Mvcbll;
using FeiShareLibrary;

using Obvavo.admin.controls;

namespace Obvavo.admin
{
    public partial class Editionadd : System.Web.UI.Page
    {
        public int typeid = 0;
        
        /// <summary>
        /// These initializers read the site settings when the page object is created; Page_Load
        /// reads the same values again.
        /// </summary>
        public int pwidth = E_settingbll.Sitesetting.Pwidth;
        public int pheight = E_settingbll.Sitesetting.Pheight;
        public int mwidth = E_settingbll.Sitesetting.Mwidth;
        public int Ismobile = 0;
        public string Upfile = Fun.Webdirectory + "editors/uploadinc/Upzoompic.aspx";

        protected void Page_Load(object sender, EventArgs e)
        { 
            typeid = E_settingbll.Sitesetting.E_type;
             
            string webdir = Webd();
            
            // The controls are configured outside the IsPostBack check, so they hold these values
            // on postbacks too.
            Upmappic1.Webd = webdir;
            Upmappic1.Pictype = "jpg";
            Upmappic1.Width = E_settingbll.Sitesetting.Pwidth.ToString();

            Uponenopostpic1.Webd = webdir;
            Uponenopostpic1.Width = "8000";
            Uponenopostpic1.Ispdf = "1";

            Date_Qi1.Isadd = 1;

            Upzoompic1.Webd = webdir;
            Upzoompic1.Width = E_settingbll.Sitesetting.Mwidth.ToString();

            pwidth = E_settingbll.Sitesetting.Pwidth;
            pheight = E_settingbll.Sitesetting.Pheight;
            mwidth = E_settingbll.Sitesetting.Mwidth;
            Ismobile = E_settingbll.Sitesetting.Ismobile;
            if (!IsPostBack)
            {
                Add.Attributes.Add("onclick", "return checkform();");
                Literal1.Text = "版面添加";
                Pageclass1.Number_id = numberid_txt.ClientID;
            }

        }

      

        //新的按期添加方法
        protected void Add_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("haoadd"); //版面管理员无添加资料权限
            // A returned message longer than five characters is written out and ends the request
            // before the lock is taken.
            string yeardetail = VersionLimit.ForYearFinish();//年份限制
            if (yeardetail.Length > 5)
            {
                Response.Write(yeardetail);
                Response.End();
            }


            //检查是否有其他用户添加资料
            // The check and the set below run under one lock, so two managers cannot both pass it.
            lock (HttpRuntime.Cache)
            if (Fun.GetCache("addoredit_edition") != null && Fun.GetCache("addoredit_edition").ToString() == "have use")//else的情况表示曾经有人添加或都要修改
            {
                Response.Write("<script>alert('其他后台管理员正在更新资料，已锁定数据库当前表，请重新添加！<br>这种情况出现几率一个月可能只有一次，但还是被你有幸遇上了。');this.location.href='Editionadd.aspx';</script>");
                Response.End();
            }
            else
            {
                // Setting the flag marks the edition table as in use; it is written back as empty
                // when the page class check fails and at the end of the handler.
                Fun.SetCache_Minute("addoredit_edition", "have use");
            }

            int qiid = 0;
            if (Request.Form["qi_sel"] != null && Request.Form["qi_sel"].ToString()!="")
            {
                // An empty or missing qi_sel leaves qiid at 0; a non-numeric value makes
                // Int32.Parse throw.
                qiid = Int32.Parse(Request.Form["qi_sel"].ToString());
            }

            int depth=Pageclass1.Depth;
            string tempname="";
            int pageid = 0;
            // Scans selpage0 up to selpage{Depth}, and each non-empty one overwrites pageid, so
            // the deepest chosen level wins: selpage0=3, selpage1=12 and an empty selpage2 give
            // pageid 12.
            for (int i = 0; i <= depth; i++)
            {
                tempname = "selpage" + i.ToString();
                if (Request.Form[tempname] != null && Request.Form[tempname] != "")
                    pageid = Int32.Parse(Request.Form[tempname].ToString());
            }
            if (pageid == 0)
            {
                Response.Write("<script>alert('版面不能为空！');this.location.href='Editionadd.aspx';</script>");
                Fun.SetCache_Minute("addoredit_edition", "");
                Response.End();
            }
            ////////// 加载数据
            int numberid=0;
            numberid=Fun.Toint(numberid_txt.Text);

            string pagetitle="";
            pagetitle=pagetitle_txt.Text;

            string pagepic="";
            pagepic = Upmappic1.Map;

            int ismany = 0;
            if (ismany_txt.Checked == true) ismany = 1;
            string pagehref = "";
            string pagepdf = "";
            int ispdf = 0;
            string pdffile = "";
            int forpdf = 0;
            if (Request.Form["forpdf"] != null)
                forpdf=Fun.Toint(Request.Form["forpdf"].ToString());
            // forpdf 0 and any unknown value use the uploaded picture as both href and pdf; 1
            // leaves pagehref empty and takes pagepdf_txt2 when non-empty; 2 marks a single pdf
            // file. Cases 1 and 2 need their form field posted, since ToString on a missing one
            // throws.
            switch (forpdf)
            {
                case 0://no pdf
                    pagehref = Uponenopostpic1.Picurl;
                    pagepdf = pagehref;
                    break;
                case 1://pdf-x more
                    if (Request.Form["pagepdf_txt2"].ToString() != "")
                        pagepdf = Request.Form["pagepdf_txt2"].ToString();
                    break;
                case 2://pdf-one
                    ispdf = 1;
                    pdffile = Request.Form["pdfurl_txt"].ToString();//pdfone
                    break;
                default:
                    pagehref = Uponenopostpic1.Picurl;
                    pagepdf = pagehref;
                    break;
            }

            // pagehrefsmall is stored as an empty string in every case.
            string pagehrefsmall = "";
            string pagepdfsmall = "";
            pagepdfsmall = Upzoompic1.Map; //默认不是小版面

            string pagepath=E_pageclassbll.Pagepath(pageid);

            // Only page number 1 with a small image path longer than ten characters updates the
            // issue's cover image.
            if (pagepdfsmall.Length > 10 && numberid == 1)
                E_eachqibll.UpdateDownpic(pagepdfsmall, qiid);//大版做为期的封面小图，这儿只有封面图有用
                                                              
            int tempint = E_eacheditionbll.Insert(qiid, pageid, numberid, pagetitle, pagepic, pagepdf, pagehrefsmall, pagepdfsmall, ispdf, pdffile, pagepath, ismany);   
            // Any result other than 1 is handled as a duplicate page for this issue.
            if (tempint == 1)
            {
                string nexteditionpdf = "";
                string nexteditionpicurl = "";
                //更新js版面链接
                string sql2 = "select a.id,b.issuedate from e_eachedition as a left join  e_eachqi as  b on a.qiid=b.id where a.qiid=@qiid ";
                SqlParameter[] sp = {
			new SqlParameter("@qiid",SqlDbType.Int)};
                sp[0].Value = qiid;
                SqlDataReader dr1 = DB.DataReader(sql2, sp);
                int eid=0;
                string issuedate = "";
                // For every page of the issue, EditionNext fills the two next-link values; both
                // are cleared first so a row never keeps the previous row's values, and an empty
                // result is stored as "no".
                while (dr1.Read())
                {
                    nexteditionpdf = "";
                    nexteditionpicurl = "";
                    eid = Fun.Toint(dr1[0].ToString());
                    issuedate = dr1[1].ToString();
                    E_eacheditionbll.EditionNext(qiid,eid, issuedate, ref nexteditionpdf,ref nexteditionpicurl);  
                    if(nexteditionpdf=="")nexteditionpdf="no";
                    if(nexteditionpicurl=="")nexteditionpicurl="no";
                    int tempint2 = E_eacheditionbll.Update_Edition_Href(eid,nexteditionpdf,nexteditionpicurl);
                }
                dr1.Close();
                dr1.Dispose();

                 
                Response.Write("<script>alert('版面添加成功！');this.location.href='Editionadd.aspx';</script>");

            }
            else
            {
                // Removes the files uploaded with this rejected request: the page picture, the
                // small image only when its path contains mobile, and the page href, which is
                // non-empty only for forpdf 0 or unknown values.
                string cname = E_pageclassbll.Classn(pageid,ismany);
                //图片有重复 需要移除
                if (pagepic != "")
                {
                    pagepic = Fun.Webdirectory + pagepic;
                    pagepic = HttpContext.Current.Server.MapPath(pagepic);
                    if (System.IO.File.Exists(pagepic))
                        System.IO.File.Delete(pagepic);
                }
                if (pagepdfsmall != "")
                {
                    if (pagepdfsmall.Contains("mobile"))//大版做为封面
                    {
                        pagepdfsmall = Fun.Webdirectory + pagepdfsmall;
                        pagepdfsmall = HttpContext.Current.Server.MapPath(pagepdfsmall);
                        if (System.IO.File.Exists(pagepdfsmall))
                            System.IO.File.Delete(pagepdfsmall);
                    }
                }
                if (pagehref != "")
                {
                    pagehref = Fun.Webdirectory + pagehref;
                    pagehref = HttpContext.Current.Server.MapPath(pagehref);
                    if (System.IO.File.Exists(pagehref))
                        System.IO.File.Delete(pagehref);
                }


                Response.Write("<script>alert('本期下" + cname + "版面已添加，请不要重复添加！');this.location.href='Editionadd.aspx';</script>");
            }
            //解锁
            Fun.SetCache_Minute("addoredit_edition", "");
        }
         

        public Admin Master
        {
            get { return (Admin)base.Master; }
        }

        protected string Webd()
        {
            return Fun.Webdirectory;
        }
    }

}
