/*
 * Manages the site title, keywords and description rows in mvc_seo. Page_Load rebinds GridView1 on
 * every request, which also resets the form to add mode. The grid's paging, edit and delete
 * events, and the add, edit and page-jump buttons, then act on that grid. Editing loads a row into
 * the text fields and keeps its id in Edit.CommandArgument for Edit_Click. Adds and edits are
 * accepted only when the title contains Data.Bkname, and adding stops once the table holds two
 * rows.
 */
using System;
using System.Data;
using FeiShareLibrary;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Obvavo.admin
{
    public class Seomanage : System.Web.UI.Page
    {
        protected Literal msg1;
        protected GridView GridView1;
        protected Label Message;
        protected TextBox gopage;
        protected Button Submithao;
        protected HtmlGenericControl Label1;
        protected HtmlGenericControl Label2;
        protected DropDownList classid_txt;
        protected TextBox title_txt;
        protected TextBox keywords_txt;
        protected TextBox description_txt;
        protected Button Add;
        protected Button Edit;
        protected ValidationSummary ValidationSummary1;

        public Admin Master
        {
            get { return ((Admin)base.Master); }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs the client function val_num on the page box's ClientID; if it returns false,
            // the jump postback is cancelled.
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            // This rebind runs before any event handler, so handlers that need edit mode switch
            // the buttons and labels back after it.
            GridView1ToSource();   
        }

        private void GridView1ToSource()
        {
            // Both strings are appended after the "order by id" clause; strwhere is empty and
            // orderby is a single space.
            string strwhere = "";
            string orderby = " ";
            string query = "select id,classid,title,keywords,description from mvc_seo where 1=1  order by id  ";


            query = query + strwhere + orderby;
            DataSet rs = DB.ExecuteDataset(query, null);
            GridView1.DataSource = rs;
            GridView1.DataBind();
            // The record count covers every row in the table, while the page count comes from the
            // bound grid's paging.
            int recordCount = rs.Tables[0].Rows.Count;

            ShowPageStatus(recordCount);
            
            Add.Visible = true;
            Edit.Visible = false;
            Label1.Visible = true;
            Label2.Visible = false;
        }

        private void ShowPageStatus(int nRecords)
        {
            // PageIndex is zero-based, so index 0 is shown as page 1.
            Message.Text = "共有<b><FONT color= #ff0000> " + nRecords.ToString() + " </FONT></b>笔数据记录。总共有<b><FONT color= #ff0000> " + GridView1.PageCount.ToString() + " </FONT></b>页，目前是第<b><FONT color= #ff0000> " + (GridView1.PageIndex + 1).ToString() + " </FONT></b>页。";
        }

        protected void haopage(object sender, GridViewPageEventArgs e)
        {
            // The new index is set before rebinding so the requested page is displayed.
            GridView1.PageIndex = e.NewPageIndex;
            GridView1ToSource();
        }

        protected void haoedit(object sender, GridViewEditEventArgs e)
        {                
            Mvcbll.Mvc_adminjbbll.Verifi("haosee", null);
            Add.Visible = false;
            Edit.Visible = true;
            Label1.Visible = false;
            Label2.Visible = true;

            // The row's DataKey holds its id, and the cast requires that key to be an int.
            int id = (int)GridView1.DataKeys[e.NewEditIndex].Value;
            string query = "select id,classid,title,keywords,description from mvc_seo where id=" + id.ToString() + " ";
            using (DataTable dtable = DB.ExecuteReader(query, null))
            {
                foreach (DataRow drow in dtable.Rows)
                {
                    string classids = drow.ItemArray[1].ToString();
                    // A stored classid with no matching dropdown item makes the SelectedValue
                    // assignment throw; the catch then assigns null instead.
                    try
                    {
                        classid_txt.SelectedValue = classids.ToString();
                    }
                    catch
                    {
                        classid_txt.SelectedValue = null;
                    }

                    string title = drow.ItemArray[2].ToString();
                    title_txt.Text = title;
                    string keywords = drow.ItemArray[3].ToString();
                    keywords_txt.Text = keywords;
                    string description = drow.ItemArray[4].ToString();
                    description_txt.Text = description;
                    // Edit_Click sends this value as @id.
                    Edit.CommandArgument = id.ToString();        
                }
            }
        }

        protected void Haodel(object sender, GridViewDeleteEventArgs e)
        {
            // Deletes the row by its DataKey and writes an alert that reloads the page. The
            // response is not ended here.
            Mvcbll.Mvc_adminjbbll.Verifi("admindel", null);

            string query = "delete from mvc_seo where id=" + (int)GridView1.DataKeys[e.RowIndex].Value;
            int rs = DB.ExecuteNonQuery(query, null);
            Response.Write("<script>alert('标题信息删除成功！');this.location.href='Seomanage.aspx';</script>");


        }

        protected void Add_Click(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("adminadd", null);

            string classid = classid_txt.SelectedValue;
            string title = Fun.haorep(title_txt.Text);
            string keywords = Fun.haorep(keywords_txt.Text);
            string description = Fun.haorep(description_txt.Text);

            // The title must contain Data.Bkname. The insert runs only while the table has 0 or 1
            // rows; with 2 or more rows it alerts instead.
            if (title.Contains(Data.Bkname))
            {
                int rs0 = DB.ExecuteScalar("select count(id) from mvc_seo ",null);
                if (rs0 < 2)
                {
                    string query = "insert into mvc_seo (classid,title,keywords,description) values (@classid,@title,@keywords,@description )";
                    SqlParameter[] parms = new SqlParameter[] {
                        new SqlParameter("@classid", classid),
                        new SqlParameter("@title", title),
                        new SqlParameter("@keywords", keywords),
                        new SqlParameter("@description", description)
                    };
                    int rs = DB.ExecuteNonQuery(query, parms);
                    query = null;

                    Response.Write("<script>alert('网站标题信息添加成功！');this.location.href='Seomanage.aspx';</script>");
                }
                else
                    Response.Write("<script>alert('信息已经添加，请勿重复添加！');this.location.href='Seomanage.aspx';</script>");
            }
            else
            {
                msg1.Text = "<div class=\"msg1\">没有添加成功！您的网站标题中应含有所授权的报刊名称！</div>";
            }
        }

        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("adminedit", null);

            // The class id is not part of the update; only the title, keywords and description
            // change.
            string title = Fun.haorep(title_txt.Text);
            string keywords = Fun.haorep(keywords_txt.Text);
            string description = Fun.haorep(description_txt.Text);

            if (title.Contains(Data.Bkname))
            {
                string query = "update mvc_seo set title=@title,keywords=@keywords,description=@description where id=@id";
                SqlParameter[] parms = new SqlParameter[] {
                    new SqlParameter("@title", title),
                    new SqlParameter("@keywords", keywords),
                    new SqlParameter("@description", description),
                    new SqlParameter("@id", Edit.CommandArgument)
                };
                int rs = DB.ExecuteNonQuery(query, parms);
                query = null;

                Response.Write("<script>alert('网站标题信息修改成功！');this.location.href='Seomanage.aspx';</script>");
            }
            else
            {
                msg1.Text = "<div class=\"msg1\">没有修改成功！您的网站标题中应含有所授权的报刊名称！</div>";
                // Edit mode is restored because Page_Load's rebind switched the form back to add
                // mode.
                Add.Visible = false;
                Edit.Visible = true;
                Label1.Visible = false;
                Label2.Visible = true;
            }

        }

        protected void Submithao_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            string Pagenum = "";
            Pagenum = gopage.Text.ToString();
            if (Pagenum.Length > 0)
            {
                // Fun.Toint converts the text, so "3" sets PageIndex to 2.
                int ys = Fun.Toint(Pagenum);
                // A result of 0 or below keeps the current page.
                if (ys <= 0)
                {
                    GridView1ToSource();
                }
                else
                {
                    GridView1.PageIndex = ys - 1;
                    GridView1ToSource();
                }
            }
            else
            {
                // An empty page box shows an alert and steps back in the browser history.
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
            }
        }

        protected string leftmore(string str, int len)
        {
           return Fun.leftmore(str,len);
        }
        /// <summary>
        /// Gives labels for class ids "1" and "2"; any other value returns an empty string.
        /// </summary>
        protected string Classn(string classid)
        {
            string classn = "";
            if (classid == "1")
                classn = "首页信息";
            else if (classid == "2")
                classn = "内页信息";
            return classn;
        }
    }
}
