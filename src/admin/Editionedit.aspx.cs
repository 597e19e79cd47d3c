/*
 * Backs the admin form that edits one edition (a page of an issue) and deletes editions on
 * request. Every request first sets up the upload controls and the size fields from the site
 * settings. On the first GET, Page_Load either deletes the edition and rebuilds the next/previous
 * links of its issue, or calls Showdata to fill the form. On postback, Edit_Click saves the
 * edition while holding a cache flag named addoredit_edition. It then moves the related news if
 * the issue changed and recomputes the next/previous links of every edition in the target issue.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;


using FeiShareLibrary;
using Mvccom;  //引用度新通用类
using Mvcbll; //操作类
namespace Obvavo.admin
{
    public partial class Editionedit : System.Web.UI.Page
    {
        /// <summary>
        /// These public fields are set again from the site settings in Page_Load on every request,
        /// so the initializers only hold before Page_Load runs.
        /// </summary>
        public int typeid = 0;
        //此为图片宽度
        public int pwidth = Mvcbll.E_settingbll.Sitesetting.Pwidth;
        public int pheight = Mvcbll.E_settingbll.Sitesetting.Pheight;
        public int mwidth = Mvcbll.E_settingbll.Sitesetting.Mwidth;
        public int Ismobile = 0;
        /// <summary>
        /// Upload handler address, built under the site's web directory root.
        /// </summary>
        public string Upfile = Fun.Webdirectory + "editors/uploadinc/Upzoompic.aspx";
        /// <summary>
        /// Editionid is set in Page_Load and Qiid in Showdata, both only on the first GET, so on a
        /// postback they keep 0.
        /// </summary>
        public int Editionid = 0;
        public int Qiid = 0;
        /// <summary>
        /// isurl, pdfurl and pagepdf_page are filled from the edition row in Showdata.
        /// </summary>
        public bool isurl = false;
        public string pagepdf_page ="";
        public string pdfurl = "";

        /// <summary>
        /// Casts the master page to Admin; the cast throws InvalidCastException if the page runs
        /// under another master.
        /// </summary>
        public Admin Master
        { get { return (Admin)base.Master; } }
   
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // The same root is handed to all three upload controls before they render or read
            // posted values.
            string webpath = Webd();
            //pagepic  Editionpic
            Upmappic1.Webd = webpath;
            Upmappic1.Width = Mvcbll.E_settingbll.Sitesetting.Pwidth.ToString();

            Uponenopostpic1.Webd = webpath;
            Uponenopostpic1.Width = "8000"; //pdf尺寸
            Uponenopostpic1.Ispdf = "1";//1为固化格式   2为任意格式

            Date_Qi1.Isadd = 1;//为新增数据 老有对话框

            //zoompic  Zoomtoppic
            Upzoompic1.Webd = webpath;
            Upzoompic1.Width = Mvcbll.E_settingbll.Sitesetting.Mwidth.ToString();

            //取得设置的大小
            pwidth = Mvcbll.E_settingbll.Sitesetting.Pwidth;
            pheight = Mvcbll.E_settingbll.Sitesetting.Pheight;
            typeid = Mvcbll.E_settingbll.Sitesetting.E_type;

            mwidth = Mvcbll.E_settingbll.Sitesetting.Mwidth;
            Ismobile = Mvcbll.E_settingbll.Sitesetting.Ismobile;
            // On postback the form keeps its values in view state and Edit_Click does the saving,
            // so loading and deleting happen only here.
            if (!IsPostBack)   //如果不是第一调用
            {
                // The button posts back only when the client-side checkform returns true.
                Add.Attributes.Add("onclick", "return checkform();");

                Literal1.Text = "版面修改"; //修改模式
                string action = ""; //为空则为修改模式  del为删除
                if (Request.QueryString["action"] != null)
                    action = Request.QueryString["action"].ToString();

                //返回地址  =应该为上一级地址
                string refurl = "Editionmanage.aspx";
                // The return address is chosen in this order: the fromurl query value, then the
                // Referer, then the manage page. It is kept in the hidden field so Edit_Click can
                // redirect there after the postback, when the Referer would point at this page.
                if (Request.UrlReferrer != null)
                    refurl = Request.UrlReferrer.ToString(); //当没有传来返回地址的时候，取得上一级地址
                if (Request.QueryString["fromurl"] != null && Request.QueryString["fromurl"].Trim() != "")
                    refurl = Request.QueryString["fromurl"].Trim();
                fromrefer.Value = refurl;

                int id = 0; //版面ID
                if (Request.QueryString["id"] != null)
                    id = int.Parse(Request.QueryString["id"].ToString());
                Editionid = id;

                // Deleting needs both action=del and a nonzero id; the qiid from the query string
                // is used only to relink the editions that remain.
                if (action == "del" && id != 0)
                {
                    //在删除该版面时，也涉及到该期期号的产生，假如该期里有任何一个板面，就不成问题，问脑并不需要改动该期的状态。
                    //若删除的是该期所有的版面，则该期期号在下一期中也不再显示。

                    int qiid = 0; //该版面所在的期数
                    if (Request.QueryString["qiid"] != null)
                        qiid = int.Parse(Request.QueryString["qiid"].ToString());
                
                    //验证删除权限
                    Mvcbll.Mvc_adminjbbll.Verifi("haodel", "Editionmanage.aspx");

                    // Only a result of 1 counts as deleted; any other value takes the failure
                    // branch.
                    int updid = Mvcbll.E_eacheditionbll.Deledition(id);
                    if (updid == 1) //当删除版面成功   需要返回
                    {
                        //根据该期的下一期期数的上一版更新版面的放回。最简单的做法，列出该期所有版面，然后重新计算一次
                        string nextbanhao = "";//下一版版号
                        string lastbanhao = "";//上一版版号
                        // Lists the editions that remain in the issue, each with the issue date
                        // that EditionNext needs.
                        string thesql3 = "select a.id,b.issuedate from e_eachedition as a left join  e_eachqi as  b on a.qiid=b.id where a.qiid=@qiid ";
                        System.Data.SqlClient.SqlParameter[] parameters3 ={
                             new SqlParameter("@qiid",SqlDbType.Int,0)
                        }; parameters3[0].Value = qiid;
                        SqlDataReader dr2 = DB.DataReader(thesql3, parameters3);

                        int tonowid = 0;
                        string C_timestr = "";
                        while (dr2.Read())
                        {
                            // Both values are cleared for each edition so one edition's neighbours
                            // cannot carry over to the next if EditionNext leaves one unset.
                            nextbanhao = "";
                            lastbanhao = "";
                            tonowid = Fun.Toint(dr2[0].ToString());
                            C_timestr = dr2[1].ToString();
                            E_eacheditionbll.EditionNext(qiid, tonowid, C_timestr, ref nextbanhao, ref lastbanhao);
                            // An empty neighbour is stored as "no".
                            if (nextbanhao == "")
                                nextbanhao = "no";
                            if (lastbanhao == "")
                                lastbanhao = "no";
                            int updateid = E_eacheditionbll.Update_Edition_Href(tonowid, nextbanhao, lastbanhao);
                        }
                        dr2.Close(); dr2.Dispose();
                        //删除完了根据上版版号下版版号重设一次

                        Response.Write("<script>alert('版面删除成功！');this.location.href='" + HttpUtility.JavaScriptStringEncode(refurl) + "';</script>");
                        // Response.End stops the page here, so Showdata never runs for the deleted
                        // row.
                        Response.End();
                    }
                    else //当删除版面失败时，有两种情况：1，版面已不存在==此种情况不用管
                    {
                        //也可能由于版面已经存在内容了。需要提示。
                        Response.Write("<script>alert('由于本版还有内容存在，版面没有删除成功！');this.location.href='Editionmanage.aspx';</script>");
                        Response.End();
                    }


                }
                //添加
                Pageclass1.Number_id = numberid_txt.ClientID; //页码=====不能跳码
             
                //显示数据
                Showdata(id);
            }
        }
        //显示数据
        protected void Showdata(int id)
        {
            // Reads the single edition row. If there is no row, the form stays empty and the
            // public fields keep their defaults.
            string thesql = "select qiid,pageid,numberid,pagetitle,pagepic,pagepdf,zoompic,ismany,isurl,pdfurl,addtime from E_eachedition where id=" + id.ToString();
            SqlDataReader dr = DB.DataReader(thesql);
            if (dr.Read())
            {
                id_txt.Value = id.ToString();
                int C_qiid=0;
                C_qiid = Fun.Toint(dr["qiid"].ToString());
                Qiid = C_qiid;
                // The original issue is kept in a hidden field so Edit_Click can tell when the
                // edition is moved to another issue.
                old_qiid.Value = C_qiid.ToString();//没更改前的期数ID 
                Date_Qi1.Qi = C_qiid; //签发期

                Pageclass1.Pageid = Fun.Toint(dr["pageid"].ToString());//主版面ID
                numberid_txt.Text = dr["numberid"].ToString();//版数
                pagetitle_txt.Text = dr["pagetitle"].ToString();//版面标题

                Upmappic1.Map = dr["pagepic"].ToString();//版大图

                Upzoompic1.Map = dr["zoompic"].ToString();//版小图


                pagepdf_page = dr["pagepdf"].ToString(); //版pdf
                Uponenopostpic1.Picurl = pagepdf_page;

                bool ismany = false;
                if (dr["ismany"]==null)
                    ismany = false;
                else
                    ismany = Convert.ToBoolean(dr["ismany"]);
                // A multi-edition layout switches the big picture uploader to the "many" picture
                // type.
                if (ismany) //多图是多版 布局要加class
                {
                    Upmappic1.Pictype = "many";
                }
                ismany_txt.Checked = ismany;

                isurl = false;//是否在线
                if (dr["isurl"] == null)
                    isurl = false;
                else
                    isurl = Convert.ToBoolean(dr["isurl"]);
                pdfurl = dr["pdfurl"].ToString();
            }
            dr.Close(); dr.Dispose();
        }
        protected void Edit_Click(object sender, System.EventArgs e)
        {
            // The permission check runs before the lock flag is touched.
            Mvcbll.Mvc_adminjbbll.Verifi("haoedit", null);
            int id = 0;
            // The id comes from the hidden field that Showdata filled.
            id = Fun.Toint(id_txt.Value);
            // The check and the set below run under one lock, as in Editionadd; a locked table stops the save.
            lock (HttpRuntime.Cache)
            if (Fun.GetCache("addoredit_edition") != null && Fun.GetCache("addoredit_edition").ToString() == "have use")
            {
                // While another save holds the flag, this save stops and the edition is reloaded.
                // The flag is cleared back to empty when the category is rejected and after a
                // finished save.
                Response.Write("<script>alert('其他后台管理员正在更新资料，已锁定数据库当前表，请重新添加！<br>这种情况出现几率一个月可能只有一次，但还是被你有幸遇上了。');this.location.href='Editionedit.aspx?id=" + id.ToString() + "';</script>");
                Response.End();
            }
            else
                Fun.SetCache_Minute("addoredit_edition", "have use");//添加模式判断是否可以添加/



            int C_qiid = 0;//版面所属于的ID
            // qi_sel is posted by the issue selector; when it is missing or empty the issue stays
            // 0.
            if (Request.Form["qi_sel"] != null && Request.Form["qi_sel"].ToString() != "")
            {
                C_qiid = int.Parse(Request.Form["qi_sel"].ToString());
            }
            int C_qiidold;//原期数ID
            C_qiidold = Fun.Toint(old_qiid.Value);


            // The class selector posts one list per level, named selpage0 to selpageDepth, and the
            // loop keeps the last non-empty one, which is the deepest level chosen. For example,
            // with depth 2, selpage0=3, selpage1=7 and selpage2 empty, the result is 7.
            int depth = Pageclass1.Depth;
            string key_select = "";
            int C_pageid = 0;//选择的分类
            for (int i = 0; i <= depth; i++)
            {
                key_select = "selpage" + i.ToString();
                if (Request.Form[key_select] != null && Request.Form[key_select] != "")
                    C_pageid = int.Parse(Request.Form[key_select].ToString());
            }
            if (C_pageid==0)
             {
                 Response.Write("<script>alert('分类不能为空！');this.location.href='Editionedit.aspx?id="+id.ToString()+"';</script>");
                // The flag is cleared before Response.End so the next save is not refused.
                Fun.SetCache_Minute("addoredit_edition", "");
                 Response.End();
             }





            int C_numberid =0;
            C_numberid = Fun.Toint(numberid_txt.Text);
            string C_pagetitle="";
            C_pagetitle = pagetitle_txt.Text;
            string C_pagepic = "";
            C_pagepic = Upmappic1.Map;
            string broad_pdf = "";  //广播pdf地址=-----------
            string C_pagepdf = "";
            int C_ispdfurl = 0;//是否在线阅读
            string C_pdfurl = "";//在线阅读pdfURL
            int C_ispdf = 0;//pdf格式

            // forpdf picks the PDF source. 0 and unknown values take the fixed-format uploader's
            // URL. 1 takes pagepdf_txt2 when it is not empty. 2 marks online reading, stores
            // pdfurl_txt and leaves the page PDF empty.
            if (Request.Form["forpdf"] != null)
                C_ispdf = Fun.Toint(Request.Form["forpdf"].ToString());
            switch (C_ispdf)
            {
                case 0://固定格式
                    {
                        broad_pdf = Uponenopostpic1.Picurl;
                        C_pagepdf = broad_pdf;//因为一个获取pdfpath的统一方法
                        break;
                    }
                case 1://任意格式
                    {
                        if (Request.Form["pagepdf_txt2"].ToString() != "")
                            C_pagepdf = Request.Form["pagepdf_txt2"].ToString();
                        break;
                    }
                case 2://线上格式
                    {
                        C_ispdfurl = 1;
                        C_pdfurl = Request.Form["pdfurl_txt"].ToString();
                        break;
                    }
                default:
                    broad_pdf = Uponenopostpic1.Picurl;
                    C_pagepdf = broad_pdf;//因为一个获取pdfpath的统一方法

                    break;
            }

            int C_ismany = 0;
            if (ismany_txt.Checked)
                C_ismany = 1;

            // The top picture is always saved as an empty string.
            string C_pagetoppic = ""; //顶部 的缩略图
            string C_pagezoom = Upzoompic1.Map; //侧边的缩略图
            string C_pagepath;//版路径
            C_pagepath = Mvcbll.E_pageclassbll.Pagepath(C_pageid);
            //顺带更新一下期表的IMAGE
            if (C_pagezoom.Length > 10 && C_numberid == 1) //只有1版才更新
                Mvcbll.E_eachqibll.UpdateDownpic(C_pagezoom, C_qiid);//更新推荐图片
                           
            //修改
            int updid = Mvcbll.E_eacheditionbll.Update(C_qiid, C_pageid, C_numberid, C_pagetitle, C_pagepic, C_pagepdf, C_pagetoppic, C_pagezoom, C_ispdfurl, C_pdfurl, C_pagepath, C_ismany, id);

            //如果期数改变了  把与该版面相关的新闻也改期数
            if (C_qiidold != C_qiid)  //原期数与更改后的期数不一样
            {
                Mvcbll.E_newsbll mynews = new Mvcbll.E_newsbll();
                // The news is moved from the old issue to the new one, keyed by this edition's id.
                mynews.Update_Qi(id, C_qiid, C_qiidold);
            }

            //更新后台分页的左右页面首页
            //判断该版面所在的期是否是本期，首先如果该版面所属的期数改变了，一定更新上下期的后台分页连接。
            //1，首先列出当前期的所有版面。
            //2，计算出其下一期和上一期

            string nextbanhao = "";//下一版版号
            string lastbanhao = "";//上一版版号
            // This is the same relinking as in the delete path, run for the issue the edition now
            // belongs to.
            string thesql3 = "select a.id,b.issuedate from e_eachedition as a left join  e_eachqi as  b on a.qiid=b.id where a.qiid=@qiid ";
            System.Data.SqlClient.SqlParameter[] parameters3 ={
                             new SqlParameter("@qiid",SqlDbType.Int,0)
                        }; parameters3[0].Value = C_qiid;
            SqlDataReader dr2 = DB.DataReader(thesql3, parameters3);

            int tonowid = 0;
            string C_timestr = "";
            while (dr2.Read())
            {
                nextbanhao = "";
                lastbanhao = "";
                tonowid = Fun.Toint(dr2[0].ToString());
                C_timestr = dr2[1].ToString();
                E_eacheditionbll.EditionNext(C_qiid, tonowid, C_timestr, ref nextbanhao, ref lastbanhao);
                if (nextbanhao == "")
                    nextbanhao = "no";
                if (lastbanhao == "")
                    lastbanhao = "no";


                int updateid = E_eacheditionbll.Update_Edition_Href(tonowid, nextbanhao, lastbanhao);
            }
            dr2.Close(); dr2.Dispose();
            //更新完了//所有情况判断完了 退出

            string referurl = "";
            // fromrefer was filled on the first GET; an empty value falls back to the manage page.
            referurl = fromrefer.Value;
            if (referurl == "")
                referurl = "Editionmanage.aspx";

            //成功跳转到上一页面
            Response.Write("<script>alert('版面修改成功！');window.location.href='" + HttpUtility.JavaScriptStringEncode(referurl) + "';</script>");
            // There is no Response.End here, so the page still renders after the script, but the
            // script sends the browser to referurl.
            Fun.SetCache_Minute("addoredit_edition", "");//添加模式判断是否可以添加/

        }


        /// <summary>
        /// Returns the site's web directory root, which the upload controls use as their base.
        /// </summary>
        protected string Webd()
        {
            return FeiShareLibrary.Fun.Webdirectory;
        }
        #region News映像具体的控件

        /// <summary>
        /// Control fields bound by ID to the controls declared in the page markup.
        /// </summary>
        protected global::System.Web.UI.WebControls.Literal Literal1;

        protected global::Obvavo.admin.controls.Date_Qi Date_Qi1;

        protected global::Obvavo.admin.controls.Pageclass Pageclass1;

        protected global::System.Web.UI.WebControls.TextBox numberid_txt;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;

        protected global::System.Web.UI.WebControls.CompareValidator comparevalidator2;

        protected global::System.Web.UI.WebControls.TextBox pagetitle_txt;
        protected global::System.Web.UI.WebControls.CheckBox ismany_txt;

        protected global::Obvavo.admin.controls.Upmappic Upmappic1;

        protected global::Obvavo.admin.controls.Upzoompic Upzoompic1;

        protected global::Obvavo.admin.controls.Uponenopostpic Uponenopostpic1;
        protected global::System.Web.UI.WebControls.HiddenField action_txt;
        protected global::System.Web.UI.WebControls.HiddenField id_txt;
         protected global::System.Web.UI.WebControls.HiddenField fromrefer;
        protected global::System.Web.UI.WebControls.HiddenField old_qiid;


        protected global::System.Web.UI.WebControls.Button Add;

        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        #endregion
    }
}
