using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>The years that have issues (e_allyear).</summary>
    public class E_allyearbll
    {
        /// <summary>Records the year unless it is there already.</summary>
        public void Insert(int year)
        {
            SqlParameter[] p = { new SqlParameter("@cyear", SqlDbType.Int) };
            p[0].Value = year;
            if (DB.ExecuteScalar("select count(id) from e_allyear where cyear=@cyear", p) > 0) return;
            p = new SqlParameter[] { new SqlParameter("@cyear", SqlDbType.Int) };
            p[0].Value = year;
            DB.ExecuteNonQuery("insert into e_allyear (cyear) values (@cyear)", p);
        }
    }
}
