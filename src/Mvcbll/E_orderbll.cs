using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// Orders of packages (e_order): status 0 unpaid, 1 paid, 3 invoiced; payway 0 other, 1 Alipay,
    /// 2 WeChat, 3 card, 4 free, 5 QR code.
    /// </summary>
    public class E_orderbll
    {
        const string fields = "id,ordernum,userid,packageid,isfapiao,addtime,paytime,status,zonger,payway";

        /// <summary>
        /// One page of orders, newest first: a reader's (userid) or everyone's (0), of one status
        /// when status is given; total is their number and pagemsg the pager linking to url.
        /// </summary>
        public static void Orderpagelist(int userid, int intexpire, string url, string status, int page, ref List<E_order> list, ref int total, ref string pagemsg)
        {
            int pagesize = Data.Pagesize;
            if (page < 1) page = 1;
            string where = "1=1";
            if (userid > 0) where += " and userid=@userid";
            if (status != "") where += " and status=@status";
            total = DB.ExecuteScalar("select count(id) from e_order where " + where, Parms(userid, status));
            list = new List<E_order>();
            using (SqlDataReader dr = DB.DataReader("select * from (select " + fields + ",row_number() over (order by id desc) as rownum from e_order where " + where
                + ") t where rownum between @first and @last order by rownum", Parms(userid, status, (page - 1) * pagesize + 1, page * pagesize)))
                while (dr.Read()) list.Add(Read(dr));
            int pages = (total + pagesize - 1) / pagesize;
            pagemsg = new Mvccom.Showpage().morepages(url, pages, total, page, pagesize, status == "" ? "" : "status=" + Fun.Urlencode(status));
        }

        static SqlParameter[] Parms(int userid, string status, params int[] range)
        {
            List<SqlParameter> p = new List<SqlParameter>();
            p.Add(new SqlParameter("@userid", SqlDbType.Int) { Value = userid });
            p.Add(new SqlParameter("@status", SqlDbType.Int) { Value = Fun.Toint(status) });
            if (range.Length == 2)
            {
                p.Add(new SqlParameter("@first", SqlDbType.Int) { Value = range[0] });
                p.Add(new SqlParameter("@last", SqlDbType.Int) { Value = range[1] });
            }
            return p.ToArray();
        }

        static E_order Read(IDataRecord r)
        {
            return new E_order { Id = Fun.Toint(r["id"].ToString()), Ordernum = r["ordernum"].ToString(), Userid = Fun.Toint(r["userid"].ToString()),
                Packageid = Fun.Toint(r["packageid"].ToString()), Isfapiao = Fun.Toint(r["isfapiao"].ToString()), Addtime = Fun.Totime(r["addtime"].ToString()),
                Paytime = Fun.Totime(r["paytime"].ToString()), Status = Fun.Toint(r["status"].ToString()), Zonger = r["zonger"] == DBNull.Value ? 0 : Convert.ToDecimal(r["zonger"]),
                Payway = Fun.Toint(r["payway"].ToString()) };
        }

        /// <summary>One order; an empty one (Id 0) when there is none.</summary>
        public static E_order Getorder(int id)
        {
            using (SqlDataReader dr = DB.DataReader("select " + fields + " from e_order where id=@id", Id(id)))
                return dr.Read() ? Read(dr) : new E_order { Ordernum = "" };
        }

        /// <summary>Sets an order's pay state, the time and the way it was paid.</summary>
        public void Update_id(int id, DateTime paytime, int status, int payway)
        {
            SqlParameter[] p = { new SqlParameter("@paytime", SqlDbType.DateTime), new SqlParameter("@status", SqlDbType.Int), new SqlParameter("@payway", SqlDbType.Int),
                new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = paytime; p[1].Value = status; p[2].Value = payway; p[3].Value = id;
            DB.ExecuteNonQuery("update e_order set paytime=@paytime,status=@status,payway=@payway where id=@id", p);
        }

        /// <summary>
        /// Brings the reader of an order in line with its state: a paid order gives them its
        /// package for the package's dates, an unpaid one takes it away.
        /// </summary>
        public void UpdateUser(int id)
        {
            E_order order = Getorder(id);
            if (order.Id == 0) return;
            if (order.Status != 1 && order.Status != 3)
            {
                Mvc_userregbll.Setpackage(order.Userid, order.Packageid, null, null);
                return;
            }
            E_package package = E_packagebll.Getpackage(order.Packageid);
            DateTime paid = order.Paytime == DateTime.MinValue ? DateTime.Now : order.Paytime;
            string start = package.Startdate != "" && package.Enddate != "" ? package.Startdate : paid.AddDays(-package.Daypre).ToString("yyyy-MM-dd");
            string end = package.Startdate != "" && package.Enddate != "" ? package.Enddate : paid.AddDays(package.Daynext).ToString("yyyy-MM-dd");
            Mvc_userregbll.Setpackage(order.Userid, order.Packageid, start, end);
        }

        /// <summary>Deletes an order with its invoice details: 1 when it was there.</summary>
        public int Delorder_admin(int id)
        {
            DB.ExecuteNonQuery("delete from e_fapiao where orderid=@id", Id(id));
            return DB.ExecuteNonQuery("delete from e_order where id=@id", Id(id)) > 0 ? 1 : 0;
        }

        static SqlParameter[] Id(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            return p;
        }
    }
}
