/*
 * Stores one reader's rating of a page. It then hands back, through the two ref arguments, that
 * page's count of ratings and their mean, read after the insert so the new rating is included.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>Readers' ratings of pages (e_scoedition).</summary>
    public class E_scoeditionbll
    {
        /// <summary>Stores a rating; average and num receive the page's average rating and the number of ratings.</summary>
        public void Insert(int editionid, int newsid, int point, ref decimal average, ref int num)
        {
            SqlParameter[] p = { new SqlParameter("@editionid", SqlDbType.Int), new SqlParameter("@newsid", SqlDbType.Int), new SqlParameter("@point", SqlDbType.Int) };
            p[0].Value = editionid;
            p[1].Value = newsid;
            p[2].Value = point;
            DB.ExecuteNonQuery("insert into e_scoedition (editionid,newsid,point,addtime) values (@editionid,@newsid,@point,getdate())", p);
            SqlParameter[] q = { new SqlParameter("@editionid", SqlDbType.Int) };
            q[0].Value = editionid;
            // Count and sum cover every rating with this editionid, whatever its newsid. Points 3,
            // 4 and 5 give num 3 and average 4, while 3, 3 and 4 give 10/3, left unrounded.
            using (DataTable tb = DB.ExecuteReader("select count(id),sum(point) from e_scoedition where editionid=@editionid", q))
            {
                num = Fun.Toint(tb.Rows[0][0].ToString());
                average = num > 0 ? Convert.ToDecimal(tb.Rows[0][1]) / num : 0;
            }
        }
    }
}
