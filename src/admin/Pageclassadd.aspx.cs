/*
 * Adds, edits and deletes entries of e_pageclass, a tree of page sections linked by parentid. On
 * first load the query string picks the mode. action=del removes a section only when no edition
 * content refers to it and it has no children. parentid preloads the parent into the dropdown and
 * the new depth into a hidden field. action=edit fills the form and swaps the Add button for Edit.
 * Add_Click inserts a row and recomputes its parent path, and Edit_Click updates the row named by
 * the hidden id and recomputes its path, each after a Mvc_adminjbbll.Verifi permission check.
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
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcbll;

namespace Obvavo.admin
{
    public partial class Pageclassadd : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // typeid is read on every request, postbacks included, so it is set before either
            // button handler runs.
            typeid = E_settingbll.Sitesetting.E_type;
            if (!(IsPostBack))
            {
                string action = "";
                if (Request.QueryString["action"] != null) { action = Request.QueryString["action"].ToString(); }

                int id = 0;
                // int.Parse throws when id is present but not numeric; an absent id stays 0, which
                // disables both the del and edit branches.
                if (Request.QueryString["id"] != null) { id = int.Parse(Request.QueryString["id"].ToString()); }
                int cid = 0;

                if (action == "del" && id != 0)
                {
                    //需要验证 
                    Mvc_adminjbbll.Verifi("admindel", "Pageclassmanage.aspx");

                    // Linked content is checked first, so a section that content refers to is
                    // never deleted, even when it has no children.
                    bool isedition = E_eacheditionbll.Isedition_pageid(id);
                    if (!isedition)
                    {
                        string sqldel = "delete from e_pageclass where id=" + id.ToString();

                        // The delete statement is already built, but it only runs when the section
                        // has no child sections.
                        bool ischild = E_pageclassbll.Ischildclass(id);

                        if (!ischild)
                        {
                            int iid = DB.ExecuteNonQuery(sqldel);

                            Response.Write("<script>alert('版面删除成功！');this.location.href='Pageclassmanage.aspx';</script>");
                            // Response.End stops the request here, so the add/edit form below is
                            // never built after a delete attempt.
                            Response.End();
                        }
                        else
                        {
                            Response.Write("<script>alert('请先删除子版面！');this.location.href='Pageclassmanage.aspx';</script>");
                            Response.End();

                        }

                    }
                    else
                    {
                        Response.Write("<script>alert('此版面有内容相关联，不能删除！');this.location.href='Pageclassmanage.aspx';</script>");
                        Response.End();

                    }
                }

                string classname = "";
                if (Request.QueryString["parentid"] != null)
                {
                    // Int32.Parse throws on a non-numeric parentid; the parent's own row supplies
                    // the label and the depth for the new child.
                    cid = Int32.Parse(Request.QueryString["parentid"].ToString());

                    int depth = 0;
                    string sql = "select classname,depth,parentpath from e_pageclass  where id= " + cid.ToString() + " ";
                    using (DataTable dt = DB.ExecuteReader(sql))
                    {
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {

                                classname = dr.ItemArray[0].ToString();
                                depth = int.Parse(dr.ItemArray[1].ToString());
                                // The child sits one level below its parent: a parent stored with
                                // depth 1 shows "(2级）" and puts 2 into depth_txt for Add_Click.
                                depth = depth + 1;
                                show_txt.Text = "(" + depth.ToString() + "级）";
                                depth_txt.Value = depth.ToString();
                                // Inserting at index 0 makes the parent the first and therefore
                                // default choice in the dropdown.
                                parentid_txt.Items.Insert(0, new ListItem(classname, cid.ToString()));

                            }
                        }
                        else
                        {
                            // A parentid that matches no row falls back to the root choice with
                            // value 0.
                            parentid_txt.Items.Insert(0, new ListItem("根级分类", "0"));
                        }
                    }
                }
                else
                {
                    parentid_txt.Items.Insert(0, new ListItem("根级分类", "0"));
                }
                Literal1.Text = "版面添加";
                Edit.Visible = false;
                // Edit links from the section list also carry parentid, so the dropdown shows the
                // current parent; Edit_Click sends neither parent nor depth to the update.
                if (action == "edit" && id != 0)
                {
                    Literal1.Text = "版面修改";
                    Add.Visible = false;
                    Edit.Visible = true;

                    string sql = "select classname,classen,classdes,sortid,isrefer,referurl from e_pageclass  where id= " + id.ToString() + " ";
                    using (DataTable dt = DB.ExecuteReader(sql))
                    {
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                classname_txt.Text = dr.ItemArray[0].ToString();
                                classen_txt.Text = dr.ItemArray[1].ToString();
                                classdes_txt.Text = dr.ItemArray[2].ToString();

                                sortid_txt.Text = dr.ItemArray[3].ToString();
                                bool sfgw = false;

                                // DBNull.Value.ToString() returns an empty string, so the empty
                                // test also covers a NULL isrefer column.
                                if (dr.ItemArray[4] == null || dr.ItemArray[4].ToString() == "")
                                    sfgw = false;
                                else
                                    sfgw = Convert.ToBoolean(dr.ItemArray[4]);
                                isrefer_txt.Checked =sfgw;
                                referurl_txt.Value =dr.ItemArray[5].ToString();
                            }
                        }
                    }
                    // These hidden fields carry the mode and the row id across the postback to
                    // Edit_Click.
                    action_txt.Value = "edit";
                    id_txt.Value = id.ToString();
                }
            }
        }
        /// <summary>
        /// Hides Page.Master with a version cast to Admin; the cast throws if another master type
        /// is used.
        /// </summary>
        public new Admin Master{
            get { return (Admin)base.Master; }
        }


        public int typeid=0;

        protected void Add_Click(object sender, EventArgs e)
        {
            //需要验证
            Mvc_adminjbbll.Verifi("adminadd", "Pageclassmanage.aspx");

            string sqla = "select count(id) from e_pageclass where parentid=0 ";

            int ic1 = DB.ExecuteScalar(sqla);
            int parentid = Fun.Toint(parentid_txt.SelectedValue);
            string classname = Fun.userrep(classname_txt.Text);
            string classen = Fun.userrep(classen_txt.Text);
            string classdes = Fun.haorep(classdes_txt.Text);
            int sortid = 0;
            // An empty sort box gives 0; any other non-numeric text makes int.Parse throw.
            if (sortid_txt.Text != "") { sortid = int.Parse(sortid_txt.Text); }
            int depth = 0;
            // depth_txt is filled only when a parent row was found on first load, so a root
            // section is inserted with depth 0.
            if (depth_txt.Value != "") { depth = int.Parse(depth_txt.Value); }

            

            int isrefer= 0;
            // Convert.ToUInt16 on a bool gives 1 for checked and 0 for unchecked.
            isrefer = Convert.ToUInt16(isrefer_txt.Checked);
            string referurl =referurl_txt.Value;
            
            E_pageclassbll.Insert(classname, classen, classdes, parentid, depth, sortid, isrefer, referurl);
            // Maxid is read after the insert so that it returns the new row's id, which
            // UpdateParentpath then uses to fill in that row's parent path.
            E_pageclassbll cssr = new E_pageclassbll();
            int sxid = cssr.Maxid();

            cssr.UpdateParentpath(sxid);

            Response.Write("<script>alert('版面添加成功！');this.location.href='Pageclassmanage.aspx';</script>");

        }

        protected void Edit_Click(object sender, EventArgs e)
        {
            //需要验证
            Mvc_adminjbbll.Verifi("adminedit", "Pageclassmanage.aspx");

            // int.Parse throws if id_txt is empty, which happens when the page was not opened in
            // edit mode.
            int id = int.Parse(id_txt.Value);
            string classname = Fun.userrep(classname_txt.Text);
            string classen = Fun.userrep(classen_txt.Text);
            string classdes = Fun.haorep(classdes_txt.Text);

            int isrefer = 0;
            isrefer = Convert.ToUInt16(isrefer_txt.Checked);
            string referurl = referurl_txt.Value;

            string sttype = action_txt.Value;

            int sortid = 0;
            if (sortid_txt.Text != "") { sortid = int.Parse(sortid_txt.Text); }

            // The update only runs when first load set the mode to edit; otherwise the click does
            // nothing.
            if (sttype == "edit")
            {
                E_pageclassbll.Update(classname, classen, classdes, sortid, isrefer, referurl, id);

                E_pageclassbll cssr = new E_pageclassbll();
                // The path is recomputed after the update so that it reflects the saved row.
                cssr.UpdateParentpath(id);

                Response.Write("<script>alert('版面修改成功！');this.location.href='Pageclassmanage.aspx';</script>");
            }

        }
    }
}
