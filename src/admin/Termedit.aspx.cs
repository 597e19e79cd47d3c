/*
 * Edits one e_eachqi row chosen by the id query value, and deletes it when action=del. On the
 * first GET, Showdata fills the form and the public download fields. Edit_Click reads the form and
 * the posted radio choices for the picture and PDF downloads, then saves through
 * E_eachqibll.Update. It then passes the issue date on to E_newsbll, records the year and month,
 * and returns the browser to the page it came from.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Newtonsoft.Json;
using Mvcmode;
using PdfCode;
using FeiShareLibrary;
using Mvcbll;

namespace Obvavo.admin
{
    public partial class Termedit : System.Web.UI.Page
    {

        /// <summary>
        /// Set from the site setting on every request.
        /// </summary>
        public int typeid = 0;
        /// <summary>
        /// Upload handler URL with extname=pdf, built from the site's web directory.
        /// </summary>
        public string Upfile = Fun.Webdirectory + "editors/uploadinc/Upallfiles.aspx?extname=pdf";
        public int Qiid = 0;

        /// <summary>
        /// These public fields are filled only by Showdata, so they hold the stored values on the
        /// first GET and their defaults on postbacks.
        /// </summary>
        public bool ispicurl; //是否图片链接下载
        public string downpicurl;//图片下载路径
        public bool ispdfurl; //是否PDF链接下载
        public string downpdf;//pdf下载路径
        public string downpdfurl;//链接下载路径

        protected void Page_Load(object sender, EventArgs e)
        {
            typeid = E_settingbll.Sitesetting.E_type;
            string webd = Fun.Webdirectory;
            // Both upload controls get the web directory on every request, postbacks included.
            Upmappic1.Webd = webd;
            downpdf_txt.Webd = webd;
            int nowid = 0;
            // int.Parse throws on a non-numeric id; a missing id leaves 0, which blocks deletion
            // and loads no row.
            if (Request.QueryString["id"] != null)
                nowid = int.Parse(Request.QueryString["id"].ToString());
            Qiid = nowid;
            if (!IsPostBack)
            {
                Literal1.Text = "期数修改";
                Literal2.Text = Qiclass(nowid);
                string action = "";
                if (Request.QueryString["action"] != null)
                    action = Request.QueryString["action"].ToString();
                string strref = "";
                // The referrer is kept in a hidden field so Edit_Click can return to the list page
                // and its paging after saving.
                if (Request.UrlReferrer != null)
                    strref = Request.UrlReferrer.ToString();
                fromrefer.Value = strref;
                // Verifi runs with haodel and Termmanage.aspx before anything is deleted.
                if (action == "del" && nowid != 0)
                {
                    Mvc_adminjbbll.Verifi("haodel", "Termmanage.aspx");
                    int isdel = 0;
                    isdel = E_eachqibll.Delqi(nowid);
                    // Delqi returns 0 when the row is not removed; the message then says the issue
                    // still has layout or content data.
                    if (isdel == 0)
                    {

                        Response.Write("<script>alert('由于本刊还有版面或者内容数据，刊期没有删除成功！');this.location.href='Termmanage.aspx';</script>");
                        // Response.End stops the request here, so Showdata never runs after a
                        // delete attempt.
                        Response.End();
                    }
                    else
                    {
                        Response.Write("<script>alert('刊期删除成功！');this.location.href='Termmanage.aspx';</script>");
                        Response.End();
                    }

                }
                Showdata(nowid);
            }
        }

        #region 增加内容
        protected void Showdata(int id)
        {

            // Reads every stored column of the row; if no row matches, the controls keep their
            // empty defaults.
            string strsql = "select startdate,enddate,totalqi,nowyear,nowmonth,nowday,y_qi,issuedate,isshow,qiname,qipic,downpic,ispicurl,downpicurl,downpdf,ispdfurl,downpdfurl,qilink,addtime from e_eachqi where id=" + id.ToString();

            SqlDataReader dr = DB.DataReader(strsql);
            {
                if (dr.Read())
                {
                    id_txt.Value = id.ToString();
                    startdate_txt.Text = dr["startdate"].ToString();
                    enddate_txt.Text = dr["enddate"].ToString();
                    totalqi_txt.Text = dr["totalqi"].ToString();
                    y_qi_txt.Text = dr["y_qi"].ToString();

                    bool isshow = false;
                    // A null column gives false; otherwise Convert.ToBoolean turns the stored
                    // value into the checkbox state.
                    if (dr["isshow"] == null) isshow = false;
                    else isshow = Convert.ToBoolean(dr["isshow"]);
                    isshow_txt.Checked = isshow;
                    year_txt.Year = dr["nowyear"].ToString();
                    month_txt.Month = dr["nowmonth"].ToString();
                    day_txt.Day = dr["nowday"].ToString();
                    qiname_txt.Text = dr["qiname"].ToString();
                    // The cover picture path goes into the upload control, and the PDF path into
                    // both downpdf and its control.
                    Upmappic1.Map = dr["qipic"].ToString();
                    downpic_txt.Value = dr["downpic"].ToString();
                    ispicurl = false;
                    if (dr["ispicurl"] == null) ispicurl = false;
                    else ispicurl = Convert.ToBoolean(dr["ispicurl"]);
                    downpicurl = dr["downpicurl"].ToString();
                    downpdf = dr["downpdf"].ToString();
                    downpdf_txt.Map = downpdf;
                    ispdfurl = false;
                    if (dr["ispdfurl"] == null) ispdfurl = false;
                    else ispdfurl = Convert.ToBoolean(dr["ispdfurl"]);
                    downpdfurl = dr["downpdfurl"].ToString();
                    qilink_txt.Text = dr["qilink"].ToString();

                }
                dr.Close();
                dr.Dispose();
            }
        }

        protected void Edit_Click(object sender, EventArgs e)
        {
            // Verifi runs with haoedit before any value is read or saved.
            Mvc_adminjbbll.Verifi("haoedit");

            string startdate = "";
            if (startdate_txt.Text.Trim() != "")
                startdate = startdate_txt.Text;
            string enddate = "";
            if (enddate_txt.Text.Trim() != "")
                enddate = enddate_txt.Text;
            int id = 0;
            id = Fun.Toint(id_txt.Value);
            int totalqi = 0;
            if (totalqi_txt.Text.Trim() != "")
                totalqi = Fun.Toint(totalqi_txt.Text);
            int nowyear = Fun.Toint(year_txt.Year);
            int nowmonth = Fun.Toint(month_txt.Month);
            int nowday = Fun.Toint(day_txt.Day);
            int y_qi = 0;
            if (y_qi_txt.Text.Trim() != "")
                y_qi = Fun.Toint(y_qi_txt.Text);
            // A day or month of 0 defaults to 1, so DaysInMonth always gets a month from 1 up.
            if (nowday == 0) nowday = 1;
            if (nowmonth == 0) nowmonth = 1;
            // Rejects impossible days: in a non-leap year February has 28 days, so day 30 shows an
            // alert, reloads this id, and Response.End stops before saving.
            if (nowday > DateTime.DaysInMonth(nowyear, nowmonth))
            {
                Response.Write("<script>alert('" + nowmonth.ToString() + "月没有" + nowday.ToString() + "日！');this.location.href='Termedit.aspx?id=" + id.ToString() + "';</script>");
                Response.End();
            }
            string qiname = qiname_txt.Text;
            // Builds the date from year-month-day text and parses it with the current culture.
            DateTime issuedate = Convert.ToDateTime(nowyear.ToString() + "-" + nowmonth.ToString() + "-" + nowday.ToString());
            int isshow = 0;
            if (isshow_txt.Checked) isshow = 1;
            string qipic = Upmappic1.Map;
            string downpic2 = downpic_txt.Value;

            string downpic = "";
            int ispicurl = 0;
            string downpicurl = "";

            int s2 = 0;
            // The posted downpic radio value picks the picture download mode; if it is missing,
            // mode 0 is used.
            if (Request.Form["downpic"] != null)
                s2 = Fun.Toint(Request.Form["downpic"].ToString());

            switch (s2)
            {
                // Mode 0 and any unknown value keep the path from the hidden downpic_txt field.
                case 0:

                    downpic = downpic2;//设置下载方式
                    break;
                // Mode 1 takes the typed path, and an empty box leaves downpic empty.
                case 1:
                    if (Request.Form["downpic_txt2"].ToString() != "")
                        downpic = Request.Form["downpic_txt2"].ToString();
                    break;
                // Mode 2 stores a link instead of a file: ispicurl becomes 1 and downpic stays
                // empty.
                case 2:
                    ispicurl = 1;
                    downpicurl = Request.Form["downpicurl_txt"].ToString();
                    break;
                default:
                    downpic = downpic2;//设置下载方式
                    break;
            }

            string downpdf2 = "";
            string downpdf = "";
            int ispdfurl = 0;
            string downpdfurl = "";

            int s3 = 0;
            if (Request.Form["downpdf"] != null)
                s3 = Fun.Toint(Request.Form["downpdf"].ToString());

            // The PDF choice follows the same three modes, with mode 0 taking the path from the
            // PDF upload control.
            switch (s3)
            {
                case 0:

                    downpdf2 = downpdf_txt.Map;
                    downpdf = downpdf2;//设置下载方式
                    break;
                case 1:
                    if (Request.Form["downpdf_txt2"].ToString() != "")
                        downpdf = Request.Form["downpdf_txt2"].ToString();
                    break;
                case 2:
                    ispdfurl = 1;
                    downpdfurl = Request.Form["downpdfurl_txt"].ToString();
                    break;
                default:
                    downpdf2 = downpdf_txt.Map;
                    downpdf = downpdf2;//设置下载方式
                    break;
            }
            string qilink = qilink_txt.Text;

            // Update takes the values in the column order given here, with id last as the key.
            int isdel = E_eachqibll.Update(startdate, enddate, totalqi, nowyear, nowmonth, nowday, y_qi, issuedate, isshow, qiname, qipic, downpic, ispicurl, downpicurl, downpdf, ispdfurl, downpdfurl, qilink, id);
            // The new issue date is passed to the news records under this id, so they follow the
            // edited date.
            E_newsbll.UpdateIssuedate(issuedate, id);
            E_allyearbll c = new E_allyearbll();
            // Records the year, then the year and month, each time a row is saved.
            c.Insert(nowyear);
            E_allmonthbll d = new E_allmonthbll();
            d.Insert(nowyear, nowmonth);

            string gopage = "";
            gopage = fromrefer.Value;
            // With no stored referrer, the browser returns to Termmanage.aspx; the target is
            // JavaScript-encoded before it goes into the script text.
            if (gopage == "") gopage = "Termmanage.aspx";
            Response.Write("<script>alert('刊期修改成功！');this.location.href='" + HttpUtility.JavaScriptStringEncode(gopage) + "';</script>");
        }

        #endregion




        protected string Webd()
        {
            string webd = Fun.Webdirectory;
            return webd;
        }

        /// <summary>
        /// Unlike the list pages, a row with entries gets only a manage link, with no copy link.
        /// </summary>
        protected string Qiclass(object id)
        {
            string img = "";
            bool haschild = false;
            haschild = E_qiclassbll.Isqiclass(Fun.Toint(id.ToString()));

            if (haschild)
                img = "<a href=\"Qiclassmanage.aspx?qi=" + id + "\" style=\"color:green\">进入管理</a>";
            else
                img = "<span style=\"color:red\">未添加目录</span> <a href=\"Qiclassadd.aspx?parentid=0&amp;qi=" + id + "\">添加</a>";

            return img;
        }

        /// <summary>
        /// Typed view of the master page; the cast fails if the master is not Admin.
        /// </summary>
        public Admin Master
        {
            get
            {
                return (Admin)base.Master;
            }
        }
    }
}
