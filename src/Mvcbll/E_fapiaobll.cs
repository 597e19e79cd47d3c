/*
 * Stores and reads the invoice requests tied to orders in table e_fapiao through the static DB
 * helpers. Params builds the eight parameters that Insert and UpdateOrder share, so both pass text
 * of the same widths. Insert adds a row and then flags the order in e_order. UpdateOrder finds
 * rows by orderid, so it changes every request of that order. GetmodelOrder returns the lowest-id
 * row when an order has several.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>Invoice requests for orders (e_fapiao).</summary>
    public class E_fapiaobll
    {
        /// <summary>
        /// Parameters are set by index below, so the array order here must match the value
        /// assignments from p[0] to p[7].
        /// </summary>
        static SqlParameter[] Params(int userid, int orderid, string companyname, string shuihao, string contact, string address, string mobile, string remark)
        {
            SqlParameter[] p =
            {
                new SqlParameter("@userid", SqlDbType.Int), new SqlParameter("@orderid", SqlDbType.Int),
                new SqlParameter("@companyname", SqlDbType.NVarChar, 100), new SqlParameter("@shuihao", SqlDbType.VarChar, 32),
                new SqlParameter("@contact", SqlDbType.NVarChar, 50), new SqlParameter("@address", SqlDbType.NVarChar, 120),
                new SqlParameter("@mobile", SqlDbType.VarChar, 50), new SqlParameter("@remark", SqlDbType.NVarChar, 500)
            };
            p[0].Value = userid;
            p[1].Value = orderid;
            // Each width given to Fun.left equals the size declared for that parameter above, for
            // example 100 for @companyname; changing one means changing both.
            p[2].Value = Fun.left(companyname, 100);
            p[3].Value = Fun.left(shuihao, 32);
            p[4].Value = Fun.left(contact, 50);
            p[5].Value = Fun.left(address, 120);
            p[6].Value = Fun.left(mobile, 50);
            p[7].Value = Fun.left(remark, 500);
            return p;
        }

        /// <summary>True when the order has an invoice request.</summary>
        public static bool Ishaveadd(int orderid)
        {
            SqlParameter[] p = { new SqlParameter("@orderid", SqlDbType.Int) };
            p[0].Value = orderid;
            // Counts rows rather than fetching one, so the result is true for one request or for
            // several.
            return DB.ExecuteScalar("select count(id) from e_fapiao where orderid=@orderid", p) > 0;
        }

        /// <summary>The order's invoice request; null when it has none.</summary>
        public static E_fapiao GetmodelOrder(int orderid)
        {
            SqlParameter[] p = { new SqlParameter("@orderid", SqlDbType.Int) };
            p[0].Value = orderid;
            // Sorting by id makes Rows[0] the earliest request when an order has more than one.
            using (DataTable tb = DB.ExecuteReader("select id,userid,orderid,companyname,shuihao,contact,address,mobile,remark,addtime from e_fapiao where orderid=@orderid order by id", p))
            {
                // An order with no request gives null, so callers must check before using the
                // result.
                if (tb.Rows.Count == 0) return null;
                DataRow r = tb.Rows[0];
                E_fapiao f = new E_fapiao();
                f.Id = Fun.Toint(r["id"].ToString());
                f.Userid = Fun.Toint(r["userid"].ToString());
                f.Orderid = Fun.Toint(r["orderid"].ToString());
                f.Companyname = r["companyname"].ToString();
                f.Shuihao = r["shuihao"].ToString();
                f.Contact = r["contact"].ToString();
                f.Address = r["address"].ToString();
                f.Mobile = r["mobile"].ToString();
                f.Remark = r["remark"].ToString();
                f.Addtime = Fun.Totime(r["addtime"].ToString());
                return f;
            }
        }

        /// <summary>Adds the order's invoice request and marks the order as wanting an invoice; the request's id.</summary>
        public int Insert(int userid, int orderid, string companyname, string shuihao, string contact, string address, string mobile, string remark)
        {
            // The trailing select @@identity runs in the same batch, so ExecuteScalar returns the
            // new row's id instead of a row count.
            int id = DB.ExecuteScalar("insert into e_fapiao (userid,orderid,companyname,shuihao,contact,address,mobile,remark,addtime) values (@userid,@orderid,@companyname,@shuihao,@contact,@address,@mobile,@remark,getdate()); select @@identity", Params(userid, orderid, companyname, shuihao, contact, address, mobile, remark));
            SqlParameter[] p = { new SqlParameter("@orderid", SqlDbType.Int) };
            p[0].Value = orderid;
            // Runs only after the insert returns, and sets isfapiao=1 again even when the order
            // was already flagged.
            DB.ExecuteNonQuery("update e_order set isfapiao=1 where id=@orderid", p);
            return id;
        }

        /// <summary>Changes the order's invoice request.</summary>
        public void UpdateOrder(int userid, int orderid, string companyname, string shuihao, string contact, string address, string mobile, string remark)
        {
            // Keys on orderid and never changes it. When the order has no request, no row matches,
            // and nothing is inserted in its place.
            DB.ExecuteNonQuery("update e_fapiao set userid=@userid,companyname=@companyname,shuihao=@shuihao,contact=@contact,address=@address,mobile=@mobile,remark=@remark where orderid=@orderid", Params(userid, orderid, companyname, shuihao, contact, address, mobile, remark));
        }
    }
}
