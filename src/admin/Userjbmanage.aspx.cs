/*
 * Lists the rows of mvc_userjb in a paged grid and adds, edits or deletes them; each row holds a
 * name and seven flags. Page_Load rebinds the grid on every request, postbacks included, and puts
 * the form into add mode. haoedit then switches to edit mode, fills the form from one row and
 * stores its id in Edit.CommandArgument, which Edit_Click reads back as @id. Add_Click, Edit_Click
 * and Haodel each call Mvc_adminjbbll.Verifi first, change the table, and reply with a script that
 * alerts and reloads the page.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Mvcmode;
using Mvcbll;

namespace Obvavo.admin
{
    public partial class Userjbmanage : System.Web.UI.Page
    {
        public Admin Master
        {
            get { return ((Admin)base.Master); }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // The client-side val_num check receives the textbox's client id and runs before the
            // page-number postback.
            Submithao.Attributes.Add("onclick", "return val_num(" + this.gopage.ClientID.ToString() + ")");
            GridView1ToSource();
        }
        /// <summary>
        /// Loads the whole table, ordered by id, into a DataSet and lets the GridView page it in
        /// memory, so PageIndex alone picks the visible page. strwhere and orderby are appended
        /// after the ORDER BY; both are empty or blank, which leaves the query unchanged. Every
        /// rebind also resets the form to add mode and hides Edit.
        /// </summary>
        private void GridView1ToSource()
        {
            string strwhere = "";//初始化搜索条件
            string orderby = " ";
            string Cmdstr = "select id,jbname,haoadd,haoedit,haodel,haomove,haofp,ismanage,delmanage from mvc_userjb where 1=1 order by id  ";
           
            Cmdstr += strwhere + orderby;
            DataSet ds = FeiShareLibrary.DB.ExecuteDataset(Cmdstr, null);
            this.GridView1.DataSource = ds;
            this.GridView1.DataBind();
            // n counts every row in the table, not only the current page.
            int n = ds.Tables[0].Rows.Count;
            ShowPageStatus(n);//显示页面统计信息
            
            Add.Visible = true;
            Edit.Visible = false;
            Label1.Visible = true;
            Label2.Visible = false;
        }
        /// <summary>
        /// PageCount and PageIndex are read after DataBind, so they match the current binding. The
        /// page shown is PageIndex + 1, so index 0 displays as page 1.
        /// </summary>
        private void ShowPageStatus(int nRecords)
        {
            this.Message.Text = "共有<b><FONT color= #ff0000> " + nRecords.ToString() + " </FONT></b>笔数据记录。" +
                                  "总共有<b><FONT color= #ff0000> " + this.GridView1.PageCount.ToString() + " </FONT></b>页，" +
                                  "目前是第<b><FONT color= #ff0000> " + (this.GridView1.PageIndex + 1).ToString() + " </FONT></b>页。";
        }

      
        /// <summary>
        /// The new index must be set before rebinding for the grid to show that page.
        /// </summary>
        protected void haopage(object sender, GridViewPageEventArgs e)
        {
            this.GridView1.PageIndex = e.NewPageIndex;
            GridView1ToSource();
        }
        
        /// <summary>
        /// Handles a row's edit command. It switches the buttons and labels to edit mode, takes the
        /// row's key from DataKeys, reads that row again and copies the name and flags into the
        /// form. Because the handler runs after Page_Load's rebind, its visibility settings are the
        /// ones that take effect.
        /// </summary>
        protected void haoedit(object sender, GridViewEditEventArgs e)
        {
            Mvc_adminjbbll.Verifi("haosee", null);
            Add.Visible = false;
            Edit.Visible = true;
            Label1.Visible = false;
            Label2.Visible = true;
            int Haoid = (int)this.GridView1.DataKeys[e.NewEditIndex].Value;
            string jbname;
            bool haoadd=false;
            bool haoedit = false;
            bool haodel = false;
            bool haomove = false;
            bool haofp = false;
            bool ismanage = false;
            bool delmanage = false;
           
                     
            string ln;
            ln = "select jbname,haoadd,haoedit,haodel,haomove,haofp,ismanage,delmanage from mvc_userjb where id=" + Haoid.ToString() + " ";
            DataTable dt = FeiShareLibrary.DB.ExecuteReader(ln, null);
            try
            {
                foreach (DataRow dr in dt.Rows)
                {
                    jbname = dr.ItemArray[0].ToString();
                    jbname_txt.Text = jbname;
                    // A flag counts as false when its value is null or its text is empty, which
                    // covers DBNull because its ToString is empty. Otherwise Convert.ToBoolean
                    // converts it, so a bit value of 1 gives true.
                    if (dr.ItemArray[1] == null || dr.ItemArray[1].ToString()=="")
                        haoadd = false;
                    else
                        haoadd = Convert.ToBoolean(dr.ItemArray[1]);
                    if (dr.ItemArray[2] == null || dr.ItemArray[2].ToString()=="")
                        haoedit = false;
                    else
                        haoedit = Convert.ToBoolean(dr.ItemArray[2]);
                    if (dr.ItemArray[3] == null || dr.ItemArray[3].ToString()=="")
                        haodel = false;
                    else                        
                        haodel = Convert.ToBoolean(dr.ItemArray[3]);
                    if (dr.ItemArray[4] == null || dr.ItemArray[4].ToString()=="")
                        haomove = false;
                    else
                        haomove = Convert.ToBoolean(dr.ItemArray[4]);
                    if (dr.ItemArray[5] == null || dr.ItemArray[5].ToString()=="")
                        haofp = false;
                    else
                        haofp = Convert.ToBoolean(dr.ItemArray[5]);
                    if (dr.ItemArray[6] == null || dr.ItemArray[6].ToString()=="")
                        ismanage = false;
                    else
                        ismanage = Convert.ToBoolean(dr.ItemArray[6]);
                    if (dr.ItemArray[7] == null || dr.ItemArray[7].ToString()=="")
                        delmanage = false;
                    else
                        delmanage = Convert.ToBoolean(dr.ItemArray[7]);
                    haoadd_txt.Checked = haoadd;
                    haoedit_txt.Checked = haoedit;
                    haodel_txt.Checked = haodel;
                    haomove_txt.Checked = haomove;
                    haofp_txt.Checked = haofp;
                    ismanage_txt.Checked = ismanage;
                    delmanage_txt.Checked = delmanage;
                    
                    // Button.CommandArgument is kept in view state, so the id survives until the
                    // Edit postback.
                    Edit.CommandArgument = Haoid.ToString();
                }
            }
            finally
            {
                if (dt != null) dt.Dispose();

            }
        }


        /// <summary>
        /// Deletes the row whose key sits at the event's row index in DataKeys, then writes a
        /// script that alerts and reloads the list.
        /// </summary>
        protected void Haodel(object sender, GridViewDeleteEventArgs e)
        {
            Mvc_adminjbbll.Verifi("admindel", null);
            string Cmdstr="delete from mvc_userjb where id=" + ((int)GridView1.DataKeys[e.RowIndex].Value).ToString();
            
            int result = FeiShareLibrary.DB.ExecuteNonQuery(Cmdstr, null);
            Response.Write("<script>alert('用户级别删除成功！');this.location.href='Userjbmanage.aspx';</script>");
        }

        protected void Add_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("adminadd", null);
            string jbname = FeiShareLibrary.Fun.userrep(jbname_txt.Text);
            int haoadd = 0;
            int haoedit = 0;
            int haodel = 0;
            int haomove = 0;
            int haofp = 0;
            int ismanage=0;
            int delmanage=0;
            haoadd = Convert.ToUInt16(haoadd_txt.Checked);
            haoedit = Convert.ToUInt16(haoedit_txt.Checked);
            haodel = Convert.ToUInt16(haodel_txt.Checked);
            haomove = Convert.ToUInt16(haomove_txt.Checked);
            haofp = Convert.ToUInt16(haofp_txt.Checked);
            ismanage = Convert.ToUInt16(ismanage_txt.Checked);
            delmanage = Convert.ToUInt16(delmanage_txt.Checked);


            string Cmdstr = "insert into mvc_userjb (jbname,haoadd,haoedit,haodel,haomove,haofp,ismanage,delmanage) values (@jbname," + haoadd.ToString() + "," + haoedit.ToString() + "," + haodel.ToString() + "," + haomove.ToString() + "," + haofp.ToString() + "," + ismanage.ToString() + "," + delmanage.ToString() + " )";
            int result = FeiShareLibrary.DB.ExecuteNonQuery(Cmdstr, new SqlParameter[] { new SqlParameter("@jbname", jbname) });
            Cmdstr = null;
            Response.Write("<script>alert('用户级别添加成功！');this.location.href='Userjbmanage.aspx';</script>");
        }

        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("adminedit", null);
            string jbname = FeiShareLibrary.Fun.userrep(jbname_txt.Text);
            int haoadd = 0;
            int haoedit = 0;
            int haodel = 0;
            int haomove = 0;
            int haofp = 0;
            int ismanage = 0;
            int delmanage = 0;
            haoadd = Convert.ToUInt16(haoadd_txt.Checked);
            haoedit = Convert.ToUInt16(haoedit_txt.Checked);
            haodel = Convert.ToUInt16(haodel_txt.Checked);
            haomove = Convert.ToUInt16(haomove_txt.Checked);
            haofp = Convert.ToUInt16(haofp_txt.Checked);
            ismanage = Convert.ToUInt16(ismanage_txt.Checked);
            delmanage = Convert.ToUInt16(delmanage_txt.Checked);


            string Cmdstr = "update mvc_userjb set jbname=@jbname,haoadd=" + haoadd.ToString() + ",haoedit=" + haoedit.ToString() + ",haodel=" + haodel.ToString() + ",haomove=" + haomove.ToString() + ",haofp=" + haofp.ToString() + ",ismanage="+ismanage.ToString()+",delmanage="+delmanage.ToString()+" where id=@id";
            int result = FeiShareLibrary.DB.ExecuteNonQuery(Cmdstr, new SqlParameter[] { new SqlParameter("@jbname", jbname), new SqlParameter("@id", Edit.CommandArgument) });
            Cmdstr = null;
            Response.Write("<script>alert('用户级别修改成功！');this.location.href='Userjbmanage.aspx';</script>");
        }

        /// <summary>
        /// Moves to a typed page number. An empty box shows an alert and goes back. A value
        /// converting to 0 or less rebinds at the current index. Otherwise page n becomes index n -
        /// 1, so 3 gives index 2.
        /// </summary>
        protected void Submithao_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + this.gopage.ClientID.ToString() + ")");
            string Pagenum = "";
            Pagenum = this.gopage.Text.ToString();
            if (Pagenum.Length > 0)
            {
                int num = FeiShareLibrary.Fun.Toint(Pagenum);
                if (num <= 0)
                    GridView1ToSource();
                else
                {
                    this.GridView1.PageIndex = num - 1;
                    GridView1ToSource();
                }

            }
            else
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
        }


    }
}
