using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>Friend links (e_link).</summary>
    public static class E_linkbll
    {
        /// <summary>Counts one more click on a link.</summary>
        public static void Updatehits(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            DB.ExecuteNonQuery("update e_link set hits=hits+1 where id=@id", p);
        }
    }
}
