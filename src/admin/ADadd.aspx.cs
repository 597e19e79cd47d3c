/*
 * Code-behind for the ad entry form. Every request first calls Mvcbll.Mvc_adminjbbll.Verifi with
 * "haosee" and sets up the Upsmall1 upload control for the site web directory and the swf
 * extension. On the first load, Page_Load fills the type dropdown from mvc_adtype and preselects
 * the first type by sortid, showing its width and height. An "edit" action with a nonzero id only
 * swaps the Add button for Edit and writes the action and id into hidden fields. Add_Click reads
 * the form, converts the numbers with Fun.Toint, passes them to Mvc_adbll.Insert and then reloads
 * the page through a script.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public partial class ADadd : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("haosee");
            // The upload settings are applied on postbacks too, not only on the first load, so
            // Upsmall1 has them when Add_Click later reads Picsmall.
            string Webd = this.Webd();
            Upsmall1.Webd = Webd;
            Upsmall1.Extname = "swf";
            if (!IsPostBack)
            {
                //**客户端验证start
                Add.Attributes.Add("onclick", "return checkform();");
                //**客户端验证end


                string action = "";
                // action stays empty when the query string lacks it, so only an explicit "edit"
                // changes the layout.
                if (Request.QueryString["action"] != null)
                {
                    action = Request.QueryString["action"].ToString();

                }
                // id stays 0 when absent, and 0 always means add mode below.
                int id = 0;
                if (Request.QueryString["id"] != null)
                {
                    id = int.Parse(Request.QueryString["id"].ToString());
                }
                string sql = "";

                Literal1.Text = "广告添加";
                Edit.Visible = false;

                // Both conditions are needed: ?action=edit&id=5 hides Add, shows Edit and stores
                // "5" in id_txt, while ?action=edit alone keeps the add layout.
                if (action == "edit" && id != 0)
                {
                    Literal1.Text = "广告修改";
                    Add.Visible = false;
                    Edit.Visible = true;
                    action_txt.Value = "edit";
                    id_txt.Value = id.ToString();
                }
                
                sql = "select id,classname from mvc_adtype order by sortid ";
                SqlDataReader dr = DB.DataReader(sql);
                // The finally block closes the reader even if DataBind throws.
                try
                {
                    typeid_txt.DataSource = dr;
                    typeid_txt.DataValueField = "id";
                    typeid_txt.DataTextField = "classname";
                    typeid_txt.DataBind();

                    // The placeholder is inserted after DataBind, because binding rebuilds the
                    // item list and would drop an item added earlier; its empty value marks "no
                    // type chosen".
                    typeid_txt.Items.Insert(0, new ListItem("请选择", ""));
                }
                finally
                {
                    dr.Close();
                    dr.Dispose();
                }

                // A second query reads only the first type by sortid, to seed the default
                // selection and the width and height boxes.
                sql = "select top 1 id,adwidth,adheight from mvc_adtype order by sortid ";
                dr = DB.DataReader(sql);
                // If mvc_adtype has no rows, ppid stays 1 and the size fields keep their markup
                // values.
                int ppid = 1;
                if (dr.Read())
                {
                    ppid = Fun.Toint(dr[0].ToString());
                    typedes_txt.Text = "（宽：" + dr[1].ToString() + "px，高：" + dr[2].ToString() + "px）";
                    adwidth_txt.Text = dr[1].ToString();
                    adheight_txt.Text = dr[2].ToString();
                }
                dr.Close();
                dr.Dispose();

                // Assigning a SelectedValue that is not among the bound items can throw, so the
                // catch falls back to clearing the selection.
                try
                {
                    typeid_txt.SelectedValue = ppid.ToString();
                }
                catch
                {
                    typeid_txt.SelectedValue = null;
                }

            }
        }
        
        protected void Add_Click(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("haoadd");
            string adtitle = adtitle_txt.Text;
            int typeid = Fun.Toint(typeid_txt.SelectedValue);
            string adfile = Upsmall1.Picsmall;
            string adlink = adlink_txt.Text;
            int adwidth = 0;
            adwidth = Fun.Toint(adwidth_txt.Text);
            int adheight = 0;
            adheight = Fun.Toint(adheight_txt.Text); string addes = addes_txt.Text;
            Mvcbll.Mvc_adbll bll1 = new Mvcbll.Mvc_adbll();
            // The argument order differs from the form order: title, file, link, width, height,
            // description and, last, type id.
            bll1.Insert(adtitle,  adfile,adlink, adwidth, adheight, addes,typeid );
            // Navigating to ADadd.aspx makes a fresh GET, so the form comes back empty for the
            // next entry.
            Response.Write("<script>alert('广告添加成功！');this.location.href='ADadd.aspx';</script>");
        }
       
        protected string Webd()
        {

            return FeiShareLibrary.Fun.Webdirectory;
        }
        /// <summary>
        /// Hides Page.Master with a typed view; the direct cast throws InvalidCastException if the
        /// page's master is not Admin.
        /// </summary>
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }
    }
}
