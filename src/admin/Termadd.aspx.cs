/*
 * Adds a new issue. Page_Load proposes the next issue number from E_eachqibll.Totalqi and fills in
 * the current year. Add_Click checks the form, builds the issue date, chooses the cover image and
 * the PDF source from posted radio values, and inserts the issue through E_eachqibll.Insert. It
 * then records the year and the year-month in the year and month tables and clears the qiid and
 * editionid session values. Each refusal writes an alert script and ends the response, so no later
 * step runs.
 */
using System;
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
    /// 新增刊期
    /// </summary>
    public class Termadd : System.Web.UI.Page
    {
        protected Literal Literal1;
        protected TextBox startdate_txt;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox enddate_txt;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected TextBox totalqi_txt;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected CompareValidator comparevalidator2;
        protected TextBox y_qi_txt;
        protected Obvavo.admin.controls.Yearselect year_txt;
        protected Obvavo.admin.controls.Monthselect month_txt;
        protected Obvavo.admin.controls.Dayselect day_txt;
        protected CheckBox isshow_txt;
        protected TextBox qiname_txt;
        protected Obvavo.admin.controls.Upmappic Upmappic1;
        protected TextBox qilink_txt;
        protected Obvavo.admin.controls.Upqipdf downpdf_txt;
        protected HiddenField id_txt;
        protected Button Add;
        protected ValidationSummary ValidationSummary1;

        /// <summary>
        /// 网站类型
        /// </summary>
        public int typeid = 0;

        /// <summary>
        /// The upload page URL sits under Fun.Webdirectory and limits uploads to the pdf extension.
        /// </summary>
        public string Upfile = Fun.Webdirectory + "editors/uploadinc/Upallfiles.aspx?extname=pdf";
        /// <summary>
        /// 页面加载
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // id_txt is reset to "0" on every request, postbacks included.
            id_txt.Value = "0";
            typeid = E_settingbll.Sitesetting.E_type;

            // SetOmitVaryStar(true) keeps the output cache from sending a "Vary: *" header.
            Response.Cache.SetOmitVaryStar(true);
            string webd = Fun.Webdirectory;
            //上传1：图片上传文件夹
            this.Upmappic1.Webd = webd;
            this.downpdf_txt.Webd = webd;
            if (!IsPostBack)
            {
                Literal1.Text = "期数添加";
                int mtotalqi = E_eachqibll.Totalqi;//读取数量
                // If Totalqi returns 12, the issue-number box proposes 13.
                totalqi_txt.Text = ((mtotalqi + 1).ToString());
                year_txt.Year = DateTime.Now.Year.ToString();
            }
        }

        protected void Add_Click(object sender, System.EventArgs e)
        {
            Mvc_adminjbbll.Verifi("haoadd");
            // Any text from ForYearFinish longer than 5 characters is treated as a message: it is
            // written out and the add stops.
            string allnum = Mvcbll.VersionLimit.ForYearFinish();
            if (allnum.Length > 5)
            {
                Response.Write(allnum);
                Response.End();
            }
            string startdate = "";
            if (startdate_txt.Text.Trim() != "") startdate = startdate_txt.Text;
            string enddate = "";
            if (enddate_txt.Text.Trim() != "") enddate = enddate_txt.Text;
            int qi = 0;
            // An empty issue number leaves qi at 0, which still goes through the duplicate check.
            if (totalqi_txt.Text.Trim() != "") qi = Fun.Toint(totalqi_txt.Text);

            // An issue number that already exists is refused, so the same issue is not added
            // twice.
            if (E_eachqibll.IsQiTotalqi(qi))
            {
                Response.Write("<script>alert('第" + qi.ToString() + "期已经添加，请不要重复添加刊期！');this.location.href='Termadd.aspx';</script>");
                Response.End();
            }


            int year = Fun.Toint(year_txt.Year);
            int month = Fun.Toint(month_txt.Month);
            int day = Fun.Toint(day_txt.Day);

            int yqi = 0;
            if (y_qi_txt.Text.Trim() != "") yqi = Fun.Toint(y_qi_txt.Text);
            // A missing day or month becomes 1, so issuedate is always a valid date, e.g. only year
            // 2020 gives 2020-1-1.
            if (day == 0) day = 1;
            if (month == 0) month = 1;
            // A day the month lacks, such as 30 February, is refused.
            if (day > DateTime.DaysInMonth(year, month))
            {
                Response.Write("<script>alert('" + month.ToString() + "月没有" + day.ToString() + "日！');this.location.href='Termadd.aspx';</script>");
                Response.End();
            }
            string qiname = qiname_txt.Text;
            // The date is parsed from "year-month-day" using the server culture.
            DateTime issuedate = Convert.ToDateTime(year.ToString() + "-" + month.ToString() + "-" + day.ToString());

            int status = 0;
            if (isshow_txt.Checked) status = 1;
            string picpath = Upmappic1.Map;
            // downpic stays empty, so choice 0 and any unknown choice pass an empty image path.
            string downpic = "";

            string strdownpic = "";
            int downpictype = 0;
            string picurl = "";
            int picselect = 0;

            // The image source comes from the posted "downpic" value: 0, a missing value or an
            // unknown value gives an empty path, 1 takes the typed path, and 2 sets the remote
            // type to 1 and keeps the URL.
            if (Request.Form["downpic"] != null) picselect = Fun.Toint(Request.Form["downpic"].ToString());
            switch (picselect)
            {
                case 0: //从列表选择
                    strdownpic = downpic;
                    break;
                case 1: //从文本框直接选择
                    if (Request.Form["downpic_txt2"].ToString() != "") strdownpic = Request.Form["downpic_txt2"].ToString();
                    break;
                case 2: //从远程获取
                    downpictype = 1;
                    picurl = Request.Form["downpicurl_txt"].ToString();
                    break;
                default:
                    strdownpic = downpic;
                    break;
            }

            string downpdf = "";
            string strdownpdf = "";

            int downpdftype = 0;
            string pdfurl = "";
            int pdfselect = 0;
            if (Request.Form["downpdf"] != null) pdfselect = Fun.Toint(Request.Form["downpdf"].ToString());
            // The PDF source follows the same three-way choice, except that choice 0 and any
            // unknown value take the file from the upload control.
            switch (pdfselect)
            {
                case 0:///目前2013-8月的默认方式                
                    downpdf = downpdf_txt.Map;
                    // The uploaded PDF path is stored as strdownpdf, which is what Insert receives;
                    // downpdf itself is not passed on.
                    strdownpdf = downpdf;
                    break;
                case 1://从列表选择
                    if (Request.Form["downpdf_txt2"].ToString() != "") strdownpdf = Request.Form["downpdf_txt2"].ToString();
                    break;
                case 2://从远程获取
                    downpdftype = 1;
                    pdfurl = Request.Form["downpdfurl_txt"].ToString();
                    break;
                default:
                    downpdf = downpdf_txt.Map;
                    strdownpdf = downpdf;
                    break;
            }

            string qilink = qilink_txt.Text;

            int qiid = E_eachqibll.Insert(startdate, enddate, qi, year, month, day, yqi, issuedate, status, qiname, picpath, strdownpic, downpictype, picurl, strdownpdf, downpdftype, pdfurl, qilink);

            //插入E_allyear年份表
            E_allyearbll bll2 = new E_allyearbll();
            // The year table and the year-month table are written after the issue itself has been
            // inserted.
            bll2.Insert(year);
            //插入E_allmonth月份表
            E_allmonthbll bll3 = new E_allmonthbll();
            bll3.Insert(year, month);

            // Clearing these session values means no previously selected issue or edition is
            // carried into the next request.
            Session["qiid"] = null;
            Session["editionid"] = null;
            // After the alert the page reloads, ready for the next issue.
            Response.Write("<script>alert('刊期添加成功！');this.location.href='Termadd.aspx';</script>");

        }

        /// <summary>
        ///HTTP文件地址
        /// </summary>
        protected string Webd()
        {
            return FeiShareLibrary.Fun.Webdirectory;
        }

        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }

    }
}
