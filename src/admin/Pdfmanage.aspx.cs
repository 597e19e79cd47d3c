/*
 * Lists E_pdf tasks one page at a time, joined to e_eachqi so they can be filtered by year, month,
 * period (qi) and a name keyword. DataToSource merges these filters from the query string and the
 * posted form and mirrors them into the Date_Qi1 selector. It then binds one page through
 * DB.mfpagedr and writes pager links that carry every active filter. Isext and Isextsee turn the
 * isextract flag into row markup, and Qiname turns a period id into its label through E_eachqibll.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcbll;
using Mvccom;

namespace Obvavo.admin
{
    public partial class Pdfmanage : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            typeid = E_settingbll.Sitesetting.E_type;

            if (!(IsPostBack))
            {
                Submithao.Attributes.Add("onclick","return val_num("+ gopage.ClientID.ToString() + ")");

                this.DataToSource(0);

            }
        }
        public new Admin Master{
            get { return (Admin)base.Master; }
        }
        
        public int typeid = 0;
        public string keyword="";
        
        private void DataToSource(int inp)
        {
            int pg = 1;
            int tl = 0;

            if (Request.QueryString["pg"] != null)
            {
                // Int16.Parse throws on a non-numeric pg or on any value above 32767.
                pg =  Int16.Parse(Request.QueryString["pg"].ToString());
            }
            if (inp > 0)
            {
                pg = inp;
            }
            if (Request.QueryString["tl"] != null)
            {
                // A nonzero tl carried in the pager URL is later used as the total without
                // counting again.
                tl =   Int32.Parse(Request.QueryString["tl"].ToString());
            }
            //
            //多表连接语句统一在此定义
            //
            string ptable = " e_pdf as a left join e_eachqi as b  on a.qiid=b.id ";
            string pfield = "a.id,a.qiid,a.editionid,a.pname,a.textpath,a.isextract,a.addtime";
            string pfield_sum = "a.id"; //调用存储过程计算“统计字段”     
            int psize = 18; //每页显示记录数                            
            string pcondition = " 1=1 ";
            int nowyear=0;
            int nowmonth=0;
            int qi=0;
            // A month filter is read only when a year is also given.
            if (Request.QueryString["y"] != null)
            {
                nowyear = Fun.Toint(Request.QueryString["y"].Trim().ToString());
                if (Request.QueryString["m"] != null)
                     nowmonth=Fun.Toint(Request.QueryString["m"].Trim().ToString());
            }
            if (Request.QueryString["qi"] != null)
            {
                
                qi = Fun.Toint(Request.QueryString["qi"].Trim().ToString()); ;
            }

            string key_style = "";
            if (Request.QueryString["q"] != null)
            {
                key_style = Request.QueryString["q"].Trim().ToString();
            }
            if (key_style != "")
            {
                keyword = Fun.Urldecode(key_style);
            }

          
            // A posted keyword starts a new search, so it clears the year, month, period and the
            // carried total.
            if (Request.Form["key"]!= null && Request.Form["key"].ToString() != "")
            {
			    tl = 0;
                nowyear = 0;
                nowmonth = 0;
                qi = 0;
                keyword=Fun.haorep(Request.Form["key"].ToString());   
            }
			// A posted year runs after the keyword and clears month and period before setting its
			// own, so posting a keyword together with a year keeps both.
			if(Request.Form["qi_year"]!=null && Request.Form["qi_year"].ToString() != "")
			{
				tl = 0;
                nowmonth = 0;
                qi = 0;
				nowyear=int.Parse(Request.Form["qi_year"].ToString());
				if(Request.Form["qi_month"]!=null && Request.Form["qi_month"].ToString() != "")
                     nowmonth= int.Parse(Request.Form["qi_month"].ToString());
			}
			// The period is applied last, so a posted period survives a keyword or year posted at
			// the same time.
			if(Request.Form["qi_sel"]!=null && Request.Form["qi_sel"].ToString() != "")
			{
				tl = 0;
                qi = int.Parse(Request.Form["qi_sel"].ToString());
			}
			// The selector is set to the active filters so that it shows them after the page is
			// rendered.
			if(nowyear>0)
			{
				Date_Qi1.Year=nowyear;
				if (nowmonth>0)
					Date_Qi1.Month=nowmonth;
				
				
			}
			if(qi>0)
			{
				Date_Qi1.Qi=qi;
			}

            if (keyword != null && keyword != "")
            {
                pcondition = pcondition + " and a.pname like  N'%" + keyword.Replace("'", "''") + "%' ";
            }

			// These conditions test e_eachqi columns, so once a year or period is set, tasks with
			// no matching e_eachqi row drop out despite the left join.
			if(nowyear>0)
			{
				pcondition = pcondition + " and b.nowyear =" + nowyear.ToString() + " ";
				if (nowmonth>0)
					pcondition = pcondition + " and b.nowmonth =" + nowmonth.ToString() + " ";
			}
			if(qi>0)
			{
				pcondition = pcondition + " and b.id =" + qi.ToString() + " ";
			}
            SqlDataReader pdr = DB.mfpagedr(ptable, pfield, pfield_sum, psize, pg, 1, pcondition, "a.id");//调用存储过程生成记录集 
            try
            {
             
                Repeater1.DataSource = pdr;
                Repeater1.DataBind();
            }
            catch  {
                
                noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
            }
            pdr.Close();
            pdr.Dispose();

            int totalpage = 0; 
            int MaxNumber = 0;
            // A nonzero tl is used as the total without running the count query.
            if (tl != 0) { MaxNumber = Int32.Parse(tl.ToString()); }
            else
            {
                string sql = "";
                sql = "select count(" + pfield_sum + ") from " + ptable + " where " + pcondition;
                MaxNumber = DB.ExecuteScalar(sql);
            }
            // This is a ceiling division, for example 19 rows at 18 per page gives |-1|=1 plus 1
            // for the remainder, so 2 pages.
            totalpage = Math.Abs(MaxNumber / psize * -1) + (MaxNumber % psize == 0 ? 0 : 1);

            string njquery = "";

            // Each active filter is added as "&amp;name=value", for example a year and a month
            // give "&amp;y=…&amp;m=…", and the month is added only when a year is present.
            if (nowyear > 0)
            {
                njquery = njquery + "&amp;y=" + nowyear.ToString();
                if (nowmonth > 0)
                {
                    njquery = njquery + "&amp;m=" + nowmonth.ToString();
                }
            }
            if (qi > 0)
            {
                njquery = njquery + "&amp;qi=" + qi.ToString();
            }

          
            if (keyword != "")
            { string webcode = Fun.Webcode; njquery = njquery + "&amp;q=" + HttpUtility.UrlEncode(keyword, System.Text.Encoding.GetEncoding(webcode)); }
            if (njquery != "")
            {
                // Removes the first "&amp;" (5 characters) so the pager receives the parameters
                // without a leading separator.
                njquery = njquery.Substring(5, njquery.Length - 5);
            }


            Showpage sp = new Showpage();
          
            Message.Text = sp.morepages("Pdfmanage.aspx", totalpage, MaxNumber, pg, psize, njquery);
            
        }

        protected void Submithao_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick","return val_num("+ gopage.ClientID.ToString() + ")");


            string pg = "";
            pg = gopage.Text.ToString();
            if (pg.Length > 0)
            {
                // If Fun.Toint yields 0 or less, DataToSource keeps the page number from the query
                // string.
                int tpg = Fun.Toint(pg);
                this.DataToSource(tpg);
            }
            else
            {
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
            }
        }
        protected string leftmore(string str,int len)
        {
            return Fun.leftmore(str,len);
        }
		
		protected string Qiname(int qiid)
		{
			return E_eachqibll.Eachissuedate(qiid);
		}
        /// <summary>
        /// Returns the red unprocessed label with a link that calls the client-side pdfprocess for
        /// this id, or the green processed label when the flag is true; a NULL flag counts as
        /// unprocessed.
        /// </summary>
        protected string Isext(object isextract1, object id)
        {

            string botm = "<span style=\"color:red;\">未处理</span> <a href=\"#\" onclick=\"pdfprocess(this," + id.ToString() + ");\">马上处理</a>";
            bool issfg = false;

            if (isextract1 is DBNull)
                issfg = false;
            else
                issfg = Convert.ToBoolean(isextract1);

            if (issfg)
                botm = "<span style=\"color:#108400;\">已处理</span>";
            return botm;
        }


        /// <summary>
        /// Returns a class attribute that marks the view link with seeno while the task is
        /// unprocessed or NULL, and an empty string once it is processed.
        /// </summary>
        protected string Isextsee(object isextract1)
        {

            string botm = " class=\"seeno\"";
            bool issfg = false;

            if (isextract1 is DBNull)
                issfg = false; 
            else
                issfg = Convert.ToBoolean(isextract1);

            if (issfg)
                botm = "";
            return botm;
        }

        protected void Search1_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");

            // Searching always restarts at page 1; DataToSource reads the posted keyword and
            // filters itself.
            this.DataToSource(1);
        }
    }
}
