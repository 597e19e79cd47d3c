/*
 * Reads and writes mail server rows in e_smtp, one per manager keyed by adminid. Smtpcache reads
 * the lowest-id row whatever its manager, and Insert refuses a second row for the same manager.
 * Update changes a row only when both its id and its manager match, and both writes get their
 * parameters from Parms.
 */
using System.Data;
using FeiShareLibrary;
using Mvcmode;
using System.Data.SqlClient;

namespace Mvcbll
{
    /// <summary>The mail server settings (e_smtp).</summary>
    public class E_smtpbll
    {
        /// <summary>The first e_smtp row, on the submission port; an empty one when there is none.</summary>
        public static E_smtp Smtpcache
        {
            get
            {
                E_smtp s = new E_smtp();
                // The port is set to 587 before the read and is not taken from the table, so it
                // holds for an empty settings object too.
                s.Smtpport = 587;
                using (DataTable tb = DB.ExecuteReader("select top 1 id,smtpchen,smtpemail,smtpserver,smtppass from e_smtp order by id", null))
                {
                    // With no row, the caller gets an E_smtp with only the port set, not null.
                    if (tb.Rows.Count == 0) return s;
                    DataRow r = tb.Rows[0];
                    s.Id = Fun.Toint(r["id"].ToString());
                    s.Smtpchen = r["smtpchen"].ToString();
                    s.Smtpemail = r["smtpemail"].ToString();
                    s.Smtpserver = r["smtpserver"].ToString();
                    s.Smtppass = r["smtppass"].ToString();
                }
                return s;
            }
        }

        /// <summary>Adds the manager's server: 1, or 0 when the manager has one already.</summary>
        public int Insert(int adminid, int id, string smtpchen, string smtpemail, string smtpserver, string smtppass)
        {
            SqlParameter[] p = { new SqlParameter("@adminid", SqlDbType.Int) };
            p[0].Value = adminid;
            // A manager who already has a row gets 0, and nothing is written.
            if (DB.ExecuteScalar("select count(id) from e_smtp where adminid=@adminid", p) > 0) return 0;
            return DB.ExecuteNonQuery("insert into e_smtp (adminid,smtpchen,smtpemail,smtpserver,smtppass) values (@adminid,@smtpchen,@smtpemail,@smtpserver,@smtppass)",
                Parms(adminid, smtpchen, smtpemail, smtpserver, smtppass, 0));
        }

        /// <summary>Changes the server row isid of the manager.</summary>
        public int Update(int adminid, int id, string smtpchen, string smtpemail, string smtpserver, string smtppass, int isid)
        {
            // The row is chosen by isid together with adminid. A row belonging to another manager
            // is left alone, and 0 rows are reported.
            return DB.ExecuteNonQuery("update e_smtp set smtpchen=@smtpchen,smtpemail=@smtpemail,smtpserver=@smtpserver,smtppass=@smtppass where id=@id and adminid=@adminid",
                Parms(adminid, smtpchen, smtpemail, smtpserver, smtppass, isid));
        }

        static SqlParameter[] Parms(int adminid, string smtpchen, string smtpemail, string smtpserver, string smtppass, int id)
        {
            // Both statements share this one parameter set, which is why Insert passes an id of 0.
            SqlParameter[] p = {
                new SqlParameter("@adminid", SqlDbType.Int), new SqlParameter("@smtpchen", SqlDbType.NVarChar),
                new SqlParameter("@smtpemail", SqlDbType.VarChar), new SqlParameter("@smtpserver", SqlDbType.VarChar),
                new SqlParameter("@smtppass", SqlDbType.VarChar), new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = adminid; p[1].Value = smtpchen; p[2].Value = smtpemail; p[3].Value = smtpserver; p[4].Value = smtppass; p[5].Value = id;
            return p;
        }
    }
}
