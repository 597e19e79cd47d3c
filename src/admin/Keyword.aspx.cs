/*
 * Edits the keyword text stored in mvc_key through a single text box. Like CmsSetup, both the
 * first load and the save redirect to Noright.aspx when Data.ProductType is below 3. Showdata
 * shows the keyword column of the first row read. Edit_Click hands the box's text to
 * Mvc_keybll.Update and reloads the page with a saved alert.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
using Mvcbll;
using System.Web.SessionState ;
using System.Data.SqlClient;

namespace Obvavo.admin
{
    public class Keyword : System.Web.UI.Page
    {
        protected Literal Literal1;
        protected TextBox keyword_txt;
        protected Button Add;
        protected ValidationSummary ValidationSummary1;

        protected void Page_Load(object sender, EventArgs e)
        {

            if (Data.ProductType < 3)
            {
                Fun.Outscript("this.location.href='Noright.aspx?from=SiteSetting.aspx';");
                Response.End();
            }
            if (!Page.IsPostBack)
            {
                string action = "";
                if (Request.QueryString["action"] != null)
                    action = Request.QueryString["action"].ToString();

                Literal1.Text = "敏感关键字设置";
                Showdata();

            }
        }

        protected void Showdata()
        {
            string sql = " select id,keyword from mvc_key ";

            SqlDataReader myDataReader = DB.DataReader(sql);
            // Only the first row is read; with no rows the box keeps whatever the markup gives it.
            if (myDataReader.Read())
            {
                keyword_txt.Text = myDataReader["keyword"].ToString(); 
            }
            myDataReader.Close();
            myDataReader.Dispose();

        }


       


        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("ismanage");

            if (Data.ProductType < 3)
            {
                Fun.Outscript("this.location.href='Noright.aspx?from=Keyword.aspx';");
                Response.End();
            }

            // The text goes to Update exactly as typed, with no trimming or checks on this page.
            string keyword = keyword_txt.Text;

            Mvc_keybll mydelbll = new Mvc_keybll();
            mydelbll.Update(keyword );
             
            Response.Write("<script>alert('已保存！' );window.location.href='Keyword.aspx';</script>");
            Response.End();

        }

        protected string Webd()
        {
            return Fun.Webdirectory;
        }
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }
    }
}
