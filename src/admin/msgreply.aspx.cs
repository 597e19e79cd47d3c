/*
 * Backs an admin page that shows one visitor message with its stored reply and saves the admin's
 * reply. On first load the id query value either deletes the message and redirects, or fills the
 * labels, the reply box and two checkboxes from mvc_msg and mvc_msgreply. Hidden fields carry the
 * message id and its earlier reply state into the postback. There Reply_Click rejects a duplicate
 * reply, updates or inserts the reply, and stores the show flag. When the reply box is checked and
 * the message has an email, it also mails the reply to the visitor and a copy to the SMTP login
 * address.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using FeiShareLibrary;
using Mvcmode;
using Mvcbll;
using Mvccom;
using System.Text;
namespace Obvavo.admin
{
    public partial class Msgreply : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string webdirectory = Webd();

            // Setup runs only on the first GET; on postback the button handler reads the fields
            // restored from view state instead.
            if (!IsPostBack)
            {
                // Client-side checkform() must return true before the Add button posts back.
                Add.Attributes.Add("onclick", "return checkform();");

                string action = "";

                if (Request.QueryString["action"] != null)
                    action = Request.QueryString["action"].ToString();
                // id stays 0 when the query lacks it, and int.Parse throws on a non-numeric value.
                int id = 0;

                if (Request.QueryString["id"] != null)
                    id = int.Parse(Request.QueryString["id"].ToString());

                //删除
                if (action == "del" && id != 0)
                {
                    // Verifi is called with a delete key and the list page before anything is
                    // removed.
                    Mvc_adminjbbll.Verifi("haodel", "Msgmanage.aspx"); //验证
                    Mvc_msgbll msgbll = new Mvc_msgbll();
                    int result = msgbll.Del(id);

                    Response.Write("<script>alert('留言删除成功！');this.location.href='Msgmanage.aspx';</script>");
                    // Response.End stops the request, so no data is bound after a delete.
                    Response.End();

                }

                Literal1.Text = "留言回复";

                //绑定数据
                Showdata(id);
            }
        }

        protected void Showdata(int id)//绑定数据到表格
        {
            // id is an int, so the concatenated text holds only digits.
            string sqlstr = "select contact,email,cityname,company,companyurl,fromtxt,tel,des,userip,isreply,isshow,sessionid,addtime from mvc_msg where id=" + id.ToString() + "";
            //定义数据读取对象（DataReader）
            SqlDataReader dr = DB.DataReader(sqlstr, null);
            // Only the first row is read; if none matches, the labels stay empty and id_txt is not
            // set.
            if (dr.Read())
            {
                id_txt.Value = id.ToString();

                // Literal controls render Text as is, so plain fields are HTML-encoded here, while
                // the description goes through Textout.
                contact_txt.Text = HttpUtility.HtmlEncode(dr["contact"].ToString());
                email_txt.Text = HttpUtility.HtmlEncode(dr["email"].ToString());
                cityname_txt.Text = HttpUtility.HtmlEncode(dr["cityname"].ToString());
                company_txt.Text = HttpUtility.HtmlEncode(dr["company"].ToString());
                companyurl_txt.Text = HttpUtility.HtmlEncode(dr["companyurl"].ToString());
                fromtxt_txt.Text = HttpUtility.HtmlEncode(dr["fromtxt"].ToString());
                tel_txt.Text = HttpUtility.HtmlEncode(dr["tel"].ToString());
                des_txt.Text = FeiShareLibrary.Fun.Textout(dr["des"].ToString());
                bool isreply = false;
                // A NULL isreply column counts as not replied.
                if (Convert.IsDBNull(dr["isreply"]))
                    isreply = false;
                else
                    isreply = Convert.ToBoolean(dr["isreply"]);
                isreply_txt.Checked = isreply;
                
                // isreply_msg keeps the stored state as 1 or 0, so Reply_Click can choose Update
                // or Insert even if the checkbox is changed.
                if (isreply)
                    isreply_msg.Value = "1";
                else
                    isreply_msg.Value = "0";
 
                bool isshow = false;
                if (Convert.IsDBNull(dr["isshow"]))
                    isshow = false;
                else
                    isshow = Convert.ToBoolean(dr["isshow"]);
                isshow_txt.Checked = isshow;
            }
            // The first reader is closed before the second query reuses the variable.
            dr.Close();
            dr.Dispose();
            sqlstr = "select reply,addtime from mvc_msgreply where msgid=" + id.ToString() + " ";
            dr = DB.DataReader(sqlstr, null);
            // Only the first reply row for this message is shown; the TextBox encodes it when
            // rendering.
            if (dr.Read())
            {
                reply_txt.Text = dr["reply"].ToString();
            }


            dr.Close();
            dr.Dispose();

        }

        protected string Webd()
        {
            string webd = Fun.Webdirectory;
            return webd;
        }

     

        /// <summary>
        /// Hides Page.Master with a typed accessor; the cast throws if the page uses another master
        /// type.
        /// </summary>
        public new Admin Master
        {
            get { return (Admin)base.Master; }

        }

        protected void Reply_Click(object sender, EventArgs e)
        {
            // Called with the edit key before any change.
            Mvc_adminjbbll.Verifi("haoedit"); //验证

            // The message id comes back from the hidden field set in Showdata, not from the query
            // string.
            int id = Fun.Toint(id_txt.Value);
            string reply =  reply_txt.Text;
       
            int isreply = 0;
            // Checked becomes 1 and unchecked 0; this flag later decides whether emails are sent.
            isreply = Convert.ToUInt16(isreply_txt.Checked);
            string sqlstr = "";
            SqlDataReader dr = null;
            SqlParameter[] paras;
            #region 修改回复

            // An empty reply skips the reply write but still updates the flags; the email step
            // also needs a reply, so none is sent.
            if (reply != "")
            {
                int isreplyqq = 0;
                isreplyqq = Fun.Toint(isreply_msg.Value);

                bool isexist = false;
                // A reply identical to an existing one for the same message counts as a duplicate.
                sqlstr = "select id from mvc_msgreply where msgid=@msgid and reply=@reply ";
                paras = new SqlParameter[]
                {
          new SqlParameter("@msgid",SqlDbType.Int,4),
          new SqlParameter("@reply",SqlDbType.NVarChar,3000)
                };
                paras[0].Value = id;
                paras[1].Value = reply;
                dr = DB.DataReader(sqlstr, paras);
                if (dr.Read())
                {
                    isexist = true;
                }

                dr.Close();
                dr.Dispose();

                // Response.End aborts the request, so for a duplicate the show flag is not updated
                // and no email is sent.
                if (isexist)
                {
                    Response.Write("<script>alert('回复信息不能重复！');this.location.href='Msgreply.aspx?id=" + id + "';</script>");
                    Response.End();
                }

                Mvc_msgreplybll msgreplybll = new Mvc_msgreplybll();

                // isreplyqq is the stored reply state from page load: 1 updates the existing reply
                // row, anything else inserts one. Example: the first reply to an unanswered
                // message has 0 and inserts.
                if (isreplyqq == 1)
                    msgreplybll.Update(id, reply);
                else
                    msgreplybll.Insert(id, reply);
                   
            
            }

            #endregion

            #region 设显和显示


            int isshow = 0;
            isshow = Convert.ToUInt16(isshow_txt.Checked);  //转换为二进制 0 ，1

            Mvc_msgbll msgbll = new Mvc_msgbll();
            // Passes the id, a constant 1 and the show flag, where checked gives 1.
            msgbll.Update(id, 1, isshow);

            #endregion

            #region 发送 邮箱信息

            string contact = "";
            string email = "";
           
            string company = "";
            string companyurl = "";
            string fromtxt = "";
            string tel = "";
            string msgdes = "";
            string addtime = "";

            // The message is read again so the email uses the stored contact details rather than
            // the rendered labels.
            sqlstr = "select contact,email,company,companyurl,fromtxt,tel,des,userip,isreply,sessionid,addtime from mvc_msg where id=@msgid ";
            paras = new SqlParameter[] 
            {
          new SqlParameter("@msgid",SqlDbType.Int,4)
         };
            paras[0].Value = id;

            dr = DB.DataReader(sqlstr, paras);
            if (dr.Read())
            {
                contact = dr["contact"].ToString();
                email = dr["email"].ToString();
             
                company = dr["company"].ToString();
                companyurl = dr["companyurl"].ToString();
                fromtxt = dr["fromtxt"].ToString();
                tel = dr["tel"].ToString();
                msgdes = dr["des"].ToString();
                addtime = dr["addtime"].ToString();

            }

            dr.Close();
            dr.Dispose();

            // Mail needs both a stored address and a non-empty reply.
            if (email != "" && reply != "")
            {
                //邮件标题
                string title = "答复: " + contact + "在线留言!";

                string txt = "";
                StringBuilder sb = new StringBuilder();
                sb.Append("<div style=\"font-size:12px;width:95%;margin:auto;line-height:1.5em;\"> \r\n                        <div style=\"color:blue\">您好：</div> \r\n                        <div style=\"color:blue\"><blockquote >");
                // The reply and the description pass through Textout, while the other fields are
                // HTML-encoded.
                sb.Append(FeiShareLibrary.Fun.Textout(reply));
                sb.Append("</blockquote></div> \r\n                        <div>&nbsp;</div>\r\n                        ");
                sb.Append("<div>----------------------询问原信息----------------------<br />\r\n                         <strong>姓名：</strong> ");
                sb.Append(HttpUtility.HtmlEncode(contact));
                sb.Append(" <br /><strong>询问时间：</strong>  ");
                sb.Append(HttpUtility.HtmlEncode(addtime));
                sb.Append("  <br /><strong>邮箱：</strong>  ");
                sb.Append(HttpUtility.HtmlEncode(email));
                sb.Append(" <br /><strong>电话：</strong>  ");
                sb.Append(HttpUtility.HtmlEncode(tel));
                sb.Append(" <br /><strong>公司名：</strong>  ");
                sb.Append(HttpUtility.HtmlEncode(company));
                sb.Append(" <br /><strong>公司网址：</strong>  ");
                sb.Append(HttpUtility.HtmlEncode(companyurl));
                sb.Append("</div>\r\n                        <div><strong>留言信息：</strong></div> \r\n                        <div><blockquote >");
                sb.Append(FeiShareLibrary.Fun.Textout(msgdes));
                sb.Append("</blockquote></div>\r\n                       <div>-----------------------------------------------------</div>\r\n                           <div align=\"left\">&nbsp;</div>\r\n                         <div align=\"left\">官网: <a href=\"");
                sb.Append(FeiShareLibrary.Fun.PaperWebUrl);
                sb.Append("\" target=\"_blank\">");
                sb.Append(FeiShareLibrary.Fun.PaperWebUrl);
                sb.Append("</a></div>\r\n                         <div>&nbsp;</div>\r\n                         <div style=\"color:#666;\"></div>\r\n                         <p>&nbsp;</p></div>");

                txt = sb.ToString();
                sb = null;

                string name = Data.Bkname;//这里取得是网站的名称
                // Trim removes spaces around the stored address before sending.
                string sendemail = email.Trim();
                // Mail goes out only when the reply box is checked on submit; an unchecked box
                // still saves the reply.
                if (isreply == 1)
                {
                    E_smtp emode = new E_smtp();
                    // The new E_smtp is replaced by the cached settings, whose Smtpemail serves as
                    // the sender and as the copy's recipient.
                    emode = E_smtpbll.Smtpcache;
                    Mvccom.EmailAsync mail = new Mvccom.EmailAsync();
                    string loginemail = emode.Smtpemail;
                    mail.SendMailSmtp(title, txt, name, loginemail, sendemail, "", "utf-8", emode);
                    // The second message sends the same body to the SMTP login address, with a
                    // confirmation suffix on the title.
                    mail.SendMailSmtp(title + "-系统确认发送", txt, name, loginemail, loginemail, "", "utf-8", emode);
                }

                txt = "";

            }

            #endregion
            // Reached after every non-duplicate submit, whether or not mail was sent, and sends
            // the browser back to the list page.
            Response.Write("<script>alert('留言回复成功！');this.location.href='Msgmanage.aspx';</script>");


        }
}
}
