/*
 * Records one text piece of an uploaded PDF as a row of e_pdfcon through DB.ExecuteNonQuery, with
 * the database stamping the row's addtime.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace FeiShareLibrary.Control
{
    /// <summary>The text pieces taken from an uploaded PDF (e_pdfcon).</summary>
    public class E_pdfconbll
    {
        public void Insert(int pdfid, int qiid, int editionid, string title, string content, int state)
        {
            // Each parameter is typed explicitly rather than inferred from its value: title is
            // NVarChar of 500, and content is NText so long article text fits.
            SqlParameter[] p =
            {
                new SqlParameter("@pdfid", SqlDbType.Int), new SqlParameter("@qiid", SqlDbType.Int), new SqlParameter("@editionid", SqlDbType.Int),
                new SqlParameter("@title", SqlDbType.NVarChar, 500), new SqlParameter("@content", SqlDbType.NText), new SqlParameter("@state", SqlDbType.Int)
            };
            p[0].Value = pdfid;
            p[1].Value = qiid;
            p[2].Value = editionid;
            // A null title or content is stored as an empty string, not as NULL.
            p[3].Value = title ?? "";
            p[4].Value = content ?? "";
            p[5].Value = state;
            // addtime comes from getdate() on the database server, so it follows the database
            // clock rather than the web server's.
            DB.ExecuteNonQuery("insert into e_pdfcon (pdfid,qiid,editionid,title,content,state,addtime) values (@pdfid,@qiid,@editionid,@title,@content,@state,getdate())", p);
        }
    }
}
