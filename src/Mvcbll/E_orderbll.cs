using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvccom;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>Subscription orders (e_order). Status 1 is paid; payway 3 is a prepaid card.</summary>
    public class E_orderbll
    {
        const string select = "select id,ordernum,userid,packageid,ptype,isfapiao,addtime,paytime,status,zonger,payway from e_order ";

        static E_order Read(DataRow r)
        {
            E_order o = new E_order();
            o.Id = Fun.Toint(r["id"].ToString());
            o.Ordernum = r["ordernum"].ToString();
            o.Userid = Fun.Toint(r["userid"].ToString());
            o.Packageid = Fun.Toint(r["packageid"].ToString());
            o.Ptype = Fun.Toint(r["ptype"].ToString());
            o.Isfapiao = Fun.Toint(r["isfapiao"].ToString());
            o.Addtime = Fun.Totime(r["addtime"].ToString());
            o.Paytime = Fun.Totime(r["paytime"].ToString());
            o.Status = Fun.Toint(r["status"].ToString());
            o.Zonger = Convert.ToDecimal(r["zonger"]);
            o.Payway = Fun.Toint(r["payway"].ToString());
            return o;
        }

        static E_order Get(string where, SqlParameter[] p)
        {
            using (DataTable tb = DB.ExecuteReader(select + where, p))
                return tb.Rows.Count > 0 ? Read(tb.Rows[0]) : new E_order();
        }

        /// <summary>A new order number: the time to the second and four random digits.</summary>
        public string Ordernum
        {
            get { return DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(1000, 10000); }
        }

        /// <summary>Adds an unpaid order; its id.</summary>
        public int Insert(string ordernum, int userid, int packageid, decimal zonger, int ptype, DateTime addtime)
        {
            SqlParameter[] p =
            {
                new SqlParameter("@ordernum", SqlDbType.VarChar, 50), new SqlParameter("@userid", SqlDbType.Int),
                new SqlParameter("@packageid", SqlDbType.Int), new SqlParameter("@zonger", SqlDbType.Decimal),
                new SqlParameter("@ptype", SqlDbType.Int), new SqlParameter("@addtime", SqlDbType.DateTime)
            };
            p[0].Value = ordernum;
            p[1].Value = userid;
            p[2].Value = packageid;
            p[3].Value = zonger;
            p[3].Precision = 18;
            p[3].Scale = 2;
            p[4].Value = ptype;
            p[5].Value = addtime;
            return DB.ExecuteScalar("insert into e_order (ordernum,userid,packageid,zonger,ptype,addtime,status,payway,isfapiao) values (@ordernum,@userid,@packageid,@zonger,@ptype,@addtime,0,0,0); select @@identity", p);
        }


        /// <summary>The order; an empty one (Id 0) when there is none.</summary>
        public static E_order Getorder(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            return Get("where id=@id", p);
        }

        /// <summary>The order of an order number; an empty one (Id 0) when there is none.</summary>
        public static E_order Getorder(string ordernum)
        {
            SqlParameter[] p = { new SqlParameter("@ordernum", SqlDbType.VarChar, 50) };
            p[0].Value = ordernum;
            return Get("where ordernum=@ordernum", p);
        }

        /// <summary>The status of the reader's order (1: paid); 0 when the reader has no such order.</summary>
        public static int OrderState(int userid, int orderid)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int), new SqlParameter("@userid", SqlDbType.Int) };
            p[0].Value = orderid;
            p[1].Value = userid;
            return DB.ExecuteScalar("select status from e_order where id=@id and userid=@userid", p);
        }

        /// <summary>
        /// One page (20 a page, newest first) of a reader's orders (every reader's for userid 0),
        /// of one status when status is given; total receives their count and pagemsg the pager.
        /// </summary>
        public static void Orderpagelist(int userid, int intexpire, string pagename, string status, int page, ref List<E_order> list, ref int total, ref string pagemsg)
        {
            const int pagesize = 20;
            if (page < 1) page = 1;
            string where = "1=1";
            if (userid > 0) where += " and userid=@userid";
            if (status != "") where += " and status=@status";
            SqlParameter[] p = { new SqlParameter("@userid", SqlDbType.Int), new SqlParameter("@status", SqlDbType.Int) };
            p[0].Value = userid;
            p[1].Value = Fun.Toint(status);
            total = DB.ExecuteScalar("select count(id) from e_order where " + where, p);
            p = new SqlParameter[] { new SqlParameter("@userid", SqlDbType.Int), new SqlParameter("@status", SqlDbType.Int), new SqlParameter("@first", SqlDbType.Int), new SqlParameter("@last", SqlDbType.Int) };
            p[0].Value = userid;
            p[1].Value = Fun.Toint(status);
            p[2].Value = (page - 1) * pagesize + 1;
            p[3].Value = page * pagesize;
            using (DataTable tb = DB.ExecuteReader("select * from (" + select.Replace(" from", ",row_number() over (order by id desc) as rownum from") + "where " + where + ") t where rownum between @first and @last order by rownum", p))
                foreach (DataRow r in tb.Rows)
                    list.Add(Read(r));
            pagemsg = new Showpage().morepages(pagename, (total + pagesize - 1) / pagesize, total, page, pagesize, status != "" ? "status=" + Fun.Toint(status) : "");
        }

        /// <summary>Deletes one of the reader's orders; 1 when it was deleted.</summary>
        public int Delorder(int id, int userid)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int), new SqlParameter("@userid", SqlDbType.Int) };
            p[0].Value = id;
            p[1].Value = userid;
            return DB.ExecuteNonQuery("delete from e_order where id=@id and userid=@userid", p);
        }

        /// <summary>Sets the order's status and way of payment, paid at paytime.</summary>
        public void Update_id(int id, DateTime paytime, int status, int payway)
        {
            SqlParameter[] p = { new SqlParameter("@paytime", SqlDbType.DateTime), new SqlParameter("@status", SqlDbType.TinyInt), new SqlParameter("@payway", SqlDbType.TinyInt), new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = paytime;
            p[1].Value = (byte)status;
            p[2].Value = (byte)payway;
            p[3].Value = id;
            DB.ExecuteNonQuery("update e_order set paytime=@paytime,status=@status,payway=@payway where id=@id", p);
        }

        /// <summary>
        /// Brings the reader's subscription in line with the order: a paid order gives the
        /// reader its package and the package's reading dates; an unpaid one takes that package
        /// away again.
        /// </summary>
        public void UpdateUser(int id)
        {
            E_order order = Getorder(id);
            if (order.Id == 0) return;
            E_package package = E_packagebll.Getpackage(order.Packageid);
            SqlParameter[] p = { new SqlParameter("@packageid", SqlDbType.VarChar, 120), new SqlParameter("@starttime", SqlDbType.VarChar, 500), new SqlParameter("@endtime", SqlDbType.VarChar, 500), new SqlParameter("@userid", SqlDbType.Int), new SqlParameter("@old", SqlDbType.VarChar, 120) };
            p[3].Value = order.Userid;
            p[4].Value = order.Packageid.ToString();
            if (order.Status == 1 || order.Status == 3)
            {
                p[0].Value = order.Packageid.ToString();
                p[1].Value = package.Startdate;
                p[2].Value = package.Enddate;
                DB.ExecuteNonQuery("update mvc_userreg set packageid=@packageid,starttime=@starttime,endtime=@endtime where userid=@userid", p);
            }
            else
            {
                p[0].Value = "";
                p[1].Value = "";
                p[2].Value = "";
                DB.ExecuteNonQuery("update mvc_userreg set packageid=@packageid,starttime=@starttime,endtime=@endtime where userid=@userid and packageid=@old", p);
            }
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
