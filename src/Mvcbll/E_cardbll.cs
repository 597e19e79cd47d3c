using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>Prepaid cards (e_card).</summary>
    public class E_cardbll
    {
        /// <summary>The card of a card number; null when there is none.</summary>
        public static E_card GetmodelNum(string cardnum)
        {
            SqlParameter[] p = { new SqlParameter("@cardnum", SqlDbType.VarChar, 50) };
            p[0].Value = cardnum;
            using (DataTable tb = DB.ExecuteReader("select id,cardnum,cardfee,orderid from e_card where cardnum=@cardnum", p))
            {
                if (tb.Rows.Count == 0) return null;
                DataRow r = tb.Rows[0];
                E_card c = new E_card();
                c.Id = Fun.Toint(r["id"].ToString());
                c.Cardnum = r["cardnum"].ToString();
                c.Cardfee = Convert.ToDecimal(r["cardfee"]);
                c.Orderid = Fun.Toint(r["orderid"].ToString());
                return c;
            }
        }

        /// <summary>Records the order the card paid, which uses the card up.</summary>
        public void UpdateOrderid(int orderid, int id)
        {
            SqlParameter[] p = { new SqlParameter("@orderid", SqlDbType.Int), new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = orderid;
            p[1].Value = id;
            DB.ExecuteNonQuery("update e_card set orderid=@orderid where id=@id", p);
        }
    }
}
