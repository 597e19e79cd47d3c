/*
 * Keeps the e_allyear table of years that have issues. Insert adds a year only when a count query
 * finds it absent, and GetAllyear returns every stored year in ascending order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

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
            // Calling Insert(2021) a second time finds a count of 1 and returns, so each year is
            // stored at most once through this method.
            if (DB.ExecuteScalar("select count(id) from e_allyear where cyear=@cyear", p) > 0) return;
            p = new SqlParameter[] { new SqlParameter("@cyear", SqlDbType.Int) };
            p[0].Value = year;
            DB.ExecuteNonQuery("insert into e_allyear (cyear) values (@cyear)", p);
        }

        /// <summary>The years that have issues, earliest first.</summary>
        public static List<E_allyear> GetAllyear(int type)
        {
            List<E_allyear> list = new List<E_allyear>();
            using (DataTable tb = DB.ExecuteReader("select cyear from e_allyear order by cyear", null))
                foreach (DataRow r in tb.Rows)
                    list.Add(new E_allyear { Cyear = Fun.Toint(r[0].ToString()) });
            return list;
        }
    }
}
