/*
 * Answers an admin AJAX post with a JSON list of the editions belonging to one issue, whose id
 * arrives as form field qiid. It first counts the matching e_eachedition rows, then reads id,
 * pageid, pagetitle and ismany for the same issue. It turns pageid plus ismany into a display name
 * through E_pageclassbll.Classns. The result goes out as {"classtable": [ {"id": ..., "classname":
 * ...}, ... ]}, and the response is ended so no page markup follows it.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Mvcbll;
using FeiShareLibrary;
using System.Data.SqlClient;
using QRCoder;
using PdfCode;
using System.Data.SqlTypes;
using Newtonsoft.Json;
using System.Text;
using System.Drawing.Imaging;
using System.Net.Http;
namespace Obvavo.admin.jquery
{
    public class Eachqipage : System.Web.UI.Page
    {
        protected HtmlForm form1;
        public int typeid = 0;
        protected void Page_Load(object sender, EventArgs e)
        { 
            Checklogin lg = new Checklogin();
            lg.Admincheck(); 
                typeid = E_settingbll.Sitesetting.E_type;
            Response.Cache.SetOmitVaryStar(true);
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append("{\"classtable\": [ ");
                // A missing qiid leaves 0, which simply matches no rows; a present but non-numeric
                // value makes int.Parse throw a FormatException.
                int qiid = 0;
                if (Request.Form["qiid"] != null)
                    qiid = int.Parse(Request.Form["qiid"].ToString());
            string strSql = "select id,pageid,pagetitle,ismany from e_eachedition where  qiid=@qiid ";
            string countstrSql = "select count(id) from e_eachedition where   qiid=@qiid  ";

            int countnum = 0;
            SqlParameter[] my = {
                new SqlParameter("@qiid", SqlDbType.Int)
,                        };
            my[0].Value = qiid;
            SqlParameter[] myselect = {
                new SqlParameter("@qiid", SqlDbType.Int)
,                        };
            myselect[0].Value = qiid;
            // The total from the count query is what lets the loop tell which row is the last, so
            // that only that object is written without a trailing comma.
            int count = DB.ExecuteScalar(countstrSql, my);
            SqlDataReader dr = DB.DataReader(strSql, myselect);
            string id = "";
            string classname = "";
            int ismany = 0;
            while (dr.Read())
            {
                countnum++;
                id = dr[0].ToString();
                ismany = Fun.Toint(dr[3].ToString());
                classname = Mvcbll.E_pageclassbll.Classns(Fun.Toint(dr[1].ToString()), ismany, 3);
                // Example: with count 3, rows 1 and 2 end in "}," and row 3 ends in "}", giving a
                // well-formed array; with no rows the array is written empty as "[  ]".
                if (countnum == count)
                {
                    sb.Append("{ \"id\": \"");
                    sb.Append(id);
                    sb.Append("\", \"classname\": \"");
                    sb.Append(classname);
                    sb.Append("\" }");

                }
                else
                {
                    sb.Append("{ \"id\": \"");
                    sb.Append(id);
                    sb.Append("\", \"classname\": \"");
                    sb.Append(classname);
                    sb.Append("\" },");
                }

            }
            dr.Close();
            dr.Dispose();
                sb.Append(" ] }");
                Response.Write(sb.ToString());
                sb = null;
                // Response.End stops the page here, so only the JSON text reaches the client.
                Response.End();

        }
    }
}
