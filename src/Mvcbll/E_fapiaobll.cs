using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>Invoice details of orders (e_fapiao).</summary>
    public class E_fapiaobll
    {
        /// <summary>The invoice details of an order; an empty one (Id 0) when there are none.</summary>
        public static E_fapiao GetmodelOrder(int orderid)
        {
            SqlParameter[] p = { new SqlParameter("@orderid", SqlDbType.Int) };
            p[0].Value = orderid;
            E_fapiao f = new E_fapiao();
            using (DataTable tb = DB.ExecuteReader("select top 1 id,userid,orderid,companyname,shuihao,contact,address,mobile,remark,addtime from e_fapiao where orderid=@orderid order by id desc", p))
            {
                if (tb.Rows.Count == 0) return f;
                DataRow r = tb.Rows[0];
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
            }
            return f;
        }
    }
}
