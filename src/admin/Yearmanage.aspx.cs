/*
 * Admin page that lists, adds, edits and deletes years in the e_year table through a GridView.
 * Every page load rebinds the grid from a fresh select and resets the form to add mode. The edit
 * handler then switches to edit mode, fills the text box and stores the year being changed in the
 * Edit button's CommandArgument, which Edit_Click later reads as the old year to match. Add, edit
 * and delete each call Mvc_adminjbbll.Verifi with their own action name before touching data. Each
 * then writes a script that alerts and reloads the page.
 */
namespace Obvavo.admin
{
    using System;
    using System.Data;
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

    /// <summary>
    ///年份管理
    ///</summary>
    public class Yearmanage : System.Web.UI.Page
    {
        protected GridView GridView1;
        protected Label Message;
        protected TextBox gopage;
        protected Button Submithao;
        protected HtmlGenericControl Label1;
        protected HtmlGenericControl Label2;
        protected TextBox years_txt;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected RegularExpressionValidator RegularExpressionValidator7;
        protected Button Add;
        protected Button Edit;
        protected ValidationSummary ValidationSummary1;

        /// <summary>
        /// Returns the master page cast to Admin; the cast throws at run time if the page is hosted
        /// by a master of another type.
        /// </summary>
        public Admin Master
        {
            get { return (Admin)base.Master; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            //跳转用
            Submithao.Attributes.Add("onclick", "return val_num(" + this.gopage.ClientID.ToString() + ")");
            // Runs on every request, postbacks included, so the grid is rebound before any event
            // handler runs. The form also returns to add mode unless a handler such as haoedit
            // changes it.
            this.GridView1ToSource();
        }

        /// <summary>
        /// 将数据绑定到数据源需要修改的部分.
        /// </summary>
        private void GridView1ToSource()
        {
            // uploginid and sqlwherestr are appended to the select text as they stand, so any
            // filter has to be placed in them as SQL.
            String uploginid = "";//暂时屏蔽登陆ID
            String sqlwherestr = " ";
            string strSqlupdate = "select years from e_year   ";
            strSqlupdate = strSqlupdate + uploginid + sqlwherestr;
            DataSet dsupdate = DB.ExecuteDataset(strSqlupdate, null);
            this.GridView1.DataSource = dsupdate;
            this.GridView1.DataBind();
            // The count covers every row returned, not just the current page, because the whole
            // table is bound and the GridView slices pages from it.
            int allint = dsupdate.Tables[0].Rows.Count;
            this.ShowPageStatus(allint);

            // Resetting to add mode here means any rebind, such as a page change, leaves edit
            // mode.
            Add.Visible = true;
            Edit.Visible = false;
            Label1.Visible = true;
            Label2.Visible = false;
        }

        private void ShowPageStatus(int nRecords)
        {
            // PageCount and PageIndex are read after DataBind, so they reflect the data just
            // bound; for example, PageIndex 2 is shown as page 3.
            this.Message.Text = "共有<b><FONT color= #ff0000> " + nRecords.ToString() + " </FONT></b>笔数据记录。总共有<b><FONT color= #ff0000> " + this.GridView1.PageCount.ToString() + " </FONT></b>页，目前是第<b><FONT color= #ff0000> " + (this.GridView1.PageIndex + 1).ToString() + " </FONT></b>页。";
        }

        protected void haopage(object sender, GridViewPageEventArgs e)
        {
            // Stores the requested index, then rebinds so the grid shows that page.
            this.GridView1.PageIndex = e.NewPageIndex;
            this.GridView1ToSource();
        }

        protected void haoedit(object sender, GridViewEditEventArgs e)
        {
            Add.Visible = false;
            Edit.Visible = true;
            Label1.Visible = false;
            Label2.Visible = true;

            // The row's data key is read as an int and is the year itself. It is used both to look
            // the row up and, via Edit.CommandArgument, as the old year in Edit_Click.
            int bq_id = (int)this.GridView1.DataKeys[e.NewEditIndex].Value;

            //获得编辑id
            //绑定编辑控件

            string strSqlupdate = "select years from e_year where years=@years ";
            SqlParameter[] parsupdate = { new SqlParameter("@years", SqlDbType.Int) };
            parsupdate[0].Value = bq_id;

            using (DataTable dsupdate = DB.ExecuteReader(strSqlupdate, parsupdate))
            {
                foreach (DataRow dr in dsupdate.Rows)
                {
                    // The query matches on years, so only rows with that year come back, and each
                    // one writes the same values into the text box and CommandArgument.
                    int fid = Fun.Toint(dr.ItemArray[0].ToString());
                    years_txt.Text = fid.ToString();
                    Edit.CommandArgument = bq_id.ToString();
                }
            }

        }

        protected void Haodel(object sender, GridViewDeleteEventArgs e)
        {
            //验证权限，是否会员
            Mvc_adminjbbll.Verifi("admindel");

            //获得要删除的IDarticleid
            int ctypeid = (int)this.GridView1.DataKeys[e.RowIndex].Value;

            //执行删除语句
            SqlParameter[] parsdel = {
								   new SqlParameter("@years",SqlDbType.Int)
							   };
            parsdel[0].Value = ctypeid;

            string strSqldel = "delete from e_year where years=@years ";
            int boolSqldel = DB.ExecuteNonQuery(strSqldel, parsdel);

            // The script alerts and then reloads Yearmanage.aspx, so the grid is rebuilt by a
            // fresh request.
            Response.Write("<script>alert('年份删除成功！');this.location.href='Yearmanage.aspx';</script>");
        }

        protected void Add_Click(object sender, EventArgs e)
        {
            //验证权限，是否会员
            Mvc_adminjbbll.Verifi("adminadd");

            int years = Fun.Toint(this.years_txt.Text);
            E_yearbll mzhanbll = new E_yearbll();
            int resultstr = mzhanbll.Insert(years);
            Response.Write("<script>alert('年份添加成功！');this.location.href='Yearmanage.aspx';</script>");
        }

        protected void Edit_Click(object sender, EventArgs e)
        {
            //验证权限，是否会员
            Mvc_adminjbbll.Verifi("adminedit");

            int years = Fun.Toint(this.years_txt.Text);
            // haoedit set CommandArgument to the year being edited, which keys the update, while
            // years_txt holds the new value. For example, editing 2019 to 2020 runs the update
            // with @years 2020 and @oldyears 2019.
            int edit = Fun.Toint(this.Edit.CommandArgument.ToString());
            string strSqlupdate = "update e_year set years=@years  where years=@oldyears ";

            SqlParameter[] parsupdate = {
								   new SqlParameter("@years",SqlDbType.Int),
                                new SqlParameter("@oldyears",SqlDbType.Int)
							   };
            parsupdate[0].Value = years;
            parsupdate[1].Value = edit;
            int boolSqlupdate = DB.ExecuteNonQuery(strSqlupdate, parsupdate);
            strSqlupdate = null;

            Response.Write("<script>alert('年份修改成功！');this.location.href='Yearmanage.aspx';</script>");
        }

        protected void Submithao_Click(object sender, EventArgs e)
        {
            // Re-adds the same client-side onclick as Page_Load, which calls val_num with the text
            // box's client id before posting.
            Submithao.Attributes.Add("onclick", "return val_num(" + this.gopage.ClientID.ToString() + ")");
            String Pagenum = "";
            Pagenum = gopage.Text.ToString();
            if (Pagenum.Length > 0)
            {
                int num = Fun.Toint(Pagenum);
                // A page number that converts to 0 or below keeps the current page index and just
                // rebinds.
                if (num <= 0)
                {
                    this.GridView1ToSource();
                }
                else
                {
                    // Input is one-based while PageIndex is zero-based: entering 3 selects index
                    // 2.
                    this.GridView1.PageIndex = num - 1;
                    GridView1ToSource();
                }
            }
            else
            {
                // An empty box alerts and sends the browser one step back in history instead of
                // rebinding.
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
            }
        }

    }
}
