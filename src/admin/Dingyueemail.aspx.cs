/*
 * Lets the logged-in admin write an email and then store it, send it, or do both. On every request
 * Page_Load sets up the editor and the attachment control. On the first load it also keeps the
 * referring URL and calls Showdata, which copies the admin's e_smtp row into the sender fields and
 * hidden fields. If there is no such row, Showdata redirects to the setup page instead. Each
 * button handler first calls Mvc_adminjbbll.Verifi with "haoadd". It then hands a mode code to
 * Savetoserver, which reads the posted form, builds the body, inserts and/or sends, and finally
 * alerts and goes back to the kept URL.
 */
using System;    
using System.IO;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
using Mvcbll;
using Mvcmode;
namespace Obvavo.admin
{
    public partial class Dingyueemail : System.Web.UI.Page
    {
        /// <summary>
        /// Hides the base Master property with one typed as Admin, so page code can use the
        /// master's members without a cast.
        /// </summary>
        new public Admin Master
        {
            get { return (Admin)base.Master; }
        }

        /// <summary>
        /// Set from E_settingbll.Sitesetting.E_type on each load; this class does not read it.
        /// </summary>
        public int typeid = 0;

 
        protected void Page_Load(object sender, System.EventArgs e)
        {
            string Webd = null;
            Webd = this.Webd();
            typeid = E_settingbll.Sitesetting.E_type;
            // Runs on postbacks as well, so the controls already hold these settings when a button
            // handler reads them; the attachment control only takes "txt" files.
            bodystr_txt.Width = Unit.Percentage(99);
            bodystr_txt.Heightpx = "320";
            addfile_txt.Webd = Webd;
            addfile_txt.Upid = "htmlfile";
            addfile_txt.Extname = "txt";
            if (! IsPostBack)
            {
                // Used as the return target when the request carries no Referer header.
                string fromurl = "Dingyueemailmanage.aspx";
                if (Request.UrlReferrer != null)
                    fromurl = Request.UrlReferrer.ToString();
                // Kept in a hidden field so it survives the postback, and Savetoserver can send
                // the user back there after saving or sending.
                this.fromrefer.Value = fromurl;
                string strAction = "";
                if (Request.QueryString["action"] != null)
                    strAction = Request.QueryString["action"].ToString();
                Literal1.Text = "写邮件";
                   Showdata();
            }
        }
        protected void Showdata()
        {
            // Session["Id"] must be set; calling ToString on a missing session value throws before
            // any query runs.
            int adminid = Fun.Toint(Session["Id"].ToString());
            string sqlstr = "select id,adminid,smtpchen,smtpemail,smtpserver,smtppass from e_smtp where adminid= " 
                + adminid.ToString();
            SqlDataReader dr;
            dr = DB.DataReader(sqlstr, null);
            bool isrun = true;
            // isrun holds back Response.End until the finally block has closed the reader, so the
            // reader is closed on both branches.
            try{
                if (dr.Read())
                {
                    fromemail_txt.Text = dr["smtpemail"].ToString();
                    fromchen_txt.Text = dr["smtpchen"].ToString();
                    // Copies the SMTP account into hidden fields, so Savetoserver can rebuild the
                    // E_smtp settings on postback without querying again.
                    this.smtpemail_txt.Value = dr["smtpemail"].ToString();
                    this.smtppass_txt.Value = dr["smtppass"].ToString();
                    this.smtpserver_txt.Value = dr["smtpserver"].ToString();

                }
                else
                {
                    // With no SMTP row for this admin the page cannot send, so the user is alerted
                    // and sent to Dingyuesetup.aspx.
                    Response.Write("<script>alert('对不起，请先配置好发送邮件服务器信息!');window.location.href='Dingyuesetup.aspx';</script>");
                    isrun = false;
                }
            }
            finally
            {
                dr.Close(); dr.Dispose();
                
            }
            if (!isrun)
            {
                Response.End();
            }

        }

    
        protected void Save_Click(object sender, System.EventArgs e)
        {
            Mvc_adminjbbll.Verifi("haoadd",null);
            Savetoserver( 0);
        }
        protected void Send_Click(object sender, System.EventArgs e)
        {
            Mvc_adminjbbll.Verifi("haoadd",null);
            Savetoserver(1);
        }
        protected void Edit_Click(object sender, System.EventArgs e)
        {
            Mvc_adminjbbll.Verifi("haoadd",null);
            Savetoserver(2);
        }
        /// <summary>
        /// Mode 0 inserts only, 1 sends only, and 2 inserts with issend 1 and then sends. Any other
        /// value stores nothing, sends nothing, and alerts an empty message before redirecting.
        /// </summary>
        private void Savetoserver(int type)
        {
            int adminid = Fun.Toint(Session["Id"].ToString());
            string smtpemail = this.smtpemail_txt.Value;
            string smtppass = this.smtppass_txt.Value;
            string smtpserver = this.smtpserver_txt.Value;
            E_smtp mysmtp = new E_smtp();
            mysmtp.Smtpemail = smtpemail;
            mysmtp.Smtppass = smtppass;
            mysmtp.Smtpserver = smtpserver;
            // The port is fixed at 587 whatever server is stored.
            mysmtp.Smtpport = 587;

            string fromchen = fromchen_txt.Text;
            string fromemail = fromemail_txt.Text;
            string fromkey = "";
            string toemail = toemail_txt.Text;
            string title = title_txt.Text;
            string bodystr = bodystr_txt.Text;
            string addfile = addfile_txt.Map;
            // Both bodycode_txt and htmltype_txt must be in the post; a missing field makes
            // ToString throw.
            string bodycode = Request.Form["bodycode_txt"].ToString();
            int htmltype = Fun.Toint(Request.Form["htmltype_txt"].ToString());
            // Stays 0 for a mode 0 insert; mode 2 sets it to 1 just before its insert.
            int issend = 0;
            int istxt = 0;
            if (Request.Form["istxt"] != null)
                istxt = Convert.ToUInt16(Request.Form["istxt"].ToString());
            Mvccom.Email email = new Mvccom.Email();
            string body = "";
            // Worked out before the branch, so both the text-file body and the mode 1 delete see
            // the same checked path; it is "" when the path is rejected.
            string txtemailfile = Txtemailpath(addfile);
            // In text mode the body comes only from the uploaded file. With no attachment, or a
            // rejected path, the body is sent empty.
            if (istxt == 1)
            {
                body = "";
                if (addfile != "" && txtemailfile != "")
                {
                    body = email.Bodyfromtxt(txtemailfile);
                }
            }
            else
            {
                // Otherwise the editor HTML is passed through Bodyprocess with the posted
                // htmltype.
                body = email.Bodyprocess(bodystr, htmltype);
            }
         
               
         
            string strMessage = "";
            E_bodybll bl = new E_bodybll();
            switch (type)
            {
                case 0:
                    strMessage = "邮件保存成功!";
                   bl.Insert(adminid, fromemail, fromchen, toemail, fromkey, title,
                    bodystr, addfile, bodycode, htmltype, issend, istxt);
                    break;
                case 1:
                    strMessage = "邮件发送成功!";
                    Mvccom.EmailAsync myEmailAsync = new Mvccom.EmailAsync();
                    myEmailAsync.SendMailSmtp(title, body,
                    fromchen, fromemail, toemail,
                    "", bodycode, mysmtp);
                    // Only the send-only mode deletes the uploaded text file after sending. Mode 2
                    // leaves it, and its inserted row keeps the addfile value.
                    if (addfile != "" && txtemailfile != "")
                    {
                        if (System.IO.File.Exists(txtemailfile))
                        {
                            System.IO.File.Delete(txtemailfile);
                        }
                    }
                    break;
                case 2:
                    issend = 1;
                    strMessage = "邮件保存并发送成功!";
                    bl.Insert(adminid, fromemail, fromchen, toemail, fromkey, title,
                    bodystr, addfile, bodycode, htmltype, issend, istxt);

                   Mvccom.EmailAsync myEmailAsync2 = new Mvccom.EmailAsync();
                    myEmailAsync2.SendMailSmtp(title, body,
                    fromchen, fromemail, toemail,
                    "", bodycode, mysmtp);
                    break;
            }
            string strurl = "";
            strurl = this.fromrefer.Value;
            // An empty kept URL falls back to this compose page.
            if (strurl == "")
                strurl = "Dingyueemail.aspx";
            // strurl comes from the Referer header and is JavaScript-encoded before it goes into
            // the script string; strMessage is always one of the fixed literals above.
            Response.Write("<script>alert('" + strMessage + "');this.location.href='" + HttpUtility.JavaScriptStringEncode(strurl) + "';</script>");
        }
      
        protected string Webd()
        {
            return Fun.Webdirectory;
        }

        /// <summary>
        /// Maps addfile under the web directory and returns the full path only if it stays inside
        /// that directory and ends in .txt; otherwise returns "". For example "up/a.html" gives ""
        /// because of its extension.
        /// </summary>
        private string Txtemailpath(string addfile)
        {
            string basedir = Path.GetFullPath(Server.MapPath(string.IsNullOrEmpty(Fun.Webdirectory) ? "~/" : Fun.Webdirectory));
            // The trailing separator stops a sibling folder from passing the prefix test. Without
            // it a base of ...\site would also match ...\site2\a.txt.
            if (!basedir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basedir += Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(Server.MapPath(Fun.Webdirectory + addfile));
            if (!full.StartsWith(basedir, StringComparison.OrdinalIgnoreCase)
                || !string.Equals(Path.GetExtension(full), ".txt", StringComparison.OrdinalIgnoreCase))
                return "";
            return full;
        }

    }

}
