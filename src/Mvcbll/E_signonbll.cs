using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>The readers' single sign-on key and sign-in address (e_signon, one row).</summary>
    public class E_signonbll
    {
        /// <summary>Saves the key and the address, with the time saved.</summary>
        public void Update(string signkey, string userurl)
        {
            SqlParameter[] p = { new SqlParameter("@signkey", SqlDbType.VarChar), new SqlParameter("@userurl", SqlDbType.VarChar) };
            p[0].Value = signkey ?? "";
            p[1].Value = userurl ?? "";
            if (DB.ExecuteNonQuery("update e_signon set signkey=@signkey,userurl=@userurl,lasttime=getdate()", p) > 0) return;
            p = new SqlParameter[] { new SqlParameter("@signkey", SqlDbType.VarChar), new SqlParameter("@userurl", SqlDbType.VarChar) };
            p[0].Value = signkey ?? "";
            p[1].Value = userurl ?? "";
            DB.ExecuteNonQuery("insert into e_signon (signkey,userurl,lasttime) values (@signkey,@userurl,getdate())", p);
        }
    }
}
