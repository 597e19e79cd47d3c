/*
 * Loads one page-edition record into an image-map editor and, on save, rewrites the edited
 * markup's links before storing it. On first load, Page_Load records a return URL in a hidden
 * field and passes the query-string id to Showdata. Showdata reads the record, puts its id in
 * id_txt and checks that the page image exists. It then either builds a fresh img tag or repoints
 * the existing one's src. Edit_Click later reads that same id back from id_txt, tags content links
 * with area_list ids, saves, and redirects to a same-host URL.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using FeiShareLibrary;
namespace Obvavo.admin
{
    public partial class Hotedit : System.Web.UI.Page
    {
        /// <summary>
        /// Set from site settings on every request, postbacks included.
        /// </summary>
        public int typeid = 0;
        #region 全局权限验证处理
        /// <summary>
        /// The cast throws if the page runs under a master page of another type.
        /// </summary>
        public Admin Master
        {
            get
            {
                return (Admin)base.Master;
            }
        }
        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.VersionLimit.FreeLimit("Editionmanage.aspx", "", "84");
            string web = Webd();
            typeid = Mvcbll.E_settingbll.Sitesetting.E_type;
            // These editor settings sit outside the IsPostBack check, so they apply on every
            // request.
            content_txt.Width = Unit.Percentage(85);
            content_txt.Heightpx = "652";

            if (!IsPostBack)
            {
                // If checkform returns false in the browser, the click is cancelled and no
                // postback happens.
                Add.Attributes.Add("onclick", "return checkform();");
                Literal1.Text = "热点编辑";
                string showstring = "";
                if (Request.QueryString["action"] != null)
                    showstring = Request.QueryString["action"].ToString();
                #region 返回地址
                // Precedence runs default, then referrer, then a non-blank fromurl parameter. With
                // both a referrer and fromurl=Hotmanage.aspx?p=2, the parameter wins.
                string fromurl = "Hotmanage.aspx";
                if (Request.UrlReferrer != null)
                    fromurl = Request.UrlReferrer.ToString();
                if (Request.QueryString["fromurl"] != null && Request.QueryString["fromurl"].Trim() != "")
                    fromurl = Request.QueryString["fromurl"].Trim();
                fromrefer.Value = fromurl;
                #endregion
                int id = 0;
                // int.Parse throws on a non-numeric id, and a missing id stays 0. If no row
                // matches, pagepic and pagemap stay empty and qiid and pageid stay 0.
                if (Request.QueryString["id"] != null)
                    id = int.Parse(Request.QueryString["id"].ToString());              
                Showdata(id);

            }
        }
        protected void Showdata(int id)
        {
            //显示热点内容
            string getsql;
            SqlDataReader dr;

            getsql = "select qiid,pageid,numberid,pagetitle,pagepic,pagemap,ismany from E_eachedition where id=" + id.ToString();
            dr = DB.DataReader(getsql, null);
            int qiid = 0;
            int pageid = 0;
            string pagepic="";
            string pagemap;
            string classname="";
            bool isimgexist=false;
            pagepic = "";
            pagemap = "";
            int ismanydata = 0;
            if (dr.Read())
            {
                id_txt.Value = id.ToString();
                qiid = Fun.Toint(dr["qiid"].ToString());
                pageid =Fun.Toint( dr["pageid"].ToString());
                numberid_txt.Text = dr["numberid"].ToString();
                classname = dr["pagetitle"].ToString();
                pagetitle_txt.Text = classname;
                pagepic = Fun.Webdirectory + dr["pagepic"].ToString();
                pagemap = dr["pagemap"].ToString();
                ismanydata = Fun.Toint(dr["ismany"].ToString());
               
            }
            // The reader is closed here, before the further lookups on the next line.
            dr.Close();
            dr.Dispose();
            editionname_txt.Text = Qiname(qiid) + "-" + Mvcbll.E_pageclassbll.Classns(pageid, ismanydata, 3);
            if (System.IO.File.Exists(Server.MapPath(pagepic)))
                isimgexist = true;
            if (isimgexist)
            {
                // Appending the record id makes the image URL differ per edition record.
                pagepic += "?edid=" + id.ToString();
                // Markup under 36 characters is treated as having no map. For example, an empty
                // pagemap gets replaced by a single img tag.
                if (pagemap.Length < 36)
                {
                    pagemap = "<img id=\"editionimg\" src=\"" + pagepic + "\" border=\"0\" alt=\"" + Mvcbll.E_settingbll.Sitesetting.Sitename + classname + "\" />";
                }
                else
                {
                    // Only an img whose id="editionimg" sits directly before src is matched. The
                    // lazy group stops at the first closing quote.
                    Regex rs = new Regex("id=\"editionimg\" src=\"(.*?)\"", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                    pagemap = rs.Replace(pagemap, "id=\"editionimg\" src=\"" + pagepic + "\"");
                }
            }
            else
            {
                // The alert and redirect are handed to Fun.Outscript, and content_txt is still
                // filled on the next step.
                Fun.Outscript("alert('请先上传版面图片');this.location.href='Editionedit.aspx?id=" + id.ToString() + "';");
            }
            content_txt.Text = pagemap;
        }
        protected void Edit_Click(object sender, EventArgs e)
        {
            // This check runs before any submitted value is read.
            Mvcbll.Mvc_adminjbbll.Verifi("haoadd", null);
            int id = 0;
            id = Fun.Toint(id_txt.Value);           
            string htmid = content_txt.Text;
            #region 过虑所有链接后面的id消除回车熟悉!
            #region 稳妥办法，先替换所有链接里相关内容，然后在进行保存!
            Regex r = new Regex(@"href=\""(.*?)\""", RegexOptions.Compiled | RegexOptions.IgnoreCase);
            Regex r2 = new Regex(@"href=\""(.*?)\"" id=\""(.*?)\""", RegexOptions.Compiled | RegexOptions.IgnoreCase);//不能处理里有方框的
            // Removes an id that directly follows an href, so saving twice does not stack ids. For
            // example, href="x" id="area_list_5" becomes href="x".
            htmid = r2.Replace(htmid, "href=\"$1\"");//过虑掉id的 
            htmid = System.Text.RegularExpressions.Regex.Replace(htmid, "href=\"" + Fun.Webdirectory + Fun.ManageDirectory + "/\"", "href=\"#\"", RegexOptions.IgnoreCase);//替换前移部分
            htmid = System.Text.RegularExpressions.Regex.Replace(htmid, "href=\"" + Fun.Webdirectory + Fun.ManageDirectory + "/#\"", "href=\"#\"", RegexOptions.IgnoreCase);//替换前移部分
            #endregion
            // The match walks htmid as it was at this point, so replacements made inside the loop
            // do not change which links are visited.
            Match m = r.Match(htmid);
            string tmphref = "";
            string tmpid = "";
            string classnumber = "";
            string hreftag = "";
            while (m.Success)
            {
                tmphref = m.Groups[1].ToString().Trim();
                // Splits the link on "content" case-insensitively; the first six characters of the
                // fourth '/' segment after it (all of a shorter one) give the number. Example:
                // "content/a/b/140312x.html" gives segment "140312x.html", prefix "140312", id
                // "area_list_140312".
                string[] strs = System.Text.RegularExpressions.Regex.Split(tmphref,"content",RegexOptions.IgnoreCase);
                if (strs.Length > 1)
                {
                    classnumber = strs[1];
                    string[] strs1 = classnumber.Split('/');
                    if (strs1.Length > 3)
                    {
                        classnumber= Fun.Toint(Fun.left(strs1[3], 6)).ToString();
                        tmpid = " id=\"area_list_" + classnumber + "\"";
                        hreftag = "href=\"" + tmphref + "\"";
                        // Replace adds the id to every occurrence of this exact href attribute,
                        // not only the matched one.
                        htmid = htmid.Replace(hreftag, hreftag + tmpid);
                    }
                 
                }
                m = m.NextMatch();
            }
            //由于编辑器用的是area_list_15或area_list_1403,不方便，只能算法换id注意
            #endregion
            Regex r1 = new Regex("<map id=\"usemap\">", RegexOptions.Compiled | RegexOptions.IgnoreCase);//不能处理里有方框的
            // An img usemap="#usemap" finds its map by name, so the name attribute is added to
            // that map tag.
            htmid = r1.Replace(htmid, "<map id=\"usemap\" name=\"usemap\">");
            int succ = Mvcbll.E_eacheditionbll.Update_pagemap(htmid, id);
            
            //处理回话等
            string fromurl = "";
            fromurl = fromrefer.Value;
            if (fromurl == "")
                fromurl = "Hotmanage.aspx";
            // Returnurl resolves the value against the current request URL. It keeps the result
            // only for http or https on the same host; anything else falls back to Hotmanage.aspx.
            fromurl = Returnurl(fromurl);
            // JavaScriptStringEncode escapes quotes so the URL cannot end the script string early.
            // Response.End then stops the rest of the page from rendering.
            Response.Write("<script type=\"text/javascript\">alert('版面热点修改成功！');this.location.href='" + HttpUtility.JavaScriptStringEncode(fromurl) + "';</script>");
            Response.End();
        }
        protected string Webd()
        {
            return Fun.Webdirectory;
        }
        private string Returnurl(string url)
        {
            Uri target;
            // A relative value such as "/admin/Hotmanage.aspx?p=2" becomes absolute on the current
            // host. A value that fails to parse returns the default.
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(Request.Url, url, out target))
                return "Hotmanage.aspx";
            if ((target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps)
                || !string.Equals(target.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase))
                return "Hotmanage.aspx";
            return target.AbsoluteUri;
        }
        protected string Qiname(int qiid)
        {
            // When no edition row was found, qiid here is 0.
            return Mvcbll.E_eachqibll.Eachissuedate(qiid);
        }
    }
}
