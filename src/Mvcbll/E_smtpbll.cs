using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>The managers' mail servers (e_smtp), one row per manager.</summary>
    public class E_smtpbll
    {
        const string cachename = "smtpcache";

        /// <summary>The first mail server set up, which the site's own mails go through (cached).</summary>
        public static E_smtp Smtpcache
        {
            get
            {
                E_smtp s = HttpRuntime.Cache[cachename] as E_smtp;
                if (s != null) return s;
                s = new E_smtp { Smtpemail = "", Smtppass = "", Smtpserver = "", Smtpport = 587 };
                using (DataTable tb = DB.ExecuteReader("select top 1 smtpemail,smtpserver,smtppass from e_smtp order by id", null))
                {
                    if (tb.Rows.Count == 0) return s;
                    s.Smtpemail = tb.Rows[0]["smtpemail"].ToString();
                    s.Smtpserver = tb.Rows[0]["smtpserver"].ToString();
                    s.Smtppass = tb.Rows[0]["smtppass"].ToString();
                }
                HttpRuntime.Cache.Insert(cachename, s);
                return s;
            }
        }

        /// <summary>Adds the manager's server: 1, or 0 when the manager has one already.</summary>
        public int Insert(int adminid, int id, string smtpchen, string smtpemail, string smtpserver, string smtppass)
        {
            SqlParameter[] p = { new SqlParameter("@adminid", SqlDbType.Int) };
            p[0].Value = adminid;
            if (DB.ExecuteScalar("select count(id) from e_smtp where adminid=@adminid", p) > 0) return 0;
            HttpRuntime.Cache.Remove(cachename);
            return DB.ExecuteNonQuery("insert into e_smtp (adminid,smtpchen,smtpemail,smtpserver,smtppass) values (@adminid,@smtpchen,@smtpemail,@smtpserver,@smtppass)",
                Parms(adminid, smtpchen, smtpemail, smtpserver, smtppass, 0));
        }

        /// <summary>Changes the server row isid of the manager.</summary>
        public int Update(int adminid, int id, string smtpchen, string smtpemail, string smtpserver, string smtppass, int isid)
        {
            HttpRuntime.Cache.Remove(cachename);
            return DB.ExecuteNonQuery("update e_smtp set smtpchen=@smtpchen,smtpemail=@smtpemail,smtpserver=@smtpserver,smtppass=@smtppass where id=@id and adminid=@adminid",
                Parms(adminid, smtpchen, smtpemail, smtpserver, smtppass, isid));
        }

        static SqlParameter[] Parms(int adminid, string smtpchen, string smtpemail, string smtpserver, string smtppass, int id)
        {
            SqlParameter[] p = {
                new SqlParameter("@adminid", SqlDbType.Int), new SqlParameter("@smtpchen", SqlDbType.NVarChar),
                new SqlParameter("@smtpemail", SqlDbType.VarChar), new SqlParameter("@smtpserver", SqlDbType.VarChar),
                new SqlParameter("@smtppass", SqlDbType.VarChar), new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = adminid; p[1].Value = smtpchen; p[2].Value = smtpemail; p[3].Value = smtpserver; p[4].Value = smtppass; p[5].Value = id;
            return p;
        }
    }
}
