/*
 * Add, edit and delete page for corp columns, with the mode chosen by the query string on the
 * first GET. With action=del and an id, it checks haodel, deletes the row and redirects. A
 * parentid puts that column in the parent dropdown and sets the new depth to its depth plus one.
 * With action=edit, it loads the row into the form, swaps the Add button for Edit, and records the
 * mode and id in hidden fields. The postback handlers read those hidden fields back, so Edit_Click
 * acts on the id stored at load time.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public partial class Corpadd : System.Web.UI.Page
    {
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // These settings sit outside the IsPostBack test, so the child controls get their web
            // directory, editor size and upload handler path on postbacks too.
            Up1.Webd = Fun.Webdirectory;
            Uponepic1.Webd = Fun.Webdirectory;
            Upmappic1.Webd = Fun.Webdirectory;
            content_txt.Width = System.Web.UI.WebControls.Unit.Percentage(99);
            content_txt.Heightpx = "320";
            content_txt.Upfile = Fun.Webdirectory + "editors/uploadinc/CorpUp.aspx";

            if (!IsPostBack)
            {
                string action = "";
                if (Request.QueryString["action"] != null)
                    action = Request.QueryString["action"].ToString();
                int id = 0;
                // A non-numeric id makes int.Parse throw.
                if (Request.QueryString["id"] != null)
                    id = int.Parse(Request.QueryString["id"].ToString());

                int thisparentid = 0;
                string classname = "";
                //删除
                if (action == "del" && id != 0)
                {
                    //权限判断
                    Mvcbll.Mvc_adminjbbll.Verifi("haodel", "Corpmanage.aspx");

                    string sqldel = "delete from mvc_corp where id=@id ";
                    System.Data.SqlClient.SqlParameter[] spdel = { new System.Data.SqlClient.SqlParameter("@id", System.Data.SqlDbType.Int), };
                    spdel[0].Value = id;
                    int intdel = DB.ExecuteNonQuery(sqldel, spdel);

                    Response.Write("<script>alert('栏目删除成功！');this.location.href='Corpmanage.aspx';</script>");
                    // Response.End stops processing, so a delete never reaches the form setup
                    // below.
                    Response.End();

                }

                classname = "";
                if (Request.QueryString["parentid"] != null)
                {
                    // A depth is computed only when parentid is given. Without it, the dropdown
                    // offers only the root entry with value 0 and depth_txt stays empty, which
                    // Add_Click reads as depth 0.
                    thisparentid = int.Parse(Request.QueryString["parentid"].ToString());
                    //读当前父栏目
                    int depth = 0;
                    string sqlstr = "select classname,depth,parentpath from mvc_corp  where id=@id ";
                    System.Data.SqlClient.SqlParameter[] sp = { new System.Data.SqlClient.SqlParameter("@id", System.Data.SqlDbType.Int), };
                    sp[0].Value = thisparentid;
                    using (System.Data.DataTable dt = DB.ExecuteReader(sqlstr, sp))
                    {
                        // If parentid names no existing row, the root entry with value 0 is
                        // offered instead.
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            foreach (System.Data.DataRow dr in dt.Rows)
                            {
                                classname = dr.ItemArray[0].ToString();
                                depth = int.Parse(dr.ItemArray[1].ToString());
                                // For example, a parent at depth 2 makes the new column depth 3;
                                // the value is shown in show_txt and stored in depth_txt for
                                // Add_Click.
                                depth = depth + 1;
                                show_txt.Text = "(" + depth.ToString() + "级栏目）";
                                depth_txt.Value = depth.ToString();
                                parentid_txt.Items.Insert(0, new ListItem(classname, thisparentid.ToString()));
                            }
                        }
                        else
                            parentid_txt.Items.Insert(0, new ListItem("根级栏目", "0"));
                    }
                }
                else
                    parentid_txt.Items.Insert(0, new ListItem("根级栏目", "0"));

                // The page defaults to add mode with only Add visible; the edit branch below flips
                // the buttons.
                Literal1.Text = "栏目添加";
                Edit.Visible = false;
                if (action == "edit" && id != 0)
                {
                    Literal1.Text = "栏目修改";
                    Add.Visible = false;
                    Edit.Visible = true;

                    // Columns are read by position in ItemArray, so this select list must keep the
                    // order the indexes below rely on: 8 is map1 and 9 is map2.
                    string sqlstr = "select classname,classen,classkey,classdes,[content],sortid,isrefer,referurl,map1,map2 from mvc_corp  where id= @id ";
                    System.Data.SqlClient.SqlParameter[] sp = { new System.Data.SqlClient.SqlParameter("@id", System.Data.SqlDbType.Int), };
                    sp[0].Value = id;
                    using (System.Data.DataTable dt = DB.ExecuteReader(sqlstr, sp))
                    {
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            foreach (System.Data.DataRow dr in dt.Rows)
                            {
                                classname_txt.Text = dr.ItemArray[0].ToString();
                                classen_txt.Text = dr.ItemArray[1].ToString();
                                classkey_txt.Text = dr.ItemArray[2].ToString();
                                classdes_txt.Text = dr.ItemArray[3].ToString();
                                content_txt.Text = dr.ItemArray[4].ToString();
                                sortid_txt.Text = dr.ItemArray[5].ToString();

                                ////附件
                                Mvcbll.Mvc_corppic picb = new Mvcbll.Mvc_corppic();
                                // This column's attachment ids go to the upload control, so they
                                // show as already attached.
                                string picids = picb.Picids(id);
                                Up1.Picids = picids;

                                Upmappic1.Map = dr.ItemArray[8].ToString();
                                // The map2 column fills the single-picture control, whose value
                                // both handlers later save as pic1.
                                Uponepic1.Picurl = dr.ItemArray[9].ToString();

                                //栏目是否外链
                                bool _isrefer = false;
                                // isrefer counts as false when its value reads as empty text, as a
                                // database null does; any other value goes through
                                // Convert.ToBoolean.
                                if (dr.ItemArray[4] == null || dr.ItemArray[6].ToString() == "") //判断字段为null
                                    _isrefer = false;
                                else
                                    _isrefer = System.Convert.ToBoolean(dr.ItemArray[6]);
                                isrefer_txt.Checked = _isrefer;
                                referurl_txt.Value = dr.ItemArray[7].ToString();

                            }
                        }
                    }

                    // These hidden fields carry the edit mode and id to Edit_Click on postback.
                    action_txt.Value = "edit";
                    id_txt.Value = id.ToString();
                }

            }

        }

        //页面添加
        protected void Add_Click(object sender, EventArgs e)
        {
            //权限判断
            Mvcbll.Mvc_adminjbbll.Verifi("haoadd", "Corpmanage.aspx");
            //传入参数
            int parentid = int.Parse(parentid_txt.SelectedValue);
            // Name fields pass through Fun.userrep and the description fields through Fun.haorep;
            // the editor content passes through Fun.ClearHTML before it is saved.
            string classname = Fun.userrep(classname_txt.Text);
            string classen = Fun.userrep(classen_txt.Text);
            string classdes = Fun.haorep(classdes_txt.Text);
            string classkey = Fun.haorep(classkey_txt.Text);
            string content = content_txt.Text;
            content = Fun.ClearHTML(content);
            int isrefer = 0;
            // A checked box converts to 1 and an unchecked one to 0.
            isrefer = System.Convert.ToUInt16(isrefer_txt.Checked);
            string refer_url = referurl_txt.Value;
            int sortid = 0;
            // An empty sort box means 0; non-numeric text makes int.Parse throw.
            if (sortid_txt.Text != "")
                sortid = int.Parse(sortid_txt.Text);
            int depth = 0;
            if (depth_txt.Value != "")
                depth = int.Parse(depth_txt.Value);
            string map1 = Upmappic1.Map;
            string pic1 = Uponepic1.Picurl;

            Mvcbll.Mvc_corp corpb = new Mvcbll.Mvc_corp();
            corpb.Insert(classname, classen, classkey, classdes, content, map1, pic1, parentid, depth, sortid, isrefer, refer_url);
            //插入后当前ID
            int id = corpb.Topid();
            // UpdateParentpath needs the id that Topid returns, so it must run after Insert and
            // Topid.
            corpb.UpdateParentpath(id);

            //图片
            Mvcbll.Mvc_corppic corppicb = new Mvcbll.Mvc_corppic();
            string picids = "";
            picids = Up1.Picids;
            // Uploaded pictures are linked to the column only when the upload control returns ids;
            // an empty string skips the update.
            if (picids != "")
            {
                int thispcount = corppicb.UpdateCorpid(id, picids);
            }

            Response.Write("<script>alert('栏目添加成功！');this.location.href='Corpmanage.aspx';</script>");
        }
        //页面修改
        protected void Edit_Click(object sender, EventArgs e)
        {
            //权限判断
            Mvcbll.Mvc_adminjbbll.Verifi("haoedit", "Corpmanage.aspx");
            //传入参数
            int id = int.Parse(id_txt.Value);
            string classname = Fun.userrep(classname_txt.Text);
            string classen = Fun.userrep(classen_txt.Text);
            string classkey = Fun.haorep(classkey_txt.Text);
            string classdes = Fun.haorep(classdes_txt.Text);
            string content = content_txt.Text;
            content = Fun.ClearHTML(content);
            int isrefer = 0;
            isrefer = System.Convert.ToUInt16(isrefer_txt.Checked);
            string refer_url = referurl_txt.Value;
            // Edit_Click saves only when Page_Load set action_txt to edit; otherwise the click
            // does nothing.
            string action = action_txt.Value;
            int sortid = 0;
            if (sortid_txt.Text != "")
                sortid = int.Parse(sortid_txt.Text);

            if (action == "edit")
            {
                string map1 = Upmappic1.Map;
                string pic1 = Uponepic1.Picurl;
                Mvcbll.Mvc_corp corpb = new Mvcbll.Mvc_corp();
                // Unlike Insert, Update takes no parentid or depth, so an edit keeps the column
                // where it is; the parent path is still rebuilt.
                corpb.Update(classname, classen, classkey, classdes, content, map1, pic1, sortid, isrefer, refer_url, id);
                corpb.UpdateParentpath(id);

                //图片
                Mvcbll.Mvc_corppic corppicb = new Mvcbll.Mvc_corppic();
                string picids = "";
                picids = Up1.Picids;
                if (picids != "")
                {
                    int thispcount = corppicb.UpdateCorpid(id, picids);
                }

                Response.Write("<script>alert('栏目修改成功！');window.location.href='Corpmanage.aspx';</script>");
            }


        }
    }
}
