/*
 * Shows one page of messages from mvc_msg in a repeater, with a numbered pager below. DataToSource
 * asks DB.bigpagedr for one page of rows through a reader, binds them and closes the reader. It
 * then takes the total from the tl query value or from a count query and builds the pager from it.
 * Page_Load calls it on every request, postbacks included. A page-jump postback therefore binds
 * the query-string page first, and Submithao_Click then rebinds the requested page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Mvccom;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public class Msgmanage : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Repeater Repeater1;
        protected System.Web.UI.WebControls.Literal noms;
        protected System.Web.UI.WebControls.Literal Message;
        protected System.Web.UI.WebControls.TextBox gopage;
        protected System.Web.UI.WebControls.Button Submithao;

        public new Admin Master
        {
            get
            {
                return (Admin)base.Master;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {

            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");

            DataToSource(0);
        }

        // 分页绑定数据
        private void DataToSource(int inp)
        {
            int pa = 1;
            string newstitle = "";
            int tl = 0;
            if (Request.QueryString["pg"] != null)
                pa = Int16.Parse(Request.QueryString["pg"].ToString());
            if (inp > 0)
                pa = inp;
            if (Request.QueryString["tl"] != null)
                tl = Int32.Parse(Request.QueryString["tl"].ToString());

            string tbname = " mvc_msg ";
            string tbfile = "id,contact,company,email,des,isshow,isreply,isshow,addtime";
            string keyfield = "id";
            int pagesize = 18;//设置一页显示的记录数
            // The 1=1 base lets further and-clauses be appended without checking whether a filter
            // is already there.
            string pagefilter = " 1=1 ";
            if (newstitle != null && newstitle != "")
                pagefilter = pagefilter + " and company like '%" + newstitle + "%' ";
            SqlDataReader dr = DB.bigpagedr(tbname, tbfile, keyfield, pagesize, pa, 1, pagefilter);
            try
            {
                Repeater1.DataSource = dr;
                Repeater1.DataBind();
            }
            catch
            {
                noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
            }
            // The reader is closed after binding whether or not the binding failed.
            dr.Close();
            dr.Dispose();

            int pagecount = 0;
            int total = 0;
            // A nonzero tl query value is taken as the total, which skips the count query.
            if (tl != 0)
                total = int.Parse(tl.ToString());
            else
            {
                string sqltotal = "";
                sqltotal = "select count(" + keyfield + ") from " + tbname + " where " + pagefilter;
                total = DB.ExecuteScalar(sqltotal, null);
            }

            // Rounds up: 40 messages at 18 per page give 2 full pages plus 1 for the remainder of
            // 4, so 3 pages.
            pagecount = System.Math.Abs(total / pagesize * -1) + (total % pagesize == 0 ? 0 : 1);
            string pgurl = "";
            Showpage sp = new Showpage();
            Message.Text = sp.morepages("Msgmanage.aspx", pagecount, total, pa, pagesize, pgurl);//多功能分页函数
        }

        // 列表分页
        protected void Submithao_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");

            string thegopage = "";
            thegopage = gopage.Text.ToString();
            if (thegopage.Length > 0)
            {
                int na = Fun.Toint(thegopage);
                DataToSource(na);
            }
            else
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
        }
        // 返回字符串长度
        protected string leftmore(string str, int len)
        {
            return Fun.leftmore(str, len);
        }
        public string Isreply(object isreply, object isshow)
        {
            string reply = "";
            Boolean bl = false;
            // A null isreply counts as not replied; otherwise Convert.ToBoolean parses its text,
            // accepting True or False in any case and throwing on anything else.
            if (isreply == null)
                bl = false;
            else
                bl = System.Convert.ToBoolean(isreply.ToString());
            if (bl)
                reply = "<span style=\"color:green\">已回复</span>";
            else
                reply = "未回复";
            return reply;
        }

    }

}
