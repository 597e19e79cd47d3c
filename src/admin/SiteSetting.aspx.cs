/*
 * Edits one site-settings row of e_setting, the row with id 1. Page_Load sets up the template
 * pickers and the logo uploader on every request, and on the first request Showdata reads the row
 * into the controls: plain columns go to text boxes and lists, and the mulattr column, a
 * comma-separated list of name:value pairs, is split across a set of checkboxes. Edit_Click works
 * the other way round: it reads every control, refuses some combinations with a script alert,
 * rebuilds mulattr in a fixed order and hands all values to E_settingbll.Update_admin. The page
 * then offers to open ResetApp.aspx, because the settings take effect only after a restart.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Mvcbll;
using Mvcmode;
using FeiShareLibrary;

namespace Obvavo.admin
{
    /// <summary>
    /// 网站设置
    /// </summary>
    public class SiteSetting : System.Web.UI.Page
    {
        protected Literal Literal1;
        protected TextBox sitename_txt;
        protected TextBox sitedom_txt;
        protected DropDownList e_type_txt;
        protected Obvavo.admin.controls.Oneselect e_style_txt;
        protected Literal mobandes_txt;
        protected Obvavo.admin.controls.Oneselect m_style_txt;
        protected CheckBox isuserstyle_txt;
        protected DropDownList logotype_txt;
        protected Obvavo.admin.controls.Upmappic Upmappic1;
        protected TextBox pwidth_txt;
        protected TextBox pheight_txt;
        protected TextBox mwidth_txt;
        protected TextBox qualitynum_txt;
        protected TextBox defaultpage_txt;
        protected TextBox icp_txt;
        protected TextBox declaration_txt;
        protected DropDownList editor_txt;
        protected CheckBox iscopy_txt;
        protected CheckBox isping_txt;
        protected CheckBox isshen_txt;
        protected CheckBox isdatesort_txt;
        protected CheckBox ispage_txt;
        protected CheckBox isuserlogin_txt;
        protected CheckBox ismobile_txt;
        protected CheckBox isInserrpic_txt;
        protected CheckBox isfee_txt;
        protected CheckBox ismaster_txt;
        protected CheckBox isintime_txt;
        protected CheckBox iscms_txt;
        protected CheckBox isCC_txt;
        protected CheckBox isAllowIP_txt;
        protected CheckBox isNoAgent_txt;
        protected CheckBox iskey_txt;
        protected CheckBox isgray_txt;
        protected CheckBox ispassdate_txt;
        protected HiddenField id_txt;
        protected Button Add;
        protected ValidationSummary ValidationSummary1;

        /// <summary>
        /// 像素宽
        /// </summary>
        public int pwidth = E_settingbll.Sitesetting.Pwidth;

        /// <summary>
        /// 像素高
        /// </summary>
        public int pheight = E_settingbll.Sitesetting.Pheight;

        /// <summary>
        /// 手机最大宽度
        /// </summary>
        public int mwidth = E_settingbll.Sitesetting.Mwidth;
        /// <summary>
        /// 网站类型
        /// </summary>
        public int typeid = 0;

        /// <summary>
        /// 页面加载
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // typeid is refreshed from the cached settings on every request, before the postback
            // test.
            typeid = E_settingbll.Sitesetting.E_type;
            this.Upmappic1.Webd = FeiShareLibrary.Fun.Webdirectory;
            this.Upmappic1.Width = "500";
            // Both pickers list rows from the e_moban table and differ only in the Type they are
            // given: 1 for e_style_txt and 2 for m_style_txt.
            e_style_txt.TableValue = "e_moban";
            e_style_txt.Type = 1;
            m_style_txt.TableValue = "e_moban";
            m_style_txt.Type = 2;
            // When ProductType is below 3 the iscms checkbox is hidden; Edit_Click separately
            // refuses iscms for these product types.
            if (FeiShareLibrary.Data.ProductType < 3) this.iscms_txt.Visible = false;
            // The controls are filled only on the first request, so the values posted back stay in
            // place for Edit_Click.
            if (!IsPostBack)
            {
                string action = "";
                if (Request.QueryString["action"] != null) action = Request.QueryString["action"].ToString();

                this.Literal1.Text = "网站设置修改";
                // The page always loads row 1; Showdata writes this id into id_txt, and Edit_Click
                // reads it back to pick the row to update.
                this.Showdata(1);
            }
        }

        /// <summary>
        /// 数据显示
        /// </summary>
        protected void Showdata(int id)
        {
            // The id is passed as a typed parameter; only the first matching row is read.
            string sql = " select sitename,sitedom,e_type,mwidth,e_style,m_style,logo,logotype,issort,icp,declaration,iscopy,copytype,isping,isshen,ismobile,isfee,pwidth,pheight,defaultpage,editor,qualitynum,mulattr from e_setting where id= @id ";
            SqlParameter[] para = new SqlParameter[] { new SqlParameter("@id", SqlDbType.Int) };
            para[0].Value = id;
            SqlDataReader dr = DB.DataReader(sql, para);

            string e_type = "";
            string e_style = "";
            string m_style = "";
            string logotype = "";
            string sort = "";
            string sortSelect = "issort";
            string editor = "tinymce";

            if (dr.Read())
            {
                // The name shown comes from Data.Bkname, not from the sitename column, and
                // Edit_Click saves Data.Bkname as well, so editing this box does not change the
                // stored name.
                sitename_txt.Text = Data.Bkname;
                sitedom_txt.Text = dr["sitedom"].ToString().Replace("http://", "");
                e_type = dr["e_type"].ToString();
                // Setting SelectedValue to a value the list does not contain throws; the catch
                // clears the selection so the page still loads. The same pattern repeats for both
                // styles, the logo type and the editor.
                try
                {
                    e_type_txt.SelectedValue = e_type;
                }
                catch
                {
                    e_type_txt.SelectedValue = null;
                }
                e_style = dr["e_style"].ToString();
                // The description of the stored template is shown beside the picker.
                mobandes_txt.Text = E_mobanbll.Classdes(e_style);
                try
                {
                    e_style_txt.SelectedValue = e_style;
                }
                catch
                {
                    e_style_txt.SelectedValue = null;
                }
                m_style = dr["m_style"].ToString();
                try
                {
                    m_style_txt.SelectedValue = m_style;
                }
                catch
                {
                    m_style_txt.SelectedValue = null;
                }
                Upmappic1.Map = dr["logo"].ToString();
                logotype = dr["logotype"].ToString();
                try
                {
                    logotype_txt.SelectedValue = logotype;
                }
                catch
                {
                    logotype_txt.SelectedValue = null;
                }
                editor = dr["editor"].ToString();
                try
                {
                    editor_txt.SelectedValue = editor;
                }
                catch
                {
                    editor_txt.SelectedValue = null;
                }
                // issort reads as the text "True" or "False" and is turned into "1" or "0".
                sort = dr["issort"].ToString();
                if (sort == "True")
                {
                    sort = "1";
                }
                else
                {
                    sort = "0";
                }
                sortSelect = sortSelect + sort;
                // The sort choice uses two plain HTML inputs with ids issort0 and issort1 rather
                // than a server control, so a startup script checks the right one. A stored False
                // gives sortSelect "issort0". Edit_Click reads the choice back from
                // Request.Form["issort_txt"].
                FeiShareLibrary.Fun.script("document.getElementById(\"" + sortSelect + "\").checked = true;", this.Page, "issort" + sort);
                bool iscopy;
                if (dr["iscopy"] == null)
                {
                    iscopy = false;
                }
                else
                {
                    // A bit column reads as a bool, which Convert.ToBoolean passes through; the
                    // four flags below follow the same steps.
                    iscopy = Convert.ToBoolean(dr["iscopy"]);
                }
                this.iscopy_txt.Checked = iscopy;

                icp_txt.Text = dr["icp"].ToString();
                declaration_txt.Text = dr["declaration"].ToString();

                bool isping;
                if (dr["isping"] == null)
                {
                    isping = false;
                }
                else
                {
                    isping = Convert.ToBoolean(dr["isping"]);
                }
                this.isping_txt.Checked = isping;

                bool isshen;
                if (dr["isshen"] == null)
                {
                    isshen = false;
                }
                else
                {
                    isshen =Convert.ToBoolean(dr["isshen"]);
                }
                this.isshen_txt.Checked = isshen;

                bool ismobile;
                if (dr["ismobile"] == null)
                {
                    ismobile = false;
                }
                else
                {
                    ismobile = Convert.ToBoolean(dr["ismobile"]);
                }
                this.ismobile_txt.Checked = ismobile;

                bool isfee;
                if (dr["isfee"] == null)
                {
                    isfee = false;
                }
                else
                {
                    isfee = Convert.ToBoolean(dr["isfee"]);
                }
                this.isfee_txt.Checked = isfee;

                // These stored sizes replace the field start values, which came from the cached
                // settings, so the text boxes show what is in the row.
                mwidth = FeiShareLibrary.Fun.Toint(dr["mwidth"].ToString());
                pwidth = FeiShareLibrary.Fun.Toint(dr["pwidth"].ToString());
                pheight = FeiShareLibrary.Fun.Toint(dr["pheight"].ToString());

                this.pwidth_txt.Text = pwidth.ToString();
                this.pheight_txt.Text = pheight.ToString();
                this.mwidth_txt.Text = mwidth.ToString();
                this.defaultpage_txt.Text = dr["defaultpage"].ToString();
                this.qualitynum_txt.Text = dr["qualitynum"].ToString();

                // mulattr holds extra switches as name:value pairs separated by commas, for
                // example "ispage:1,ismaster:0,isgray:1".
                string mulattr = dr["mulattr"].ToString();
                int ispage = 0;
                int ismaster = 0;
                int isintime = 0;
                int iscms = 0;
                int isuserlogin = 0;
              
                int isuserstyle = 0;
                int isCC = 0;
                int isNoAgent = 0;
                int isAllowIP = 0;
                int isdatesort = 0;
                // Every switch starts at 0 except isInserrpic, which starts at 1, so if its pair
                // is missing from mulattr the box is still checked.
                int isInserrpic = 1;
                int iskey = 0;
                int isgray = 0;
                int ispassdate = 0;
                // Each piece is split at ':'. A piece without a value part, such as the empty
                // piece left by a trailing comma, fails the length check and is skipped. Unknown
                // names are ignored, and a repeated name keeps its last value.
                string[] aintemp = mulattr.Split(',');
                foreach (string str in aintemp)
                {
                    // For example, "isgray:1" splits into "isgray" and "1", so isgray becomes 1.
                    string[] intemptemp = str.Split(':');
                    if (intemptemp.Length > 1)
                    {
                        //读取内页标题开关
                        if (intemptemp[0] == "ispage") ispage = FeiShareLibrary.Fun.Toint(intemptemp[1]);
                        //读取顶部导航开关
                        if (intemptemp[0] == "ismaster") ismaster = FeiShareLibrary.Fun.Toint(intemptemp[1]);
                        if (intemptemp[0] == "isintime") isintime = FeiShareLibrary.Fun.Toint(intemptemp[1]);
                        if (intemptemp[0] == "iscms") iscms = FeiShareLibrary.Fun.Toint(intemptemp[1]);
                        if (intemptemp[0] == "isuserlogin") isuserlogin = FeiShareLibrary.Fun.Toint(intemptemp[1]);
                        //globallayout模式
                        if (intemptemp[0] == "isuserstyle") isuserstyle = FeiShareLibrary.Fun.Toint(intemptemp[1]);
                        //防止采集
                        if (intemptemp[0] == "isCC") isCC = FeiShareLibrary.Fun.Toint(intemptemp[1]);
                        //是否检测不合法agent
                        if (intemptemp[0] == "isNoAgent") isNoAgent = FeiShareLibrary.Fun.Toint(intemptemp[1]);
                        //是否禁止IP登录
                        if (intemptemp[0] == "isAllowIP") isAllowIP = FeiShareLibrary.Fun.Toint(intemptemp[1]);
                        if (intemptemp[0] == "isdatesort") isdatesort = FeiShareLibrary.Fun.Toint(intemptemp[1]);
                        //是否启用广告图序列化播放
                        if (intemptemp[0] == "isInserrpic") isInserrpic = FeiShareLibrary.Fun.Toint(intemptemp[1]);
                        //是否启用关键字替换
                        if (intemptemp[0] == "iskey") iskey = FeiShareLibrary.Fun.Toint(intemptemp[1]);
                        //是否使用页面变灰
                        if (intemptemp[0] == "isgray") isgray = FeiShareLibrary.Fun.Toint(intemptemp[1]);

                        //是否启用过期文章处理功能
                        if (intemptemp[0] == "ispassdate") ispassdate = FeiShareLibrary.Fun.Toint(intemptemp[1]);

                    }

                }
               //读取内页标题开关
                bool ispage_bool = Convert.ToBoolean(ispage);
                // Convert.ToBoolean on an int is true for any nonzero value, so "ispage:2" would
                // also check the box.
                this.ispage_txt.Checked = ispage_bool;
                //读取顶部导航开关
                bool ismaster_bool = Convert.ToBoolean(ismaster);
                this.ismaster_txt.Checked = ismaster_bool;
                bool isintime_bool = Convert.ToBoolean(isintime);
                this.isintime_txt.Checked = isintime_bool;
                bool iscms_bool = Convert.ToBoolean(iscms);
                this.iscms_txt.Checked = iscms_bool;
                bool isuserlogin_bool = Convert.ToBoolean(isuserlogin);
                this.isuserlogin_txt.Checked = isuserlogin_bool;
                //globallayout模式
                bool isuserstyle_bool = Convert.ToBoolean(isuserstyle);
                this.isuserstyle_txt.Checked = isuserstyle_bool;
                //防止采集
                bool isCC_bool = Convert.ToBoolean(isCC);
                this.isCC_txt.Checked = isCC_bool ;
                //是否检测不合法agent
                bool isNoAgent_bool = Convert.ToBoolean(isNoAgent);
                this.isNoAgent_txt.Checked = isNoAgent_bool;
                //是否禁止IP登录
                bool isAllowIP_bool = Convert.ToBoolean(isAllowIP);
                this.isAllowIP_txt.Checked = isAllowIP_bool;
                bool isdatesort_bool = Convert.ToBoolean(isdatesort);
                this.isdatesort_txt.Checked = isdatesort_bool;
                //是否启用广告图序列化播放
                bool isInserrpic_bool = Convert.ToBoolean(isInserrpic);
                this.isInserrpic_txt.Checked = isInserrpic_bool;
                //是否启用关键字替换
                bool iskey_bool = Convert.ToBoolean(iskey);
                this.iskey_txt.Checked = iskey_bool;
                //是否使用页面变灰
                bool isgray_bool = Convert.ToBoolean(isgray);
                this.isgray_txt.Checked = isgray_bool;

                //是否启用过期文章处理功能
                bool ispassdate_bool = Convert.ToBoolean(ispassdate);
                this.ispassdate_txt.Checked = ispassdate_bool;

                // id_txt is written only when the row was found, so Edit_Click updates the same id
                // that Showdata displayed.
                id_txt.Value = id.ToString();
            }
            // The reader is closed once the single row has been read, whether or not a row was
            // found.
            dr.Close();
            dr.Dispose();

        }

        /// <summary>
        /// 修改操作
        /// </summary>
        protected void Edit_Click(object sender, EventArgs e)
        {
            // The permission check with code "adminedit" runs before any form value is read or
            // saved.
            Mvc_adminjbbll.Verifi("adminedit");
            int id = FeiShareLibrary.Fun.Toint(id_txt.Value);
            string  sitename = Data.Bkname;
            string sitedom = FeiShareLibrary.Fun.haorep(sitedom_txt.Text.Trim().Replace("http://", ""));
            string e_type = e_type_txt.SelectedValue;
            string e_style = "";
            // An empty template choice leaves e_style empty, while an empty mobile choice falls
            // back to "mobile".
            if (e_style_txt.SelectedValue.Length > 0) e_style = e_style_txt.SelectedValue;

            string m_style = "mobile";
            if (m_style_txt.SelectedValue.Length> 0)  m_style = m_style_txt.SelectedValue;

            string logo = Upmappic1.Map;

            string logotype = logotype_txt.SelectedValue;

            // The sort value comes from the raw form post of the HTML inputs that Showdata's
            // script checks.
            string issort = FeiShareLibrary.Fun.haorep(Request.Form["issort_txt"].ToString());

            string icp = FeiShareLibrary.Fun.haorep(icp_txt.Text);
            string declaration = FeiShareLibrary.Fun.haorep(declaration_txt.Text);
            int iscopy = 1;

            // Convert.ToUInt16 turns the checkbox bool into 1 or 0, replacing the start value; the
            // other switches below use the same step.
            iscopy = Convert.ToUInt16(iscopy_txt.Checked);

            // copytype is saved as 0 whatever the form holds.
            int copytype = 0;
                   
            int isping = 1;
            isping = Convert.ToUInt16(isping_txt.Checked);

            int isshen = 1;
            isshen = Convert.ToUInt16(isshen_txt.Checked);

            int ismobile = 1;
            ismobile = Convert.ToUInt16(ismobile_txt.Checked);

            int isfee = 0;
            isfee = Convert.ToUInt16(isfee_txt.Checked);
            // With ProductType below 3, turning on the fee switch writes an alert and reload, and
            // Response.End stops the handler, so nothing is saved.
            if (FeiShareLibrary.Data.ProductType < 3 && isfee == 1)
            {
                Response.Write("<script>alert('只有增强版以上才可使用收费功能！');this.location.href='SiteSetting.aspx';</script>");
                Response.End();
            }
            pwidth = FeiShareLibrary.Fun.Toint(pwidth_txt.Text);
            pheight = FeiShareLibrary.Fun.Toint(pheight_txt.Text);

            // The mobile width is read from the form only when mobile is on; otherwise mwidth
            // keeps the start value it took from E_settingbll.Sitesetting when the page was
            // created.
            if (ismobile == 1)
            {
                mwidth = FeiShareLibrary.Fun.Toint(mwidth_txt.Text);
            }

            string defaultpage = defaultpage_txt.Text.Trim();
            string editor = editor_txt.SelectedValue;
            int qualitynum = FeiShareLibrary.Fun.Toint(qualitynum_txt.Text);
            int ispage = 0;

            ispage = Convert.ToUInt16(ispage_txt.Checked);

            int ismaster = 0;

            ismaster = Convert.ToUInt16(ismaster_txt.Checked);

            int isintime = 0;

            isintime = Convert.ToUInt16(isintime_txt.Checked);
            // Turning on isintime first runs a count on mvc_class through DBIP to test that
            // connection. Any exception stops the save with an alert; the count value is not
            // looked at.
            if (isintime == 1)
            {
                string tempsql = " select count(*) from mvc_class ";
                try
                {
                    int x = DBIP.ExecuteScalar(tempsql);
                }
                catch
                {
                        Response.Write("<script>alert('新闻网站连接字符串错误！请选配置好连接，再开启新闻网站数据同步功能！');this.location.href='SiteSetting.aspx';</script>");
                        Response.End();                   
                }
            }

            int iscms = 0;

            iscms = Convert.ToUInt16(iscms_txt.Checked);
            // As with the fee switch, iscms is refused when ProductType is below 3, and nothing is
            // saved.
            if (iscms == 1)
            {
                if (FeiShareLibrary.Data.ProductType < 3)
                {
                    Response.Write("<script>alert('只有增强版以上才可使用跨域CMS数据同步功能！');this.location.href='SiteSetting.aspx';</script>");
                    Response.End();
                }
            }


            int isuserlogin = 0;

            isuserlogin = Convert.ToUInt16(isuserlogin_txt.Checked);

            int isuserstyle = 0;
            isuserstyle = Convert.ToUInt16(isuserstyle_txt.Checked);

            int  isCC = 0;
            isCC = Convert.ToUInt16(isCC_txt.Checked);
            int isNoAgent = 0;
            isNoAgent = Convert.ToUInt16(isNoAgent_txt.Checked);
            int isAllowIP = 0;
            isAllowIP = Convert.ToUInt16(isAllowIP_txt.Checked);
            int isdatesort = 0;
            isdatesort = Convert.ToUInt16(isdatesort_txt.Checked);
            int isInserrpic = 1;
            isInserrpic = Convert.ToUInt16(isInserrpic_txt.Checked);

            int iskey = 0;
            iskey = Convert.ToUInt16(iskey_txt.Checked);
            int isgray = 0;
            isgray = Convert.ToUInt16(isgray_txt.Checked);
            int ispassdate = 0;
            ispassdate = Convert.ToUInt16(ispassdate_txt.Checked);
            
            // The names and the order here must match what Showdata looks for; a name spelled
            // differently would read back as its default. With everything off except isInserrpic,
            // the result ends "...isInserrpic:1,iskey:0,isgray:0,ispassdate:0".
            string mulattr = "ispage:" + ispage.ToString() + ",ismaster:" + ismaster.ToString() + ",isintime:" + isintime.ToString()+ ",iscms:" + iscms.ToString() + ",isuserlogin:" + isuserlogin.ToString()+  ",isuserstyle:" + isuserstyle.ToString()+ ",isCC:" + isCC.ToString() + ",isNoAgent:" + isNoAgent.ToString()+ ",isAllowIP:" + isAllowIP.ToString() + ",isdatesort:" + isdatesort.ToString() + ",isInserrpic:" + isInserrpic.ToString();
            mulattr = mulattr + ",iskey:" + iskey.ToString() + ",isgray:" + isgray.ToString() + ",ispassdate:" + ispassdate.ToString();
            E_settingbll bll = new E_settingbll();
            // The list values e_type, logotype and issort are turned into ints only here, when the
            // call is made.
            bll.Update_admin(sitename, sitedom, FeiShareLibrary.Fun.Toint(e_type), mwidth, e_style, m_style, logo, FeiShareLibrary.Fun.Toint(logotype), FeiShareLibrary.Fun.Toint(issort), icp, declaration, iscopy, copytype, isping, isshen, ismobile, isfee, pwidth, pheight, defaultpage, editor, qualitynum, mulattr, id);

            //修改成功，必须重启。
            Response.Write("<script>if (confirm('修改成功！要重启应用程序才能生效，是否确定重启?')){this.location.href='ResetApp.aspx' ;}else {this.location.href='SiteSetting.aspx';}</script>");
        }

        /// <summary>
        ///HTTP文件地址
        /// </summary>
        protected string Webd()
        {
            // Returns the site's web directory, the same value Page_Load gives the logo uploader.
            return FeiShareLibrary.Fun.Webdirectory;
        }

        /// <summary>
        /// Casts the master page to Admin for typed access; a master page of another type throws
        /// InvalidCastException.
        /// </summary>
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }
    }
}
