/*
 * Lists the logged-in admin's stored emails from e_body, 18 per page, with an optional title
 * search. DataToSource picks the page from the pg query value, or from its argument when that is
 * positive. It then filters by adminid and keyword, binds the paged reader to Repeater1, works out
 * the page count and writes the pager into Message. Page_Load, the page-jump button and the search
 * button all go through DataToSource. State, ValidState and SendState turn flag columns into
 * coloured labels for the repeater rows.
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
    public partial class Dingyueemailmanage : System.Web.UI.Page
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
            if ( ! IsPostBack)
            {
                // Ties the client-side val_num check on the jump box to the button before any
                // postback.
                Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
                DataToSource(0);
            }
            
        }//void
        private void DataToSource(int inp)
        {
            int intPg;
            int intTl = 0;
            intPg = 1;
            // Int16.Parse throws for a pg value that is not numeric or is above 32767.
            if (Request.QueryString["pg"] != null) intPg = Int16.Parse(Request.QueryString["pg"].ToString());
            // A positive argument wins over the query value: the jump button passes the typed
            // page, and the search passes 1 to start again at the first page.
            if (inp > 0) intPg = inp;
            // A tl value from the query is used as the row total, so the count query below is
            // skipped.
            if (Request.QueryString["tl"] != null) intTl = int.Parse(Request.QueryString["tl"].ToString());

            int adminid = Fun.Toint(Session["Id"].ToString());
            string Table = " e_body ";
            string Column = "id,fromemail,fromchen,toemail,title,bodystr,addfile,bodycode,htmltype,issend,istxt,addtime";
            string PK = "id";
            int Psize = 18;
            // Limits both the page query and the count to rows owned by this admin.
            string Where = "  adminid=" + adminid.ToString();
         
 
            #region
            string strKeyword = "";
            if (Request.QueryString["q"] != null) strKeyword = Request.QueryString["q"].Trim().ToString();
            if (strKeyword != "")
            {
                 // The keyword comes from the pager link's q value; a posted search key, when
                 // present, replaces it.
                 keyword = Fun.Urldecode(strKeyword);
      
            }
            if (Request.Form["key"] != null && Request.Form["key"].ToString() != "")
                keyword = Fun.haorep(Request.Form["key"].ToString());
           
            #endregion
            if (keyword != null && keyword != "")
                Where = Where + " and title like  N'%" + keyword.Replace("'", "''") + "%' ";
  

            SqlDataReader dr = DB.mfpagedr(Table, Column, PK, Psize, intPg, 1, Where, "id");
           
            try
            {
                // If binding throws, the no-records row is shown instead; the reader is closed
                // afterwards on both paths.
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
            if (intTl != 0) PsizeRow = int.Parse(intTl.ToString());
            else
            {
                string sqlRow;
                sqlRow = "select count(" + PK + ") from " + Table + " where " + Where;
                PsizeRow = DB.ExecuteScalar(sqlRow, null);
            }
            // This is the ceiling of rows divided by page size. For 40 rows it is 40/18 = 2, plus
            // 1 for the 4 left over, giving 3 pages; 36 rows give exactly 2.
            intTp = Math.Abs(PsizeRow / Psize * -1) + ((PsizeRow % Psize == 0) ? 0 : 1);

            //调用分页处理
            string strParm = "";
            if (keyword != "")
            {
                string charsettype = Fun.Webcode;//GB2312, UTF-16, UTF-8
                // The keyword is encoded in the site's Fun.Webcode charset so the next page's q
                // value carries it back.
                strParm = strParm + "&amp;q=" +
                   System.Web.HttpUtility.UrlEncode(keyword, System.Text.Encoding.GetEncoding(charsettype));
                       }

            // Removes the leading "&amp;" (five characters), so the string passed to the pager
            // starts with q=.
            if (strParm != "") strParm = strParm.Substring(5, strParm.Length - 5);

            Mvccom.Showpage showpage = new Mvccom.Showpage();
            Message.Text = showpage.morepages("Dingyueemailmanage.aspx", intTp, PsizeRow, intPg, Psize, strParm);

        }
        
        
        
        protected  void Submithao_Click(object sender, System.EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            string pageNo = "";
            pageNo = gopage.Text.ToString();
            // An empty box alerts and goes back. A typed value is converted with Fun.Toint, and a
            // result of 0 or less leaves DataToSource on the pg query page.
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
        /// A null value shows the red label; anything else goes through Convert.ToBoolean.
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
        /// <summary>
        /// Labels the issend column green when set and red otherwise.
        /// </summary>
        protected string SendState(object issend)
        {
            string sOut = "";
            bool flag = false;
            if (issend == null)
                flag = false;
            else
            flag = Convert.ToBoolean(issend);

            if (flag)
                sOut = "<span style=\"color:green\">发送</span>";
            else
                sOut = "<span style=\"color:red\">未发送</span>";

            return sOut;

        }//str

        protected void Search1_Click(object sender, System.EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            DataToSource( 1);
        }
    }
}
