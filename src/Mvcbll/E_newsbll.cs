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

        /// <summary>Gives the articles of an issue its new date.</summary>
        public static void UpdateIssuedate(DateTime issuedate, int qiid)
        {
            SqlParameter[] p = { new SqlParameter("@issuedate", SqlDbType.DateTime), new SqlParameter("@qiid", SqlDbType.Int) };
            p[0].Value = issuedate;
            p[1].Value = qiid;
            DB.ExecuteNonQuery("update e_news set issuedate=@issuedate where qiid=@qiid", p);
        }

        /// <summary>Moves the articles of a page from issue oldqiid to issue qiid, with that date.</summary>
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
    }
}
