/*
 * Serves one form for adding and editing a local area and deletes one from a query link. On first
 * load only, Page_Load deletes for action=del, otherwise narrows the parent list to the area named
 * by parentid and sets the depth, and for action=edit loads the fields; the parent, depth and id
 * then ride the postback in the dropdown and hidden fields. Add_Click builds areaid and parentpath
 * from those; Edit_Click updates by the hidden id.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using FeiShareLibrary;
using Mvcbll;

namespace Obvavo.admin
{
    /// <summary>
    /// Adds, edits and deletes a local area (mvc_city), the editor LocalAreamanage links to; it
    /// works as Cityadd does on the regions (mvc_area): areaid is max+1, depth counts from 0 and
    /// parentpath is the parent's path and the parent's id.
    /// </summary>
    public class LocalAreaadd : System.Web.UI.Page
    {
        protected Literal Literal1;
        protected DropDownList parentid_txt;
        protected Literal show_txt;
        protected TextBox cnname_txt;
        protected TextBox pinyin_txt;
        protected TextBox sortid_txt;
        protected HiddenField depth_txt;
        protected HiddenField id_txt;
        protected Button Add;
        protected Button Edit;

        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }

        static SqlParameter Int(string name, int value)
        {
            return new SqlParameter(name, SqlDbType.Int) { Value = value };
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Page_Load runs before the button handlers on a postback, so refilling the fields
            // here would overwrite what was typed.
            if (IsPostBack) return;
            string action = Request.QueryString["action"] ?? "";
            int id = Fun.Toint(Request.QueryString["id"]);
            int parentid = Fun.Toint(Request.QueryString["parentid"]);
            if (action == "del" && id != 0)
            {
                Mvc_adminjbbll.Verifi("admindel", "LocalAreamanage.aspx");
                DB.ExecuteNonQuery("delete from mvc_city where areaid=@id", new[] { Int("@id", id) });
                Response.Write("<script>alert('区域删除成功！');this.location.href='LocalAreamanage.aspx';</script>");
                // Response.End stops the page after the alert script, so nothing below runs for a
                // delete.
                Response.End();
            }
            // The parent list starts with only the root; when parentid names an existing area it
            // is replaced by that area alone and depth is its depth plus one, e.g. a parent at
            // depth 1 gives 2, while for the root depth_txt keeps its value from the markup.
            parentid_txt.Items.Add(new ListItem("根级区域", "0"));
            using (DataTable dt = DB.ExecuteReader("select cnname,depth from mvc_city where areaid=@id", new[] { Int("@id", parentid) }))
            {
                if (dt.Rows.Count > 0)
                {
                    int depth = Fun.Toint(dt.Rows[0]["depth"].ToString()) + 1;
                    parentid_txt.Items.Clear();
                    parentid_txt.Items.Add(new ListItem(dt.Rows[0]["cnname"].ToString(), parentid.ToString()));
                    show_txt.Text = "(" + depth + "级区域)";
                    depth_txt.Value = depth.ToString();
                }
            }
            Literal1.Text = "区域添加";
            Edit.Visible = false;
            // Editing reuses the parent and depth set above, but Edit_Click writes neither, so
            // only name, pinyin and sort order change.
            if (action == "edit" && id != 0)
            {
                Literal1.Text = "区域修改";
                Add.Visible = false;
                Edit.Visible = true;
                using (DataTable dt = DB.ExecuteReader("select cnname,pinyin,sortid from mvc_city where areaid=@id", new[] { Int("@id", id) }))
                {
                    if (dt.Rows.Count > 0)
                    {
                        cnname_txt.Text = dt.Rows[0]["cnname"].ToString();
                        pinyin_txt.Text = dt.Rows[0]["pinyin"].ToString();
                        sortid_txt.Text = dt.Rows[0]["sortid"].ToString();
                    }
                }
                // The id travels in the hidden field because Edit_Click reads it from there, not
                // from the query string.
                id_txt.Value = id.ToString();
            }
        }

        protected void Add_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("adminadd", "LocalAreamanage.aspx");
            int parentid = Fun.Toint(parentid_txt.SelectedValue);
            // The new areaid is one past the largest one, e.g. 58 when the highest is 57.
            int areaid = DB.ExecuteScalar("select max(areaid) from mvc_city") + 1;
            // A root child's path is "0"; under area 12 whose path is "0,3" it becomes "0,3,12".
            // If the parent row is not found the path stays "0" while parentid keeps the chosen
            // value.
            string path = "0";
            using (DataTable dt = DB.ExecuteReader("select parentpath from mvc_city where areaid=@id", new[] { Int("@id", parentid) }))
                if (dt.Rows.Count > 0) path = dt.Rows[0][0] + "," + parentid;
            SqlParameter[] p = { Int("@areaid", areaid), new SqlParameter("@cnname", Fun.userrep(cnname_txt.Text)), new SqlParameter("@pinyin", Fun.haorep(pinyin_txt.Text)),
                Int("@parentid", parentid), Int("@depth", Fun.Toint(depth_txt.Value)), new SqlParameter("@path", path), Int("@sortid", Fun.Toint(sortid_txt.Text)) };
            DB.ExecuteNonQuery("insert into mvc_city (areaid,cnname,pinyin,parentid,depth,parentpath,sortid) values (@areaid,@cnname,@pinyin,@parentid,@depth,@path,@sortid)", p);
            Response.Write("<script>alert('区域添加成功！');this.location.href='LocalAreamanage.aspx';</script>");
        }

        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("adminedit", "LocalAreamanage.aspx");
            SqlParameter[] p = { new SqlParameter("@cnname", Fun.userrep(cnname_txt.Text)), new SqlParameter("@pinyin", Fun.haorep(pinyin_txt.Text)),
                Int("@sortid", Fun.Toint(sortid_txt.Text)), Int("@id", Fun.Toint(id_txt.Value)) };
            DB.ExecuteNonQuery("update mvc_city set cnname=@cnname,pinyin=@pinyin,sortid=@sortid where areaid=@id", p);
            Response.Write("<script>alert('区域修改成功！');this.location.href='LocalAreamanage.aspx';</script>");
        }
    }
}
