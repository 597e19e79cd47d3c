/*
 * Lists the rows of e_package one page at a time, with an optional search on the package name.
 * Page_Load, the go-to-page button and the search button all end in DataToSource. That method
 * works out the page number, the total row count and the keyword from the query string and the
 * posted form. It then binds one page of rows to Repeater1 through DB.mfpagedr and writes pager
 * links that carry the keyword forward. The total can arrive as tl in the query string, so later
 * pages skip the count query.
 */
using System;
using System.Text;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

using Newtonsoft.Json;
using FeiShareLibrary;
using Mvcbll;
using Mvccom;

namespace Obvavo.admin
{
    public partial class Packagemanage :System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!(IsPostBack))
            {
                Submithao.Attributes.Add("onclick","return val_num("+ gopage.ClientID.ToString() + ")");

                this.DataToSource(0);
            }
        }
        /// <summary>
        /// Hides Page.Master with a version cast to Admin; the cast throws InvalidCastException if
        /// the page runs under any other master type.
        /// </summary>
        public new Admin Master{
            get { return (Admin)base.Master; }
        }

        public string keyword="";
        
        /// <summary>
        /// A positive inp overrides the page number from the query string, and 0 keeps it; Search1
        /// passes 1 and the go-to-page button passes the typed number.
        /// </summary>
        private void DataToSource(int inp)
        {
            int pg = 1;
            int tl = 0;

            if (Request.QueryString["pg"] != null)
            {
                // Int16.Parse throws on a non-numeric pg or on any value above 32767.
                pg = Int16.Parse(Request.QueryString["pg"].ToString());
            }
            if (inp > 0)
            {
                pg = inp;
            }
            if (Request.QueryString["tl"] != null)
            {
                tl = Int32.Parse(Request.QueryString["tl"].ToString());
            }
            //
            //多表连接语句统一在此定义
            //
            string ptable = " e_package as a  ";

            string pfield = "a.id,a.pname,a.pfee,a.pdes,a.daypre,a.daypredes,a.daynext,a.daynextdes,a.pfixed,a.sortid";
            string pfield_sum = "a.sortid "; //调用存储过程计算“统计字段”     
            int psize = 18; //每页显示记录数                            
            string pcondition = " 1=1 ";
            


            string key_style = "";

            if (Request.QueryString["q"] != null)
            {
                key_style = Request.QueryString["q"].Trim().ToString();
            }
            if (key_style != "")
            {
                keyword = Fun.Urldecode(key_style);
            }

          
            // A posted search keyword starts a new result set, so tl is reset and the total is
            // counted again instead of reusing the count carried in the URL.
            if (Request.Form["key"]!= null && Request.Form["key"].ToString() != "")
            {

			    tl = 0;
			    keyword=Fun.haorep(Request.Form["key"].ToString());   
            }


            if (keyword != null && keyword != "")
            {
                // Single quotes are doubled so that a quote in the keyword does not end the N'...'
                // literal; the keyword matches anywhere in pname.
                pcondition = pcondition + " and a.pname like  N'%" + keyword.Replace("'", "''") + "%' ";
            }

            

            SqlDataReader pdr = DB.mfpagedr(ptable, pfield, pfield_sum, psize, pg, 0, pcondition, "a.id");//调用存储过程生成记录集 
            try
            {
             
                Repeater1.DataSource = pdr;
                Repeater1.DataBind();
            }
            catch  {
                
                // Any exception thrown while binding shows this single placeholder row instead of
                // the list.
                noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
            }
            pdr.Close();
            pdr.Dispose();

            int totalpage = 0; int MaxNumber = 0;
            // A nonzero tl from the query string is used as the total as it is, without querying.
            if (tl != 0) { MaxNumber = Int32.Parse(tl.ToString()); }
            else
            {
                string sql = "";
                sql = "select count(" + pfield_sum + ") from " + ptable + " where " + pcondition;
                MaxNumber = DB.ExecuteScalar(sql);
            }
            // This is a ceiling division, for example 40 rows at 18 per page gives 40/18=2,
            // |-2|=2, plus 1 for the remainder of 4, so 3 pages; 36 rows gives 2 pages and 0 rows
            // gives 0.
            totalpage = Math.Abs(MaxNumber / psize * -1) + (MaxNumber % psize == 0 ? 0 : 1);

            string njquery = "";

          

            // The keyword is URL-encoded in the character set named by Fun.Webcode, and is read
            // back through Fun.Urldecode on the next request.
            if (keyword != "")
            { string webcode = Fun.Webcode; njquery = njquery + "&amp;q=" + HttpUtility.UrlEncode(keyword, System.Text.Encoding.GetEncoding(webcode)); }
            if (njquery != "")
            {
                // Drops the leading "&amp;" (5 characters) so the pager gets "q=..." without a
                // leading separator.
                njquery = njquery.Substring(5, njquery.Length - 5);
            }


            Showpage sp = new Showpage();
          
            Message.Text = sp.morepages("Packagemanage.aspx", totalpage, MaxNumber, pg, psize, njquery);
            
        }

        protected void Submithao_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");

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
                // An empty box shows an alert and sends the browser back one history step without
                // rebinding.
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
            }
        }
        protected string leftmore(string str,int len)
        {
            return Fun.leftmore(str,len);
        }

       

        protected void Search1_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");

            // Searching always restarts at page 1; DataToSource itself reads the keyword from the
            // posted key field.
            this.DataToSource(1);
        }
    }
}
