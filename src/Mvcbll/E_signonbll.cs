/*
 * Reads and saves the single sign-on key and user address kept in e_signon. Each read of Signon
 * queries the database anew.
 */
using System.Data;
using FeiShareLibrary;
using Mvcmode;
using System.Data.SqlClient;

namespace Mvcbll
{
    /// <summary>The single sign-on settings (e_signon).</summary>
    public class E_signonbll
    {
        /// <summary>The settings row; null when there is none.</summary>
        public E_signon Signon
        {
            get
            {
                // Only the row with the lowest id is read.
                using (DataTable tb = DB.ExecuteReader("select top 1 id,signkey,userurl from e_signon order by id", null))
                {
                    if (tb.Rows.Count == 0) return null;
                    E_signon s = new E_signon();
                    s.Id = Fun.Toint(tb.Rows[0]["id"].ToString());
                    s.Signkey = tb.Rows[0]["signkey"].ToString();
                    s.Userurl = tb.Rows[0]["userurl"].ToString();
                    return s;
                }
            }
        }

        /// <summary>Saves the key and the address, with the time saved.</summary>
        public void Update(string signkey, string userurl)
        {
            SqlParameter[] p = { new SqlParameter("@signkey", SqlDbType.VarChar), new SqlParameter("@userurl", SqlDbType.VarChar) };
            // Null arguments are stored as empty strings.
            p[0].Value = signkey ?? "";
            p[1].Value = userurl ?? "";
            // The update has no WHERE clause, so it rewrites every row. The insert below runs,
            // adding the first row, only when the table is empty.
            if (DB.ExecuteNonQuery("update e_signon set signkey=@signkey,userurl=@userurl,lasttime=getdate()", p) > 0) return;
            p = new SqlParameter[] { new SqlParameter("@signkey", SqlDbType.VarChar), new SqlParameter("@userurl", SqlDbType.VarChar) };
            p[0].Value = signkey ?? "";
            p[1].Value = userurl ?? "";
            DB.ExecuteNonQuery("insert into e_signon (signkey,userurl,lasttime) values (@signkey,@userurl,getdate())", p);
        }
    }
}
