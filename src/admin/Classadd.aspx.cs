/*
 * Serves one admin form that adds, edits and deletes rows of the e_class category table, with the
 * mode chosen by the action, id and parentid query values. On first load, Page_Load either deletes
 * a category and ends the response, or prepares the form. For a new category it fills the parent
 * dropdown and the hidden depth from the parent row. In edit mode it loads the row's fields and
 * stores the id and an "edit" marker in hidden fields. On postback, Add_Click inserts a row under
 * the selected parent and refreshes a parent path, while Edit_Click updates the row named by the
 * hidden id.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcbll;
namespace Obvavo.admin
{
    public class Classadd : System.Web.UI.Page
    {
        protected Literal Literal1;
        protected DropDownList parentid_txt;
        protected Literal show_txt;
        protected TextBox classname_txt;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox classen_txt;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected TextBox sortid_txt;
        protected TextBox classdes_txt;
        protected CheckBox isrefer_txt;
        protected HtmlInputText referurl_txt;
        /// <summary>
        /// The hidden fields depth_txt, action_txt and id_txt carry values set on the first load
        /// into the Add and Edit postbacks.
        /// </summary>
        protected HiddenField depth_txt;
        protected HiddenField action_txt;
        protected HiddenField id_txt;
        protected Button Add;
        protected Button Edit;
        protected ValidationSummary ValidationSummary1;

        /// <summary>
        /// Runs only on the first request. A missing action or id defaults to an empty action and
        /// id 0, while a non-numeric id or parentid throws from int.Parse.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                string action = "";
                if (Request.QueryString["action"] != null)
                    action = Request.QueryString["action"].ToString();
                int id = 0;
                if (Request.QueryString["id"] != null)
                    id = int.Parse(Request.QueryString["id"].ToString());
                int parentid = 0;
                // A delete needs both action=del and a nonzero id. A category referenced by news
                // is refused first, then one with child categories, and only a category with
                // neither is deleted. Every branch writes an alert script and calls Response.End,
                // so the form setup below never runs for a delete.
                if (action == "del" && id != 0)
                {
                    Mvc_adminjbbll.Verifi("admindel", "Classmanage.aspx");
                    bool isnews = E_newsbll.Isnews_classid(id);
                    if (!isnews)
                    {
                        bool ischild = E_classbll.Ischildclass(id);
                        // The statement is built before the child check but executed only in the
                        // branch with no children.
                        string sql = "delete from e_class where id=" + id.ToString() + "";

                        if (!ischild)
                        {
                            int count = DB.ExecuteNonQuery(sql);
                            Response.Write("<script>alert('分类删除成功！');this.location.href='Classmanage.aspx';</script>");
                            Response.End();
                        }
                        else
                        {
                            Response.Write("<script>alert('请先删除子分类！');this.location.href='Classmanage.aspx';</script>");
                            Response.End();
                        }
                    }
                    else
                    {
                        Response.Write("<script>alert('此分类下有内容相关联，不能删除！');this.location.href='Classmanage.aspx';</script>");
                        Response.End();
                    }
                }
                string classname = "";

                // With a parentid, the new category goes under that parent at the parent's depth
                // plus one: a parent at depth 2 puts 3 in depth_txt and in the label. Without a
                // parentid, or when its row is missing, only the root entry with value 0 is
                // offered and depth_txt is not set here. Add_Click reads an empty depth as 0.
                if (Request.QueryString["parentid"] != null)
                {
                    parentid = int.Parse(Request.QueryString["parentid"].ToString());
                    int depth = 0;

                    string selectsql = "select classname,depth,parentpath from e_class " +
                        " where id= " + parentid.ToString() + " ";
                    using (DataTable myDataTable = DB.ExecuteReader(selectsql))
                    {
                        if (myDataTable != null && myDataTable.Rows.Count > 0)
                        {
                            foreach (DataRow myRow in myDataTable.Rows)
                            {
                                classname = myRow.ItemArray[0].ToString();
                                depth = int.Parse(myRow.ItemArray[1].ToString());

                                depth++;
                                show_txt.Text = "(" + depth.ToString() + "级分类）";

                                depth_txt.Value = depth.ToString();

                                // Inserted at index 0, so the parent is the first item and is
                                // selected by default.
                                parentid_txt.Items.Insert(0, new ListItem(classname, parentid.ToString()));
                            }
                        }
                        else
                            parentid_txt.Items.Insert(0, new ListItem("根级分类", "0"));
                    }
                }
                else
                    parentid_txt.Items.Insert(0, new ListItem("根级分类", "0"));


                // Defaults to add mode, and the edit branch swaps which button is visible. The
                // parentid block above also runs in edit mode, because the edit links in
                // Classmanage pass parentid.
                Literal1.Text = "分类添加";
                Edit.Visible = false;
                if (action == "edit" && id != 0)
                {
                    Literal1.Text = "分类修改";
                    Add.Visible = false;
                    Edit.Visible = true;
                    string selectsql = "select classname,classen,classdes,sortid,isrefer,referurl from e_class " +
                       " where id= " + id.ToString() + " ";
                    using (DataTable myDataTable = DB.ExecuteReader(selectsql))
                    {
                        if (myDataTable != null && myDataTable.Rows.Count > 0)
                        {
                            foreach (DataRow myRow in myDataTable.Rows)
                            {
                                classname_txt.Text = myRow.ItemArray[0].ToString();
                                classen_txt.Text = myRow.ItemArray[1].ToString();
                                classdes_txt.Text = myRow.ItemArray[2].ToString();
                                sortid_txt.Text = myRow.ItemArray[3].ToString();


                                bool isrefer = false;
                                // An isrefer column that comes back as DBNull has an empty
                                // ToString, so that case and null map to false instead of reaching
                                // Convert.ToBoolean, which would throw on DBNull.
                                if (myRow.ItemArray[4] == null || myRow.ItemArray[4].ToString() == "")
                                    isrefer = false;
                                else
                                    isrefer = Convert.ToBoolean(myRow.ItemArray[4]);
                                isrefer_txt.Checked = isrefer;
                                referurl_txt.Value = myRow.ItemArray[5].ToString();
                            }
                        }
                    }
                    // These hidden values take the edited row's id and the edit marker into
                    // Edit_Click on postback.
                    action_txt.Value = "edit";

                    id_txt.Value = id.ToString();
                }
            }

        }

        /// <summary>
        /// Text fields pass through Fun.userrep or Fun.haorep and go in as SQL parameters, while
        /// parent id, depth, sort order and refer flag are concatenated as integers. An empty sort
        /// box gives 0, and a non-numeric one throws from int.Parse.
        /// </summary>
        protected void Add_Click(object sender, EventArgs e)
        {
            string selectsql = "select count(id) from e_class where parentid=0 ";
            int count = DB.ExecuteScalar(selectsql);
            // The parent is the selected dropdown value, which is 0 for the root entry.
            int classid = int.Parse(parentid_txt.SelectedValue);


            Mvc_adminjbbll.Verifi("adminadd", "Classmanage.aspx");
            string classname = Fun.userrep(classname_txt.Text);

            string classen = Fun.userrep(classen_txt.Text);

            string classdes = Fun.haorep(classdes_txt.Text);

            int sortid = 0;
            if (sortid_txt.Text != "")
                sortid = int.Parse(sortid_txt.Text);
            int depth = 0;
            if (depth_txt.Value != "")
                depth = int.Parse(depth_txt.Value);

            int isrefer = 0;
            // Checked becomes 1 and unchecked 0, stored as an integer flag.
            isrefer = Convert.ToUInt16(isrefer_txt.Checked);
            string referurl = referurl_txt.Value;
            selectsql = "insert into e_class (classname,classen,classdes,parentid,depth,sortid,isrefer,referurl)"
                + " values (@classname,@classen,@classdes," + classid.ToString() + "," + depth.ToString() + ","
                + sortid.ToString() + "," + isrefer.ToString() + ",@referurl" + "  )";

            SqlParameter[] parms = {
                new SqlParameter("@classname", classname ?? ""),
                new SqlParameter("@classen", classen ?? ""),
                new SqlParameter("@classdes", classdes ?? ""),
                new SqlParameter("@referurl", referurl ?? "") };
            int r = DB.ExecuteNonQuery(selectsql, parms);

            // Maxid supplies the id passed to UpdateParentpath, so the path refresh targets
            // whichever row has the highest id right after the insert.
            E_classbll c = new E_classbll();
            int maxid = c.Maxid();

            //更新path
            c.UpdateParentpath(maxid);
            selectsql = null;


            // Unlike the delete branches, the response is not ended here, so the page still
            // renders after the script.
            Response.Write("<script>alert('分类添加成功！');this.location.href='Classmanage.aspx';</script>");

        }

        /// <summary>
        /// The id comes from the hidden field written during the edit load, and a missing or
        /// non-numeric value throws from int.Parse. Parent and depth are not changed by an edit.
        /// </summary>
        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("adminedit", "Classmanage.aspx");

            int id = int.Parse(id_txt.Value);

            string classname = Fun.userrep(classname_txt.Text);

            string classen = Fun.userrep(classen_txt.Text);

            string classdes = Fun.haorep(classdes_txt.Text);


            int isrefer = 0;
            isrefer = Convert.ToUInt16(isrefer_txt.Checked);
            string referurl = referurl_txt.Value;

            string action = action_txt.Value;

            int sortid = 0;
            if (sortid_txt.Text != "")
                sortid = int.Parse(sortid_txt.Text);

            // Nothing is written and no message appears unless the hidden action is "edit".
            if (action == "edit")
            {
                string selectsql = "update  e_class"
                    + " set classname=@classname,classen=@classen,classdes=@classdes,sortid=" + sortid.ToString() + ",isrefer=" + isrefer.ToString() + ",referurl=@referurl"
                    + " where id= " + id.ToString() + "";
                SqlParameter[] parms = {
                    new SqlParameter("@classname", classname ?? ""),
                    new SqlParameter("@classen", classen ?? ""),
                    new SqlParameter("@classdes", classdes ?? ""),
                    new SqlParameter("@referurl", referurl ?? "") };
                int x = DB.ExecuteNonQuery(selectsql, parms);

                //更新path
                E_classbll c = new E_classbll();
                // The path is recomputed for the edited id after the update has been applied.
                c.UpdateParentpath(id);


                selectsql = null;



                Response.Write("<script>alert('分类修改成功！');this.location.href='Classmanage.aspx';</script>");
            }
        }
        /// <summary>
        /// Gives typed access to the master page; the cast throws if the page uses a master of
        /// another type.
        /// </summary>
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }
    }
}
