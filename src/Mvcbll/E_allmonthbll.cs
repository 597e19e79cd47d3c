using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>The months that have issues (e_allmonth).</summary>
    public class E_allmonthbll
    {
        /// <summary>Records the month of the year unless it is there already.</summary>
        public void Insert(int year, int month)
        {
            SqlParameter[] p = { new SqlParameter("@cyear", SqlDbType.Int), new SqlParameter("@cmonth", SqlDbType.Int) };
            p[0].Value = year;
            p[1].Value = month;
            if (DB.ExecuteScalar("select count(id) from e_allmonth where cyear=@cyear and cmonth=@cmonth", p) > 0) return;
            p = new SqlParameter[] { new SqlParameter("@cyear", SqlDbType.Int), new SqlParameter("@cmonth", SqlDbType.Int) };
            p[0].Value = year;
            p[1].Value = month;
            DB.ExecuteNonQuery("insert into e_allmonth (cyear,cmonth) values (@cyear,@cmonth)", p);
        }
    }
}
