using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>The WeChat profiles readers signed in with (mvc_userweixin).</summary>
    public class Mvc_userweixinbll
    {
        /// <summary>The reader's WeChat profile, or null when they have none.</summary>
        public static Mvc_userweixin Getweixin(int userid)
        {
            SqlParameter[] p = { new SqlParameter("@userid", SqlDbType.Int) };
            p[0].Value = userid;
            using (DataTable tb = DB.ExecuteReader("select top 1 city,province,country from mvc_userweixin where userid=@userid", p))
            {
                if (tb.Rows.Count == 0) return null;
                DataRow r = tb.Rows[0];
                return new Mvc_userweixin { City = r["city"].ToString(), Province = r["province"].ToString(), Country = r["country"].ToString() };
            }
        }
    }
}
