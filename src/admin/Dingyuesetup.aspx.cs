/*
 * Shows and saves the current admin's outgoing mail server settings, keeping them only after a
 * test message goes through. On first load Showdata checks the view right and fills the text boxes
 * from this admin's e_smtp row, keeping its id in a hidden field. Edit_Click sends a test mail on
 * port 587 and, only when that succeeds, tries Insert and then Update; either way the browser
 * reloads the page.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data.SqlClient; 
using Obvavo.UI; //UI

using FeiShareLibrary;
using Mvccom;
using Mvcmode;
using Mvcbll;

namespace Obvavo.admin
{
    public partial class Dingyuesetup : System.Web.UI.Page
    {
        public int typeid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            string webdir = Webd();
            typeid = E_settingbll.Sitesetting.E_type;
            if (!IsPostBack)
            {
                // checkform runs in the browser first; a false return stops the postback.
                Add.Attributes.Add("onclick", "return checkform();");

                string refer = "Dingyuemanage.aspx";
                if (Request.UrlReferrer != null)
                    refer = Request.UrlReferrer.ToString();
                fromrefer.Value = refer;

                string action = "";
                if (Request.QueryString["action"] != null)
                    action = Request.QueryString["action"].ToString();

                Literal1.Text = "发送邮箱服务器设置";

                Showdata();

            }
        }

        protected void Showdata()
        {
            //读取配置
            int adminid = Fun.Toint(Session["Id"].ToString());
            Mvc_adminjbbll.Verifi("haosee", "Dingyuemanage.aspx");
            //id, adminid, smtpchen, smtpemail, smtpserver, smtppass
            string sql = "select id,adminid,smtpchen,smtpemail,smtpserver,smtppass from e_smtp where adminid= " + adminid.ToString();
            SqlDataReader dr = DB.DataReader(sql, null);
            // With no row the boxes and id_txt stay empty, so a later Update gets whatever
            // Fun.Toint makes of an empty string.
            if (dr.Read())
            {
                id_txt.Value = dr["id"].ToString();
                smtpchen_txt.Text = dr["smtpchen"].ToString();

                smtpemail_txt.Text = dr["smtpemail"].ToString();
                smtppass_txt.Text = dr["smtppass"].ToString();
                smtpserver_txt.Text = dr["smtpserver"].ToString();
            }
            dr.Close();
            dr.Dispose();

        }

        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("haoedit");

            E_smtpbll ebll = new E_smtpbll();
            string smtpchen = smtpchen_txt.Text;
            string smtpemail = smtpemail_txt.Text;
            string smtppass = smtppass_txt.Text;
            string smtpserver = smtpserver_txt.Text;

            E_smtp smtp = new E_smtp();
            smtp.Smtpemail = smtpemail;
            smtp.Smtppass = smtppass;
            smtp.Smtpserver = smtpserver;
            smtp.Smtpport = 587;

            // id stays 0 and goes to Insert and Update unchanged; the existing row id reaches
            // Update separately as isid from id_txt.
            int id = 0;
            int adminid = Fun.Toint(Session["Id"].ToString());

            EmailAsync sm = new EmailAsync();
            // The test message goes from the entered address to itself with utf-8 encoding;
            // nothing is stored unless sm.Flag reports success.
            sm.SendMailSmtp(Data.Bkname+"后台邮件配置测试", "恭喜您，测试成功！可以用此邮箱给订阅用户发送邮件了。", smtpchen, smtpemail, smtpemail, "", "utf-8", smtp);

            if(sm.Flag)
            {

                int isok = 0;
                isok = ebll.Insert(adminid, id, smtpchen, smtpemail, smtpserver, smtppass);
                // When Insert returns 0, the same values are written with Update instead; the
                // success alert follows either path.
                if (isok == 0)
                {
                    int isid = Fun.Toint(id_txt.Value);
                    isok = ebll.Update(adminid, id, smtpchen, smtpemail, smtpserver, smtppass,isid);
                }
    
                    Response.Write("<script>alert('一封测试邮件已发到你邮箱，邮箱配置成功!');window.location.href='Dingyuesetup.aspx';</script>");
            
            }
            else
            {
                Response.Write("<script>alert('对不起,邮箱配置错误，请检查邮箱地址、密码、SMTP服务器是否正确!');window.location.href='Dingyuesetup.aspx';</script>");
            }
        }

        public Admin Master
        {
            get { return (Admin)base.Master; }
        }

        protected string Webd()
        {
            return Fun.Webdirectory;
        }
    }
}
