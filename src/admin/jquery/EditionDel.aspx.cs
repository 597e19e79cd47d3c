/*
 * Deletes one or more editions posted in form field ids and then relinks the editions that remain
 * in each affected issue. Each comma-separated entry has the form editionid:qiid, for example
 * "12:5,13:5". For each entry whose deletion call returns 1, every edition still found for that
 * issue is read together with the issue date. E_eacheditionbll.EditionNext works out its next and
 * previous links, and Update_Edition_Href stores them. The text "ok" is written once whenever ids
 * is not empty.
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
using FeiShareLibrary;
using System.Data.SqlClient;
using System.Text;
using Mvcbll;

namespace Obvavo.admin.jquery
{
    public class EditionDel : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected void Page_Load(object sender, EventArgs e)
        { 

            Checklogin lg = new Checklogin();
            lg.Admincheck();
            Mvc_adminjbbll.Verifijquery("haodel", null);
            string ids = "";
            if (Request.Form["ids"] != null)
                ids = Fun.rep(Request.Form["ids"].ToString());
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(FeiShareLibrary.Fun.Webcode);
            int qiid = 0;
            if (ids != "")
            {
                string[] classidarr = ids.Split(',');
                int editionid = 0;
                foreach (string id in classidarr)
                {
                    editionid = 0;
                    // An entry without a colon makes Split(':')[1] throw IndexOutOfRangeException;
                    // each part is converted with Fun.Toint.
                    editionid = Fun.Toint(id.ToString().Split(':')[0]);
                    qiid = 0;
                    qiid = Fun.Toint(id.ToString().Split(':')[1]);
                    int editionsuccess = E_eacheditionbll.Deledition(editionid);
                    if (editionsuccess == 1)
                    {
                        string next = "";string pre = "";
                        // This query runs after the delete call, so the links are rebuilt from the
                        // rows found at that point. The left join keeps editions that have no
                        // matching e_eachqi row, and for them issuedate reads as an empty string.
                        string iqsql = "select a.id,b.issuedate from e_eachedition as a left join  e_eachqi as  b on a.qiid=b.id where a.qiid=@qiid ";
                        SqlParameter[] myselectqi = {
                  new SqlParameter("@qiid", SqlDbType.Int)
,                        };
                        myselectqi[0].Value = qiid;
                        SqlDataReader dr = DB.DataReader(iqsql, myselectqi);
                        int qie_id = 0; string issuedate = "";
                        while (dr.Read())
                        {
                            // next and pre are cleared for every row because EditionNext fills
                            // them by ref, and a value left from the previous edition could
                            // otherwise be stored for this one.
                            next = ""; pre = "";
                            qie_id = Fun.Toint(dr[0].ToString());
                            issuedate = dr[1].ToString();
                            E_eacheditionbll.EditionNext(qiid, qie_id, issuedate, ref next, ref pre);
                            // An empty link is stored as the literal "no" rather than as an empty
                            // string.
                            if (next == "") next = "no";
                            if (pre == "") pre = "no";
                           int n= E_eacheditionbll.Update_Edition_Href(qie_id,next,pre);
                        }
                        dr.Close();
                        dr.Dispose();
                    }

                }
                // This is written whatever each deletion returned, so it does not report per-entry
                // results.
                Response.Write("ok");
            }

            Response.End();
                        

        }
    }
}
