/*
 * Reads an article's rating summary from e_sconews. The result always carries the newsid that was
 * asked for. Scores and Nums are filled from the first matching row, and keep the defaults of a
 * new E_pinfonews when there is none.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>Reads an article's rating.</summary>
    public static class E_pinfonewsbll
    {
        /// <summary>The article's average rating and number of ratings; zeros when it has none.</summary>
        public static E_pinfonews GetNewsFen(int newsid)
        {
            E_pinfonews f = new E_pinfonews();
            f.Newsid = newsid;
            SqlParameter[] p = { new SqlParameter("@newsid", SqlDbType.Int) };
            p[0].Value = newsid;
            using (DataTable tb = DB.ExecuteReader("select scores,nums from e_sconews where newsid=@newsid", p))
            {
                if (tb.Rows.Count > 0)
                {
                    f.Scores = Convert.ToDecimal(tb.Rows[0]["scores"]);
                    f.Nums = Fun.Toint(tb.Rows[0]["nums"].ToString());
                }
            }
            return f;
        }
    }
}
