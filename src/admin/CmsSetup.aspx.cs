/*
 * Edits the e_cmsset settings: two category URLs and the post URL used for cross-domain CMS
 * publishing. Both the first load and the save send the browser to Noright.aspx when
 * Data.ProductType is below 3. Showdata fills the text boxes from the first row on first load.
 * Edit_Click passes a type and the three URLs to E_cmssetbll.Update and reloads the page with a
 * saved alert.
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
    public class CmsSetup : System.Web.UI.Page
    {
        protected Literal Literal1;
        protected TextBox cataurl_txt;
        protected TextBox cataurl2_txt;
        protected TextBox posturl_txt;
        protected Button Add;
        protected ValidationSummary ValidationSummary1;

        protected void Page_Load(object sender, EventArgs e)
        {

            // Response.End after the redirect script stops the rest of the page, so the form never
            // loads for lower product types.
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

                Literal1.Text = "跨域新闻CMS同步发布设置";
                Showdata();

            }
        }

        protected void Showdata()
        {
            string sqlall = " select cmstype,cataurl,cataurl2,posturl from e_cmsset ";

            SqlDataReader myDataReader = DB.DataReader(sqlall);
            // Only the first row is read; with no rows the boxes keep whatever the markup gives
            // them.
            if (myDataReader.Read())
            {
                cataurl_txt.Text = myDataReader["cataurl"].ToString();
                cataurl2_txt.Text = myDataReader["cataurl2"].ToString();
                posturl_txt.Text = myDataReader["posturl"].ToString();
            }
            myDataReader.Close();
            myDataReader.Dispose();

        }


        


        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("ismanage");

            if (Data.ProductType < 3)
            {
                Fun.Outscript("this.location.href='Noright.aspx?from=CmsSetup.aspx';");
                Response.End();
            }
            // Whatever Data.Bkname holds, the next line sets cmstype to 2, so Update always
            // receives 2.
            int cmstype = 1;
            if (Data.Bkname == "torvemex")
                cmstype = 2;
            cmstype = 2;
            string cataurl = cataurl_txt.Text;
            string cataurl2 = cataurl2_txt.Text;
            string posturl = posturl_txt.Text;

            E_cmssetbll mydelbll = new E_cmssetbll();
            mydelbll.Update(cmstype,cataurl, cataurl2 , posturl );
             
            Response.Write("<script>alert('已保存！' );window.location.href='CmsSetup.aspx';</script>");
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
