/*
 * Edits or deletes one digital-newspaper package. On the first GET, Page_Load records where the
 * user came from, handles "action=del" by deleting and ending the response, or else loads the
 * package with Showdata. Edit_Click saves the form through E_packagebll.Update and returns to the
 * recorded page. update_userdate_Click pushes the package's settings to user records through
 * Mvc_userregbll.UpdateDatePackage, then reloads the form.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mvcmode;
using Mvcbll;
using FeiShareLibrary;
using System.Data.SqlClient;
namespace Obvavo.admin
{
    public class Packageedit : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Literal Literal1;
        protected System.Web.UI.WebControls.TextBox pname_txt;
        protected System.Web.UI.WebControls.Button update_userdate;
        protected System.Web.UI.WebControls.Literal update_msg;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.TextBox pfee_txt;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.CompareValidator comparevalidator3;
        protected System.Web.UI.WebControls.TextBox pdes_txt;
        protected System.Web.UI.WebControls.TextBox startdate_txt;
        protected System.Web.UI.WebControls.TextBox enddate_txt;
        protected System.Web.UI.WebControls.TextBox daynext_txt;
        protected System.Web.UI.WebControls.CompareValidator comparevalidator2;
        protected System.Web.UI.WebControls.TextBox daypre_txt;
        protected System.Web.UI.WebControls.CompareValidator comparevalidator1;
        protected System.Web.UI.WebControls.TextBox sortid_txt;
        protected System.Web.UI.WebControls.HiddenField action_txt;
        protected System.Web.UI.WebControls.HiddenField id_txt;
        protected System.Web.UI.WebControls.HiddenField fromrefer;
        protected System.Web.UI.WebControls.Button Add;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        /// <summary>
        /// Description texts loaded by Showdata, made public so the page markup can fill its
        /// description fields, which are read back by name in Edit_Click.
        /// </summary>
        public string daypredes = "";
        public string daynextdes = "";     
        public new Admin Master {
            get { return (Admin)base.Master; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            string webd = Webd();
            if (!IsPostBack)
            {
                Add.Attributes.Add("onclick", "return checkform();");
                Literal1.Text = "数字报套餐修改";
                string action = ""; if (Request.QueryString["action"] != null) action = Request.QueryString["action"].ToString();
                // The referrer goes into a hidden field so it survives to the save postback;
                // without a referrer it falls back to the package list.
                string refer = "Packagemanage.aspx"; if (Request.UrlReferrer != null) refer = Request.UrlReferrer.ToString();
                fromrefer.Value = refer;
                // int.Parse throws on a non-numeric id; with no id the value stays 0, delete is
                // skipped and Showdata finds no row.
                int id = 0; if (Request.QueryString["id"] != null) id = int.Parse(Request.QueryString["id"].ToString());
                if (action == "del" && id != 0) {
                    // Checks the delete permission before deleting.
                    Mvcbll.Mvc_adminjbbll.Verifi("haodel", "Packagemanage.aspx");
             
                    Mvcbll.E_packagebll package = new E_packagebll();
                    int kk = package.Del(id);
                    // Del returns 1 on success; any other result is reported as blocked by
                    // existing orders. Response.End stops the page so the form is not loaded.
                    if (kk == 1) { Response.Write("<script>alert('数字报套餐删除成功！');this.location.href='Packagemanage.aspx';</script>"); Response.End(); }
                    else { Response.Write("<script>alert('由于有相关订单存在，数字报套餐没有删除成功！');this.location.href='Packagemanage.aspx';</script>"); Response.End(); }
                }
                Showdata(id);
            }
        }
        protected void Showdata(int id)
        {
            // id is an int, so only digits go into the query text.
            string sql = "select a.id,a.pname,a.pfee,a.pdes,a.daypre,a.daypredes,a.daynext,a.daynextdes,a.pfixed,a.sortid from E_package as a where a.id=" + id.ToString();
            SqlDataReader reader = DB.DataReader(sql, null);
            string pfixed = "";
            // If no row matches, the form stays empty and id_txt is not set, so a later save gets
            // an id from the empty hidden field.
            if (reader.Read())
            {
                id_txt.Value = id.ToString();
                pname_txt.Text = reader["pname"].ToString();
                pfee_txt.Text = reader["pfee"].ToString();     
                pdes_txt.Text = reader["pdes"].ToString();
                // A stored 0 for the before or after days leaves the box blank instead of showing
                // 0.
                if(reader["daypre"].ToString()!="0") daypre_txt.Text = reader["daypre"].ToString();
                daypredes=reader["daypredes"].ToString();
                if(reader["daynext"].ToString()!="0") daynext_txt.Text = reader["daynext"].ToString();
                daynextdes=  reader["daynextdes"].ToString();
                pfixed = reader["pfixed"].ToString();
                // A "start,end" value longer than 3 characters is split at the comma; it must
                // contain a comma or Array1[1] throws.
                if (pfixed.Length > 3)
                {
                    string[] Array1 = pfixed.Split(',');
                    startdate_txt.Text = Array1[0];
                    enddate_txt.Text = Array1[1];
                }
                sortid_txt.Text = reader["sortid"].ToString(); 
            }
            reader.Close(); reader.Dispose();
        }
        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("haoedit", null);
            int id = 0;
            // The id comes from the hidden field that Showdata filled, not from the query string.
            id = FeiShareLibrary.Fun.Toint(id_txt.Value); string pname = "";  
            pname = FeiShareLibrary.Fun.rep(pname_txt.Text);
            decimal pfee = Convert.ToDecimal(pfee_txt.Text.Trim());
            string pdes = FeiShareLibrary.Fun.haorep(pdes_txt.Text);
            int daypre = FeiShareLibrary.Fun.Toint(daypre_txt.Text.Trim());
            string daypredes = FeiShareLibrary.Fun.rep(Request.Form["daypredes_txt"]);
            int daynext = FeiShareLibrary.Fun.Toint(daynext_txt.Text.Trim());
            string daynextdes = FeiShareLibrary.Fun.rep(Request.Form["daynextdes_txt"]);
            string pfixed = ""; string startdate = ""; string enddate = "";
            if (startdate_txt.Text.Trim() != "")
                startdate = FeiShareLibrary.Fun.haorep(startdate_txt.Text);
            if (enddate_txt.Text.Trim() != "")
                enddate = FeiShareLibrary.Fun.haorep(enddate_txt.Text);
            // The same "start,end" rule as on the add page: both dates or nothing.
            if ((startdate != "") && (enddate != "")) pfixed = startdate+ "," + enddate;
            int sortid = 0; 
            if (sortid_txt.Text != "") sortid = int.Parse(sortid_txt.Text);
            E_packagebll package = new E_packagebll();
            int ids = package.Update(id,pname, pfee, pdes, daypre, daypredes, daynext, daynextdes, pfixed,sortid);
            string fromrefer1 = "";
            fromrefer1 = fromrefer.Value;
            if (fromrefer1 == "") fromrefer1 = "Packagemanage.aspx";
            // The return URL is JavaScript-string encoded before it goes into the script literal.
            Response.Write("<script>alert('数字报套餐修改成功！');this.location.href='" + HttpUtility.JavaScriptStringEncode(fromrefer1) + "';</script>");

        }
        protected string Webd()
        {
            return FeiShareLibrary.Fun.Webdirectory;
        }
        /// <summary>
        /// Applies the saved package settings to user records; it uses what is in the database, not
        /// unsaved edits in the form.
        /// </summary>
        protected void update_userdate_Click(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("haoedit", null);
            int id = 0;
            id = FeiShareLibrary.Fun.Toint(id_txt.Value);    
            E_package package = Mvcbll.E_packagebll.Getpackage(id);
            Mvcbll.Mvc_userregbll userbll = new Mvc_userregbll();
            userbll.UpdateDatePackage(package);
            update_msg.Text = "<span style=\"color:#7ABD54;\"> 用户数据更新成功！</span>";Literal1.Text = "数字报套餐修改";
            // Reloads the fields from the database after the update.
            Showdata(id);        
    }
    }
}
