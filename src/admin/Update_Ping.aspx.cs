/*
 * Fills the pagename, newstitle and issuedate columns of e_ping rows from the edition, news and
 * issue records each row refers to. Page_Load walks every e_ping row and calls Update only for
 * rows whose pagename is empty, so rows that are already filled are left alone.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Obvavo.admin.controls;
using FeiShareLibrary;
using Mvcbll;
using Mvccom;
using System.Data.SqlClient;
using System.Xml.XPath;
using System.Web.Caching;

namespace Obvavo.admin
{
    public class Update_Ping : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin userlogin = new Checklogin();
            userlogin.Admincheck();

            Response.Write("正在更新……");
            Response.Flush();
            // The session timeout is raised to 99999 minutes, and 9999 is passed as the timeout
            // for the reader over the whole table.
            Session.Timeout = 99999;
            string Sql = "select id,qiid,editionid,newsid,pagename,newstitle,issuedate from  e_ping ";
            int EO_TimeOut = 9999;
            int qiid = 0;
            int editionid = 0;
            int newid = 0;
            SqlDataReader dr = FeiShareLibrary.DB.DataReader(Sql, null, EO_TimeOut);
            string pagename = "";
            int id = 0;
            string pagename2 = "";
            string newstitle2 = "";
            string issuedate2 = "";
            while (dr.Read())
            {
                id = Fun.Toint(dr["id"].ToString());
                qiid = Fun.Toint(dr["qiid"].ToString());
                editionid = Fun.Toint(dr["editionid"].ToString());
                newid = Fun.Toint(dr["newsid"].ToString());
                pagename = dr["pagename"].ToString();
                // A row is processed only when pagename is empty; if the lookup still yields an
                // empty page name, the row is selected again on the next run.
                if (pagename.Length < 1)
                {
                    pagename2 = "";
                    newstitle2 = "";
                    issuedate2 = "";
                    // Each lookup runs only for a positive id; otherwise that column is written as
                    // an empty string, e.g. editionid 0 and newsid 8 give an empty pagename and
                    // the title of news 8.
                    if (editionid > 0)
                        pagename2 = E_pageclassbll.Classn_edition(editionid);
                    if (newid > 0)
                        newstitle2 = E_newsbll.Newstitle(newid);
                    if (qiid > 0)
                        issuedate2 = E_eachqibll.Issuedate(qiid);
                    int t = Update(pagename2, newstitle2, issuedate2, id);
                }

            }
            dr.Close();
            dr.Dispose();
            Response.Write("更新完成!");
        }


        /// <summary>
        /// Overwrites all three columns for one id; the parameters are declared as nvarchar(30),
        /// nvarchar(250) and varchar(30).
        /// </summary>
        protected int Update(string pagename, string newstitle ,string issuedate,int id)
        {
            int rs;
            int EO_TimeOut = 9999;
            string Sql = "update [e_ping]  set  [pagename]=@pagename,[newstitle]=@newstitle,[issuedate]=@issuedate  where id=@id ";
            SqlParameter[] pids = new SqlParameter[]{
                		new SqlParameter("@pagename", SqlDbType.NVarChar,30),
						new SqlParameter("@newstitle", SqlDbType.NVarChar,250),
						new SqlParameter("@issuedate", SqlDbType.VarChar,30),
						new SqlParameter("@id", SqlDbType.Int,4)};
            pids[0].Value = pagename;
            pids[1].Value = newstitle;
            pids[2].Value = issuedate;
            pids[3].Value = id;
            rs = DB.ExecuteNonQuery(Sql, pids,EO_TimeOut);
            return rs;
        }


        
    }
}
