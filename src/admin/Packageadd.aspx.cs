/*
 * Adds a digital-newspaper package from the admin form after checking the add permission.
 * Add_Click reads the name, fee, description, the before and after day counts and their texts, an
 * optional fixed start/end pair and a sort order, stores them through E_packagebll.Insert, then
 * alerts and reloads the empty form.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mvcmode;
using Mvcbll;
using FeiShareLibrary;
using System.Data.SqlClient;
namespace Obvavo.admin
{
    public class Packageadd : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Literal Literal1;
        protected System.Web.UI.WebControls.TextBox pname_txt;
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
        protected System.Web.UI.WebControls.Button Add;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        public new Admin Master {
            get { return (Admin)base.Master; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Leaves "Vary: *" off the cached response.
            Response.Cache.SetOmitVaryStar(true);
            string webd = Webd();
            if (!IsPostBack)
            {
                Add.Attributes.Add("onclick", "return checkform();");
                Literal1.Text = "数字报套餐添加";
            }
        }
        protected void Add_Click(object sender, EventArgs e)
        {
            // The permission check runs before any field is read or stored.
            Mvcbll.Mvc_adminjbbll.Verifi("haoadd", null);
            string pname = ""; 
            pname = FeiShareLibrary.Fun.rep(pname_txt.Text);
            // Convert.ToDecimal throws if the fee text is not a number.
            decimal pfee = Convert.ToDecimal(pfee_txt.Text.Trim());
            string pdes = FeiShareLibrary.Fun.haorep(pdes_txt.Text);
            int daypre = FeiShareLibrary.Fun.Toint(daypre_txt.Text.Trim());
            // These description fields come straight from the posted form by name, not from server
            // controls.
            string daypredes = FeiShareLibrary.Fun.rep(Request.Form["daypredes_txt"]);
            int daynext = FeiShareLibrary.Fun.Toint(daynext_txt.Text.Trim());
            string daynextdes = FeiShareLibrary.Fun.rep(Request.Form["daynextdes_txt"]);
            string startdate = ""; string enddate = "";string pfixed = "";
            if (startdate_txt.Text.Trim() != "")
                startdate = FeiShareLibrary.Fun.haorep(startdate_txt.Text);
            if (enddate_txt.Text.Trim() != "")
                enddate = FeiShareLibrary.Fun.haorep(enddate_txt.Text);
            // The fixed period is stored as "start,end" only when both dates are given; otherwise
            // it is empty. Packageedit splits this format when it loads the package.
            if ((startdate != "") && (enddate != "")) pfixed = startdate + "," + enddate;
            int sortid = 0;
            // int.Parse throws on non-numeric text; an empty box stores 0.
            if (sortid_txt.Text != "") sortid = int.Parse(sortid_txt.Text);
            E_packagebll package = new E_packagebll();
            int ids = package.Insert(pname, pfee,pdes, daypre,daypredes,daynext,daynextdes,pfixed,sortid);
            Response.Write("<script>alert('数字报套餐添加成功！');this.location.href='Packageadd.aspx';</script>");

        }
        protected string Webd()
        {
            return FeiShareLibrary.Fun.Webdirectory;
        }
    }
}
