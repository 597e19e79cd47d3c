/*
 * Creates, edits and deletes rows of mvc_adtype (ad positions), with the action and id
 * query-string values choosing the mode. On the first GET, action=del passes a delete for that id
 * and ends the response with a script redirect to Adtypemanage.aspx. action=edit loads the row
 * into the text boxes, swaps the Add button for Edit, and stores "edit" and the id in hidden
 * fields. Add_Click and Edit_Click read the same text boxes on postback. Edit_Click depends on
 * those hidden fields from Page_Load to know which row to update, and both handlers finish by
 * writing an alert script and ending the response.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Mvcbll;
using System.Data.SqlClient;
using FeiShareLibrary;
namespace Obvavo.admin
{
    public partial class Adtypeadd : System.Web.UI.Page
    {
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }

        public int typeid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("haoedit", "Adtypemanage.aspx");
            if (!Page.IsPostBack)
            {
                string action = "";
                // A missing action or id leaves "" and 0, which match no branch, so the page opens
                // in add mode; a non-numeric id makes int.Parse throw.
                if (Request.QueryString["action"] != null)
                    action = Request.QueryString["action"].ToString();
                int id = 0;
                if (Request.QueryString["id"] != null)
                    id = int.Parse(Request.QueryString["id"].ToString());
                if (action == "del" && id != 0)
                {
                    // The delete path makes a second Verifi call with "admindel", after the
                    // page-level one above.
                    Mvc_adminjbbll.Verifi("admindel", "Adtypemanage.aspx");
                    string sql = "delete from mvc_adtype where id=" + id;
                    int i = DB.ExecuteNonQuery(sql);
                    Response.Write("<script>alert('广告位置删除成功！');this.location.href='Adtypemanage.aspx';</script>");
                    // Response.End stops the request here, so the add-mode setup below never runs
                    // after a delete.
                    Response.End();
                }
                // Add mode is the default: the heading is set and Edit hidden before the edit
                // branch can override them.
                Literal1.Text = "广告位置添加";
                Edit.Visible = false;
                if (action == "edit" && id != 0)
                {
                    Literal1.Text = "广告位置修改";
                    Add.Visible = false;
                    Edit.Visible = true;
                    string mysql = "select classname,classen,classdes,adwidth,adheight,sortid from mvc_adtype  where id= " + id + " ";

                    using (DataTable dt = DB.ExecuteReader(mysql))
                    {
                        // When no row comes back, the boxes stay empty but the page still switches
                        // to edit mode and stores the id.
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                // ItemArray positions follow the select list: 0 classname, 1
                                // classen, 2 classdes, 3 adwidth, 4 adheight, 5 sortid.
                                classname_txt.Text = dr.ItemArray[0].ToString();
                                classen_txt.Text = dr.ItemArray[1].ToString();
                                classdes_txt.Text = dr.ItemArray[2].ToString();
                                adwidth_txt.Text = dr.ItemArray[3].ToString();
                                adheight_txt.Text = dr.ItemArray[4].ToString();
                                sortid_txt.Text = dr.ItemArray[5].ToString();
                            }
                        }
                    }
                    // These hidden fields carry the mode and row id across the postback to
                    // Edit_Click.
                    action_txt.Value = "edit";
                    id_txt.Value = id.ToString();
                }

            }
        }
        #region 添加处理
        protected void Add_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("adminadd", "Adtypemanage.aspx");

            string classname = Fun.userrep(classname_txt.Text);
            string classen = Fun.userrep(classen_txt.Text);
            string classdes = Fun.haorep(classdes_txt.Text);
            int sortid = 0;
            // An empty sort box gives 0; any other text that is not an integer makes int.Parse
            // throw.
            if (sortid_txt.Text != "")
                sortid = int.Parse(sortid_txt.Text);
            int adwidth = 0;
            adwidth = Fun.Toint(adwidth_txt.Text);
            int adheight = 0;
            adheight = Fun.Toint(adheight_txt.Text);
            // Width, height and sort order are placed into the statement as integers, while the
            // three text fields go through SqlParameters.
            string mysql = "insert into mvc_adtype (classname,classen,classdes,adwidth,adheight,sortid) values (@classname,@classen,@classdes," + adwidth + "," + adheight + "," + sortid + " )";
            SqlParameter[] parms = { new SqlParameter("@classname", classname), new SqlParameter("@classen", classen), new SqlParameter("@classdes", classdes) };
            int i = DB.ExecuteNonQuery(mysql, parms);
            mysql = null;
            Response.Write("<script>alert('广告位置添加成功！');this.location.href='Adtypemanage.aspx';</script>");
            Response.End();
        }
        #endregion
        #region 修改处理
        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("adminedit", "Adtypemanage.aspx");

            // id_txt is filled only in edit mode; an empty value makes int.Parse throw here.
            int classid = int.Parse(id_txt.Value);
            string classname = Fun.userrep(classname_txt.Text);
            string classen = Fun.userrep(classen_txt.Text);
            string classdes = Fun.haorep(classdes_txt.Text);
            int adwidth = 0;
            adwidth = Fun.Toint(adwidth_txt.Text);
            int adheight = 0;
            adheight = Fun.Toint(adheight_txt.Text);
            string action = action_txt.Value;
            int sortid = 0;
            if (sortid_txt.Text != "")
                sortid = int.Parse(sortid_txt.Text);
            // Unless the hidden field holds "edit", nothing is written and the page simply posts
            // back.
            if (action == "edit")
            {
                string mysql = "update  mvc_adtype set classname=@classname,classen=@classen,classdes=@classdes,adwidth=" + adwidth + ",adheight=" + adheight + ",sortid=" + sortid + " where id= " + classid + "";
                SqlParameter[] parms = { new SqlParameter("@classname", classname), new SqlParameter("@classen", classen), new SqlParameter("@classdes", classdes) };
                int i = DB.ExecuteNonQuery(mysql, parms);
                mysql = null;
                Response.Write("<script>alert('广告位置修改成功！');this.location.href='Adtypemanage.aspx';</script>");
                Response.End();
            }

        }
        #endregion
    }
}
