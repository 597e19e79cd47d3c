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
    }
}
