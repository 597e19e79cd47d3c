using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>Issues (e_eachqi) as the public site reads them: only issues set to show.</summary>
    public static class E_eachqibll
    {
        const string fields = "id,totalqi,y_qi,issuedate,isshow,qiname,qipic,qilink";

        static E_eachqi Read(DataRow r)
        {
            E_eachqi q = new E_eachqi();
            q.Id = Fun.Toint(r["id"].ToString());
            q.Totalqi = Fun.Toint(r["totalqi"].ToString());
            q.Y_qi = Fun.Toint(r["y_qi"].ToString());
            q.Issuedate = Fun.Totime(r["issuedate"].ToString());
            q.Isshow = r["isshow"] != DBNull.Value && Convert.ToBoolean(r["isshow"]);
            q.Qiname = r["qiname"].ToString();
            q.Qipic = r["qipic"].ToString();
            q.Qilink = r["qilink"].ToString();
            return q;
        }

        static List<E_eachqi> List(string sql, SqlParameter[] parms)
        {
            List<E_eachqi> list = new List<E_eachqi>();
            using (DataTable tb = DB.ExecuteReader(sql, parms))
                foreach (DataRow r in tb.Rows)
                    list.Add(Read(r));
            return list;
        }

        /// <summary>The latest shown issue; an empty one (Id 0) when there is none.</summary>
        public static E_eachqi Lastqi(int type)
        {
            List<E_eachqi> list = List("select top 1 " + fields + " from e_eachqi where isshow=1 order by issuedate desc,id desc", null);
            return list.Count > 0 ? list[0] : new E_eachqi();
        }

        /// <summary>The shown issue of a date; an empty one (Id 0) when there is none.</summary>
        static E_eachqi Dateqi(DateTime issuedate)
        {
            SqlParameter[] p = { new SqlParameter("@start", SqlDbType.DateTime), new SqlParameter("@end", SqlDbType.DateTime) };
            p[0].Value = issuedate.Date;
            p[1].Value = issuedate.Date.AddDays(1);
            List<E_eachqi> list = List("select top 1 " + fields + " from e_eachqi where isshow=1 and issuedate>=@start and issuedate<@end order by id desc", p);
            return list.Count > 0 ? list[0] : new E_eachqi();
        }

        /// <summary>The latest shown issues, newest first, at most num of them.</summary>
        public static List<E_eachqi> qilist(int num, int type)
        {
            return List("select top " + num + " " + fields + " from e_eachqi where isshow=1 order by issuedate desc,id desc", null);
        }

        /// <summary>Links to the shown issues before and after the given one; empty where there is none.</summary>
        public static void QiNext(int qiid, ref string prelink, ref string nextlink)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = qiid;
            string cur = "(select issuedate from e_eachqi where id=@id)";
            List<E_eachqi> pre = List("select top 1 " + fields + " from e_eachqi where isshow=1 and issuedate<" + cur + " order by issuedate desc", p);
            p = new SqlParameter[] { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = qiid;
            List<E_eachqi> next = List("select top 1 " + fields + " from e_eachqi where isshow=1 and issuedate>" + cur + " order by issuedate", p);
            prelink = pre.Count > 0 ? Linkeachqi.eachqi(pre[0].Issuedate.ToString(), 0) : "";
            nextlink = next.Count > 0 ? Linkeachqi.eachqi(next[0].Issuedate.ToString(), 0) : "";
        }

        /// <summary>The name for a date: the date and the issue number.</summary>
        public static string eachqiname(string issuedate, int type, int type2)
        {
            DateTime d = Fun.Totime(issuedate);
            E_eachqi q = Dateqi(d);
            string name = d.ToString("yyyy年M月d日");
            if (q.Id > 0) name += " 第" + q.Totalqi + "期";
            return name;
        }

        /// <summary>The ids of the given issue and the shown issues before it, num in all, comma separated.</summary>
        public static string threeqiids(int qiid, int num)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = qiid;
            StringBuilder ids = new StringBuilder();
            foreach (E_eachqi q in List("select top " + num + " " + fields + " from e_eachqi where isshow=1 and issuedate<=(select issuedate from e_eachqi where id=@id) order by issuedate desc,id desc", p))
            {
                if (ids.Length > 0) ids.Append(",");
                ids.Append(q.Id);
            }
            return ids.ToString();
        }
    
        /// <summary>The date of the newest shown issue, or "" when there is none.</summary>
        public static string Maxissuedate()
        {
            E_eachqi q = Lastqi(0);
            return q.Id > 0 ? q.Issuedate.ToString() : "";
        }

        /// <summary>The date of the oldest shown issue, or "" when there is none.</summary>
        public static string Minissuedate()
        {
            List<E_eachqi> list = List("select top 1 " + fields + " from e_eachqi where isshow=1 order by issuedate,id", null);
            return list.Count > 0 ? list[0].Issuedate.ToString() : "";
        }

        /// <summary>The date of an issue as yyyy-MM-dd; "" when there is none.</summary>
        public static string Eachissuedate(int qiid)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) { Value = qiid } };
            using (DataTable tb = DB.ExecuteReader("select issuedate from e_eachqi where id=@id", p))
                return tb.Rows.Count > 0 ? Fun.Totime(tb.Rows[0][0].ToString()).ToString("yyyy-MM-dd") : "";
        }
    }
}
