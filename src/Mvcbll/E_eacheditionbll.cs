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
    /// <summary>Pages (editions) of an issue, e_eachedition.</summary>
    public static class E_eacheditionbll
    {
        const string fields = "id,qiid,pageid,numberid,pagetitle,pagepic,pagepdf,zoompic,ismany,pagemap,prelink,nextlink";

        static E_eachedition Read(DataRow r, DateTime issuedate)
        {
            E_eachedition e = new E_eachedition();
            e.Id = Fun.Toint(r["id"].ToString());
            e.Qiid = Fun.Toint(r["qiid"].ToString());
            e.Pageid = Fun.Toint(r["pageid"].ToString());
            e.Numberid = Fun.Toint(r["numberid"].ToString());
            e.Pagetitle = r["pagetitle"].ToString();
            e.Pagepic = r["pagepic"].ToString();
            e.Pagepdf = r["pagepdf"].ToString();
            e.Zoompic = r["zoompic"].ToString();
            e.Ismany = Fun.Toint(r["ismany"].ToString());
            e.Pagemap = r["pagemap"].ToString();
            e.Prelink = r["prelink"].ToString();
            e.Nextlink = r["nextlink"].ToString();
            e.Pagename = e.Numberid.ToString("00");
            e.Pagelink = Fun.Webdirectory + Href(issuedate, e.Id, e.Pagename);
            return e;
        }

        /// <summary>A page's address below the web directory.</summary>
        static string Href(DateTime issuedate, int id, string pagename)
        {
            return "content/" + issuedate.ToString("yyyy-MM") + "/" + issuedate.ToString("dd") + "/edition" + id + "_" + pagename + ".html";
        }

        static List<E_eachedition> List(int qiid, DateTime issuedate)
        {
            SqlParameter[] p = { new SqlParameter("@qiid", SqlDbType.Int) };
            p[0].Value = qiid;
            List<E_eachedition> list = new List<E_eachedition>();
            using (DataTable tb = DB.ExecuteReader("select " + fields + " from e_eachedition where qiid=@qiid order by numberid,id", p))
                foreach (DataRow r in tb.Rows)
                    list.Add(Read(r, issuedate));
            return list;
        }

        /// <summary>The latest shown issue and its first page; both stay empty (Id 0) when there is none.</summary>
        public static void Lastedition(ref E_eachqi eachqi, ref E_eachedition edition)
        {
            E_eachqi q = E_eachqibll.Lastqi(0);
            if (q.Id == 0) return;
            eachqi = q;
            List<E_eachedition> list = List(q.Id, q.Issuedate);
            if (list.Count > 0) edition = list[0];
        }

        public static void Lastedition_Global(ref E_eachqi eachqi, ref E_eachedition edition)
        {
            Lastedition(ref eachqi, ref edition);
        }

        /// <summary>All pages of an issue in page order.</summary>
        public static List<E_eachedition> Editionlist(int qiid, string issuedate)
        {
            return List(qiid, Fun.Totime(issuedate));
        }

        /// <summary>The first page of each of the issues whose ids are given, comma separated.</summary>
        public static void Threeedition(string qiids, ref List<E_eachedition> editions)
        {
            foreach (string s in qiids.Split(','))
            {
                int qiid = Fun.Toint(s);
                if (qiid == 0) continue;
                SqlParameter[] p = { new SqlParameter("@qiid", SqlDbType.Int) };
                p[0].Value = qiid;
                using (DataTable tb = DB.ExecuteReader("select issuedate from e_eachqi where id=@qiid", p))
                {
                    if (tb.Rows.Count == 0) continue;
                    List<E_eachedition> list = List(qiid, Fun.Totime(tb.Rows[0][0].ToString()));
                    if (list.Count > 0) editions.Add(list[0]);
                }
            }
        }

        /// <summary>
        /// Links (below the web directory) to the pages before and after the given one in its
        /// issue; "no" where there is none.
        /// </summary>
        public static void EditionNext(int qiid, int editionid, string issuedate, ref string prelink, ref string nextlink)
        {
            List<E_eachedition> list = List(qiid, Fun.Totime(issuedate));
            int i = list.FindIndex(e => e.Id == editionid);
            prelink = i > 0 ? Href(Fun.Totime(issuedate), list[i - 1].Id, list[i - 1].Pagename) : "no";
            nextlink = i >= 0 && i < list.Count - 1 ? Href(Fun.Totime(issuedate), list[i + 1].Id, list[i + 1].Pagename) : "no";
        }

        /// <summary>The page's hot-spot map; pic receives the address of the page picture.</summary>
        public static string Pagemap(E_eachedition edition, int editionid, ref string pic)
        {
            string p = edition.Pagepic ?? "";
            pic = p.ToLower().StartsWith("http") ? p : Fun.Webdirectory + p;
            return edition.Pagemap ?? "";
        }

        /// <summary>
        /// The shown issue of a date and its first page; the issue is null when the date has no
        /// shown issue or the issue has no page.
        /// </summary>
        public static void qi_edition(string yyyy, string mm, string dd, ref E_eachqi eachqi, ref E_eachedition edition)
        {
            E_eachqi q = E_eachqibll.getqi(yyyy, mm, dd);
            List<E_eachedition> list = q.Id == 0 ? new List<E_eachedition>() : List(q.Id, q.Issuedate);
            eachqi = list.Count > 0 ? q : null;
            if (list.Count > 0) edition = list[0];
        }

        /// <summary>
        /// The shown issue of a date and its page named by pageen ("{page id}_{page name}"); the
        /// issue is null when either is not found.
        /// </summary>
        public static void each_edition(string yyyy, string mm, string dd, string pageen, ref E_eachqi eachqi, ref E_eachedition edition)
        {
            E_eachqi q = E_eachqibll.getqi(yyyy, mm, dd);
            int id = Fun.Toint(pageen.Split('_')[0]);
            E_eachedition e = q.Id == 0 ? null : List(q.Id, q.Issuedate).Find(x => x.Id == id);
            eachqi = e != null ? q : null;
            if (e != null) edition = e;
        }

        /// <summary>
        /// The shown issue with the given id and its page editionid, or its first page when the
        /// article is on none of its pages; the issue is null when it is not found or has no page.
        /// </summary>
        public static void view_edition(int qiid, int editionid, ref E_eachqi eachqi, ref E_eachedition edition)
        {
            E_eachqi q = E_eachqibll.Idqi(qiid);
            List<E_eachedition> list = q.Id == 0 ? new List<E_eachedition>() : List(q.Id, q.Issuedate);
            E_eachedition e = list.Find(x => x.Id == editionid) ?? (list.Count > 0 ? list[0] : null);
            eachqi = e != null ? q : null;
            if (e != null) edition = e;
        }

        /// <summary>All pages of an issue in page order.</summary>
        public static List<E_eachedition> Geteditions(int qiid)
        {
            E_eachqi q = E_eachqibll.Idqi(qiid);
            return q.Id == 0 ? new List<E_eachedition>() : List(q.Id, q.Issuedate);
        }

    
        /// <summary>The pages of an issue, each with its articles, picture and PDF as full addresses for apps.</summary>
        public static List<E_eachedition> EditionlistAddnews(int qiid, string issuedate)
        {
            return Addnews(qiid, issuedate, Fun.PaperWebUrl);
        }

        /// <summary>As EditionlistAddnews, with addresses below the web directory, for the computer edition.</summary>
        public static List<E_eachedition> EditionlistAddnews_PCBAO(int qiid, string issuedate)
        {
            return Addnews(qiid, issuedate, Fun.Webdirectory);
        }

        static List<E_eachedition> Addnews(int qiid, string issuedate, string root)
        {
            List<E_eachedition> list = Editionlist(qiid, issuedate);
            foreach (E_eachedition e in list)
            {
                e.Newslist = E_newsbll.Contentlist(e.Id, issuedate);
                if (e.Pagepic != "" && !e.Pagepic.Contains("://")) e.Pagepic = root + e.Pagepic;
                if (e.Pagepdf != "" && !e.Pagepdf.Contains("://")) e.Pagepdf = root + e.Pagepdf;
            }
            return list;
        }
    
        /// <summary>
        /// One page of the page search, on pages (a) of shown issues (b): as E_newsbll.Newssearchlist,
        /// with sort date (the issue date) or name (the page title).
        /// </summary>
        public static void Pagesearchlist(int type, int tl, int pagesize, int page, string sort, int desc, string where, string wherecount, string query, string backurl, SqlParameter[] parms, ref List<E_eachedition> list, ref int total, ref string pagemsg)
        {
            if (page < 1) page = Fun.Toint(HttpContext.Current.Request.QueryString["pg"]);
            if (page < 1) page = 1;
            const string table = "e_eachedition a inner join e_eachqi b on a.qiid=b.id";
            total = DB.ExecuteScalar("select count(a.id) from " + table + " where " + wherecount, parms);
            string order = sort == "name" ? "a.pagetitle" : "b.issuedate";
            using (SqlDataReader dr = DB.mfpagedr(table, "a.id,a.qiid,a.pageid,a.numberid,a.pagetitle,a.pagepic,a.pagepdf,a.zoompic,a.ismany,a.pagemap,a.prelink,a.nextlink,b.issuedate", "a.id", pagesize, page, desc, where, order))
            {
                DataTable tb = new DataTable();
                tb.Load(dr);
                foreach (DataRow r in tb.Rows)
                    list.Add(Read(r, Fun.Totime(r["issuedate"].ToString())));
            }
            int pages = (total + pagesize - 1) / pagesize;
            pagemsg = new Showpage().morepages(backurl, pages, total, page, pagesize, query);
        }

        static SqlParameter[] Editionparms(int qiid, int pageid, int numberid, string pagetitle, string pagepic, string pagepdf, string zoompic,
            int isurl, string pdfurl, string pagepath, int ismany, int id)
        {
            SqlParameter[] p =
            {
                new SqlParameter("@qiid", SqlDbType.Int), new SqlParameter("@pageid", SqlDbType.Int), new SqlParameter("@numberid", SqlDbType.Int),
                new SqlParameter("@pagetitle", SqlDbType.NVarChar, 100), new SqlParameter("@pagepic", SqlDbType.VarChar, 200), new SqlParameter("@pagepdf", SqlDbType.VarChar, 200),
                new SqlParameter("@zoompic", SqlDbType.VarChar, 200), new SqlParameter("@isurl", SqlDbType.Bit), new SqlParameter("@pdfurl", SqlDbType.VarChar, 200),
                new SqlParameter("@pagepath", SqlDbType.VarChar, 200), new SqlParameter("@ismany", SqlDbType.Int), new SqlParameter("@id", SqlDbType.Int)
            };
            object[] v = { qiid, pageid, numberid, pagetitle ?? "", pagepic ?? "", pagepdf ?? "", zoompic ?? "", isurl == 1, pdfurl ?? "", pagepath ?? "", ismany, id };
            for (int i = 0; i < p.Length; i++) p[i].Value = v[i];
            return p;
        }

        /// <summary>
        /// Adds a page to an issue: 1 when added, 0 when the issue already has a page of that
        /// section. toppic (a top thumbnail) has no column and is not kept.
        /// </summary>
        public static int Insert(int qiid, int pageid, int numberid, string pagetitle, string pagepic, string pagepdf, string toppic, string zoompic,
            int isurl, string pdfurl, string pagepath, int ismany)
        {
            SqlParameter[] p = { new SqlParameter("@qiid", SqlDbType.Int), new SqlParameter("@pageid", SqlDbType.Int) };
            p[0].Value = qiid;
            p[1].Value = pageid;
            if (DB.ExecuteScalar("select count(id) from e_eachedition where qiid=@qiid and pageid=@pageid", p) > 0) return 0;
            DB.ExecuteNonQuery("insert into e_eachedition (qiid,pageid,numberid,pagetitle,pagepic,pagepdf,zoompic,isurl,pdfurl,pagepath,ismany,addtime) "
                + "values (@qiid,@pageid,@numberid,@pagetitle,@pagepic,@pagepdf,@zoompic,@isurl,@pdfurl,@pagepath,@ismany,getdate())",
                Editionparms(qiid, pageid, numberid, pagetitle, pagepic, pagepdf, zoompic, isurl, pdfurl, pagepath, ismany, 0));
            return 1;
        }

        /// <summary>Saves a page; toppic is not kept (see Insert). Returns the number of rows changed.</summary>
        public static int Update(int qiid, int pageid, int numberid, string pagetitle, string pagepic, string pagepdf, string toppic, string zoompic,
            int isurl, string pdfurl, string pagepath, int ismany, int id)
        {
            return DB.ExecuteNonQuery("update e_eachedition set qiid=@qiid,pageid=@pageid,numberid=@numberid,pagetitle=@pagetitle,pagepic=@pagepic,pagepdf=@pagepdf,"
                + "zoompic=@zoompic,isurl=@isurl,pdfurl=@pdfurl,pagepath=@pagepath,ismany=@ismany where id=@id",
                Editionparms(qiid, pageid, numberid, pagetitle, pagepic, pagepdf, zoompic, isurl, pdfurl, pagepath, ismany, id));
        }

        /// <summary>Deletes a page that has no articles: 1 when deleted, 0 otherwise.</summary>
        public static int Deledition(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            if (DB.ExecuteScalar("select count(id) from e_newsban where editionid=@id", p) > 0) return 0;
            p = new SqlParameter[] { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            return DB.ExecuteNonQuery("delete from e_eachedition where id=@id", p) > 0 ? 1 : 0;
        }

        /// <summary>
        /// Stores the links to the page before and after this one, as EditionNext gives them, in
        /// the form the pages show them: below the site root as the computed ones, "no" for none.
        /// </summary>
        public static int Update_Edition_Href(int id, string prelink, string nextlink)
        {
            SqlParameter[] p = { new SqlParameter("@prelink", SqlDbType.VarChar, 200), new SqlParameter("@nextlink", SqlDbType.VarChar, 200), new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = Rooted(prelink);
            p[1].Value = Rooted(nextlink);
            p[2].Value = id;
            return DB.ExecuteNonQuery("update e_eachedition set prelink=@prelink,nextlink=@nextlink where id=@id", p);
        }

        static string Rooted(string link)
        {
            return string.IsNullOrEmpty(link) || link == "no" ? link ?? "" : Fun.Webdirectory + link;
        }

        /// <summary>Stores the page's hot-spot map.</summary>
        public static int Update_pagemap(string pagemap, int id)
        {
            SqlParameter[] p = { new SqlParameter("@pagemap", SqlDbType.NText), new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = pagemap ?? "";
            p[1].Value = id;
            return DB.ExecuteNonQuery("update e_eachedition set pagemap=@pagemap where id=@id", p);
        }

        /// <summary>True when the issue has pages.</summary>
        public static bool Isedition(int qiid)
        {
            SqlParameter[] p = { new SqlParameter("@qiid", SqlDbType.Int) };
            p[0].Value = qiid;
            return DB.ExecuteScalar("select count(id) from e_eachedition where qiid=@qiid", p) > 0;
        }

        /// <summary>True when a page uses the section.</summary>
        public static bool Isedition_pageid(int pageid)
        {
            SqlParameter[] p = { new SqlParameter("@pageid", SqlDbType.Int) };
            p[0].Value = pageid;
            return DB.ExecuteScalar("select count(id) from e_eachedition where pageid=@pageid", p) > 0;
        }
    

        /// <summary>
        /// The names of the pages whose ids are given, comma separated, in the same order
        /// ("第01版 title"); "" for an id that is no page.
        /// </summary>
        public static string Pagenames(string editionids)
        {
            string[] ids = (editionids ?? "").Split(',');
            string[] names = new string[ids.Length];
            for (int i = 0; i < ids.Length; i++)
            {
                SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
                p[0].Value = Fun.Toint(ids[i]);
                using (DataTable tb = DB.ExecuteReader("select numberid,pagetitle from e_eachedition where id=@id", p))
                    names[i] = tb.Rows.Count == 0 ? "" : "第" + Fun.Toint(tb.Rows[0][0].ToString()).ToString("00") + "版 " + tb.Rows[0][1];
            }
            return string.Join(",", names);
        }
        /// <summary>The id of the newest page.</summary>
        public static int Topid
        {
            get { return DB.ExecuteScalar("select max(id) from e_eachedition", null); }
        }
    }
}
