/*
 * Edits one stored e_body email, or deletes it when the query string says action=del. On the first
 * load Page_Load keeps the referrer and reads the action and id. For a delete it calls Verifi with
 * "haodel", removes the row and goes to the list page. Otherwise it calls Showdata, which loads
 * the SMTP settings as the compose page does and then fills the form from the email row. The id is
 * kept in id_txt, so Save_Click and Edit_Click (after Verifi with "haoadd") can have Savetoserver
 * update that same row. Edit_Click also sends the email.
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
using System.Net.Mail;
namespace Obvavo.admin
{
    public partial class Dingyueemailedit : System.Web.UI.Page
    {
        new public Admin Master
        {
            get { return (Admin)base.Master; }
        }

        public int typeid = 0;
        /// <summary>
        /// Set only by Showdata on the first load; these fields are not posted back, so on a
        /// postback they hold their defaults.
        /// </summary>
        public string bodycode;
        public int htmltype;
        /// <summary>
        /// Both start as false and are set from the row's issend and istxt columns in Showdata.
        /// </summary>
        public bool issendvalue = false;
        public bool istxtvalue = false;
        protected void Page_Load(object sender, System.EventArgs e)
        {
            string Webd = null;
            Webd = this.Webd();
            typeid = E_settingbll.Sitesetting.E_type;
            bodystr_txt.Width = Unit.Percentage(99);
            bodystr_txt.Heightpx = "320";
            addfile_txt.Webd = Webd;
            addfile_txt.Upid = "htmlfile";
            addfile_txt.Extname = "txt";
            if ( ! IsPostBack)
            {
                string fromurl = "Dingyueemailmanage.aspx";
                if (Request.UrlReferrer != null)
                    fromurl = Request.UrlReferrer.ToString();
                this.fromrefer.Value = fromurl;
                string strAction = "";
                if (Request.QueryString["action"] != null)
                    strAction = Request.QueryString["action"].ToString();
            int id = 0;
            if (Request.QueryString["id"] != null)
                    id = int.Parse(Request.QueryString["id"].ToString());
    // Deletion needs both action=del and a nonzero id. Verifi runs before the delete, and
    // Response.End stops the page, so Showdata does not run after a delete.
    if (strAction == "del" && id!=0)
            {
                Mvc_adminjbbll.Verifi("haodel", "Dingyueemailmanage.aspx");
                E_bodybll bll = new E_bodybll();
                int temp = bll.Del(id);
                Response.Write("<script>alert('发送邮件删除成功！');this.location.href='Dingyueemailmanage.aspx';</script>");
                Response.End();
            }
            Literal1.Text = "修改邮件";
                // With no id in the query, id stays 0 and Showdata still queries e_body with id 0.
                // If that finds no row, the form keeps the e_smtp sender values and id_txt is left
                // unset.
                Showdata(id);
            }
        }
        protected void Showdata(int id)
        {
            int adminid = Fun.Toint(Session["Id"].ToString());
            string sqlstr = "select id,adminid,smtpchen,smtpemail,smtpserver,smtppass from e_smtp where adminid= " 
                + adminid.ToString();
            SqlDataReader dr;
            dr = DB.DataReader(sqlstr, null);
            bool isrun = true;
            try{
                if (dr.Read())
                {
                    fromemail_txt.Text = dr["smtpemail"].ToString();
                    fromchen_txt.Text = dr["smtpchen"].ToString();
                    this.smtpemail_txt.Value = dr["smtpemail"].ToString();
                    this.smtppass_txt.Value = dr["smtppass"].ToString();
                    this.smtpserver_txt.Value = dr["smtpserver"].ToString();
                }
                else
                {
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
            // dr is reused for the email row only after the SMTP reader has been closed in the
            // finally block above.
            sqlstr = "select id,fromemail,fromchen,toemail,title,bodystr,addfile,bodycode,htmltype,issend,istxt,addtime from e_body where id= " + id.ToString();
            dr = DB.DataReader(sqlstr, null);
            try
            {
                if (dr.Read())
                {
                    // Stores the id in a hidden field; Savetoserver reads it back to pick the row
                    // to update.
                    id_txt.Value = id.ToString();
                    toemail_txt.Text = dr["toemail"].ToString();
                    // Replaces the sender values just taken from e_smtp with the ones saved on
                    // this email.
                    fromemail_txt.Text = dr["fromemail"].ToString();
                    fromchen_txt.Text = dr["fromchen"].ToString();
                    title_txt.Text = dr["title"].ToString();
                    bodystr_txt.Text = dr["bodystr"].ToString();
                    addfile_txt.Map = dr["addfile"].ToString();
                    bodystr_txt.Text = dr["bodystr"].ToString();
                    bodycode = dr["bodycode"].ToString();
                    htmltype = Fun.Toint(dr["htmltype"].ToString());
                    if (dr["issend"] == null)
                        issendvalue = false;
                    else
                    {
                        // Convert.ToBoolean turns a bit true or any nonzero number into true.
                        issendvalue = Convert.ToBoolean(dr["issend"]);
                    }
                    if (dr["istxt"] == null)
                        istxtvalue = false;
                    else
                    {
                        istxtvalue = Convert.ToBoolean(dr["istxt"]);
                    }
                }
            }
            finally
            {
                dr.Close(); dr.Dispose();
            }
        }

    
        protected void Save_Click(object sender, System.EventArgs e)
        {
            Mvc_adminjbbll.Verifi("haoadd",null);
            Savetoserver( 0);
        }
        protected void Edit_Click(object sender, System.EventArgs e)
        {
            Mvc_adminjbbll.Verifi("haoadd",null);
            Savetoserver(2);
        }
        /// <summary>
        /// Mode 0 updates only, mode 1 sends only, and mode 2 updates with issend forced to 1 and
        /// then sends; the handlers in this class pass 0 or 2. Every mode ends with an alert and a
        /// redirect.
        /// </summary>
        private void Savetoserver(int type)
        {
            int adminid = Fun.Toint(Session["Id"].ToString());
            // The row updated is whichever id Showdata wrote into id_txt when the page first
            // loaded.
            int id= Fun.Toint(id_txt.Value);
            string smtpemail = this.smtpemail_txt.Value;
            string smtppass = this.smtppass_txt.Value;
            string smtpserver = this.smtpserver_txt.Value;
            E_smtp mysmtp = new E_smtp();
            mysmtp.Smtpemail = smtpemail;
            mysmtp.Smtppass = smtppass;
            mysmtp.Smtpserver = smtpserver;
            // The port is fixed at 587 whatever server is stored.
            mysmtp.Smtpport = 587;
    
            string fromchen =  fromchen_txt.Text;
            string fromemail = fromemail_txt.Text;
            string fromkey="";
            string toemail = toemail_txt.Text;
            string title = title_txt.Text;
            string bodystr = bodystr_txt.Text;
            string addfile = addfile_txt.Map;
            // Both form fields must be posted; a missing one makes ToString throw.
            string bodycode = Request.Form["bodycode_txt"].ToString();
            int htmltype =Fun.Toint( Request.Form["htmltype_txt"].ToString());
            int istxt=0;
            if (Request.Form["istxt"] != null)
                istxt = Convert.ToUInt16(Request.Form["istxt"].ToString());
            int issend = 0;
            // For a mode 0 update the posted issend value is stored as given; mode 2 overrides it
            // with 1 below.
            if (Request.Form["issend" ] != null)
                issend = Convert.ToUInt16(Request.Form["issend"].ToString());
            string body = "";
            Mvccom.Email email = new Mvccom.Email();
            // Returns "" when addfile resolves outside the web directory or does not end in .txt,
            // and then the text-mode body stays empty.
            string txtemailfile =Txtemailpath(addfile);
            // istxt 1 takes the body from the attachment file; any other value processes the
            // editor HTML with htmltype.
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
                body = email.Bodyprocess(bodystr,htmltype);
            }
                                                          
                                
            string strMessage = "";
            E_bodybll bl = new E_bodybll();
            switch (type)
            {
                case 0:
                    strMessage = "邮件保存成功!";
                    bl.Update(adminid, fromemail, fromchen, toemail, fromkey, title,
                    bodystr, addfile, bodycode, htmltype, issend, istxt, id);
                    break;
                case 1:
                    strMessage = "邮件发送成功!";
               // Sends without touching the stored row, and unlike the compose page it leaves the
               // attachment file in place.
               Mvccom.EmailAsync myEmailAsync = new Mvccom.EmailAsync();
               myEmailAsync.SendMailSmtp(title, body,
               fromchen, fromemail, toemail,
               "", bodycode,mysmtp);
                    break;
                case 2:
                    issend = 1;
                    strMessage = "邮件保存并发送成功!";
                     // The row is updated before the send, so the stored issend is already 1 when
                     // SendMailSmtp runs.
                     bl.Update(adminid, fromemail, fromchen, toemail, fromkey, title,
                    bodystr, addfile, bodycode, htmltype, issend, istxt, id);

                    Mvccom.EmailAsync myEmailAsync2 = new Mvccom.EmailAsync();
                    myEmailAsync2.SendMailSmtp(title, body,
                    fromchen, fromemail, toemail,
                    "", bodycode,mysmtp);
                    break;
            }



            string strurl = "";
            strurl = this.fromrefer.Value;
            // An empty kept URL falls back to the email list page.
            if (strurl == "")
                strurl = "Dingyueemailmanage.aspx";
            // The referrer is JavaScript-encoded before it goes into the script; the message is
            // always a fixed literal.
            Response.Write("<script>alert('" + strMessage + "');this.location.href='" + HttpUtility.JavaScriptStringEncode(strurl) + "';</script>");
        }
        protected string Webd()
        {
            return Fun.Webdirectory;
        }

        /// <summary>
        /// Same check as on the compose page: the path must resolve under the web directory, with a
        /// separator added to the base, and must end in .txt, or "" is returned.
        /// </summary>
        private string Txtemailpath(string addfile)
        {
            string basedir = Path.GetFullPath(Server.MapPath(string.IsNullOrEmpty(Fun.Webdirectory) ? "~/" : Fun.Webdirectory));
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
