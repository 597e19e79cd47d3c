/*
 * Lists subscriber rows from e_reader, 18 per page, with an optional email search. It also lets
 * the admin queue or unqueue selected subscribers and reset sending. DataToSource follows the same
 * paging flow as the email list page but with no admin filter. The State, ValidState, SendState
 * and DuiState helpers turn row flags into coloured labels. The addsend and delsend handlers pass
 * the posted selid value to E_readerbll, reset calls Updatenosend, and each then alerts and
 * reloads the current URL.
 */
using System;    
using System.Data.SqlClient;
using System.Text;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
using Mvcbll;
using Mvcmode;



namespace Obvavo.admin
{
    public partial class Dingyuemanage : System.Web.UI.Page
    {
        new public Admin Master
        {
            get { return (Admin)base.Master; }
        }
   
   #region
        public int typeid = 0;
        public string keyword = "";
        #endregion

        protected void Page_Load(object sender, System.EventArgs e)
        {
            typeid = E_settingbll.Sitesetting.E_type;

 
            // Set on every request, so both buttons keep their Win_open scripts after postbacks;
            // they differ only in passing s=1 or s=0 to Dingyuesend.aspx.
            Allemail.Attributes.Add("onclick", "Win_open('Dingyuesend.aspx?s=1');");
            Sendtoemail.Attributes.Add("onclick", "Win_open('Dingyuesend.aspx?s=0');");
            if (!IsPostBack)
            {
                Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
                DataToSource(0);
            }
            
        }//void
        private void DataToSource(int inp)
        {
            int intPg;
            int intTl = 0;
            intPg = 1;
            // Int16.Parse throws for a pg value that is not numeric or is above 32767; a positive
            // argument then overrides it.
            if (Request.QueryString["pg"] != null) intPg = Int16.Parse(Request.QueryString["pg"].ToString());
            if (inp > 0) intPg = inp;
            if (Request.QueryString["tl"] != null) intTl = int.Parse(Request.QueryString["tl"].ToString());

            string Table = " e_reader ";
            string Column = "id,chenname,email,issend,isvalid,isding,isdui,addtime";
            string PK = "id";
            int Psize = 18;
            // "1=1" lets the keyword clause be appended with " and " whether or not a search is
            // given.
            string Where = "  1=1 ";
         
 
            #region
            string strKeyword = "";
            if (Request.QueryString["q"] != null) strKeyword = Request.QueryString["q"].Trim().ToString();
            if (strKeyword != "")
            {
                 keyword = Fun.Urldecode(strKeyword);
      
            }
            if (Request.Form["key"] != null && Request.Form["key"].ToString() != "")
                keyword = Fun.haorep(Request.Form["key"].ToString());
           
            #endregion
            if (keyword != null && keyword != "")
                Where = Where + " and email like  '%" + keyword.Replace("'", "''") + "%' ";
  

            SqlDataReader dr = DB.mfpagedr(Table, Column, PK, Psize, intPg, 1, Where, "id");
           
            try
            {
                // If binding throws, the no-records row is shown; the reader is closed afterwards
                // either way.
                Repeater1.DataSource = dr;
                Repeater1.DataBind();

            }
            catch
            {
                noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
            }

            //关闭记录集
            dr.Close();
            dr.Dispose();

            
            //计算总页数
            int intTp = 0;
            int PsizeRow = 0;
            // A tl value from the pager link saves the count query on later pages.
            if (intTl != 0) PsizeRow = int.Parse(intTl.ToString());
            else
            {
                string sqlRow;
                sqlRow = "select count(" + PK + ") from " + Table + " where " + Where;
                PsizeRow = DB.ExecuteScalar(sqlRow, null);
            }
            // This is the ceiling of rows divided by 18. For example 18 rows give 1 page, 19 give
            // 2, and 0 give 0.
            intTp = Math.Abs(PsizeRow / Psize * -1) + ((PsizeRow % Psize == 0) ? 0 : 1);

            //调用分页处理
            string strParm = "";
            if (keyword != "")
            {
                string charsettype = Fun.Webcode;//GB2312, UTF-16, UTF-8
                strParm = strParm + "&amp;q=" +
                   System.Web.HttpUtility.UrlEncode(keyword, System.Text.Encoding.GetEncoding(charsettype));
                       }

            // Removes the leading five-character "&amp;" so the pager gets a string starting with
            // q=.
            if (strParm != "") strParm = strParm.Substring(5, strParm.Length - 5);

            Mvccom.Showpage showpage = new Mvccom.Showpage();
            Message.Text = showpage.morepages("Dingyuemanage.aspx", intTp, PsizeRow, intPg, Psize, strParm);

        }
        
        
        
