/*
 * Loads one news article (an e_news row left-joined to its mvc_info row) into an admin form, saves
 * it back, and can also delete it. Page_Load sets up the upload controls and rebuilds the editor
 * and category controls on every request, because Showdata and Edit_Click both find them by ID. On
 * the first load it handles a delete action and then calls Showdata. Edit_Click takes a cache flag
 * so that only one save runs at a time, writes the info row, the news row and its pages, and
 * rebuilds the previous/next links on those pages. It then syncs the article to mvc_news or hands
 * it to the CMS pages, and clears the flag before every response it ends. Site settings (Iscms,
 * Isintime, Editor, Iskey) decide which branches run, and Localurl keeps every return address on
 * the current host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcbll;
using Mvccom;
using Mvcmode;

namespace Obvavo.admin
{
    /// <summary>
    /// Showdata fills the form on the first load, and Edit_Click reads the values back from the
    /// controls, the hidden fields and raw Request.Form entries on postback.
    /// </summary>
    public class Newsedit : System.Web.UI.Page
    {
        /// <summary>
        /// Copied from Sitesetting.E_type on every load.
        /// </summary>
        public int typeid = 0;
        /// <summary>
        /// The article's qiclid, set by Showdata; it stays 0 when no row is found.
        /// </summary>
        public int nowqiclid = 0;
        /// <summary>
        /// Comma-separated edition ids of the pages the article sits on, from
        /// E_newsbanbll.Editionids; it keeps "0" when no row is found.
        /// </summary>
        public string nowpagevalue = "0";
        public string nowpagename = "";
        /// <summary>
        /// HTML list of page names, each followed by a delpage(...) link, built at the end of
        /// Showdata.
        /// </summary>
        public string pageshowmsg = "";
        public int ismobile = 0;
        public string Tvurl = "";
        /// <summary>
        /// Display type read from the record; on save, the posted showtype_txt field is used
        /// instead, and value 2 is checked against the image count.
        /// </summary>
        public int Showtype = 0;
        public int isintime = 0;
        /// <summary>
        /// Loaded in Page_Load only in CMS mode and loaded again in Edit_Click before publishing.
        /// </summary>
        public E_cmsset Cmsset;

        protected Literal Literal1;
        protected controls.Date_Qi Date_Qi1;
        protected PlaceHolder PlaceHolder_newsclass;
        protected TextBox jiantitle_txt;
        protected TextBox title_txt;
        protected Literal hits_txt;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox subtitle_txt;
        protected TextBox waptitle_txt;
        protected TextBox keywords_txt;
        protected TextBox author_txt;
        protected TextBox reporter_txt;
        protected TextBox editer_txt;
        protected TextBox auditor_txt;
        protected CheckBox isrefer_txt;
        protected System.Web.UI.HtmlControls.HtmlInputText referurl_txt;
        protected PlaceHolder editor_div;
        protected controls.Upcon Up1;
        protected CheckBox ispic_txt;
        protected CheckBox istv_txt;
        protected CheckBox istj_txt;
        protected controls.Upsmall Upsmall1;
        protected controls.Upallfiles UpallfilesTv1;
        protected TextBox froms_txt;
        protected TextBox fromsurl_txt;
        protected TextBox sortid_txt;
        protected TextBox edittime_txt;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected TextBox hits2_txt;
        protected CheckBox iscmsfabu;
        /// <summary>
        /// Hidden fields carry the ids, the category and the return URL from Showdata across the
        /// postback to Edit_Click.
        /// </summary>
        protected HiddenField action_txt;
        protected HiddenField id_txt;
        protected HiddenField infoid_txt;
        protected HiddenField fromrefer;
        protected HiddenField classbak_txt;
        protected HiddenField innewsid_txt;
        protected HiddenField ininfoid_txt;
        protected Button Add;
        protected ValidationSummary ValidationSummary1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Both flags are copied into public fields on every request, postbacks included.
            if (E_settingbll.Sitesetting.Ismobile == 1)
                ismobile = 1;
            if (E_settingbll.Sitesetting.Isintime == 1)
                isintime = 1;
            // All three upload controls share the site's virtual directory.
            string site = Webd();
            //新闻图片
            Up1.Webd = site;
            //缩图
            Upsmall1.Webd = site;
            //视频上传
            UpallfilesTv1.Webd = site;
            //视频扩展名
            UpallfilesTv1.Extname = "flv";
            //视频上传ID
            UpallfilesTv1.Upid = "tv1";
            // CMS mode needs a loaded CMS setting whose Cataurl is at least 15 characters long;
            // otherwise the page goes to CmsSetup.aspx.
            if (E_settingbll.Sitesetting.Iscms == 1)
            {
                E_cmssetbll cs = new E_cmssetbll();
                Cmsset = cs.Cmsset;
                if (Cmsset == null)
                {
                    Response.Redirect("CmsSetup.aspx");
                    Response.End();
                }
                // The null test has to come first, because Cataurl is read only after the redirect
                // above has ruled out a null Cmsset.
                if (Cmsset.Cataurl.Length < 15)
                {
                    Response.Redirect("CmsSetup.aspx");
                    Response.End();
                }
                // Edit_Click stores the chosen CMS categories in these keys before it redirects,
                // so every visit to this page starts with them empty.
                Session["cata1"] = null;
                Session["cata2"] = null;
            }
            // TinyMCE is rebuilt on postbacks too, so FindControl in Edit_Click gets the posted
            // text. UEditor is added only on the first load, because Edit_Click reads its text
            // from Request.Form["txtContent"] instead.
            if (E_settingbll.Sitesetting.Editor == "tinymce")
                TinymceAdd();
            else if (E_settingbll.Sitesetting.Editor == "ueditor")
            {
                if (!IsPostBack)
                {
                    UeditorAdd();
                }
            }
            // Outside CMS mode the category control is rebuilt on every request, because Showdata
            // and Edit_Click both look up "Class1".
            if (E_settingbll.Sitesetting.Iscms == 0)
                ClassAdd();
            Date_Qi1.Isadd = 1;//新闻添加
            Date_Qi1.Isnews = 1;//是新闻
            typeid = E_settingbll.Sitesetting.E_type;
            if (!IsPostBack)
            {
                // The client handlers are attached to the save button and the three checkboxes
                // only on the first load.
                Add.Attributes.Add("onclick", "return checkform();");
                isrefer_txt.Attributes.Add("onclick", "showhttp();");
                ispic_txt.Attributes.Add("onclick", "showpic();");
                istv_txt.Attributes.Add("onclick", "showtv();");
                string action = "";
                // A missing id leaves 0. A non-numeric id makes int.Parse throw.
                if (Request.QueryString["action"] != null)
                    action = Request.QueryString["action"].ToString();
                int id = 0;
                if (Request.QueryString["id"] != null)
                    id = int.Parse(Request.QueryString["id"].ToString());
                // The return URL starts as Newsmanage.aspx, is replaced by the referrer, and then
                // by a non-blank fromurl query value. Localurl then turns anything off-host back
                // into Newsmanage.aspx; for example, a fromurl on another host becomes
                // Newsmanage.aspx.
                string fromurl = "Newsmanage.aspx";
                if (Request.UrlReferrer != null)
                    fromurl = Request.UrlReferrer.ToString();
                if (Request.QueryString["fromurl"] != null && Request.QueryString["fromurl"].Trim() != "")
                    fromurl = Request.QueryString["fromurl"].Trim();
                fromurl = Localurl(fromurl);
                fromrefer.Value = fromurl;
                // Deleting needs the "haodel" right. In CMS mode only the "torvemex" back end
                // redirects. The other paths either alert and end, or fall through to load the
                // form.
                if (action == "del" && id != 0)
                {
                    if (fromurl == "")
                        fromurl = "Newsmanage.aspx";
                    Mvc_adminjbbll.Verifi("haodel", fromurl);
                    int rel = E_newsbll.Delnews(id);
                    if (E_settingbll.Sitesetting.Iscms == 1)
                    {
                        if (Data.Bkname == "torvemex")
                        {
                            Response.Redirect("cms/AddNewsGZ.aspx?save=del&newsid=" + id.ToString());
                            Response.End();
                        }
                    }
                    else
                    {
                        Response.Write("<script>alert('版面内容删除成功！');this.location.href='" + HttpUtility.JavaScriptStringEncode(fromurl) + "';</script>");
                        Response.End();
                    }
                }
                // This is reached on a normal load, and after a delete in CMS mode with another
                // back end; Showdata then runs with the same id.
                Literal1.Text = "版面内容修改";
                Showdata(id);
            }
        }
        /// <summary>
        /// Builds the TinyMCE control with ID content_txt inside editor_div, at 99% width and 320px
        /// high, with its upload handler under the site directory.
        /// </summary>
        protected void TinymceAdd()
        {
            Page page = (System.Web.UI.Page)this.Page;
            tinyMCE MyEditor = (tinyMCE)page.LoadControl("controls/tinyMCE.ascx");//加载控件  
            MyEditor.ID = "content_txt";//编辑器ID 
            MyEditor.Width = Unit.Percentage(99);//编辑器宽 
            MyEditor.Heightpx = "320";//编辑器高
            //编辑器的上传配置文件路径
            MyEditor.Upfile = Fun.Webdirectory + "editors/uploadinc/Up.aspx";
            editor_div.Controls.Add(MyEditor);//动态加载控件  
        }
        /// <summary>
        /// The ID "Class1" is what Showdata and Edit_Click search for; Edit_Click also reads its
        /// Depth to know how many sel fields to scan.
        /// </summary>
        protected void ClassAdd()
        {
            Page page = (System.Web.UI.Page)this.Page;
            ClassNews cn = (ClassNews)page.LoadControl("controls/Class.ascx");//加载控件  
            cn.ID = "Class1";//编辑器ID 
            PlaceHolder_newsclass.Controls.Add(cn);//动态加载控件  
        }
        /// <summary>
        /// Builds the UEditor control with the same ID, content_txt, so Showdata can fill it the
        /// same way it fills TinyMCE.
        /// </summary>
        protected void UeditorAdd()
        {
            Page page = (System.Web.UI.Page)this.Page;
            Ueditor MyEditor = (Ueditor)page.LoadControl("controls/Ueditor.ascx");//加载控件  
            MyEditor.ID = "content_txt";//编辑器ID  
            MyEditor.Heightpx = "320";//编辑器高
            MyEditor.Upfile = Fun.Webdirectory + "editors/uploadinc/Up.aspx";
            editor_div.Controls.Add(MyEditor);//动态加载控件  
        }
        /// <summary>
        /// Reads the article by news id with one parameterised query and fills every field. When no
        /// row matches, classid stays 0 and editionid stays "0", so the page list below is built
        /// for "0".
        /// </summary>
        protected void Showdata(int id)
        {
            int classid = 0;
            string qiid = "0";
            string editionid = "0";
            int innewsid = 0;
            // The left join still returns a news row that has no info row; its info columns are
            // then DBNull, and ToString turns them into "".
            string sql = "select a.infoid,a.classid,a.qiid,a.qiclid,b.jiantitle,b.title,b.subtitle,b.[content],b.waptitle,b.froms,b.fromsurl,b.author,b.reporter,b.editer,b.auditor,b.keywords,b.hits,b.referurl,b.isrefer,b.istj,b.ispic,b.showtype,b.picsmall,b.picsmall2,b.picsmall3,b.isshow,b.tvurl,b.hits,b.innewsid,b.sortid,b.iscms,b.addtime,b.edittime from e_news a left join  mvc_info b on a.infoid=b.id where a.id=@id ";
            SqlParameter[] pp ={
								   new SqlParameter("@id",SqlDbType.Int)
							   };
            pp[0].Value = id;
            SqlDataReader read = DB.DataReader(sql, pp);

            if (read.Read())
            {
                classid = Fun.Toint(read["classid"].ToString());
                qiid = read["qiid"].ToString();
                // Date_Qi1 gets the issue id and the comma list of edition ids, and that list is
                // also used to build the page list below.
                Date_Qi1.Qi = Fun.Toint(qiid);
                E_newsbanbll eb = new E_newsbanbll();
                editionid = eb.Editionids(id);
                Date_Qi1.Editionid = editionid;
                nowqiclid = Fun.Toint(read["qiclid"].ToString());
                id_txt.Value = id.ToString();
                int infoid = Fun.Toint(read["infoid"].ToString());
                infoid_txt.Value = infoid.ToString();
                innewsid = Fun.Toint(read["innewsid"].ToString());
                jiantitle_txt.Text = read["jiantitle"].ToString();
                title_txt.Text = read["title"].ToString();
                subtitle_txt.Text = read["subtitle"].ToString();
                waptitle_txt.Text = read["waptitle"].ToString();
                keywords_txt.Text = read["keywords"].ToString();
                author_txt.Text = read["author"].ToString();
                reporter_txt.Text = read["reporter"].ToString();
                editer_txt.Text = read["editer"].ToString();
                auditor_txt.Text = read["auditor"].ToString();
                hits_txt.Text = read["hits"].ToString();
                sortid_txt.Text = read["sortid"].ToString();
                bool isrf = false;
                // Only a NULL value counts as unchecked. A value that is present also triggers the
                // showhttp() script, whatever its truth value.
                if (read["isrefer"] is DBNull)
                    isrf = false;
                else
                {
                    isrf = Convert.ToBoolean(read["isrefer"]);
                    Fun.script("showhttp();", this.Page, "isrererscript");
                }
                isrefer_txt.Checked = isrf;
                referurl_txt.Value = read["referurl"].ToString();
                hits2_txt.Text = read["hits"].ToString();
                ArticlePage ap = new ArticlePage();
                // Stored page breaks are turned into the marker each editor understands. For
                // TinyMCE, Edit_Click turns it back through ap.RepReplace. For UEditor, Edit_Click
                // turns "_baidu_page_break_tag_" back into PageBreak_Show, and HtmlDecode here
                // undoes the encoding of the stored text.
                if (E_settingbll.Sitesetting.Editor == "tinymce")
                {
                    tinyMCE MyEditor = (tinyMCE)editor_div.FindControl("content_txt");
                    MyEditor.Text = read["content"].ToString().Replace(ap.PageBreak, "_tinymce_page_break_tag_");
                }
                else if (E_settingbll.Sitesetting.Editor == "ueditor")
                {
                    Ueditor MyEditor = (Ueditor)editor_div.FindControl("content_txt");
                    string con = read["content"].ToString();
                    con = con.Replace(ap.PageBreak_Show, "_baidu_page_break_tag_");
                    con = con.Replace(ap.PageBreak, "</p>_baidu_page_break_tag_<p>");
                    con = Server.HtmlDecode(con);
                    MyEditor.Text = con;
                }
                // These are the ids of the pictures linked to the info row; Edit_Click reads
                // Up1.Picids back and links them to the info row again.
                string Picids = Mvc_infopicbll.Picids(infoid);
                Up1.Picids = Picids;//上传控件的图片ID
                bool ispc = false;
                // As with the other flags, a NULL value leaves the box unticked.
                if (read["ispic"] is DBNull)
                    ispc = false;
                else
                    ispc = Convert.ToBoolean(read["ispic"]);
                ispic_txt.Checked = ispc;
                bool istj_ = false;
                if (read["istj"] is DBNull)
                    istj_ = false;
                else
                    istj_ = Convert.ToBoolean(read["istj"]);
                istj_txt.Checked = istj_;
                Showtype = Fun.Toint(read["showtype"].ToString());
                Upsmall1.Picsmall = read["picsmall"].ToString();
                Tvurl = read["tvurl"].ToString();
                UpallfilesTv1.Map = Tvurl;
                // Only a video URL longer than 3 characters ticks the box and queues the showtv()
                // script; "" or "a.f" leave it unticked.
                if (Tvurl.Length > 3)
                {
                    istv_txt.Checked = true;
                    Fun.script("showtv();", this.Page, "istvscript");
                }
                froms_txt.Text = read["froms"].ToString();
                fromsurl_txt.Text = read["fromsurl"].ToString();

                edittime_txt.Text = read["edittime"].ToString();

                // For "torvemex", CMS publishing is always pre-ticked. Otherwise the box is ticked
                // only when iscms is not 1.
                if (E_settingbll.Sitesetting.Iscms == 1)
                {
                    int iscms = Fun.Toint(read["iscms"].ToString());
                    if (Data.Bkname == "torvemex")
                        iscmsfabu.Checked = true;
                    else
                    {
                        if (iscms == 1)
                            iscmsfabu.Checked = false;
                        else
                            iscmsfabu.Checked = true;
                    }
                }
            }
            // The reader is closed before the second query and before the page names are looked
            // up.
            read.Close();
            read.Dispose();

            //绑定版面
            nowpagevalue = editionid;
            nowpagename = E_eacheditionbll.Pagenames(editionid);
            Date_Qi1.Pagename = nowpagename;
            pageshowmsg = "";
            // The value list and the name list are walked in parallel, so Pagenames must return as
            // many names as there are ids. For example, ids "3,5" with names "A,B" give "A(link),
            // B(link)".
            string[] valuess = nowpagevalue.Split(new char[] { ',' });
            string[] namess = nowpagename.Split(new char[] { ',' });
            if (valuess.Length != 0)
            {
                for (int i = 0; i < valuess.Length; i++)
                {
                    if (pageshowmsg == "")
                        pageshowmsg = namess[i] + "(<a href=\"javascript:delpage(" + valuess[i] + ",'" + namess[i] + "')\">删除</a>)";
                    else
                        pageshowmsg = pageshowmsg + ", " + namess[i] + "(<a href=\"javascript:delpage(" + valuess[i] + ",'" + namess[i] + "')\">删除</a>)";
                }
            }
            // Edit_Click reads these hidden values back to update the matching mvc_news row.
            innewsid_txt.Value = innewsid.ToString();
            // The article's category, which Edit_Click reads back when BkType.Id is not 0.
            classbak_txt.Value = classid.ToString();
            // Outside CMS mode the category is shown from one of two sources. With Isintime, it
            // comes from the mvc_news row on the DBIP connection, keyed by innewsid. Otherwise it
            // comes from the e_news classid, and only when BkType.Id is 0.
            if (E_settingbll.Sitesetting.Iscms == 0)
            {
                ClassNews cn = (ClassNews)PlaceHolder_newsclass.FindControl("Class1");
                if (E_settingbll.Sitesetting.Isintime == 1)
                {
                    int cid = 0;
                    int ininfoid = 0;
                    sql = "select infoid,classid from mvc_news where id=@newsid ";
                    SqlParameter[] p ={
								   new SqlParameter("@newsid",SqlDbType.Int)
							   };
                    p[0].Value = innewsid;
                    // A missing mvc_news row leaves cid and ininfoid at 0.
                    SqlDataReader rd = FeiShareLibrary.DBIP.DataReader(sql, p);
                    if (rd.Read())
                    {
                        ininfoid = Fun.Toint(rd["infoid"].ToString());
                        cid = Fun.Toint(rd["classid"].ToString());
                    }
                    rd.Close();
                    cn.Classid = cid;
                    ininfoid_txt.Value = ininfoid.ToString();
                }
                else
                {
                    if (Share.BkType.Id == 0)
                        cn.Classid = classid;
                    else
                        classbak_txt.Value = classid.ToString();
                }

            }
        }

        /// <summary>
        /// Saves the form. It checks the right, takes the cache flag, saves the info row, links the
        /// pictures, chooses the pages, saves the news row, rebuilds the previous/next links, and
        /// then either syncs to mvc_news or redirects to the CMS pages. The keyword check and the
        /// final message come last.
        /// </summary>
        protected void Edit_Click(object sender, EventArgs e)
        {
            int id = Fun.Toint(id_txt.Value);
            // An article with no id yet is a new one (Newsadd): it is added below, once its pages
            // are known, and then saved as an edit.
            string done = id == 0 ? "添加" : "修改";
            // A new article needs "haoadd" and an existing one needs "haoedit"; Verifi gets a null
            // return URL here.
            Mvc_adminjbbll.Verifi(id == 0 ? "haoadd" : "haoedit", null);
            //将检测是否有其他后台正在操作数据表，将加锁，以免字段错位
            // The check and the set below run under one lock, so two managers cannot both pass it.
            lock (HttpRuntime.Cache)
            if (Fun.GetCache("addoredit_news") != null && Fun.GetCache("addoredit_news").ToString() == "have use")
            {
                Response.Write("<script>alert('其他后台管理员正在更新资料，已锁定数据库当前表，请重新添加！<br>这种情况出现几率一个月可能只有一次，但还是被您有幸遇上了。');this.location.href='Newsedit.aspx?id=" + id.ToString() + "';</script>");
                Response.End();
            }
            else
                Fun.SetCache_Minute("addoredit_news", "have use");
            // For a new article the info row is created first, so its id can be used by the
            // updates below.
            int infoid = Fun.Toint(infoid_txt.Value);
            if (id == 0)
                infoid = Mvc_info.Insert();
            string classckname = "";
            int classid = 0;
            // With BkType.Id 0 and CMS off, the posted fields sel0 to selDepth are scanned, and
            // the last non-empty one wins. For example, sel0=4, sel1=12 and sel2="" give 12. A
            // non-numeric value makes int.Parse throw, and in CMS mode classid stays 0.
            if (Share.BkType.Id == 0)
            {

                if (E_settingbll.Sitesetting.Iscms == 0)
                {
                    ClassNews cn = (ClassNews)PlaceHolder_newsclass.FindControl("Class1");
                    int classdepth = cn.Depth; //新建的分类
                    for (int i = 0; i <= classdepth; i++)
                    {
                        classckname = "sel" + i.ToString();
                        if (Request.Form[classckname] != null && Request.Form[classckname] != "")
                            classid = int.Parse(Request.Form[classckname].ToString());
                    }
                }

            }
            else
                classid = Fun.Toint(classbak_txt.Value);
            string jiantitle = jiantitle_txt.Text;
            string title = title_txt.Text;
            string subtitle = subtitle_txt.Text;
            string waptitle = waptitle_txt.Text;
            string content = "";
            ArticlePage ap = new ArticlePage();
            // With any other editor setting the content stays "". With UEditor a missing
            // txtContent field makes content null, and the Replace call then throws.
            if (E_settingbll.Sitesetting.Editor == "tinymce")
            {
                tinyMCE MyEditor = (tinyMCE)editor_div.FindControl("content_txt");
                content = MyEditor.Text;
                content = ap.RepReplace(content);
            }
            else if (E_settingbll.Sitesetting.Editor == "ueditor")
            {
                content = Request.Form["txtContent"];
                content = content.Replace("_baidu_page_break_tag_", ap.PageBreak_Show);

            }
            string froms = froms_txt.Text;
            string fromsurl = fromsurl_txt.Text;
            string author = author_txt.Text;
            string reporter = reporter_txt.Text;
            string editer = editer_txt.Text;
            string auditor = auditor_txt.Text;
            string keywords = keywords_txt.Text;
            string referurl = referurl_txt.Value;
            string picsmall = Upsmall1.Picsmall;
            int qiid = 0;
            DateTime issuedate = DateTime.Now;
            // When an issue is chosen, its issue date is used; otherwise the current time is used.
            if (Request.Form["qi_sel"] != null && Request.Form["qi_sel"].ToString() != "")
            {
                qiid = Fun.Toint(Request.Form["qi_sel"].ToString());
                issuedate = Fun.Totime(E_eachqibll.Issuedate(qiid));
            }
            DateTime edittime = Fun.Totime(edittime_txt.Text.ToString());
            int isrefercheck = 0;
            int ispiccheck = 0;
            int istjcheck = 0;
            int isshowcheck = 1;
            // Convert.ToUInt16 turns each checkbox into 1 or 0.
            isrefercheck = Convert.ToUInt16(isrefer_txt.Checked);
            ispiccheck = Convert.ToUInt16(ispic_txt.Checked);
            istjcheck = Convert.ToUInt16(istj_txt.Checked);
            // The cleaned content is saved, and a mobile version made from it is saved alongside.
            content = Fun.ClearHTMLEdit(content);
            string content2 = Fun.ClearHTML_ForMobile(content);
            int sortid = Fun.Toint(sortid_txt.Text.ToString());
            int istven = 0;
            istven = Convert.ToUInt16(istv_txt.Checked);
            // A posted tvurl_txt field overrides the path from the video upload control.
            string tvurl = UpallfilesTv1.Map;
            if (Request.Form["tvurl_txt"] != null)
                tvurl = Request.Form["tvurl_txt"].Trim();
            int showtype = 0;//显示类型
            if (Request.Form["showtype_txt"] != null)
                showtype = Fun.Toint(Request.Form["showtype_txt"].Trim());
            // The second and third thumbnails are always saved as empty strings.
            string picsmall2 = "";
            string picsmall3 = "";

            int hits = Fun.Toint(hits2_txt.Text);
            int rel = Mvc_info.Update(jiantitle, title, subtitle, content, waptitle, content2, froms, fromsurl, author, reporter, editer, auditor, keywords, hits, referurl, isrefercheck, istjcheck, ispiccheck, showtype, picsmall, picsmall2, picsmall3, isshowcheck, tvurl, edittime, sortid, infoid);

            string IDPicid = "";
            IDPicid = Up1.Picids;//上传控件的图片ID
            // Pictures are linked only when the upload control reports some ids.
            if (IDPicid != "")
                rel = Mvc_infopicbll.UpdateInfoid(infoid, IDPicid);
            string eachpagens = "0";
            //预置期号的文章
            string pagevalue = "0";
            // Both page fields go through Fun.haorep and default to "0" when missing or empty.
            if (Request.Form["eachpage"] != null && Request.Form["eachpage"].ToString() != "")
                eachpagens = Fun.haorep(Request.Form["eachpage"].ToString());
            if (Request.Form["pagevalue"] != null && Request.Form["pagevalue"].ToString() != "")
                pagevalue = Fun.haorep(Request.Form["pagevalue"].ToString());
            string[] valuess = pagevalue.Split(new char[] { ',' });
            int alllen = valuess.Length;
            string selectpagevalue = "0";
            // With one value, pagevalue is used unless eachpage is not "0": pagevalue "7" with
            // eachpage "0" gives "7", and with eachpage "9" gives "9". With several values,
            // pagevalue "3,5" gives "3,5".
            if (alllen == 1)
            {
                selectpagevalue = pagevalue;
                if (eachpagens != "0")
                    selectpagevalue = eachpagens;
            }
            else
            {
                selectpagevalue = eachpagens;
                if (pagevalue != "0")
                    selectpagevalue = pagevalue;
            }
            // With no page chosen, the page alerts with the BkType page name, clears the flag and
            // ends before the news row is written.
            if (selectpagevalue == "0")
            {
                Response.Write("<script>alert('" + Share.BkType.Pagename + "不能为空！');this.location.href='Newsmanage.aspx';</script>");
                Fun.SetCache_Minute("addoredit_news", "");
                Response.End();
            }
            int qiclid_txt = 0;
            if (Request.Form["qiclid_txt"] != null && Request.Form["qiclid_txt"].ToString() != "")
                qiclid_txt = Fun.Toint(Request.Form["qiclid_txt"].ToString());
            E_newsbll newsbll = new E_newsbll();
            // An insert takes its new id from Topid, so the link rebuild and the redirects below
            // use the real id. With BkType.Id 0, an update runs only when classid is not negative.
            if (id == 0)
            {
                rel = newsbll.Insert(classid, qiclid_txt, infoid, qiid, issuedate, selectpagevalue);
                id = newsbll.Topid;
            }
            else if (Share.BkType.Id == 0)
            {

                if (classid >= 0)
                    rel = newsbll.Update(classid, qiclid_txt, infoid, qiid, issuedate, selectpagevalue, id);
            }
            else
            {
                rel = newsbll.Update(classid, qiclid_txt, infoid, qiid, issuedate, selectpagevalue, id);
            }
            //给预置好的文章设置上下篇
            foreach (string sp1 in selectpagevalue.Split(new char[] { ',' }))
            {
                string sql = "select a.issuedate,a.infoid,b.newsid from e_news as a left join  e_newsban as  b on a.id=b.newsid where b.editionid=@editionid ";
                SqlParameter[] pp ={
								   new SqlParameter("@editionid",SqlDbType.Int)
							   };
                pp[0].Value = sp1;
                SqlDataReader re = DB.DataReader(sql, pp);
                int newsidd = 0;
                int infoidd = 0;
                int editionidd = Fun.Toint(sp1);
                string issuedated = "";
                string hrefpre = "";
                string hrefnext = "";
                string pubdate = "";
                string catalogname = "";
                while (re.Read())
                {
                    hrefpre = "";
                    hrefnext = "";
                    issuedated = re[0].ToString();
                    infoidd = Fun.Toint(re[1].ToString());
                    newsidd = Fun.Toint(re[2].ToString());
                    E_newsbll.EnewsNext(editionidd, newsidd, issuedated, ref hrefpre, ref hrefnext, ref pubdate, ref catalogname);
                    if (hrefpre == "")
                        hrefpre = "no";
                    if (hrefnext == "")
                        hrefnext = "no";
                    int rel2 = Mvc_info.Update_News_Href(infoidd, hrefpre, hrefnext, pubdate, catalogname);
                }
                re.Close();
                re.Dispose();
            }
            // The hidden return URL comes back from the browser, so it goes through Localurl
            // again.
            string fromurl = "";
            fromurl = fromrefer.Value;
            if (fromurl == "")
                fromurl = "Newsmanage.aspx";
            fromurl = Localurl(fromurl);
            int newid = 0;
            //如果文章及时显示前台，则将该文章更新到mvc_news
            if (E_settingbll.Sitesetting.Isintime == 1 && E_settingbll.Sitesetting.Iscms == 0)
            {
                Mvc_newsbll mnb = new Mvc_newsbll();
                newid = Fun.Toint(ininfoid_txt.Value);
                int innewsid = Fun.Toint(innewsid_txt.Value);
                string description = "";
                if (description.Length < 5)
                {
                    // The description is the content with HTML removed and decoded, all spaces
                    // taken out, and then cut by Fun.left to 240 characters.
                    description = System.Web.HttpUtility.HtmlDecode(Fun.Htmlno(content));
                    description = Fun.left(System.Text.RegularExpressions.Regex.Replace(description, " ", ""), 240);
                }

                rel = mnb.Update_mvcinfo(subtitle, title, jiantitle, content,
              froms, fromsurl, author, reporter, editer, auditor, keywords, description, referurl, isrefercheck,
                      showtype, picsmall, picsmall2, picsmall3, istven, tvurl, edittime, newid);

                rel = mnb.Update(classid, newid, innewsid);

                string pathstr = "";
                string newpath = Mvc_classbll.oneclassen(classid);
                pathstr = mnb.detail(newpath, edittime.ToString(), innewsid, 1, 0);
                mnb.Update_Info(pathstr, newid);

                Mvc_info.Makepic(showtype, picsmall, infoid, newid);
            }
            // CMS publishing runs only when the box is ticked. cmsdepth1 and cmsdepth2 give the
            // suffixes of the fields to read: cmsdepth1=2 means cmscata_2 is read, and a posted
            // cmssel1 overrides it. The chosen categories go into the session, the flag is
            // cleared, and the page redirects according to Bkname.
            if (E_settingbll.Sitesetting.Iscms == 1)
            {
                int iscmsfabu_bool = 0;
                iscmsfabu_bool = Convert.ToUInt16(iscmsfabu.Checked);
                if (iscmsfabu_bool == 1)
                {
                    E_cmssetbll cs = new E_cmssetbll();
                    Cmsset = cs.Cmsset;
                    string depth1 = "cmsdepth1";
                    string depth2 = "cmsdepth2";
                    string cataid = "0";
                    int cataid2 = 0;
                    string cataid2_1 = "0";
                    if (Request.Form[depth1] != null)
                        cataid2_1 = Request.Form[depth1];
                    string cataid3_1 = "0";
                    if (Request.Form[depth2] != null)
                        cataid3_1 = Request.Form[depth2];
                    string cataid2_ = "cmscata_" + cataid2_1.ToString();
                    if (Request.Form[cataid2_] != null && Request.Form[cataid2_] != "")
                        cataid = Fun.rep(Request.Form[cataid2_].ToString());
                    if (Request.Form["cmssel1"] != null)
                    {
                        cataid = Fun.rep(Request.Form["cmssel1"].ToString());
                    }
                    string cataid3_ = "cmscata2_" + cataid3_1.ToString();
                    if (Request.Form[cataid3_] != null && Request.Form[cataid3_] != "")
                        cataid2 = Fun.Toint(Request.Form[cataid3_].ToString());

                    Session["cata1"] = cataid;
                    Session["cata2"] = cataid2;

                    int newsid = id;
                    Fun.SetCache_Minute("addoredit_news", "");
                    if (Data.Bkname == "torvemex")
                        Response.Redirect("cms/AddNewsGZ.aspx?save=edit&newsid=" + newsid);
                    else
                        Response.Redirect("CmsIntime.aspx?newsid=" + newsid);
                    Response.End();
                }
            }
            //是否有敏感词
            if (E_settingbll.Sitesetting.Iskey == 1)
            {
                string bidkey = jiantitle + title + subtitle + content;
                List<Mvc_keysim> listssk1 = Mvc_keybll.CheckKeyword(bidkey);
                if (listssk1 != null && listssk1.Count > 0)
                {
                    Response.Write("<p>文章含有以下敏感关键字：</p><p><span class=\"nokey\" style=\"color:red;\">");
                    int nn1 = 0;
                    foreach (Mvc_keysim ky in listssk1)
                    {
                        nn1++;
                        Response.Write(nn1.ToString() + ": " + ky.Keysim + " ");
                    }
                    Response.Write("</span></p>");
                    int id1 = id;
                    Response.Write("<p>请复制关键字并返回检查修改文章！ <a href=\"Newsedit.aspx?id=" + id1.ToString() + "\">返回</a></p>");
                    Fun.SetCache_Minute("addoredit_news", "");
                    Response.End();
                }
            }
            // Splitting "" still gives one element, so an article with no pictures counts 1.
            // Three-image mode (showtype 2) needs at least 3, otherwise only a warning is shown.
            int uploadnum = IDPicid.Split(new char[] { ',' }).Length;
            if (uploadnum < 3 && showtype == 2)
            {
                Fun.SetCache_Minute("addoredit_news", "");
                Response.Write("新闻" + done + "成功！您选择的是三图显示模式，但是您内容图片上传太少！  <a href=\"" + HttpUtility.HtmlAttributeEncode(fromurl) + "\">返回</a>");
            }
            else
            {
                Fun.SetCache_Minute("addoredit_news", "");
                // The return URL is JavaScript-encoded before it goes into the redirect script.
                Response.Write("<!doctype html><html><head><meta charset=\"" + Fun.Webcode + "\"></head><body><script type=\"text/javascript\">alert('新闻" + done + "成功！');window.location.href='" + HttpUtility.JavaScriptStringEncode(fromurl) + "';</script></body></html>");
            }
            Response.End();

        }

        /// <summary>
        /// The options of a CMS category box: "0" and the categories the CMS lists at url, as JSON
        /// {"classtable":[{"id":..,"classname":..}]} like the admin/jquery category lists; only "0"
        /// when it answers otherwise.
        /// </summary>
        protected string Cmsoptions(string url)
        {
            // The "0" placeholder option comes first, so a failed request or a bad JSON reply
            // still returns a usable list; each id and name is encoded before it is added.
            System.Text.StringBuilder s = new System.Text.StringBuilder("<option value=\"0\">请选择</option>");
            try
            {
                foreach (Newtonsoft.Json.Linq.JToken c in Newtonsoft.Json.Linq.JObject.Parse(HttpService.Get(url))["classtable"])
                    s.Append("<option value=\"" + HttpUtility.HtmlAttributeEncode((string)c["id"]) + "\">" + HttpUtility.HtmlEncode((string)c["classname"]) + "</option>");
            }
            catch (Exception) { }
            return s.ToString();
        }

        /// <summary>
        /// 获取当前网站虚拟目录，不以/结束
        /// </summary>
        /// <returns></returns>
        protected string Webd()
        {
            string site = Fun.Webdirectory;
            return site;
        }

        /// <summary>
        /// Resolves url against the current request URL and returns it unchanged only when the
        /// result is http or https on the same host. A relative "Newsmanage.aspx?page=2" passes; an
        /// absolute URL on another host, a javascript: URL or an empty value gives
        /// "Newsmanage.aspx".
        /// </summary>
        private string Localurl(string url)
        {
            Uri target;
            if (!string.IsNullOrEmpty(url) && Uri.TryCreate(Request.Url, url, out target)
                && (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps)
                && string.Equals(target.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase))
                return url;
            return "Newsmanage.aspx";
        }

        /// <summary>
        /// 快速获得Master
        /// </summary>
        public new Admin Master
        {
            get
            {
                // Casts the master page to Admin, so this throws if the page uses a different
                // master.
                return (Admin)base.Master;
            }
        }
    }
}
