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
    /// <summary>Articles placed in issues: e_news, their text in mvc_info, their pages in e_newsban.</summary>
    public class E_newsbll
    {
        static List<E_news> List(string sql, SqlParameter[] parms)
        {
            using (DataTable tb = DB.ExecuteReader(sql, parms))
                return List(tb);
        }

        static List<E_news> List(DataTable tb)
        {
            List<E_news> list = new List<E_news>();
            foreach (DataRow r in tb.Rows)
            {
                E_news n = new E_news();
                n.Id = Fun.Toint(r["id"].ToString());
                n.Infoid = Fun.Toint(r["infoid"].ToString());
                n.Qiid = Fun.Toint(r["qiid"].ToString());
                n.Classid = Fun.Toint(r["classid"].ToString());
                n.Title = r["title"].ToString();
                n.Jiantitle = r["jiantitle"].ToString();
                n.SubTitle = r["subtitle"].ToString();
                n.Picsmall = r["picsmall"].ToString();
                if (tb.Columns.Contains("hits")) n.Hits = Fun.Toint(r["hits"].ToString());
                DateTime d = Fun.Totime(r["issuedate"].ToString());
                n.Link = Fun.Webdirectory + "content/" + d.ToString("yyyy-MM") + "/" + d.ToString("dd") + "/" + n.Id + ".html";
                list.Add(n);
            }
            return list;
        }

        const string select = "select a.id,a.infoid,a.qiid,a.classid,a.issuedate,b.title,b.jiantitle,b.subtitle,b.picsmall from e_news a inner join mvc_info b on a.infoid=b.id ";

        /// <summary>The shown articles of a page.</summary>
        public static List<E_news> Contentlist(int editionid, string issuedate)
        {
            SqlParameter[] p = { new SqlParameter("@editionid", SqlDbType.Int) };
            p[0].Value = editionid;
            return List(select + "where b.isshow=1 and a.id in (select newsid from e_newsban where editionid=@editionid) order by b.sortid,a.id", p);
        }

        /// <summary>
        /// Shown articles of an issue; type 6 takes only those with a picture. A classid above 0
        /// narrows them to a category and a num above 0 to that many.
        /// </summary>
        public static List<E_news> Newslist(int type, int qiid, int classid, int num)
        {
            SqlParameter[] p = { new SqlParameter("@qiid", SqlDbType.Int), new SqlParameter("@classid", SqlDbType.Int) };
            p[0].Value = qiid;
            p[1].Value = classid;
            string sql = (num > 0 ? select.Replace("select ", "select top " + num + " ") : select) + "where b.isshow=1 and a.qiid=@qiid";
            if (type == 6) sql += " and b.picsmall<>''";
            if (classid > 0) sql += " and a.classid=@classid";
            return List(sql + " order by b.sortid,a.id", p);
        }

        /// <summary>
        /// A shown article with its text, category and pages; null when there is none. title,
        /// keyword and description receive its title, keywords and the start of its text.
        /// </summary>
        public static E_news GetNews(int id, ref string otherinfo, ref string title, ref string keyword, ref string description)
        {
            List<E_news> found = List(select + "where b.isshow=1 and a.id=@id", Param(id));
            if (found.Count == 0) return null;
            E_news n = found[0];
            using (DataTable tb = DB.ExecuteReader("select [content],author,reporter,editer,auditor,keywords,hits,goods,tvurl,edittime,isrefer,referurl,prelink,nextlink,pretitle,nexttitle from mvc_info where id=@id", Param(n.Infoid)))
            {
                DataRow r = tb.Rows[0];
                n.Content = r["content"].ToString();
                n.Author = r["author"].ToString();
                n.Reporter = r["reporter"].ToString();
                n.Editer = r["editer"].ToString();
                n.Auditor = r["auditor"].ToString();
                n.Keywords = r["keywords"].ToString();
                n.Hits = Fun.Toint(r["hits"].ToString());
                n.Goods = Fun.Toint(r["goods"].ToString());
                n.Tvurl = r["tvurl"].ToString();
                n.Edittime = Fun.Totime(r["edittime"].ToString());
                n.Isrefer = r["isrefer"] != DBNull.Value && Convert.ToBoolean(r["isrefer"]);
                n.Referurl = r["referurl"].ToString();
                n.Prelink = r["prelink"].ToString();
                n.Nextlink = r["nextlink"].ToString();
                n.Pretitle = r["pretitle"].ToString();
                n.Nexttitle = r["nexttitle"].ToString();
                n.Editionids = new E_newsbanbll().Editionids(id);
                n.Classname = E_classbll.Classlink(n.Classid);
                title = n.Title;
                keyword = n.Keywords;
                description = Fun.left(Fun.Htmlno(n.Content).Trim(), 120);
                return n;
            }
        }

        static SqlParameter[] Param(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            return p;
        }

        static void Next(List<E_news> list, int id, out string prelink, out string nextlink, out string pretitle, out string nexttitle)
        {
            int i = list.FindIndex(n => n.Id == id);
            prelink = nextlink = pretitle = nexttitle = "";
            if (i > 0) { prelink = list[i - 1].Link; pretitle = list[i - 1].Title; }
            if (i >= 0 && i < list.Count - 1) { nextlink = list[i + 1].Link; nexttitle = list[i + 1].Title; }
        }

        /// <summary>
        /// The links and titles of the articles before and after the given one on its page; all
        /// four are set, empty where there is none.
        /// </summary>
        public static void EnewsNext(int editionid, int id, string issuedate, ref string prelink, ref string nextlink, ref string pretitle, ref string nexttitle)
        {
            Next(Contentlist(editionid, issuedate), id, out prelink, out nextlink, out pretitle, out nexttitle);
        }

        /// <summary>As EnewsNext, among all the articles of the issue.</summary>
        public static void EnewsNext_Qi(int qiid, int id, string issuedate, ref string prelink, ref string nextlink, ref string pretitle, ref string nexttitle)
        {
            Next(Newslist(0, qiid, 0, 0), id, out prelink, out nextlink, out pretitle, out nexttitle);
        }

        /// <summary>
        /// One page (query pg, from 1) of the shown articles, newest first, 20 a page, of the
        /// category whose list address is url ("…/c{id}.do", see Linkclass.list) and of the
        /// categories below it; the pager links to url?pg=N.
        /// </summary>
        public static void Newspagelist(string parentpath, int type, string url, int type2, ref List<E_news> list, ref int total, ref string pagemsg)
        {
            const int pagesize = 20;
            System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(url ?? "", @"c(\d+)\.do$");
            int classid = m.Success ? Fun.Toint(m.Groups[1].Value) : 0;
            string where = "from e_news a inner join mvc_info b on a.infoid=b.id where b.isshow=1 and (a.classid=@id or a.classid in (select id from e_class where ','+parentpath+',' like @path))";
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int), new SqlParameter("@path", SqlDbType.VarChar, 220) };
            p[0].Value = classid;
            p[1].Value = "%," + classid + ",%";
            total = DB.ExecuteScalar("select count(*) " + where, p);
            int pagecount = Math.Max(1, (total + pagesize - 1) / pagesize);
            int page = Math.Min(Math.Max(1, Fun.Toint(HttpContext.Current.Request.QueryString["pg"])), pagecount);
            SqlParameter[] q = { new SqlParameter("@id", SqlDbType.Int), new SqlParameter("@path", SqlDbType.VarChar, 220),
                new SqlParameter("@first", SqlDbType.Int), new SqlParameter("@last", SqlDbType.Int) };
            q[0].Value = classid;
            q[1].Value = "%," + classid + ",%";
            q[2].Value = (page - 1) * pagesize + 1;
            q[3].Value = page * pagesize;
            string fields = select.Substring(7, select.IndexOf(" from ") - 7);
            list = List("select * from (select " + fields + ",row_number() over (order by a.issuedate desc,a.id desc) as rownum " + where
                + ") t where rownum between @first and @last order by rownum", q);
            pagemsg = new Showpage().morepages(url, pagecount, total, page, pagesize, "");
        }

        /// <summary>The shown articles of an issue, most read first, at most num of them.</summary>
        public static List<E_news> Hitslist(int qiid, int num)
        {
            return List(select.Replace("select ", "select top " + num + " ").Replace(" from", ",b.hits from") + "where b.isshow=1 and a.qiid=@id order by b.hits desc,a.id", Param(qiid));
        }

    
        /// <summary>
        /// One page of the article search: where (values written in) picks the rows, wherecount
        /// (values as parms) counts them; sort is date, issuedate or name, descending when desc is
        /// 1. The page is page, or the query's pg when page is 0; pagemsg receives the pager, whose
        /// links are backurl with the query query.
        /// </summary>
        public static void Newssearchlist(int type, int tl, int pagesize, int page, string sort, int desc, string where, string wherecount, string query, string backurl, SqlParameter[] parms, ref List<E_news> list, ref int total, ref string pagemsg)
        {
            if (page < 1) page = Fun.Toint(HttpContext.Current.Request.QueryString["pg"]);
            if (page < 1) page = 1;
            const string table = "e_news a inner join mvc_info b on a.infoid=b.id";
            total = DB.ExecuteScalar("select count(a.id) from " + table + " where " + wherecount, parms);
            string order = sort == "issuedate" ? "a.issuedate" : sort == "name" ? "b.title" : "a.id";
            using (SqlDataReader dr = DB.mfpagedr(table, "a.id,a.infoid,a.qiid,a.classid,a.issuedate,b.title,b.jiantitle,b.subtitle,b.picsmall", "a.id", pagesize, page, desc, where, order))
            {
                DataTable tb = new DataTable();
                tb.Load(dr);
                list.AddRange(List(tb));
            }
            int pages = (total + pagesize - 1) / pagesize;
            pagemsg = new Showpage().morepages(backurl, pages, total, page, pagesize, query);
        }

        /// <summary>The article's title; "" when there is no such article.</summary>
        public static string Newstitle(int newsid)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = newsid;
            List<E_news> list = List(select + "where a.id=@id", p);
            return list.Count > 0 ? list[0].Title : "";
        }

        /// <summary>Gives the articles of an issue its new date.</summary>
        public static void UpdateIssuedate(DateTime issuedate, int qiid)
        {
            SqlParameter[] p = { new SqlParameter("@issuedate", SqlDbType.DateTime), new SqlParameter("@qiid", SqlDbType.Int) };
            p[0].Value = issuedate;
            p[1].Value = qiid;
            DB.ExecuteNonQuery("update e_news set issuedate=@issuedate where qiid=@qiid", p);
        }

        /// <summary>Moves the articles of a page from issue oldqiid to issue qiid, with that issue's date.</summary>
        public void Update_Qi(int editionid, int qiid, int oldqiid)
        {
            SqlParameter[] p = { new SqlParameter("@qiid", SqlDbType.Int), new SqlParameter("@oldqiid", SqlDbType.Int), new SqlParameter("@editionid", SqlDbType.Int) };
            p[0].Value = qiid;
            p[1].Value = oldqiid;
            p[2].Value = editionid;
            DB.ExecuteNonQuery("update e_news set qiid=@qiid,issuedate=(select issuedate from e_eachqi where id=@qiid) where qiid=@oldqiid and id in (select newsid from e_newsban where editionid=@editionid)", p);
        }

        /// <summary>True when articles are filed under the contents section.</summary>
        public static bool Isnews_qiclassid(int qiclassid)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = qiclassid;
            return DB.ExecuteScalar("select count(id) from e_news where qiclid=@id", p) > 0;
        }
    

        static SqlParameter Int(string name, int value)
        {
            SqlParameter p = new SqlParameter(name, SqlDbType.Int);
            p.Value = value;
            return p;
        }
        /// <summary>Deletes an article: its places on pages, its text and itself. Its pictures stay until the clean-up.</summary>
        public static int Delnews(int id)
        {
            int infoid = DB.ExecuteScalar("select infoid from e_news where id=@id", new SqlParameter[] { Int("@id", id) });
            DB.ExecuteNonQuery("delete from e_newsban where newsid=@id", new SqlParameter[] { Int("@id", id) });
            if (infoid > 0)
                DB.ExecuteNonQuery("delete from mvc_info where id=@id", new SqlParameter[] { Int("@id", infoid) });
            return DB.ExecuteNonQuery("delete from e_news where id=@id", new SqlParameter[] { Int("@id", id) });
        }
        /// <summary>An article with all its text, as the CMS push sends it; an empty one when there is none.</summary>
        public static E_news GetNewsIntimes(int newsid)
        {
            E_news n = new E_news();
            string sql = "select a.id,a.infoid,a.qiid,a.classid,b.jiantitle,b.title,b.subtitle,b.keywords,b.[content],b.froms,b.fromsurl,b.author,b.reporter,b.editer,b.auditor,b.picsmall,b.tvurl from e_news a inner join mvc_info b on a.infoid=b.id where a.id=@id";
            using (DataTable tb = DB.ExecuteReader(sql, new SqlParameter[] { Int("@id", newsid) }))
            {
                if (tb.Rows.Count == 0) return n;
                DataRow r = tb.Rows[0];
                n.Id = Fun.Toint(r["id"].ToString());
                n.Infoid = Fun.Toint(r["infoid"].ToString());
                n.Qiid = Fun.Toint(r["qiid"].ToString());
                n.Classid = Fun.Toint(r["classid"].ToString());
                n.Jiantitle = r["jiantitle"].ToString();
                n.Title = r["title"].ToString();
                n.SubTitle = r["subtitle"].ToString();
                n.Keywords = r["keywords"].ToString();
                n.Content = r["content"].ToString();
                n.Froms = r["froms"].ToString();
                n.Fromsurl = r["fromsurl"].ToString();
                n.Author = r["author"].ToString();
                n.Reporter = r["reporter"].ToString();
                n.Editer = r["editer"].ToString();
                n.Auditor = r["auditor"].ToString();
                n.Picsmall = r["picsmall"].ToString();
                n.Tvurl = r["tvurl"].ToString();
            }
            return n;
        }
        /// <summary>True when an article is filed under the category.</summary>
        public static bool Isnews_classid(int classid)
        {
            return DB.ExecuteScalar("select count(id) from e_news where classid=@classid", new SqlParameter[] { Int("@classid", classid) }) > 0;
        }
        /// <summary>Places the article on the pages whose ids are given, comma separated, instead of its former ones.</summary>
        static void Setpages(int newsid, string editionids)
        {
            DB.ExecuteNonQuery("delete from e_newsban where newsid=@newsid", new SqlParameter[] { Int("@newsid", newsid) });
            foreach (string s in editionids.Split(','))
            {
                int editionid = Fun.Toint(s);
                if (editionid > 0)
                    DB.ExecuteNonQuery("insert into e_newsban (newsid,editionid) values (@newsid,@editionid)", new SqlParameter[] { Int("@newsid", newsid), Int("@editionid", editionid) });
            }
        }
        /// <summary>Saves an article's category, issue contents entry, text row, issue and pages.</summary>
        public int Update(int classid, int qiclid, int infoid, int qiid, DateTime issuedate, string editionids, int id)
        {
            SqlParameter date = new SqlParameter("@issuedate", SqlDbType.DateTime);
            date.Value = issuedate;
            int n = DB.ExecuteNonQuery("update e_news set classid=@classid,qiclid=@qiclid,infoid=@infoid,qiid=@qiid,issuedate=@issuedate where id=@id",
                new SqlParameter[] { Int("@classid", classid), Int("@qiclid", qiclid), Int("@infoid", infoid), Int("@qiid", qiid), date, Int("@id", id) });
            Setpages(id, editionids);
            return n;
        }
        /// <summary>Adds an article on the given pages; returns the rows added to e_news.</summary>
        public int Insert(int classid, int qiclid, int infoid, int qiid, DateTime issuedate, string editionids)
        {
            SqlParameter date = new SqlParameter("@issuedate", SqlDbType.DateTime);
            date.Value = issuedate;
            int n = DB.ExecuteNonQuery("insert into e_news (classid,qiclid,infoid,qiid,issuedate) values (@classid,@qiclid,@infoid,@qiid,@issuedate)",
                new SqlParameter[] { Int("@classid", classid), Int("@qiclid", qiclid), Int("@infoid", infoid), Int("@qiid", qiid), date });
            Setpages(Topid, editionids);
            return n;
        }
        /// <summary>The id of the newest article.</summary>
        public int Topid
        {
            get { return DB.ExecuteScalar("select max(id) from e_news", null); }
        }
    }
}
