/*
 * Stores and reads prepaid cards in the e_card table through parameterized SQL on DB. A card
 * counts as unused while its orderid is 0. UpdateOrderid replaces that value with the paying
 * order, and Del removes a card only while it is still 0. Cardnum draws random numbers. Callers
 * can test a number with Ishaveadd before Insert, since Insert itself does not check for
 * duplicates.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;
using System.Security.Cryptography;
using System.Text;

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
                // When there is no row the method returns null, so callers must check before using
                // the card. If a number appears more than once, only the first row returned is
                // read.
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
            // This does not check that the card is still unused, so it overwrites any order id
            // already stored.
            DB.ExecuteNonQuery("update e_card set orderid=@orderid where id=@id", p);
        }

        /// <summary>A new random card number: 8 capital letters and digits (no 0, O, 1, I).</summary>
        public static string Cardnum
        {
            get
            {
                const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
                byte[] b = new byte[8];
                using (RandomNumberGenerator rng = RandomNumberGenerator.Create()) rng.GetBytes(b);
                StringBuilder s = new StringBuilder();
                // Modulo maps each random byte onto the 32 characters. Because 256 is a multiple
                // of 32, every character is equally likely; for example, byte 200 gives 200 % 32 =
                // 8, which is the letter J.
                foreach (byte x in b) s.Append(chars[x % chars.Length]);
                return s.ToString();
            }
        }

        /// <summary>True when a card has this number already.</summary>
        public bool Ishaveadd(string cardnum)
        {
            SqlParameter[] p = { new SqlParameter("@cardnum", SqlDbType.VarChar) };
            p[0].Value = cardnum;
            return DB.ExecuteScalar("select count(id) from e_card where cardnum=@cardnum", p) > 0;
        }

        public void Insert(string cardnum, decimal cardfee, int orderid)
        {
            SqlParameter[] p = { new SqlParameter("@cardnum", SqlDbType.VarChar), new SqlParameter("@cardfee", SqlDbType.Decimal), new SqlParameter("@orderid", SqlDbType.Int) };
            p[0].Value = cardnum;
            p[1].Value = cardfee;
            p[2].Value = orderid;
            DB.ExecuteNonQuery("insert into e_card (cardnum,cardfee,orderid) values (@cardnum,@cardfee,@orderid)", p);
        }

        /// <summary>Deletes an unused card: 1, or 0 when it has been used (or is not there).</summary>
        public int Del(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            // Any affected row count above 0 becomes 1, so a used card and a missing id both
            // return 0 and cannot be told apart.
            return DB.ExecuteNonQuery("delete from e_card where id=@id and orderid=0", p) > 0 ? 1 : 0;
        }
    }
}
