/*
 * Creates a PDF task from a form that collects a name, a period chosen through the Date_Qi
 * selector and a PDF uploaded through the pdfpath_txt control. Add_Click checks the haoadd
 * permission, then inserts the task with E_pdfbll.Insert and reloads the empty form.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using FeiShareLibrary;
using Mvcbll;



namespace Obvavo.admin
{
    public partial class Pdfadd :  System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Cache.SetOmitVaryStar(true);
            typeid = E_settingbll.Sitesetting.E_type;

            String Webd = this.Webd();
            // The upload control is configured on every request, postbacks included, before
            // Add_Click reads its Picurl.
            pdfpath_txt.Webd = Webd;
            pdfpath_txt.Ispdf = "1";
            if (!(IsPostBack))
            {
                Add.Attributes.Add("onclick", "return checkform();");
                Literal1.Text = "PDF任务添加";
             
            }
        }
        public new Admin Master{
            get { return (Admin)base.Master; }
        }
        
        public int typeid = 0;
        protected void Add_Click(object sender, EventArgs e)
        {
            //需要验证
          
                Mvc_adminjbbll.Verifi("haoadd", null);

               

                int qiid = 0;
                // qi_sel is read straight from the posted form; if it is absent or empty it stays
                // 0, and if it is non-numeric int.Parse throws.
                if (Request.Form["qi_sel"] != null && Request.Form["qi_sel"].ToString() != "")
                {
                    qiid = int.Parse(Request.Form["qi_sel"].ToString());

                }

                int eachpage = 0;
                if (Request.Form["eachpage"] != null && Request.Form["eachpage"].ToString() != "")
                     eachpage = Fun.Toint(Request.Form["eachpage"].ToString());

                string pname = "";

                pname = pname_txt.Text;

         

                // A new task is saved with empty content, an empty text path and addman 0.
                string pcontent = "";
                string pdfpath = "";
                pdfpath = pdfpath_txt.Picurl;

                string textpath = "";

                int addman = 0;

                E_pdfbll csup=new E_pdfbll();
                int reid = csup.Insert(qiid,eachpage, pname, pcontent, pdfpath, textpath, addman);

                // The redirect goes back to this page so the next task can be entered.
                Response.Write("<script>alert('PDF任务添加成功！');this.location.href='Pdfadd.aspx';</script>");

        }
        protected string Webd()
        {

            return Fun.Webdirectory;
        }
    }
}
