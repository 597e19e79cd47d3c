using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using FeiShareLibrary;

namespace Obvavo.admin.controls
{
    /// <summary>
    /// Choosing an issue: year (qi_year), month (qi_month) and issue (qi_sel); for an article
    /// (Isnews 1) also one page of the issue (eachpage) besides the pages it is on (pagevalue).
    /// </summary>
    public class Date_Qi : System.Web.UI.UserControl
    {
        public int Year { get; set; }
        public int Month { get; set; }
        public int Qi { get; set; }
        /// <summary>1 on a form that sets an issue, 0 on a list that filters by one.</summary>
        public int Isadd { get; set; }
        public int Isnews { get; set; }
        /// <summary>The ids of the pages the article is on, comma separated.</summary>
        public string Editionid { get; set; }
        public string Pagename { get; set; }

        static string Option(object value, string text, bool selected)
        {
            return "<option value=\"" + value + "\"" + (selected ? " selected=\"selected\"" : "") + ">" + HttpUtility.HtmlEncode(text) + "</option>";
        }

        protected string Yearoptions()
        {
            StringBuilder s = new StringBuilder(Option("", "年份", false));
            using (DataTable tb = DB.ExecuteReader("select distinct nowyear from e_eachqi order by nowyear desc", null))
                foreach (DataRow r in tb.Rows)
                    s.Append(Option(r[0], r[0] + "年", Fun.Toint(r[0].ToString()) == Year));
            return s.ToString();
        }

        protected string Monthoptions()
        {
            StringBuilder s = new StringBuilder(Option("", "月份", false));
            for (int m = 1; m <= 12; m++)
                s.Append(Option(m, m + "月", m == Month));
            return s.ToString();
        }

        /// <summary>The issues of the chosen year and month (all when none is chosen), newest first.</summary>
        protected string Qioptions()
        {
            SqlParameter[] p = { new SqlParameter("@y", SqlDbType.Int), new SqlParameter("@m", SqlDbType.Int) };
            p[0].Value = Year;
            p[1].Value = Month;
            string sql = "select id,totalqi,issuedate from e_eachqi where (@y=0 or nowyear=@y) and (@m=0 or nowmonth=@m) order by issuedate desc,id desc";
            StringBuilder s = new StringBuilder(Option("", "选择期", false));
            using (DataTable tb = DB.ExecuteReader(sql, p))
                foreach (DataRow r in tb.Rows)
                    s.Append(Option(r["id"], Fun.Totime(r["issuedate"].ToString()).ToString("yyyy-MM-dd") + " 第" + r["totalqi"] + "期", Fun.Toint(r["id"].ToString()) == Qi));
            return s.ToString();
        }

        /// <summary>The pages of the issue (of every issue when none is set).</summary>
        protected string Pageoptions()
        {
            SqlParameter[] p = { new SqlParameter("@qiid", SqlDbType.Int) };
            p[0].Value = Qi;
            string sql = "select a.id,a.numberid,a.pagetitle,b.issuedate from e_eachedition a inner join e_eachqi b on a.qiid=b.id where (@qiid=0 or a.qiid=@qiid) order by b.issuedate desc,a.numberid,a.id";
            StringBuilder s = new StringBuilder(Option("", "选择版面", false));
            using (DataTable tb = DB.ExecuteReader(sql, p))
                foreach (DataRow r in tb.Rows)
                    s.Append(Option(r["id"], (Qi == 0 ? Fun.Totime(r["issuedate"].ToString()).ToString("yyyy-MM-dd") + " " : "")
                        + "第" + Fun.Toint(r["numberid"].ToString()).ToString("00") + "版 " + r["pagetitle"], false));
            return s.ToString();
        }
    }
}
