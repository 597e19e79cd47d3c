/*
 * Stores, lists, counts, likes and deletes readers' comments in e_ping. A reply is a row whose
 * parentid is its comment's id, and a comment has parentid 0. Where builds the shared filter
 * together with its parameters and appends Shown. Shown reads the site settings on each use, so a
 * change to review applies to the next query. List runs one query for the comments and then one
 * more query per comment for its replies, so a full page of 20 costs 21 queries. Paging numbers
 * rows with row_number over descending id and keeps the requested range.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using FeiShareLibrary;
using Mvccom;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>Readers' comments and replies (e_ping).</summary>
    public class E_pingbll
    {
        /// <summary>
        /// Every select uses this column list, because Read reads each of these columns by name and
        /// a missing one would throw.
        /// </summary>
        const string fields = "id,qiid,editionid,newsid,plsign,pldetail,plgood,isshen,parentid,scoreall,addtime,pagename,newstitle,issuedate";

        /// <summary>
        /// Comments (not replies) on an issue, page or article: each id above 0 narrows them.
        /// While the settings ask for review (Isshen) only the reviewed ones count.
        /// </summary>
        static string Where(int qiid, int editionid, int newsid, List<SqlParameter> p)
        {
            // Starting from parentid=0 keeps replies out of every listing and count built on
            // Where.
            string where = "parentid=0";
            // Each clause adds its parameter in the same step, so the SQL and the list stay
            // matched. With all three ids 0, the filter covers every top-level comment on the
            // site.
            if (qiid > 0) { where += " and qiid=@qiid"; p.Add(new SqlParameter("@qiid", SqlDbType.Int) { Value = qiid }); }
            if (editionid > 0) { where += " and editionid=@editionid"; p.Add(new SqlParameter("@editionid", SqlDbType.Int) { Value = editionid }); }
            if (newsid > 0) { where += " and newsid=@newsid"; p.Add(new SqlParameter("@newsid", SqlDbType.Int) { Value = newsid }); }
            return where + Shown;
        }

        static string Shown
        {
            // When no settings are found, review is treated as off and all comments are shown.
            get { E_setting s = E_settingbll.Sitesetting; return s != null && s.Isshen == 1 ? " and isshen=1" : ""; }
        }

        static E_ping Read(DataRow r)
        {
            E_ping m = new E_ping();
            m.Id = Fun.Toint(r["id"].ToString());
            m.Qiid = Fun.Toint(r["qiid"].ToString());
            m.Editionid = Fun.Toint(r["editionid"].ToString());
            m.Newsid = Fun.Toint(r["newsid"].ToString());
            m.Plsign = r["plsign"].ToString();
            m.Pldetail = r["pldetail"].ToString();
            m.Plgood = Fun.Toint(r["plgood"].ToString());
            // A null isshen is read as 0, the same as false.
            m.Isshen = r["isshen"] != DBNull.Value && Convert.ToBoolean(r["isshen"]) ? 1 : 0;
            m.Parentid = Fun.Toint(r["parentid"].ToString());
            m.Scoreall = Fun.Toint(r["scoreall"].ToString());
            m.Addtime = Fun.Totime(r["addtime"].ToString());
            m.Pagename = r["pagename"].ToString();
            m.Newstitle = r["newstitle"].ToString();
            m.Issuedate = r["issuedate"].ToString();
            return m;
        }

        /// <summary>The comments of the query, each with its replies, oldest reply first.</summary>
        static List<E_ping> List(string sql, SqlParameter[] p)
        {
            List<E_ping> list = new List<E_ping>();
            using (DataTable tb = DB.ExecuteReader(sql, p))
                foreach (DataRow r in tb.Rows)
                    list.Add(Read(r));
            // Replies are loaded after the comment table is disposed, one query per comment. They
            // are filtered by Shown as well and ordered by id, oldest first.
            foreach (E_ping m in list)
            {
                m.Replies = new List<E_ping>();
                SqlParameter[] rp = { new SqlParameter("@pid", SqlDbType.Int) };
                rp[0].Value = m.Id;
                using (DataTable tb = DB.ExecuteReader("select " + fields + " from e_ping where parentid=@pid" + Shown + " order by id", rp))
                    foreach (DataRow r in tb.Rows)
                        m.Replies.Add(Read(r));
            }
            return list;
        }

        /// <summary>
        /// Stores a comment, or with parentid a reply to one; 1 when stored, 0 when the same text
        /// from the same address is already there. userid, istj and isshen as given; point is the
        /// rating (scoreall).
        /// </summary>
        public int Insert(int qiid, int editionid, int newsid, int userid, string plsign, string plemail, string pldetail, string plip, string plfrom, string pagename, string newstitle, string issuedate, int reply, int istj, int isshen, int parentid, int point)
        {
            SqlParameter[] p =
            {
                new SqlParameter("@qiid", SqlDbType.Int), new SqlParameter("@editionid", SqlDbType.Int),
                new SqlParameter("@newsid", SqlDbType.Int), new SqlParameter("@parentid", SqlDbType.Int),
                new SqlParameter("@pldetail", SqlDbType.NText), new SqlParameter("@plip", SqlDbType.VarChar, 50)
            };
            p[0].Value = qiid;
            p[1].Value = editionid;
            p[2].Value = newsid;
            p[3].Value = parentid;
            p[4].Value = pldetail;
            // The address is cut to 50 characters before the check, the same cut the insert makes,
            // so the check compares against the stored form.
            p[5].Value = Fun.left(plip, 50);
            // A match on issue, page, article, parent, text and address returns 0 and inserts
            // nothing.
            if (DB.ExecuteScalar("select count(id) from e_ping where qiid=@qiid and editionid=@editionid and newsid=@newsid and parentid=@parentid and pldetail like @pldetail and plip=@plip", p) > 0) return 0;
            // A new array is built for the insert; the parameters of the check are not reused.
            p = new SqlParameter[]
            {
                new SqlParameter("@qiid", SqlDbType.Int), new SqlParameter("@editionid", SqlDbType.Int),
                new SqlParameter("@newsid", SqlDbType.Int), new SqlParameter("@userid", SqlDbType.Int),
                new SqlParameter("@plsign", SqlDbType.NVarChar, 50), new SqlParameter("@plemail", SqlDbType.VarChar, 100),
                new SqlParameter("@pldetail", SqlDbType.NText), new SqlParameter("@plip", SqlDbType.VarChar, 50),
                new SqlParameter("@plfrom", SqlDbType.NVarChar, 50), new SqlParameter("@pagename", SqlDbType.NVarChar, 50),
                new SqlParameter("@newstitle", SqlDbType.NVarChar, 250), new SqlParameter("@issuedate", SqlDbType.VarChar, 30),
                new SqlParameter("@istj", SqlDbType.Bit), new SqlParameter("@isshen", SqlDbType.Bit),
                new SqlParameter("@parentid", SqlDbType.Int), new SqlParameter("@scoreall", SqlDbType.Int)
            };
            p[0].Value = qiid;
            p[1].Value = editionid;
            p[2].Value = newsid;
            p[3].Value = userid;
            p[4].Value = Fun.left(plsign, 50);
            p[5].Value = Fun.left(plemail, 100);
            p[6].Value = pldetail;
            p[7].Value = Fun.left(plip, 50);
            p[8].Value = Fun.left(plfrom, 50);
            p[9].Value = Fun.left(pagename, 50);
            p[10].Value = Fun.left(newstitle, 250);
            p[11].Value = Fun.left(issuedate, 30);
            p[12].Value = istj;
            p[13].Value = isshen;
            p[14].Value = parentid;
            // The rating passed as point is stored in scoreall.
            p[15].Value = point;
            // addtime comes from the database server's clock. The result is the number of rows
            // inserted, 1 when stored.
            return DB.ExecuteNonQuery("insert into e_ping (qiid,editionid,newsid,userid,plsign,plemail,pldetail,plip,plfrom,pagename,newstitle,issuedate,istj,isshen,parentid,scoreall,addtime) values (@qiid,@editionid,@newsid,@userid,@plsign,@plemail,@pldetail,@plip,@plfrom,@pagename,@newstitle,@issuedate,@istj,@isshen,@parentid,@scoreall,getdate())", p);
        }

        /// <summary>
        /// One page (20 a page, newest first, the page number from the query's pg) of the
        /// comments, with their replies; total receives their count and pagemsg the pager.
        /// </summary>
        public List<E_ping> pinglistmorepage(string pagename, int qiid, int editionid, int newsid, int a, int b, int c, out int total, out string pagemsg)
        {
            const int pagesize = 20;
            // The page number comes from the current request, so this only works inside a web
            // request. Any value below 1 becomes page 1.
            int page = Fun.Toint(HttpContext.Current.Request.QueryString["pg"]);
            if (page < 1) page = 1;
            List<SqlParameter> p = new List<SqlParameter>();
            string where = Where(qiid, editionid, newsid, p);
            total = DB.ExecuteScalar("select count(id) from e_ping where " + where, p.ToArray());
            // Where is called again to build fresh parameters for the second query.
            p = new List<SqlParameter>();
            where = Where(qiid, editionid, newsid, p);
            // Page 3 gives rows 41 to 60.
            p.Add(new SqlParameter("@first", SqlDbType.Int) { Value = (page - 1) * pagesize + 1 });
            p.Add(new SqlParameter("@last", SqlDbType.Int) { Value = page * pagesize });
            List<E_ping> list = List("select * from (select " + fields + ",row_number() over (order by id desc) as rownum from e_ping where " + where + ") t where rownum between @first and @last order by rownum", p.ToArray());
            // The ampersands are written as &amp; for use in markup. They carry the issue, page
            // and article filters into the pager links.
            string extra = "qi=" + qiid + "&amp;pi=" + editionid + "&amp;ns=" + newsid;
            // The page count is rounded up: a total of 41 gives (41 + 19) / 20 = 3 pages.
            pagemsg = new Showpage().morepages(pagename, (total + pagesize - 1) / pagesize, total, page, pagesize, extra);
            return list;
        }

        /// <summary>The newest num comments, with their replies.</summary>
        public List<E_ping> pagepinglist(int qiid, int editionid, int newsid, int a, int num, int b, int c)
        {
            List<SqlParameter> p = new List<SqlParameter>();
            string where = Where(qiid, editionid, newsid, p);
            // num is an int written straight into the SQL; with num 0 the query returns nothing.
            return List("select top " + num + " " + fields + " from e_ping where " + where + " order by id desc", p.ToArray());
        }

        /// <summary>The number of comments.</summary>
        public int pingtotals(int qiid, int editionid, int newsid)
        {
            List<SqlParameter> p = new List<SqlParameter>();
            string where = Where(qiid, editionid, newsid, p);
            // Only shown top-level comments are counted; replies are not.
            return DB.ExecuteScalar("select count(id) from e_ping where " + where, p.ToArray());
        }
    
        /// <summary>Counts one more like of a comment.</summary>
        public void Updateplgood(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            // The count is raised inside a single update statement rather than read and written
            // back, so each call adds exactly one.
            DB.ExecuteNonQuery("update e_ping set plgood=plgood+1 where id=@id", p);
        }

        /// <summary>The first num replies to a comment, oldest first; all of them when type is 1, else only those shown.</summary>
        public List<E_ping> pagereplylist(int num, int pingid, int type)
        {
            SqlParameter[] p = { new SqlParameter("@pid", SqlDbType.Int) { Value = pingid } };
            List<E_ping> list = new List<E_ping>();
            // Unlike Shown, any type other than 1 always keeps only reviewed replies, whatever the
            // review setting.
            using (DataTable tb = DB.ExecuteReader("select top " + num + " " + fields + " from e_ping where parentid=@pid" + (type == 1 ? "" : " and isshen=1") + " order by id", p))
                foreach (DataRow r in tb.Rows) list.Add(Read(r));
            return list;
        }

        /// <summary>Deletes a comment with its replies: 1 when the comment was there, else 0.</summary>
        public int Delping(int id)
        {
            // The comment is deleted first, then its direct replies. The result reflects only the
            // comment's own row, and each statement gets its own parameter array.
            int n = DB.ExecuteNonQuery("delete from e_ping where id=@id", new[] { new SqlParameter("@id", SqlDbType.Int) { Value = id } });
            DB.ExecuteNonQuery("delete from e_ping where parentid=@id", new[] { new SqlParameter("@id", SqlDbType.Int) { Value = id } });
            return n > 0 ? 1 : 0;
        }
    }
}
