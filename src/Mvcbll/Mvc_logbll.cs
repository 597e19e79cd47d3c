/*
 * Stores, reads, pages and deletes mvc_log records through the DB helper. Insert cuts its text
 * values to their parameter sizes before inserting. Read turns one row into an Mvc_log for both
 * Getmodel and Pagelist. Pagelist runs a count and then a windowed select, both filtered on the
 * same logtype, numbering rows by descending id. The three delete methods remove one record, every
 * record of one type, or all records, and return the number of rows removed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using Mvcmode;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>The operation and error log (mvc_log).</summary>
    public class Mvc_logbll
    {
        /// <summary>
        /// Turns null into an empty string and keeps at most len characters, so a 200-character
        /// address cut to 150 keeps its first 150.
        /// </summary>
        static string Cut(string s, int len)
        {
            s = s ?? "";
            return s.Length > len ? s.Substring(0, len) : s;
        }

        public static void Insert(int logtype, int logjb, string username, string cururl, string fromurl, string logcon, string logip)
        {
            SqlParameter[] p =
            {
                new SqlParameter("@logtype", SqlDbType.TinyInt), new SqlParameter("@logjb", SqlDbType.TinyInt),
                new SqlParameter("@username", SqlDbType.VarChar, 50), new SqlParameter("@cururl", SqlDbType.VarChar, 150),
                new SqlParameter("@fromurl", SqlDbType.VarChar, 150), new SqlParameter("@logcon", SqlDbType.NText),
                new SqlParameter("@logip", SqlDbType.VarChar, 30)
            };
            p[0].Value = logtype;
            p[1].Value = logjb;
            p[2].Value = Cut(username, 50);
            p[3].Value = Cut(cururl, 150);
            p[4].Value = Cut(fromurl, 150);
            // logcon is not cut because its parameter is NText and has no size.
            p[5].Value = logcon ?? "";
            p[6].Value = Cut(logip, 30);
            // addtime comes from getdate() on the database server, so it is not passed as a
            // parameter.
            DB.ExecuteNonQuery("insert into mvc_log (logtype,logjb,username,cururl,fromurl,logcon,addtime,logip) values (@logtype,@logjb,@username,@cururl,@fromurl,@logcon,getdate(),@logip)", p);
        }
    
        /// <summary>
        /// Converts id, type and level with Fun.Toint and addtime with Fun.Totime; the other
        /// columns are taken as text.
        /// </summary>
        static Mvc_log Read(DataRow r)
        {
            Mvc_log l = new Mvc_log();
            l.Id = Fun.Toint(r["id"].ToString());
            l.Logtype = Fun.Toint(r["logtype"].ToString());
            l.Logjb = Fun.Toint(r["logjb"].ToString());
            l.Username = r["username"].ToString();
            l.Cururl = r["cururl"].ToString();
            l.Fromurl = r["fromurl"].ToString();
            l.Logcon = r["logcon"].ToString();
            l.Addtime = Fun.Totime(r["addtime"].ToString());
            l.Logip = r["logip"].ToString();
            return l;
        }

        public static Mvc_log Getmodel(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            // Returns null when no record has the id.
            using (DataTable tb = DB.ExecuteReader("select * from mvc_log where id=@id", p))
                return tb.Rows.Count > 0 ? Read(tb.Rows[0]) : null;
        }

        /// <summary>
        /// One page (32 records, newest first) of the log of a type; the page number comes from
        /// page, or from the query's pg when page is 0. total receives the count of records.
        /// </summary>
        public static void Pagelist(int page, string pagename, string logtype, ref List<Mvc_log> list, ref int total, ref string pagemsg)
        {
            const int pagesize = 32;
            // The query string is read only when page is below 1, so a call with a page number
            // needs no current request; if pg still gives a number below 1, the first page is
            // used.
            if (page < 1) page = Fun.Toint(HttpContext.Current.Request.QueryString["pg"]);
            if (page < 1) page = 1;
            SqlParameter[] p = { new SqlParameter("@logtype", SqlDbType.Int) };
            p[0].Value = Fun.Toint(logtype);
            // The count uses the same logtype filter as the page query, so total describes the
            // same set the page is cut from.
            total = DB.ExecuteScalar("select count(id) from mvc_log where logtype=@logtype", p);
            p = new SqlParameter[] { new SqlParameter("@logtype", SqlDbType.Int), new SqlParameter("@first", SqlDbType.Int), new SqlParameter("@last", SqlDbType.Int) };
            p[0].Value = Fun.Toint(logtype);
            // Page 3 gives rows 65 to 96 of the newest-first numbering, with both ends included by
            // between.
            p[1].Value = (page - 1) * pagesize + 1;
            p[2].Value = page * pagesize;
            // Rows are appended to the caller's list, which must already exist and is not cleared
            // first.
            using (DataTable tb = DB.ExecuteReader("select * from (select *,row_number() over (order by id desc) as rownum from mvc_log where logtype=@logtype) t where rownum between @first and @last order by rownum", p))
                foreach (DataRow r in tb.Rows)
                    list.Add(Read(r));
            // pagemsg holds only the text with the record count, not page links.
            pagemsg = "共" + total + "条记录";
        }

        public int Del(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            return DB.ExecuteNonQuery("delete from mvc_log where id=@id", p);
        }

        public int DelLogtype(int logtype)
        {
            SqlParameter[] p = { new SqlParameter("@logtype", SqlDbType.Int) };
            p[0].Value = logtype;
            return DB.ExecuteNonQuery("delete from mvc_log where logtype=@logtype", p);
        }

        public int Delall()
        {
            return DB.ExecuteNonQuery("delete from mvc_log", null);
        }
    }
}
