/*
 * Recomputes an article's rating from its comments in e_ping and writes it into e_sconews. It
 * updates the article's row when there is one and adds the row otherwise.
 */
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>Articles' average ratings (e_sconews), from their rated comments.</summary>
    public class E_sconewsbll
    {
        /// <summary>Works out the article's average rating and the number of ratings again and stores them; 1 when stored.</summary>
        public int addAverage_news(int newsid, out decimal average, out int count)
        {
            SqlParameter[] p = { new SqlParameter("@newsid", SqlDbType.Int) };
            p[0].Value = newsid;
            average = 0;
            count = 0;
            // Only comments with a positive scoreall count, so unrated comments do not pull the
            // average down. Scores 5, 4 and 4 give count 3 and 13/3, rounded to 4.33.
            using (DataTable tb = DB.ExecuteReader("select count(id),sum(scoreall) from e_ping where newsid=@newsid and scoreall>0", p))
            {
                if (tb.Rows.Count > 0)
                {
                    count = Fun.Toint(tb.Rows[0][0].ToString());
                    if (count > 0) average = decimal.Round(System.Convert.ToDecimal(tb.Rows[0][1]) / count, 2);
                }
            }
            // Precision 18 and scale 2 match the two places the average is rounded to. With no
            // rated comments the row still gets average 0 and count 0.
            p = new SqlParameter[] { new SqlParameter("@newsid", SqlDbType.Int), new SqlParameter("@scores", SqlDbType.Decimal), new SqlParameter("@nums", SqlDbType.Int) };
            p[0].Value = newsid;
            p[1].Value = average;
            p[1].Precision = 18;
            p[1].Scale = 2;
            p[2].Value = count;
            int n = DB.ExecuteNonQuery("update e_sconews set scores=@scores,nums=@nums,edittime=getdate() where newsid=@newsid", p);
            // An update that touched a row reports 1. Otherwise the article has no row yet, and
            // the insert's own row count is returned.
            if (n > 0) return 1;
            p = new SqlParameter[] { new SqlParameter("@newsid", SqlDbType.Int), new SqlParameter("@scores", SqlDbType.Decimal), new SqlParameter("@nums", SqlDbType.Int) };
            p[0].Value = newsid;
            p[1].Value = average;
            p[1].Precision = 18;
            p[1].Scale = 2;
            p[2].Value = count;
            return DB.ExecuteNonQuery("insert into e_sconews (newsid,scores,nums,edittime) values (@newsid,@scores,@nums,getdate())", p);
        }
    }
}
