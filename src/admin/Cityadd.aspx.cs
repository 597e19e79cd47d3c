/*
 * Adds, edits and deletes mvc_area rows, which form a region tree through parentid, depth and
 * parentpath. On the first GET, action=del removes one area by areaid. A parentid query value
 * looks up the parent, puts it in the parent list and stores its depth plus one in a hidden field;
 * the list falls back to a root choice with value 0. Add_Click gives the new row the next areaid
 * after Mvc_area.Maxareaid and then calls UpdateParentpath on it. Edit_Click changes only the
 * name, pinyin and sort order.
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
    public partial class Cityadd : System.Web.UI.Page
    {
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }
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
                if (action == "del" && id != 0)
                {
                    Mvc_adminjbbll.Verifi("admindel", "Citymanage.aspx");
                    string sql = "delete from mvc_area where areaid=" + id;
                    int i = DB.ExecuteNonQuery(sql);
                    Response.Write("<script>alert('地区删除成功！');this.location.href='Citymanage.aspx';</script>");
                    // Response.End stops here, so none of the parent or edit setup below runs
                    // after a delete.
                    Response.End();
                }
                string pname = "";
                if (Request.QueryString["parentid"] != null)
                {
                    // A non-numeric parentid makes int.Parse throw.
                    parentid = int.Parse(Request.QueryString["parentid"].ToString());

                    int depth = 0;
                    string mysql = "select cnname,depth,parentpath from mvc_area  where areaid= " + parentid + " ";

                    using (DataTable dt = DB.ExecuteReader(mysql))
                    {
                        if (dt != null && dt.Rows.Count > 0)
                        {

                            foreach (DataRow dr in dt.Rows)
                            {
                                pname = dr.ItemArray[0].ToString();
                                // The child sits one level below its parent: a parent at depth 2
                                // gives the label (3级地区) and a hidden depth of 3.
                                if (dr.ItemArray[1] != null) depth = int.Parse(dr.ItemArray[1].ToString()); else depth = 0;
                                depth++;
                                show_txt.Text = "(" + depth + "级地区)";
                                depth_txt.Value = depth.ToString();
                                // Inserted at position 0 of an otherwise empty list, this parent
                                // becomes the SelectedValue that Add_Click reads.
                                parentid_txt.Items.Insert(0, new ListItem(pname, parentid.ToString()));
                            }
                        }
                        else
                            parentid_txt.Items.Insert(0, new ListItem("根级地区", "0"));
                    }
                }
                else
                    parentid_txt.Items.Insert(0, new ListItem("根级地区", "0"));

                Literal1.Text = "地区添加";
                Edit.Visible = false;
                if (action == "edit" && id != 0)
                {
                    Literal1.Text = "地区修改";
                    Add.Visible = false;
                    Edit.Visible = true;

                    // The edit query reads only name, pinyin and sort order; the parent list still
                    // comes from the parentid query value.
                    string mysql = "select cnname,pinyin,sortid from mvc_area  where areaid= " + id + " ";

                    using (DataTable dt = DB.ExecuteReader(mysql))
                    {
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                cnname_txt.Text = dr.ItemArray[0].ToString();
                                pinyin_txt.Text = dr.ItemArray[1].ToString();
                                sortid_txt.Text = dr.ItemArray[2].ToString();
                            }
                        }
                    }
                    // These hidden fields carry the mode and area id across the postback to
                    // Edit_Click.
                    action_txt.Value = "edit";
                    id_txt.Value = id.ToString();
                }
            }
        }
        #region 添加处理
        protected void Add_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("adminadd", "Citymanage.aspx");
            // SelectedValue is whatever Page_Load inserted: the parent's id, or 0 for root.
            int parentid = int.Parse(parentid_txt.SelectedValue);
            string cname = Fun.userrep(cnname_txt.Text);
            string tname = Fun.haorep(pinyin_txt.Text);
            int sortid = 0;
            if (sortid_txt.Text != "")
                sortid = int.Parse(sortid_txt.Text);
            int depth = 0;
            // depth_txt is set only when a parent row was found; otherwise the new area is stored
            // with depth 0.
            if (depth_txt.Value != "")
                depth = int.Parse(depth_txt.Value);
            // The new id is one above the current maximum, e.g. a maximum of 120 gives 121.
            int areaid = Mvc_area.Maxareaid() + 1;
            string mysql = "insert into mvc_area (areaid,cnname,pinyin,parentid,depth,sortid) values (" + areaid + ",@cnname,@pinyin," + parentid + "," + depth + "," + sortid + " )";
            SqlParameter[] parms = { new SqlParameter("@cnname", cname), new SqlParameter("@pinyin", tname) };
            int i = DB.ExecuteNonQuery(mysql, parms);

            Mvc_area mar = new Mvc_area();
            // UpdateParentpath runs after the insert, so the row it is given already exists.
            mar.UpdateParentpath(areaid);

            mysql = null;
            Response.Write("<script>alert('地区添加成功！');this.location.href='Citymanage.aspx';</script>");
        }
        #endregion
        #region 修改处理
        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("adminedit", "Citymanage.aspx");
            int areaid = int.Parse(id_txt.Value);
            string cname = Fun.userrep(cnname_txt.Text);
            string tname = Fun.haorep(pinyin_txt.Text);
            string action = action_txt.Value;
            int sortid = 0;
            if (sortid_txt.Text != "")
                sortid = int.Parse(sortid_txt.Text);
            if (action == "edit")
            {
                // parentid and depth are not part of the update, so an edit keeps the area under
                // its existing parent.
                string mysql = "update  mvc_area set cnname=@cnname,pinyin=@pinyin,sortid=" + sortid + " where areaid= " + areaid + "";
                SqlParameter[] parms = { new SqlParameter("@cnname", cname), new SqlParameter("@pinyin", tname) };
                int i = DB.ExecuteNonQuery(mysql, parms);

                Mvc_area mar = new Mvc_area();
                mar.UpdateParentpath(areaid);

                mysql = null;
                Response.Write("<script>alert('地区修改成功！');this.location.href='Citymanage.aspx';</script>");
            }
        }
        #endregion
    }
}
