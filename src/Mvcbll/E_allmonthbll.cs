/*
 * Keeps the e_allmonth table of year and month pairs that have issues. Insert adds a pair only
 * when a count query finds none, and GetAllmonth reads every pair back ordered by year, then
 * month. ComparerClass orders months without looking at the year.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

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
            // A pair that is already present, such as 2021 and 5 passed a second time, ends the
            // call before the insert. Each pair is therefore stored at most once through this
            // method.
            if (DB.ExecuteScalar("select count(id) from e_allmonth where cyear=@cyear and cmonth=@cmonth", p) > 0) return;
            p = new SqlParameter[] { new SqlParameter("@cyear", SqlDbType.Int), new SqlParameter("@cmonth", SqlDbType.Int) };
            p[0].Value = year;
            p[1].Value = month;
            DB.ExecuteNonQuery("insert into e_allmonth (cyear,cmonth) values (@cyear,@cmonth)", p);
        }

        /// <summary>Every month that has issues.</summary>
        public static List<E_allmonth> GetAllmonth()
        {
            List<E_allmonth> list = new List<E_allmonth>();
            using (DataTable tb = DB.ExecuteReader("select cyear,cmonth from e_allmonth order by cyear,cmonth", null))
                foreach (DataRow r in tb.Rows)
                    list.Add(new E_allmonth { Cyear = Fun.Toint(r[0].ToString()), Cmonth = Fun.Toint(r[1].ToString()) });
            return list;
        }

        /// <summary>Orders months within a year, January first.</summary>
        public class ComparerClass : IComparer<E_allmonth>
        {
            /// <summary>
            /// Only Cmonth is compared, so sorting 2020-01 and 2019-03 together puts 2020-01 first.
            /// Use it on months of a single year.
            /// </summary>
            public int Compare(E_allmonth x, E_allmonth y)
            {
                return x.Cmonth.CompareTo(y.Cmonth);
            }
        }
    }
}
