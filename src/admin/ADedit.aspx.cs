/*
 * Code-behind for editing or deleting one ad, chosen by the id query string. When the action is
 * "del" with a nonzero id, Page_Load calls Verifi a second time, deletes the row through
 * Mvc_adbll.Del, writes a redirect script to ADmanage.aspx and ends the response. Otherwise it
 * binds the type dropdown and calls Showdata to load the ad into the form, which also puts the id
 * into the hidden id_txt field. Edit_Click reads that hidden id back on postback and sends the
 * edited fields to Mvc_adbll.Update.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public partial class ADedit : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("haosee");
            string Webd = this.Webd();            
            Upsmall1.Webd = Webd;
            Upsmall1.Extname = "swf";
            if (!IsPostBack)
            {
                //**客户端验证start
                Add.Attributes.Add("onclick", "return checkform();");
                //**客户端验证end

                //如果是修改，先取得数据的指定列值
                string action = "";
                if (Request.QueryString["action"] != null)
                {
                    action = Request.QueryString["action"].ToString();

                }
                int id = 0;
                if (Request.QueryString["id"] != null)
                {
                    id = int.Parse(Request.QueryString["id"].ToString());
                }
                string sql = "";

                // Response.End aborts the rest of the request, so after a delete the form-filling
                // code below never runs.
                if (action == "del" && id != 0)
                {
                    // This second check uses the key "haodel" and passes ADmanage.aspx as an extra
                    // argument.
                    Mvcbll.Mvc_adminjbbll.Verifi("haodel","ADmanage.aspx");
                    Mvcbll.Mvc_adbll bll1 = new Mvcbll.Mvc_adbll();
                    int deln =bll1.Del(id);
                    Response.Write("<script>alert('广告删除成功！');this.location.href='ADmanage.aspx';</script>");
                    Response.End();
                }                
                    
               
                    // This runs for every first load that is not a delete, including id 0;
                    // Showdata then finds no matching row and leaves the form empty.
                    Literal1.Text = "广告修改";
                    sql = "select id,classname from mvc_adtype order by sortid   ";
                    SqlDataReader dr = DB.DataReader(sql);
                    // The reader is closed in finally even if binding fails.
                    try
                    {
                        typeid_txt.DataSource = dr;
                        typeid_txt.DataValueField = "id";
                        typeid_txt.DataTextField = "classname";
                        typeid_txt.DataBind();

                        // The placeholder is inserted after DataBind, because binding rebuilds the
                        // list.
                        typeid_txt.Items.Insert(0, new ListItem("请选择", ""));
                    }
                    finally
                    {
                        dr.Close();
                        dr.Dispose();
                    }

                    // Showdata must run after the dropdown is bound, so that the stored typeid can
                    // be matched against existing items.
                    Showdata(id);

            }
        }
        protected void Showdata(int id)
        {
            // The left join keeps the ad even when its type row is missing; adwidth2 and adheight2
            // are then DBNull, ToString gives empty text, and the size hint shows no numbers. The
            // aliases keep the type's size apart from the ad's own adwidth and adheight.
            string sql = "select a.typeid,a.adtitle,a.adlink,a.adfile,a.adwidth,a.adheight,a.addes,b.classname,b.classen,b.adwidth as adwidth2,b.adheight as adheight2 from mvc_ad a left join  mvc_adtype b on a.typeid=b.id where a.id=@id ";
            // The id is passed as an Int parameter, not joined into the SQL text.
            SqlParameter[] parameters = { new SqlParameter("@id", SqlDbType.Int, 0) };
            parameters[0].Value = id;
            SqlDataReader dr = DB.DataReader(sql, parameters);
            if (dr.Read())
            {
                // id_txt is set only when a row is found, and Edit_Click depends on it.
                id_txt.Value = id.ToString();
                Upsmall1.Picsmall = dr["adfile"].ToString();
                adtitle_txt.Text = dr["adtitle"].ToString();
                adlink_txt.Text = dr["adlink"].ToString();
                adwidth_txt.Text = dr["adwidth"].ToString();
                adheight_txt.Text = dr["adheight"].ToString(); 
                addes_txt.Text = dr["addes"].ToString();
                // The hint shows the type's size, from the aliased columns, while the text boxes
                // hold the ad's own size.
                typedes_txt.Text = "（宽：" + dr["adwidth2"].ToString() + "px，高：" + dr["adheight2"].ToString() + "px）";

                // If the stored typeid is not among the dropdown items, the assignment can throw,
                // and the catch clears the selection instead.
                try
                {
                    typeid_txt.SelectedValue = dr["typeid"].ToString();
                }
                catch
                {
                    typeid_txt.SelectedValue = null;
                }
            }
            dr.Close();
            dr.Dispose();
        }
        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("haoedit");
            // On postback the id comes from the hidden field filled by Showdata, not from the
            // query string.
            int id = Fun.Toint(id_txt.Value);
            string adtitle = adtitle_txt.Text;
            int typeid = Fun.Toint(typeid_txt.SelectedValue);
            string adfile = Upsmall1.Picsmall;
            string adlink = adlink_txt.Text;

            int adwidth =0;

            adwidth = Fun.Toint(adwidth_txt.Text);
            int adheight = 0;
            adheight = Fun.Toint(adheight_txt.Text);
            string addes = addes_txt.Text;
            
            Mvcbll.Mvc_adbll bll1 = new Mvcbll.Mvc_adbll();
            // The id goes last, after the same field order that Insert uses on the add page.
            bll1.Update(adtitle, adfile, adlink, adwidth, adheight, addes,typeid ,id);
            Response.Write("<script>alert('广告修改成功！');this.location.href='ADmanage.aspx';</script>");
        }
        
        protected string Webd()
        {

            return FeiShareLibrary.Fun.Webdirectory;
        }
        
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }
    }
}