        protected  void Submithao_Click(object sender, System.EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            string pageNo = "";
            pageNo = gopage.Text.ToString();
            // An empty box alerts and goes back. A typed value converted by Fun.Toint to 0 or less
            // leaves DataToSource on the pg query page.
            if (pageNo.Length > 0)
            {
                int intPg=Fun.Toint(pageNo);
                DataToSource(intPg);
            }
            else Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");

        }


        protected string leftmore(string str, int len)
        {
            return Fun.leftmore(str, len);
        }
        /// <summary>
        /// Labels the isding flag; null is treated as false.
        /// </summary>
        protected string State(object isding)
        {
            string sOut = "";
            bool flag = false;
            if (isding == null)
                flag = false;
            else
                 flag = Convert.ToBoolean(isding);

            if (flag)
                sOut = "<span style=\"color:green\">正常</span>";
            else
                sOut = "<span style=\"color:red\">取消</span>";

            return sOut;

        }//str
        protected string ValidState(object isvalid)
        {
            string sOut = "";
            bool flag = false;
            if (isvalid == null)
                flag = false;
            else
            flag = Convert.ToBoolean(isvalid);

            if (flag)
                sOut = "<span style=\"color:green\">有效</span>";
            else
                sOut = "<span style=\"color:red\">无效</span>";

            return sOut;

        }//str
        protected string SendState(object issend)
        {
            string sOut = "";
            bool flag = false;
            if (issend == null)
                flag = false;
            else
            flag = Convert.ToBoolean(issend);

            if (flag)
                sOut = "<span style=\"color:green\">已发送</span>";
            else
                sOut = "<span style=\"color:red\">未发送</span>";

            return sOut;

        }//str
        /// <summary>
        /// Labels whether the row's isdui flag is set, green when set and red otherwise.
        /// </summary>
        protected string DuiState(object isdui)
        {
            string sOut = "";
            bool flag = false;
            if (isdui == null)
                flag = false;
            else
            flag = Convert.ToBoolean(isdui);

            if (flag)
                sOut = "<span style=\"color:green\">队列任务中</span>";
            else
                sOut = "<span style=\"color:red\">未加入队列</span>";

            return sOut;

        }//str

        protected void Search1_Click(object sender, System.EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            DataToSource( 1);
        }

        protected void addsend_Click(object sender, System.EventArgs e)
        {
            // PathAndQuery keeps the pg and q values, so the reload returns to the same page and
            // search; it is JavaScript-encoded before going into the script.
            string thispage = Request.Url.PathAndQuery;
            string selid = "";
            // When several inputs named selid are posted, ASP.NET joins their values with commas;
            // with none, an empty string is passed on.
            if (Request.Form["selid"] != null)
                selid = Request.Form["selid"].ToString();
          
            E_readerbll readerbll = new E_readerbll();
            readerbll.Updatetodui(selid);
            Response.Write("<script>alert('所选订阅邮件邮件已加入发送队列任务！');this.location.href='" + HttpUtility.JavaScriptStringEncode(thispage) + "';</script>");
        }
        protected void delsend_Click(object sender, System.EventArgs e)
        {
            string thispage = Request.Url.PathAndQuery;
            string selid = "";
            if (Request.Form["selid"] != null)
                selid = Request.Form["selid"].ToString();

            E_readerbll readerbll = new E_readerbll();
            // Same flow as addsend but calls Updatenodui for the selected values.
            readerbll.Updatenodui(selid);
            Response.Write("<script>alert('所选订阅邮件已取消发送任务！');this.location.href='" + HttpUtility.JavaScriptStringEncode(thispage) + "';</script>");
        }
        protected void reset_Click(object sender, System.EventArgs e)
        {
            string thispage = Request.Url.PathAndQuery;
            E_readerbll readerbll = new E_readerbll();
            // Takes no selection; Updatenosend is called with no arguments, and the page then
            // reloads.
            readerbll.Updatenosend();
            Response.Write("<script>alert('所有邮件已更新为未发送状态！');this.location.href='" + HttpUtility.JavaScriptStringEncode(thispage) + "';</script>");
        }
    }
}
