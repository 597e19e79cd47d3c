/*
 * Mails one stored message body to a filtered list of reader addresses and streams progress to the
 * browser while it runs. On first load the page copies this admin's e_smtp row into hidden fields,
 * or alerts and ends the response when there is none, then lists the admin's unsent e_body rows in
 * the grid. The button handler rebuilds the SMTP settings from those hidden fields and passes them
 * to Sendemail. Sendemail can resume after a saved reader id, saves its place every 20 rows, stops
 * after a run of failures and finally updates the body and reader flags.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data.SqlClient; 
using System.Data;
using Obvavo.UI; //UI

using FeiShareLibrary;
using Mvccom;
using Mvcmode;
using Mvcbll;

namespace Obvavo.admin
{
    public partial class Dingyuesend : System.Web.UI.Page
    {
        public int typeid = 0;
        /// <summary>
        /// Set only from the s query value on first load. Sendemail declares a local isall read
        /// from the mailselect form field, which hides this field inside that method, so this value
        /// does not choose the send range.
        /// </summary>
        public int isall = 0; 
        protected void Page_Load(object sender, EventArgs e)
        {
            string webdir = Fun.Webdirectory;
            typeid = E_settingbll.Sitesetting.E_type;
            
            // Runs only on first load; on a postback the hidden SMTP fields keep the values posted
            // back from the page instead of being reread from e_smtp.
            if (!IsPostBack)
            {
                if (Request.QueryString["s"] != null) isall = Fun.Toint(Request.QueryString["s"].ToString());//管理员 ,0只管可用的地址管理，1管理所有地址
 
                string refer = "Dingyuemanage.aspx";
                if (Request.UrlReferrer != null)
                    refer = Request.UrlReferrer.ToString();
                fromrefer.Value = refer;

                string action = "";
                if (Request.QueryString["action"] != null)
                    action = Request.QueryString["action"].ToString();

                Literal1.Text = "批量发送邮件";
                DataToSource();
            }
        }

        /// <summary>
        /// Reads the SMTP row first and binds the grid only when it exists; otherwise an alert
        /// script is written and the response ends before any body rows are loaded.
        /// </summary>
        private void DataToSource()
        {
            // Session["Id"] must be present; calling ToString on a missing entry throws before any
            // query runs.
            int adminid = Fun.Toint(Session["Id"].ToString()); 
            string table = " e_body ";
            string fields = "id,adminid,fromemail,fromchen,toemail,title,bodystr,addfile,bodycode,htmltype,issend,istxt,addtime";
            string strWhere = "  issend=0 and adminid=" + adminid.ToString();
            string sql = "select " + fields + " from " + table + " where " + strWhere;

            string sql2 = "select id,adminid,smtpchen,smtpemail,smtpserver,smtppass from e_smtp where adminid= " + adminid.ToString();
            SqlDataReader dr1 = DB.DataReader(sql2, null);
            bool sendflag = true;
            try
            {
                // Only the first matching row is used if the admin has several.
                if (dr1.Read())
                {
                    smtpemail_txt.Value = dr1["smtpemail"].ToString();
                    smtppass_txt.Value = dr1["smtppass"].ToString();
                    smtpserver_txt.Value = dr1["smtpserver"].ToString();
                }
                else
                {
                    Response.Write("<script>alert('对不起，请先配置好发送邮件服务器信息!');window.close();</script>");
                    sendflag = false;
                }
            }
            finally
            {
                dr1.Close();
                dr1.Dispose();
            }
            // Ending here, after the finally block, lets the reader close before Response.End
            // stops the request.
            if (!sendflag) Response.End();
            
            DataTable dt = DB.ExecuteReader(sql, null);
            DataView dv = dt.DefaultView;
            // Paging goes through haopage, which calls back into this method, so the SMTP check
            // repeats on every page change.
            DataGrid1.DataSource = dv;
            DataGrid1.DataBind();

            dv.Dispose();
        }


        /// <summary>
        /// Needs the haoedit right. The settings come from the hidden fields filled on first load,
        /// so a change saved on the setup page is seen only after this page is opened again.
        /// </summary>
        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("haoedit");

            E_smtpbll ebll = new E_smtpbll();
            string smtpemail = smtpemail_txt.Value;
            string smtppass = smtppass_txt.Value;
            string smtpserver = smtpserver_txt.Value;

            E_smtp smtp = new E_smtp();
            smtp.Smtpemail = smtpemail;
            smtp.Smtppass = smtppass;
            smtp.Smtpserver = smtpserver;
            // The port is fixed at 587 because the e_smtp query reads no port column.
            smtp.Smtpport = 587;

            Email sm = new Email();
         

        Sendemail(smtp);

         
        }

        /// <summary>
        /// Runs the whole mailing inside this one request, which is why the script and session
        /// timeouts are raised first.
        /// </summary>
        protected void Sendemail(E_smtp smtp)
        {
            Server.ScriptTimeout = 999999; //设置脚本超时时间;
            Session.Timeout = 360; //setsession 有效时间
             
            int EmailbodyId = 0;
            // A missing mainbody field leaves the id at 0, which ends the request with an alert
            // before anything is sent.
            if (Request.Form["mainbody"] != null)
                EmailbodyId = Fun.Toint(Request.Form["mainbody"]);
            if (EmailbodyId == 0)
            {
                Response.Write("<script>alert('发送邮件不能为空，请确认有未发送邮件！');window.close();</script>");
                Response.End();
            }
            E_body body = new E_body();
            E_bodybll ebll = new E_bodybll();
            body = ebll.Bodysingle(EmailbodyId);

            Email sm = new Email();


            //主体
            string bodytxt_str = "";
            string bodyfile = Server.MapPath(Fun.Webdirectory + body.Addfile);
            // Text bodies come from the file at Addfile and stay empty when Addfile is empty;
            // other bodies go through Bodyprocess with their Htmltype.
            if (body.Istxt)
            {
                bodytxt_str = "";
                if (body.Addfile != "")
                    bodytxt_str = sm.Bodyfromtxt(bodyfile);
            }
            else
            {
                bodytxt_str = sm.Bodyprocess(body.Bodystr, body.Htmltype);
            }

            //断点发送判断
            int sendnum = 0;
            if (Request.Form["send"] != null)
                sendnum = Fun.Toint(Request.Form["send"].ToString());
            // Any positive send value is replaced by the body's stored Emailnum, the id last saved
            // by Updatenums, so the query continues after it; send=1 with Emailnum=340 selects
            // id>340, while send=0 starts at id>0.
            if (sendnum > 0)
                sendnum = body.Emailnum;

            int isall = 0;
            // Mode 0 also requires isdui=1; any other value drops that condition.
            if (Request.Form["mailselect"] != null)
                isall = Fun.Toint(Request.Form["mailselect"].ToString());  //发送范围


            // c1 counts rows seen, suc successes, noc all failures and nosend consecutive
            // failures, which a success resets.
            int c1 = 0;
            int suc = 0;
            int nosend = 0;
            int noc = 0;

            // With buffering off, each later Response.Write reaches the browser at once, and the
            // script snippets update the info and infonosend divs while the loop runs.
            Response.Buffer = false;
            Response.Flush();
            Response.Write("<div ><br>正在开始发送邮件，请稍候……</div><div id=\"info\">&nbsp;</div><div id=\"infonosend\">&nbsp;</div>");

            bool isSendOk = true;
            string email = "";
            string str = "";

            int eid = 0;//编号
            string sqlstr = "select id,email from e_reader where isdui=1 and isvalid=1 and isding=1  and id>" + sendnum.ToString() + " ";
            if (isall == 0)
                sqlstr = "select id,email from e_reader where isdui=1 and isvalid=1 and isding=1  and id>" + sendnum.ToString() + " "; //isdui is confirmed
            else
                sqlstr = "select id,email from e_reader where  isvalid=1 and isding=1  and id>" + sendnum.ToString() + " ";
            EmailAsync em = new EmailAsync();
            using (DataTable dt = DB.ExecuteReader(sqlstr, null))
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    int allrows = dt.Rows.Count;
                    foreach (DataRow dr in dt.Rows)
                    {

                        eid = Fun.Toint(dr.ItemArray[0].ToString());
                        email = dr.ItemArray[1].ToString();

                        c1++;
                        // Saves the id of the row about to be sent at every 20th row from the 40th
                        // on: c1=20 fails c1>20, so the first save is at c1=40, then 60 and 80.
                        if (c1 > 20 && c1 % 20 == 0) ebll.Updatenums(EmailbodyId, eid);
                        if (c1 > 1000)
                        {
                        }


                        // Checked before each send, so the 51st consecutive failure ends the
                        // response on the next row; Updatesuc and the reader flag updates after
                        // the loop are then not reached.
                        if (nosend > 50)
                        {
                            str = "<h1 style=\"color:red\">警告：您已经连续有50封邮件没有发送成功. 程序已自动停止!! 请检查测试邮件服务器是否正常或邮件错误!!<a href=\"Email_Many.aspx\">返回续发</a></h1>";
                            Response.Write("<script>document.getElementById(\"info\").innerHTML=\"" + HttpUtility.JavaScriptStringEncode(str) + "\";</script>");
                            Response.Write("<script>document.getElementById(\"infonosend\").innerHTML=\"\";</script>");
                            Response.End();
                        }
                        //send mail
                        em.SendMailSmtp(body.Title, bodytxt_str, body.Fromchen, body.Fromemail, email, "", body.Bodycode, smtp);
                        isSendOk = em.Flag;

                        if (isSendOk == false)
                        {
                            nosend++;
                            noc++;
                            // The address is HTML-encoded for innerHTML, then the whole string is
                            // JavaScript-encoded to fit inside the quoted script literal.
                            str = "<span style='color:red;'>编号：" + eid.ToString() + " 第" + noc.ToString() + "封邮件没有发送成功； &nbsp; 接收人：" + HttpUtility.HtmlEncode(email) + "<br></span>";
                            Response.Write("<script>document.getElementById(\"infonosend\").innerHTML=\"" + HttpUtility.JavaScriptStringEncode(str) + "\";</script>");
                        }
                        else
                        {
                            nosend = 0;//重置
                            suc++;
                            str = "<span style='color:green;'>编号：" + eid.ToString() + "  第" + suc.ToString() + "封邮件发送成功； 接收人：" + HttpUtility.HtmlEncode(email) + "<br></span>";
                            Response.Write("<script>document.getElementById(\"info\").innerHTML=\"" + HttpUtility.JavaScriptStringEncode(str) + "\";</script>");
                        }


                    }
                }
            }

            ebll.Updatesuc(EmailbodyId);
            E_readerbll ereader = new E_readerbll();
            if (isall == 0)
            {
                ereader.Updatetosend(0);
                ereader.Updatenodui();//重置成未发送且曾经发送失败的地址
            }
            else
                ereader.Updatetosend(1); //对剩下的没有发送的地址进行改变标志

            Response.Write("<script>alert('所选邮件发送完毕！');</script>");
            Response.End();

        }

        /// <summary>
        /// Compares the value's string form with "1"; every other value, 0 included, gets the other
        /// label, and both labels are green. A null argument throws at ToString.
        /// </summary>
        protected string nouse_BindGrid(object Noid)
        {
            string str;
            if (Noid.ToString() == "1")
                str = "<font color=green>已发送</font>";
            else
            {
                str = "<font color=green>未发送</font>";

            }
            return str;
        }
        protected void haopage(Object source, DataGridPageChangedEventArgs e)
        {
            DataGrid1.CurrentPageIndex = e.NewPageIndex;
            DataToSource();
        }



    }
}
