using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>The years the management lists offer (e_year).</summary>
    public class E_yearbll
    {
        /// <summary>Adds a year; returns the number of rows added.</summary>
        public int Insert(int years)
        {
            SqlParameter[] p = { new SqlParameter("@years", SqlDbType.Int) };
            p[0].Value = years;
            return DB.ExecuteNonQuery("insert into e_year (years) values (@years)", p);
        }
    }
}
