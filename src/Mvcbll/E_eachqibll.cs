using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web;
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

        /// <summary>The latest shown issues, newest first, at most num of them (all when num is 0).</summary>
        public static List<E_eachqi> qilist(int num, int type)
        {
            return List("select " + (num > 0 ? "top " + num + " " : "") + fields + " from e_eachqi where isshow=1 order by issuedate desc,id desc", null);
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

        /// <summary>The shown issue of a date; an empty one (Id 0) when there is none.</summary>
        public static E_eachqi getqi(string issuedate)
        {
            DateTime d;
            if (!DateTime.TryParse(issuedate ?? "", out d)) return new E_eachqi();
            return Dateqi(d);
        }

        /// <summary>The shown issue of a date given as year, month and day; an empty one (Id 0) when there is none.</summary>
        public static E_eachqi getqi(string yyyy, string mm, string dd)
        {
            DateTime d;
            if (!Date(yyyy, mm, dd, out d)) return new E_eachqi();
            return Dateqi(d);
        }

        internal static bool Date(string yyyy, string mm, string dd, out DateTime d)
        {
            d = DateTime.MinValue;
            try { d = new DateTime(Fun.Toint(yyyy), Fun.Toint(mm), Fun.Toint(dd)); }
            catch (ArgumentOutOfRangeException) { return false; }
            return true;
        }

        /// <summary>The shown issue with the given id; an empty one (Id 0) when there is none.</summary>
        internal static E_eachqi Idqi(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            List<E_eachqi> list = List("select " + fields + " from e_eachqi where isshow=1 and id=@id", p);
            return list.Count > 0 ? list[0] : new E_eachqi();
        }

        /// <summary>The days of a month that have a shown issue, comma separated (e.g. "3,5,20").</summary>
        public static string Getdays(int year, int month)
        {
            SqlParameter[] p = { new SqlParameter("@start", SqlDbType.DateTime), new SqlParameter("@end", SqlDbType.DateTime) };
            DateTime start;
            try { start = new DateTime(year, month, 1); }
            catch (ArgumentOutOfRangeException) { return ""; }
            p[0].Value = start;
            p[1].Value = start.AddMonths(1);
            StringBuilder days = new StringBuilder();
            int last = 0;
            foreach (E_eachqi q in List("select " + fields + " from e_eachqi where isshow=1 and issuedate>=@start and issuedate<@end order by issuedate", p))
            {
                if (q.Issuedate.Day == last) continue;
                last = q.Issuedate.Day;
                if (days.Length > 0) days.Append(",");
                days.Append(last);
            }
            return days.ToString();
        }

        /// <summary>
        /// One page (query pg, from 1) of the shown issues, newest first, pagesize a page; a year
        /// above 0 keeps only that year's. The pager links to path?y=year&amp;pg=N.
        /// </summary>
        public static void Qipagelist(int type, int pagesize, string path, int year, int random, ref List<E_eachqi> items, ref int total, ref string pagemsg)
        {
            DateTime start = new DateTime(1753, 1, 1), end = new DateTime(9999, 1, 1);
            if (year > 1752 && year < 9999)
            {
                start = new DateTime(year, 1, 1);
                end = start.AddYears(1);
            }
            string where = " from e_eachqi where isshow=1 and issuedate>=@start and issuedate<@end";
            SqlParameter[] p = { new SqlParameter("@start", SqlDbType.DateTime), new SqlParameter("@end", SqlDbType.DateTime) };
            p[0].Value = start;
            p[1].Value = end;
            total = DB.ExecuteScalar("select count(*)" + where, p);
            int pagecount = Math.Max(1, (total + pagesize - 1) / pagesize);
            int page = Math.Min(Math.Max(1, Fun.Toint(HttpContext.Current.Request.QueryString["pg"])), pagecount);
            SqlParameter[] q = { new SqlParameter("@start", SqlDbType.DateTime), new SqlParameter("@end", SqlDbType.DateTime),
                new SqlParameter("@first", SqlDbType.Int), new SqlParameter("@last", SqlDbType.Int) };
            q[0].Value = start;
            q[1].Value = end;
            q[2].Value = (page - 1) * pagesize + 1;
            q[3].Value = page * pagesize;
            items = List("select * from (select " + fields + ",row_number() over (order by issuedate desc,id desc) as rownum" + where
                + ") t where rownum between @first and @last order by rownum", q);
            pagemsg = new Mvccom.Showpage().morepages(path, pagecount, total, page, pagesize, year > 0 ? "y=" + year : "");
        }

    
        /// <summary>An issue by id, shown or not; an empty one (Id 0) when there is none.</summary>
        public static E_eachqi eachqi(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            List<E_eachqi> list = List("select " + fields + " from e_eachqi where id=@id", p);
            return list.Count > 0 ? list[0] : new E_eachqi();
        }

        /// <summary>The issue of a date (yyyy-MM-dd), shown or not; an empty one (Id 0) when there is none.</summary>
        public static E_eachqi getqicur(string issuedate)
        {
            DateTime d = Fun.Totime(issuedate).Date;
            SqlParameter[] p = { new SqlParameter("@start", SqlDbType.DateTime), new SqlParameter("@end", SqlDbType.DateTime) };
            p[0].Value = d;
            p[1].Value = d.AddDays(1);
            List<E_eachqi> list = List("select top 1 " + fields + " from e_eachqi where issuedate>=@start and issuedate<@end order by id desc", p);
            return list.Count > 0 ? list[0] : new E_eachqi();
        }

        public static void UpdateIsshow(int isshow, int id)
        {
            SqlParameter[] p = { new SqlParameter("@isshow", SqlDbType.Bit), new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = isshow == 1;
            p[1].Value = id;
            DB.ExecuteNonQuery("update e_eachqi set isshow=@isshow where id=@id", p);
        }

        /// <summary>All shown issues as a JSON array of id, issue number and date (yyyy-MM-dd), newest first.</summary>
        public static string AllqiJson()
        {
            List<object> all = new List<object>();
            foreach (E_eachqi q in qilist(0, 0))
                all.Add(new { id = q.Id, totalqi = q.Totalqi, issuedate = q.Issuedate.ToString("yyyy-MM-dd") });
            return Newtonsoft.Json.JsonConvert.SerializeObject(all);
        }

        /// <summary>The number in its year, e.g. "2024年第12期"; issuedate receives its date (yyyy-MM-dd), "" when there is no such issue.</summary>
        public static string Eachqin_year(int qiid, out string issuedate)
        {
            E_eachqi q = eachqi(qiid);
            issuedate = "";
            if (q.Id == 0) return "";
            issuedate = q.Issuedate.ToString("yyyy-MM-dd");
            return q.Issuedate.Year + "年第" + q.Y_qi + "期";
        }

        /// <summary>The date (yyyy-MM-dd); "" when there is no such issue.</summary>
        public static string Issuedate(int qiid)
        {
            string issuedate;
            Eachqin_year(qiid, out issuedate);
            return issuedate;
        }

        /// <summary>The number of issues.</summary>
        public static int Totalqi
        {
            get { return DB.ExecuteScalar("select count(id) from e_eachqi", null); }
        }

        /// <summary>True when an issue already has the issue number totalqi.</summary>
        public static bool IsQiTotalqi(int totalqi)
        {
            SqlParameter[] p = { new SqlParameter("@totalqi", SqlDbType.Int) };
            p[0].Value = totalqi;
            return DB.ExecuteScalar("select count(id) from e_eachqi where totalqi=@totalqi", p) > 0;
        }

        static SqlParameter[] Qiparms(string startdate, string enddate, int totalqi, int nowyear, int nowmonth, int nowday, int y_qi, DateTime issuedate, int isshow,
            string qiname, string qipic, string downpic, int ispicurl, string downpicurl, string downpdf, int ispdfurl, string downpdfurl, string qilink, int id)
        {
            SqlParameter[] p =
            {
                new SqlParameter("@startdate", SqlDbType.NVarChar, 50), new SqlParameter("@enddate", SqlDbType.NVarChar, 50), new SqlParameter("@totalqi", SqlDbType.Int),
                new SqlParameter("@nowyear", SqlDbType.Int), new SqlParameter("@nowmonth", SqlDbType.Int), new SqlParameter("@nowday", SqlDbType.Int),
                new SqlParameter("@y_qi", SqlDbType.Int), new SqlParameter("@issuedate", SqlDbType.DateTime), new SqlParameter("@isshow", SqlDbType.Bit),
                new SqlParameter("@qiname", SqlDbType.NVarChar, 100), new SqlParameter("@qipic", SqlDbType.VarChar, 200), new SqlParameter("@downpic", SqlDbType.VarChar, 200),
                new SqlParameter("@ispicurl", SqlDbType.Bit), new SqlParameter("@downpicurl", SqlDbType.VarChar, 200), new SqlParameter("@downpdf", SqlDbType.VarChar, 200),
                new SqlParameter("@ispdfurl", SqlDbType.Bit), new SqlParameter("@downpdfurl", SqlDbType.VarChar, 200), new SqlParameter("@qilink", SqlDbType.VarChar, 200),
                new SqlParameter("@id", SqlDbType.Int)
            };
            object[] v = { startdate ?? "", enddate ?? "", totalqi, nowyear, nowmonth, nowday, y_qi, issuedate, isshow == 1, qiname ?? "", qipic ?? "", downpic ?? "",
                ispicurl == 1, downpicurl ?? "", downpdf ?? "", ispdfurl == 1, downpdfurl ?? "", qilink ?? "", id };
            for (int i = 0; i < p.Length; i++) p[i].Value = v[i];
            return p;
        }

        /// <summary>Adds an issue; returns its id.</summary>
        public static int Insert(string startdate, string enddate, int totalqi, int nowyear, int nowmonth, int nowday, int y_qi, DateTime issuedate, int isshow,
            string qiname, string qipic, string downpic, int ispicurl, string downpicurl, string downpdf, int ispdfurl, string downpdfurl, string qilink)
        {
            return DB.ExecuteScalar("insert into e_eachqi (startdate,enddate,totalqi,nowyear,nowmonth,nowday,y_qi,issuedate,isshow,qiname,qipic,downpic,ispicurl,downpicurl,downpdf,ispdfurl,downpdfurl,qilink,addtime) "
                + "values (@startdate,@enddate,@totalqi,@nowyear,@nowmonth,@nowday,@y_qi,@issuedate,@isshow,@qiname,@qipic,@downpic,@ispicurl,@downpicurl,@downpdf,@ispdfurl,@downpdfurl,@qilink,getdate()); select @@identity",
                Qiparms(startdate, enddate, totalqi, nowyear, nowmonth, nowday, y_qi, issuedate, isshow, qiname, qipic, downpic, ispicurl, downpicurl, downpdf, ispdfurl, downpdfurl, qilink, 0));
        }

        /// <summary>Saves an issue; returns the number of rows changed.</summary>
        public static int Update(string startdate, string enddate, int totalqi, int nowyear, int nowmonth, int nowday, int y_qi, DateTime issuedate, int isshow,
            string qiname, string qipic, string downpic, int ispicurl, string downpicurl, string downpdf, int ispdfurl, string downpdfurl, string qilink, int id)
        {
            return DB.ExecuteNonQuery("update e_eachqi set startdate=@startdate,enddate=@enddate,totalqi=@totalqi,nowyear=@nowyear,nowmonth=@nowmonth,nowday=@nowday,y_qi=@y_qi,"
                + "issuedate=@issuedate,isshow=@isshow,qiname=@qiname,qipic=@qipic,downpic=@downpic,ispicurl=@ispicurl,downpicurl=@downpicurl,downpdf=@downpdf,"
                + "ispdfurl=@ispdfurl,downpdfurl=@downpdfurl,qilink=@qilink where id=@id",
                Qiparms(startdate, enddate, totalqi, nowyear, nowmonth, nowday, y_qi, issuedate, isshow, qiname, qipic, downpic, ispicurl, downpicurl, downpdf, ispdfurl, downpdfurl, qilink, id));
        }

        /// <summary>Deletes an issue that has no pages and no articles: 1 when deleted, 0 when refused.</summary>
        public static int Delqi(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            if (DB.ExecuteScalar("select count(id) from e_eachedition where qiid=@id", p) > 0) return 0;
            p = new SqlParameter[] { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            if (DB.ExecuteScalar("select count(id) from e_news where qiid=@id", p) > 0) return 0;
            p = new SqlParameter[] { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            return DB.ExecuteNonQuery("delete from e_eachqi where id=@id", p) > 0 ? 1 : 0;
        }

        /// <summary>An issue as the management pages name it: its number and date, e.g. 第12期(2020/01/05); "" when there is none.</summary>
        public static string Eachissuedate(int qiid)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = qiid;
            using (DataTable tb = DB.ExecuteReader("select totalqi,issuedate from e_eachqi where id=@id", p))
            {
                if (tb.Rows.Count == 0) return "";
                return "第" + tb.Rows[0]["totalqi"] + "期(" + Fun.Totime(tb.Rows[0]["issuedate"].ToString()).ToString("yyyy/MM/dd") + ")";
            }
        }

        /// <summary>Sets the small cover picture (downpic).</summary>
        public static void UpdateDownpic(string downpic, int qiid)
        {
            SqlParameter[] p = { new SqlParameter("@downpic", SqlDbType.VarChar, 200), new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = downpic ?? "";
            p[1].Value = qiid;
            DB.ExecuteNonQuery("update e_eachqi set downpic=@downpic where id=@id", p);
        }

        /// <summary>Sets the cover pictures: qipic (computer) and downpic (phone).</summary>
        public static void UpdateDown_Qipic(string qipic, string downpic, int qiid)
        {
            SqlParameter[] p = { new SqlParameter("@qipic", SqlDbType.VarChar, 200), new SqlParameter("@downpic", SqlDbType.VarChar, 200), new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = qipic ?? "";
            p[1].Value = downpic ?? "";
            p[2].Value = qiid;
            DB.ExecuteNonQuery("update e_eachqi set qipic=@qipic,downpic=@downpic where id=@id", p);
        }
    

        /// <summary>The id of the newest issue.</summary>
        public static int Topid
        {
            get { return DB.ExecuteScalar("select max(id) from e_eachqi", null); }
        }
    }
}
