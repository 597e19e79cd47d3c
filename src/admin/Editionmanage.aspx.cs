/*
 * Lists editions joined to their issue, 32 per page, filtered by title keyword, year and month, or
 * issue. DataToSource merges filters from the query string, which the pager links carry, with
 * values posted by the search form. It then builds the where clause, binds one page to the
 * repeater, counts the rows unless a total was passed, and renders pager links that repeat the
 * filters. Submithao jumps to a typed page number, Search1 runs a search from page 1, and the
 * small helpers format repeater columns.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvccom;  //引用度新通用类
using Mvcbll; //操作类 
namespace Obvavo.admin
{
    public partial class Editionmanage : System.Web.UI.Page
    {
        public int typeid = 0;
        public string keyword = "";
        /// <summary>
        /// Holds the URL-encoded address of this list with its current filters; it stays empty when
        /// no filter is set.
        /// </summary>
        public string Fromurl = "";
        public int Qi = 0;
        public Admin Master
        { get { return (Admin)base.Master; } }
       
        protected void Page_Load(object sender, System.EventArgs e)
        {
            typeid = Mvcbll.E_settingbll.Sitesetting.E_type;
            if (!IsPostBack)//如果不是第一调用
            {
                // The jump button posts back only if the client-side val_num check on the page box
                // passes.
                Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");

                DataToSource(0);
            }
        }
        //数据绑定函数///
        private void DataToSource(int inp)//默认第一页,//inp=0第一次显示  grid 之下<td Message==mes这个区域  inp=1搜索后显示
        {
            // When inp is 0 the page comes from pg; a positive inp overrides it. short.Parse
            // throws on a non-numeric pg or on a value above 32767.
            int pagenow = 1;//默认显示第一页
            int total = 0;
            if (Request.QueryString["pg"] != null)
                pagenow = short.Parse(Request.QueryString["pg"].ToString());
            if (inp > 0)
                pagenow = inp;

            //有分页则是第一次出现或者其中含有pg参数
            if (Request.QueryString["tl"] != null)
                total = int.Parse(Request.QueryString["tl"].ToString());//如果有分页把取得的tl赋值

            //接收参数=====首先判断是否是翻页 如果是 则 接收参数==============================
            //基础参数
            string tablename = " e_eachedition as a left join e_eachqi as b  on a.qiid=b.id ";
            string thecolumns = "a.id,a.qiid,a.pageid,a.numberid,a.pagetitle,a.ismany,a.addtime";
            string keyfield = "a.id";
            int Repagesize = 32; //返回条数，                     每页显示设置条数




            //特定参数
            string C_strwhere = " 1=1 ";

            //得到传来的年月期数
            int C_year = 0;
            int C_month = 0;
            int C_qi = 0;
            // The month is read only when a year is given.
            if (Request.QueryString["y"] != null)
            {
                C_year = Fun.Toint(Request.QueryString["y"].Trim().ToString());
                if (Request.QueryString["m"] != null)
                    C_month = Fun.Toint(Request.QueryString["m"].Trim().ToString());
            }
            if (Request.QueryString["qi"] != null)
                C_qi = Fun.Toint(Request.QueryString["qi"].Trim().ToString());


            //关键字 解码
            string tempKeyword = "";
            if (Request.QueryString["q"] != null)
                tempKeyword = Request.QueryString["q"].Trim().ToString();
            if (tempKeyword != "")
                keyword = Fun.Urldecode(tempKeyword);//解码

            //表单返回 首先搜索地址栏
            if (Request.Form["key"] != null && Request.Form["key"].ToString() != "")
            {
                total = 0;
                C_year = 0;
                C_month = 0;
                C_qi = 0;
                keyword = Fun.haorep(Request.Form["key"].ToString());
            }
            if (Request.Form["qi_year"] != null && Request.Form["qi_year"].ToString() != "")
            {

                total = 0;
                C_month = 0;
                C_qi = 0;
                C_year = int.Parse(Request.Form["qi_year"].ToString());
                if (Request.Form["qi_month"] != null && Request.Form["qi_month"].ToString() != "")
                    C_month = int.Parse(Request.Form["qi_month"].ToString());
            }
            if (Request.Form["qi_sel"] != null && Request.Form["qi_sel"].ToString() != "")
            {

                total = 0;
                C_qi = int.Parse(Request.Form["qi_sel"].ToString());
            }

            // Sends the active filters back to the selector control so it shows them.
            if (C_year > 0)
            {
                Date_Qi1.Year = C_year;
                if (C_month > 0)
                    Date_Qi1.Month = C_month;

            }
            if (C_qi > 0)
                Date_Qi1.Qi = C_qi;
            Qi = C_qi;

            //=============================================================================
            //============================================================================
            
            //关键字
            if (keyword != null && keyword != "")
                C_strwhere = C_strwhere + " and a.pagetitle like  N'%" + keyword.Replace("'", "''") + "%' ";

            //传来年月期数
            if (C_year > 0)//根据日期查，直接覆盖~~
            {
                C_strwhere = C_strwhere + " and b.nowyear =" + C_year.ToString() + " ";
                if (C_month > 0)
                    C_strwhere = C_strwhere + " and b.nowmonth =" + C_month.ToString() + " ";
            }
            if (C_qi > 0)//根据期数查 
                C_strwhere = C_strwhere + " and b.id =" + C_qi.ToString() + " ";


            //获得绑定值

            SqlDataReader dr = DB.mfpagedr(tablename, thecolumns, keyfield, Repagesize, pagenow, 1, C_strwhere, "a.id");//返还SqlDataReader对象，数据显示到前台

            try
            {
                // If binding fails, a single no-records row is shown in place of the list.
                Repeater1.DataSource = dr;
                Repeater1.DataBind();
            }
            catch
            { noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>"; }
            dr.Close();
            dr.Dispose();


            //当页面第一次打开或者从pz读取时候-获得总数，使用存储过程分页1时，翻页默认为0 读取缓存 
            //其它都是以po-paglist读取
            int rs_total = 0;
            int pg_total = 0;
            // A passed total is reused; otherwise the rows are counted with the same tables and
            // where clause.
            if (total != 0)
                pg_total = int.Parse(total.ToString());
            else
            {
                string mysql = "";
                mysql = "select count(" + keyfield + ") from " + tablename + " where " + C_strwhere;
                pg_total = DB.ExecuteScalar(mysql);

            }

            //总页数             不是第一次传来的是通过参数传过来的
            rs_total = Math.Abs(pg_total / Repagesize * -1) + (pg_total % Repagesize == 0 ? 0 : 1);



            //如果查询，则把分页代码变成查询条件  附加三个特殊情况对应三个值----外部链接会自动带q
            string fenyestr = "";
            string fenyestr2 = "";
            if (C_year > 0)
            {
                fenyestr = fenyestr + "&amp;y=" + C_year.ToString();
                fenyestr2 = fenyestr2 + "&y=" + C_year.ToString();
                if (C_month > 0)
                {
                    fenyestr = fenyestr + "&amp;m=" + C_month.ToString();
                    fenyestr2 = fenyestr2 + "&m=" + C_month.ToString();
                }
            }
            if (C_qi > 0)
            {
                fenyestr = fenyestr + "&amp;qi=" + C_qi.ToString();
                fenyestr2 = fenyestr2 + "&qi=" + C_qi.ToString();
            }

            if (keyword != "")
            {
                string webcode = Fun.Webcode;//统一编码
                // The keyword is encoded with the site's configured encoding.
                fenyestr = fenyestr + "&amp;q=" + HttpUtility.UrlEncode(keyword, Encoding.GetEncoding(webcode));
                fenyestr2 = fenyestr2 + "&q=" + HttpUtility.UrlEncode(keyword, Encoding.GetEncoding(webcode));
            }


            if (fenyestr != "")
            {
                // Removes the leading "&amp;" (5 characters) and "&" (1 character). For example,
                // "&amp;qi=5" becomes "qi=5".
                fenyestr = fenyestr.Substring(5, fenyestr.Length - 5);
                fenyestr2 = fenyestr2.Substring(1, fenyestr2.Length - 1);
                Fromurl = Server.UrlEncode(Fun.Webdirectory + Fun.ManageDirectory + "/Editionmanage.aspx?" + fenyestr2);
            }

            //传递什么地址都有----加个q参数即可

            Mvccom.Showpage page = new Mvccom.Showpage();
            // Renders the pager HTML with the filter string attached to each page link.
            Message.Text = page.morepages("Editionmanage.aspx", rs_total, pg_total, pagenow, Repagesize, fenyestr);



        }

        protected void Submithao_Click(object sender, System.EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");

            string tmpgopage = "";
            tmpgopage = gopage.Text.ToString();
            // An empty box brings an alert and a history back; otherwise the typed number is bound
            // as the page.
            if (tmpgopage.Length > 0)
            {
                int pgid = Fun.Toint(tmpgopage);
                DataToSource(pgid);
            }
            else
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
        }

        //截取字符0
        protected string leftmore(string str, int len)
        {
            return FeiShareLibrary.Fun.leftmore(str, len);
        }

        protected string Qiname(int qiid)
        {
            // Renders the issue id as that issue's date text.
            return Mvcbll.E_eachqibll.Eachissuedate(qiid);
        }
         protected string Pagename(int pageid, int ismany)
        {
            // Renders the class name of the page, taking the many-edition flag into account.
            return Mvcbll.E_pageclassbll.Classns(pageid,ismany,0);
        }

         protected void Search1_Click(object sender, System.EventArgs e)
        {

            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            // A search always starts on page 1; DataToSource reads the posted search values.
            DataToSource(1);
        }
         #region News映像具体的控件
     
      protected global::Obvavo.admin.controls.Date_Qi Date_Qi1;
      protected global::System.Web.UI.WebControls.Button Search1;
  
      protected global::System.Web.UI.WebControls.Repeater Repeater1;
      protected global::System.Web.UI.WebControls.Literal noms;
      
      protected global::System.Web.UI.WebControls.Literal Message;
   
     
      protected global::System.Web.UI.WebControls.TextBox gopage;
     
      protected global::System.Web.UI.WebControls.Button Submithao;
      #endregion
    }
}
