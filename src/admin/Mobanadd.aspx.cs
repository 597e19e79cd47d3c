/*
 * Adds, edits and deletes one template row in e_moban. Page_Load reads action and id from the
 * query string. With del it deletes the row and ends the response with a redirect script. With
 * edit it loads the row into the text boxes and stores action and id in hidden fields; anything
 * else leaves the blank add form. On postback, Add_Click inserts a new row and Edit_Click updates
 * the row whose id was kept in the hidden field.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public class Mobanadd : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Literal Literal1;
        protected System.Web.UI.WebControls.TextBox classname_txt;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.TextBox classen_txt;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.TextBox classdes_txt;
        protected System.Web.UI.WebControls.TextBox sortid_txt;
        protected System.Web.UI.WebControls.HiddenField action_txt;
        protected System.Web.UI.WebControls.HiddenField id_txt;
        protected System.Web.UI.WebControls.Button Add;
        protected System.Web.UI.WebControls.Button Edit;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;

        public int typeid = 0;

        public new Admin Master
        {
            get
            {
                return (Admin)base.Master;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Read before the postback check, so Add_Click sees the current site type on postback.
            typeid = Mvcbll.E_settingbll.Sitesetting.E_type;

            if (!IsPostBack)
            {
                string action = "";
                if (Request.QueryString["action"] != null)
                    action = Request.QueryString["action"].ToString();
                int id = 0;
                if (Request.QueryString["id"] != null)
                    id = Int32.Parse(Request.QueryString["id"].ToString());

                // Deleting needs both action del and a nonzero id; id 0 means no id was given.
                if (action == "del" && id != 0)
                {
                    Mvcbll.Mvc_adminjbbll.Verifi("admindel", "Mobanmanage.aspx");

                    string strsql;
                    int count;
                    strsql = "delete from e_moban where id=" + id;
                    count = DB.ExecuteNonQuery(strsql, null);
                    Response.Write("<script>alert('模板删除成功！');this.location.href='Mobanmanage.aspx';</script>");
                    // Response.End stops the page here, so the form setup below never runs after a
                    // delete.
                    Response.End();
                }
                Literal1.Text = "模板添加";
                // The add form is the default; Edit stays hidden until the edit branch below swaps
                // the buttons.
                Edit.Visible = false;
                if (action == "edit" && id != 0)
                {
                    Literal1.Text = "模板修改";
                    Add.Visible = false;
                    Edit.Visible = true;
                    string T_sql = "select classname,classen,classdes,sortid from e_moban  where id= " + id + " ";
                    using (DataTable DT = DB.ExecuteReader(T_sql, null))
                    {
                        if (DT != null && DT.Rows.Count > 0)
                        {
                            // If no row matches, the boxes stay empty but the edit button still
                            // shows.
                            foreach (DataRow DR in DT.Rows)
                            {
                                classname_txt.Text = DR.ItemArray[0].ToString();
                                classen_txt.Text = DR.ItemArray[1].ToString();
                                classdes_txt.Text = DR.ItemArray[2].ToString();
                                sortid_txt.Text = DR.ItemArray[3].ToString();
                            }
                        }
                    }
                    // The hidden fields carry action and id across the postback, because
                    // Edit_Click reads them instead of the query string.
                    action_txt.Value = "edit";
                    id_txt.Value = id.ToString();
                }
            }
        }

        protected void Add_Click(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("adminadd", "Mobanmanage.aspx");
            string classname = Fun.userrep(classname_txt.Text);
            string classen = Fun.userrep(classen_txt.Text);
            // The description goes through haorep, while the name and English name go through
            // userrep.
            string classdes = Fun.haorep(classdes_txt.Text);
            int sortid = 0;
            // An empty sort box means 0; any other non-numeric text makes Int32.Parse throw.
            if (sortid_txt.Text != "")
                sortid = Int32.Parse(sortid_txt.Text);
            string strsql;
            int count;

            // typeid and sortid are integers joined into the SQL text, while the three text fields
            // go in as parameters, with ?? turning null into an empty string.
            strsql = "insert into e_moban (typeid,classname,classen,classdes,sortid) values (" + typeid + ",@classname,@classen,@classdes," + sortid + " )";
            SqlParameter[] parms = {
                new SqlParameter("@classname", classname ?? ""),
                new SqlParameter("@classen", classen ?? ""),
                new SqlParameter("@classdes", classdes ?? "")
            };
            count = DB.ExecuteNonQuery(strsql, parms);
            strsql = null;
            Response.Write("<script>alert('模板添加成功！');this.location.href='Mobanmanage.aspx';</script>");
        }

        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("adminedit", "Mobanmanage.aspx");
            // The id comes from the hidden field set while loading for edit; an empty value makes
            // Int32.Parse throw.
            int id = Int32.Parse(id_txt.Value);
            string classname = Fun.userrep(classname_txt.Text);
            string classen = Fun.userrep(classen_txt.Text);
            string classdes = Fun.haorep(classdes_txt.Text);
            string action = action_txt.Value;
            int sortid = 0;
            if (sortid_txt.Text != "")
                sortid = Int32.Parse(sortid_txt.Text);
            // Nothing is updated, and no message is shown, unless the hidden action is edit.
            if (action == "edit")
            {
                string strsql;
                int count;
                strsql = "update  e_moban set classname=@classname,classen=@classen,classdes=@classdes,sortid=" + sortid + " where id= " + id;
                SqlParameter[] parms = {
                    new SqlParameter("@classname", classname ?? ""),
                    new SqlParameter("@classen", classen ?? ""),
                    new SqlParameter("@classdes", classdes ?? "")
                };
                count = DB.ExecuteNonQuery(strsql, parms);
                strsql = null;
                Response.Write("<script>alert('模板修改成功！');this.location.href='Mobanmanage.aspx';</script>");
            }
        }
    }
}
