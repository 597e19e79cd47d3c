using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>Articles placed in issues: e_news, their text in mvc_info, their pages in e_newsban.</summary>
    public class E_newsbll
    {
        static List<E_news> List(string sql, SqlParameter[] parms)
        {
            List<E_news> list = new List<E_news>();
            using (DataTable tb = DB.ExecuteReader(sql, parms))
            {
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
                    DateTime d = Fun.Totime(r["issuedate"].ToString());
                    n.Link = Fun.Webdirectory + "content/" + d.ToString("yyyy-MM") + "/" + d.ToString("dd") + "/" + n.Id + ".html";
                    list.Add(n);
                }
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

        /// <summary>
        /// The addresses and titles of the articles before and after the given one on its page,
        /// in the page's order (sortid, then id); "" where there is none.
        /// </summary>
        public static void EnewsNext(int editionid, int newsid, string issuedate, ref string prelink, ref string nextlink, ref string pretitle, ref string nexttitle)
        {
            List<E_news> list = List(select + "where a.id in (select newsid from e_newsban where editionid=@editionid) order by b.sortid,a.id", new SqlParameter[] { Int("@editionid", editionid) });
            int i = list.FindIndex(n => n.Id == newsid);
            prelink = nextlink = pretitle = nexttitle = "";
            if (i > 0)
            {
                prelink = Linknews.detail(list[i - 1].Id, issuedate, 1, 0);
                pretitle = list[i - 1].Title;
            }
            if (i >= 0 && i < list.Count - 1)
            {
                nextlink = Linknews.detail(list[i + 1].Id, issuedate, 1, 0);
                nexttitle = list[i + 1].Title;
            }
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

        /// <summary>An article's title; "" when there is none.</summary>
        public static string Newstitle(int newsid)
        {
            using (DataTable tb = DB.ExecuteReader("select b.title from e_news a inner join mvc_info b on a.infoid=b.id where a.id=@id", new SqlParameter[] { Int("@id", newsid) }))
                return tb.Rows.Count > 0 ? tb.Rows[0][0].ToString() : "";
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
