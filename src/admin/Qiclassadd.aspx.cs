/*
 * Adds, edits and deletes the categories of one issue in the e_qiclass table, with the issue
 * chosen by the "qi" query value. Page_Load stores the issue id in a hidden field on every
 * request. On first load it either handles a delete request and redirects back to
 * Qiclassmanage.aspx, or builds the form: the parent dropdown, the depth label and, for "edit",
 * the current values. On postback, Add_Click and Edit_Click read the hidden fields back and write
 * the row. They then call UpdateParentpath for the affected id before redirecting to the
 * management page.
 */
using System;
using System.Data;
using FeiShareLibrary;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Obvavo.admin
{
    public class Qiclassadd : System.Web.UI.Page
    {
        protected Literal Literal1;
        protected DropDownList parentid_txt;
        protected Literal show_txt;
        protected TextBox classname_txt;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox classen_txt;
        protected TextBox sortid_txt;
        protected HiddenField depth_txt;
        protected HiddenField action_txt;
        protected HiddenField id_txt;
        protected HiddenField qiid_txt;
        protected Button Add;
        protected Button Edit;
        protected ValidationSummary ValidationSummary1;

        public Admin Master
        {
            get { return ((Admin)base.Master); }
        }
        /// <summary>
        /// Issue label from Eachissuedate, looked up on every request including postbacks, and
        /// placed in front of the page heading.
        /// </summary>
        public string qiname = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // The issue id is 0 when "qi" is missing, and int.Parse throws on a non-numeric value.
            // It is copied into qiid_txt so the click handlers can read it from the posted form.
            int SQ_qiid = 0;
            if (Request.QueryString["qi"] != null)
                SQ_qiid = int.Parse(Request.QueryString["qi"].ToString());
            qiid_txt.Value = SQ_qiid.ToString();

            qiname = Mvcbll.E_eachqibll.Eachissuedate(SQ_qiid);

            if (!IsPostBack)
            {
                string action = "";
                if (Request.QueryString["action"] != null)
                    action = Request.QueryString["action"].ToString();

                int id = 0;
                if (Request.QueryString["id"] != null)
                    id = int.Parse(Request.QueryString["id"].ToString());

                int parentid = 0;

                string parentname = "";
                // Deletion needs a non-zero id, and Verifi is called first with the "haodel" key.
                // Linked news is checked before child categories. Each outcome writes an alert
                // script that returns to the management page and then calls Response.End, so the
                // form below is not built.
                if (action == "del" && id!=0)
                {
                    //删除分类验证删除前对应报纸期次分类内容是否存在
                    Mvcbll.Mvc_adminjbbll.Verifi("haodel", "Qiclassmanage.aspx?qi=" + SQ_qiid.ToString());

                    bool news = Mvcbll.E_newsbll.Isnews_qiclassid(id);
                    if (!news)
                    {
                        //验证是否有子类 
                        bool ischild = Mvcbll.E_qiclassbll.Ischildclass(id, SQ_qiid);
                        // The delete statement is built before the child check but runs only when
                        // the category has no children.
                        string query5 = "delete from e_qiclass where id=" + id.ToString();
                        if (!ischild)
                        {
                            int rs5 = DB.ExecuteNonQuery(query5, null);
                            Response.Write("<script>alert('分类删除成功！');this.location.href='Qiclassmanage.aspx?qi=" + SQ_qiid.ToString() + "';</script>");
                            Response.End();
                        }
                        else
                        {
                            Response.Write("<script>alert('请先删除子分类！');this.location.href='Qiclassmanage.aspx?qi=" + SQ_qiid.ToString() + "';</script>");
                            Response.End();
                        }
                    }
                    else
                    {
                        Response.Write("<script>alert('此分类下有内容相关联，不能删除！');this.location.href='Qiclassmanage.aspx?qi=" + SQ_qiid.ToString() + "';</script>");
                        Response.End();
                    }
                }

                parentname = "";

                // When a parent is given, its row supplies the name and depth, and the new
                // category's depth is the parent's depth plus one. For example, a parent at depth
                // 1 shows "(2级分类）" and sets depth_txt to 2. The parent is then the only dropdown
                // item. An unknown parent id, or no parentid at all, falls back to the root item
                // with value 0; in that case depth_txt stays empty and Add_Click stores depth 0.
                if (Request.QueryString["parentid"] != null)
                {
                    parentid = int.Parse(Request.QueryString["parentid"].ToString());
                    int depth2 = 0;
                    string query4 = "select classname,depth,parentpath from e_qiclass  where id= " + parentid.ToString() + " ";
                    using (DataTable dtable4 = DB.ExecuteReader(query4, null))
                    {
                        if (dtable4 != null && dtable4.Rows.Count > 0)
                        {
                            foreach (DataRow drow4 in dtable4.Rows)
                            {
                                parentname = drow4.ItemArray[0].ToString();
                                depth2 = int.Parse(drow4.ItemArray[1].ToString());
                                depth2++;
                                show_txt.Text = "(" + depth2.ToString() + "级分类）";
                                depth_txt.Value = depth2.ToString();

                                parentid_txt.Items.Insert(0, new ListItem(parentname, parentid.ToString()));
                            }
                        }
                        else
                            parentid_txt.Items.Insert(0, new ListItem("根级目录", "0"));
                    }
                }
                else
                    parentid_txt.Items.Insert(0, new ListItem("根级目录", "0"));
                // The page defaults to add mode with the Edit button hidden. The edit branch below
                // switches the heading and buttons.
                Literal1.Text = qiname + "目录分类添加";
                Edit.Visible = false;

                // Edit mode fills the name, English name and sort fields from the row. The hidden
                // action and id fields carry the target to Edit_Click, which acts only when
                // action_txt holds "edit".
                if (action == "edit" && id != 0)
                {
                    Literal1.Text = qiname + "目录分类修改";
                    Add.Visible = false;
                    Edit.Visible = true;
                    string query = "select classname,classen,classdes,sortid,isrefer,referurl from e_qiclass  where id= " + id.ToString() + " ";
                    using (DataTable dtable = DB.ExecuteReader(query, null))
                    {
                        if (dtable != null && dtable.Rows.Count > 0)
                        {
                            foreach (DataRow drow in dtable.Rows)
                            {
                                classname_txt.Text = drow.ItemArray[0].ToString();
                                classen_txt.Text = drow.ItemArray[1].ToString();
                                sortid_txt.Text = drow.ItemArray[3].ToString();
                                bool isrefer = false;
                                if (drow.ItemArray[4] == null || drow.ItemArray[4].ToString() == "")
                                    isrefer = false;
                                else
                                    isrefer = Convert.ToBoolean(drow.ItemArray[4]);
                            }
                        }
                    }
                    action_txt.Value = "edit";
                    id_txt.Value = id.ToString();
                }
            }
        }

        protected void Add_Click(object sender, EventArgs e)
        {
            // The issue comes from the hidden field and the parent comes from the dropdown value,
            // which is 0 for the root. Verifi is called with the "haoadd" key before anything is
            // written.
            int SQ_qiid = Fun.Toint(qiid_txt.Value);
            string query3 = "select count(id) from e_qiclass where parentid=0 and qiid=" + SQ_qiid.ToString() + " ";
            int rs3 = DB.ExecuteScalar(query3, null);
            int parentid = int.Parse(parentid_txt.SelectedValue);
            Mvcbll.Mvc_adminjbbll.Verifi("haoadd", "Qiclassmanage.aspx?qi=" + SQ_qiid.ToString());
            // Both names pass through Fun.userrep and are sent as SQL parameters. The description,
            // isrefer and referurl columns get fixed empty or 0 values.
            string classname = Fun.userrep(classname_txt.Text);
            string classen = Fun.userrep(classen_txt.Text);
            string classdesc = "";
            int sortid = 0; 
            // An empty sort box gives 0; any other text goes through int.Parse, which throws on
            // non-numbers. Edit_Click uses Fun.Toint here instead.
            if (sortid_txt.Text != "")
                sortid = int.Parse(sortid_txt.Text);
            int depth = 0; 
            if (depth_txt.Value != "")
                depth = int.Parse(depth_txt.Value);
            
            int isrefer = 0;
            string referurl = "";
           
            query3 = "insert into e_qiclass (qiid,classname,classen,classdes,parentid,depth,sortid,isrefer,referurl) values (" + SQ_qiid.ToString() + ",@classname,@classen,N'" + classdesc + "'," + parentid.ToString() + "," + depth.ToString() + "," + sortid.ToString() + "," + isrefer.ToString() + ",'" + referurl + "'  )";
            SqlParameter[] parms = new SqlParameter[] {
                new SqlParameter("@classname", classname),
                new SqlParameter("@classen", classen)
            };
            int rs = DB.ExecuteNonQuery(query3, parms);
            // The new row's id is taken from Maxid() right after the insert and passed to
            // UpdateParentpath, so the stored path is written after the row exists.
            Mvcbll.E_qiclassbll p = new Mvcbll.E_qiclassbll();
            int iid = p.Maxid();
            p.UpdateParentpath(iid);
            query3 = null;
            Response.Write("<script>alert('目录分类添加成功！');this.location.href='Qiclassmanage.aspx?qi=" + SQ_qiid.ToString() + "';</script>");
            Response.End();
        }

        protected void Edit_Click(object sender, EventArgs e)
        {
            // The target id comes from id_txt, which Page_Load's edit branch sets; int.Parse
            // throws when it is empty. Only the names and sort order are changed from the form.
            // Parent and depth are left as they are, and the description, isrefer and referurl
            // columns are reset to empty or 0.
            int SQ_qiid = Fun.Toint(qiid_txt.Value);
            Mvcbll.Mvc_adminjbbll.Verifi("haoedit", "Qiclassmanage.aspx?qi=" + SQ_qiid.ToString());
            int id = int.Parse(id_txt.Value);
            string classname = Fun.userrep(classname_txt.Text);
            string classen = Fun.userrep(classen_txt.Text);
            string classdesc = "";
            int isrefer = 0;
            string referurl = "";
            string action = action_txt.Value;
            int sortid = 0;
            if (sortid_txt.Text != "")
                sortid = Fun.Toint(sortid_txt.Text);

            if (action == "edit")
            {
                string query5 = "update  e_qiclass set classname=@classname,classen=@classen,classdes=N'" + classdesc + "',sortid=" + sortid.ToString() + ",isrefer=" + isrefer.ToString() + ",referurl='" + referurl + "' where id= " + id.ToString();
                SqlParameter[] parms = new SqlParameter[] {
                    new SqlParameter("@classname", classname),
                    new SqlParameter("@classen", classen)
                };
                int rs = DB.ExecuteNonQuery(query5, parms);
                Mvcbll.E_qiclassbll p = new Mvcbll.E_qiclassbll();
                p.UpdateParentpath(id);
                query5 = null;
                Response.Write("<script>alert('目录分类修改成功！');this.location.href='Qiclassmanage.aspx?qi=" + SQ_qiid.ToString() + "';</script>");
                Response.End();
            }
        }
    }
}
