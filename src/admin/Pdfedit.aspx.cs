/*
 * Edits or deletes one E_pdf task. On first load the id and action come from the query string.
 * action=del deletes through E_pdfbll.Del after the haodel check and ends the response; otherwise
 * Showdata fills the form and the processed label from the record. The referrer is kept in the
 * fromrefer hidden field so that Edit_Click, after saving through E_pdfbll.Update, can send the
 * browser back to the list it came from.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcbll;

namespace Obvavo.admin
{
    public partial class Pdfedit :  System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The upload control is configured on every request, postbacks included, so Edit_Click
            // can read its Picurl.
            String Webd = this.Webd();
            pdfpath_txt.Webd = Webd;
            pdfpath_txt.Ispdf = "1";

            typeid = E_settingbll.Sitesetting.E_type;

           
            if (!(IsPostBack))
            {
                Add.Attributes.Add("onclick", "return checkform();");
                Literal1.Text = "PDF任务修改";

                string action = "";
                if (Request.QueryString["action"] != null) { action = Request.QueryString["action"].ToString(); }
                string fromrefer = "Pdfmanage.aspx";
                if (Request.UrlReferrer != null)
                {
                    fromrefer = Request.UrlReferrer.ToString();
                }
                // The return address defaults to Pdfmanage.aspx when the browser sent no referrer.
                this.fromrefer.Value = fromrefer;

                int id = 0;
                if (Request.QueryString["id"] != null) { id = int.Parse(Request.QueryString["id"].ToString()); }
               
               

                if (action == "del" && id != 0)
                {
                    //需要验证
                    Mvc_adminjbbll.Verifi("haodel", "Pdfmanage.aspx");

                    E_pdfbll s1 = new E_pdfbll();

                    int ido = s1.Del(id);
                    // Only a result of 1 counts as deleted; any other value shows the message that
                    // content still exists.
                    if (ido == 1)
                    {
                        Response.Write("<script>alert('PDF任务删除成功！');this.location.href='Pdfmanage.aspx';</script>");
                        Response.End();
                    }
                    else
                    {
                        Response.Write("<script>alert('由于本版还有内容存在，PDF任务没有删除成功！');this.location.href='Pdfmanage.aspx';</script>");
                        Response.End();
                    }
                }
                // If id is 0 or no row matches, the form stays empty and id_txt is not set.
                Showdata(id);
            }
        }
        public new Admin Master{
            get { return (Admin)base.Master; }
        }
        
        public int typeid = 0;
        protected void Showdata(int id)
        {
            // The row is read by column name below, so the order of columns in this select does
            // not matter.
            string sql = "select qiid,editionid,pname,pcontent,pdfpath,isextract,textpath,addtime from E_pdf where id=" + id.ToString();
            SqlDataReader dr = DB.DataReader(sql);


            if (dr.Read())
            {
                // id_txt is filled only when the row exists; Edit_Click reads the target id back
                // from it.
                id_txt.Value = id.ToString();
                Date_Qi1.Qi = Fun.Toint(dr["qiid"].ToString());
                Date_Qi1.Editionid = dr["editionid"].ToString();

                pname_txt.Text = dr["pname"].ToString();
                pdfpath_txt.Picurl = dr["pdfpath"].ToString();

                bool issfg = false;

                // A NULL flag counts as unprocessed.
                if (dr["isextract"] is DBNull)
                    issfg = false;
                else
                    issfg = Convert.ToBoolean(dr["isextract"]);
               

                if (issfg)
                {
                    isextract_txt.Text = "<span style=\"color:#108400;\">已处理</span>";
                }
                else
                {
                    isextract_txt.Text = "<span style=\"color:red;\">未处理</span>";
                }


            }


            dr.Close();
            dr.Dispose();
         
         

        }
        protected void Edit_Click(object sender, EventArgs e)
        {
            //需要验证
            Mvc_adminjbbll.Verifi("haoedit", null);

            int id = 0;
            // The id comes from the hidden field filled by Showdata, not from the query string.
            id= Fun.Toint(id_txt.Value);


            int qiid = 0;
            if (Request.Form["qi_sel"] != null && Request.Form["qi_sel"].ToString() != "")
            {
                qiid = int.Parse(Request.Form["qi_sel"].ToString());

            }

            int eachpage = 0;
            if (Request.Form["eachpage"] != null && Request.Form["eachpage"].ToString() != "")
                eachpage = Fun.Toint(Request.Form["eachpage"].ToString());

            string pname = "";

            pname = pname_txt.Text;

          

            string pcontent = "";

            string pdfpath = "";
            pdfpath = pdfpath_txt.Picurl;

            string textpath = "";

            int addman = 0;

            E_pdfbll csup = new E_pdfbll();

            // The content and text path are sent empty and addman as 0, as in Pdfadd.
            int reid = csup.Update(qiid, eachpage, pname, pcontent, pdfpath, textpath, addman,id);

            string fromrefer = "";

            fromrefer = this.fromrefer.Value.Trim();
            if (fromrefer == "")
            {
                fromrefer = "Pdfmanage.aspx";
            }
            Uri referuri;
            // A relative address is kept as it is, while an absolute one with a scheme other than
            // http or https, for example mailto:, is replaced by the list page.
            if (Uri.TryCreate(fromrefer, UriKind.Absolute, out referuri) && referuri.Scheme != Uri.UriSchemeHttp && referuri.Scheme != Uri.UriSchemeHttps)
            {
                fromrefer = "Pdfmanage.aspx";
            }

            // JavaScriptStringEncode escapes quotes and backslashes so the address stays inside
            // the single-quoted script string.
            Response.Write("<script>alert('PDF任务修改成功！');this.location.href='"+HttpUtility.JavaScriptStringEncode(fromrefer)+"';</script>");


        }
        protected string Webd()
        {

            return Fun.Webdirectory;
        }
    }
}
