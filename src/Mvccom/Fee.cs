using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using FeiShareLibrary;

namespace Mvccom
{
    /// <summary>Paid reading: a reader may read an issue whose date falls within the reading period of their package.</summary>
    public static class Fee
    {
        /// <summary>
        /// Writes the script that sends a reader who may not read the issue of issuedate away: to
        /// the login page when not signed in, else to the packages to buy one.
        /// </summary>
        public static void RightProcess(string fromurl, string issuedate)
        {
            HttpResponse r = HttpContext.Current.Response;
            string back = HttpUtility.UrlEncode(fromurl ?? "");
            int userid = Fun.Toint(Usercookie.Getcookie("userid", true));
            if (!new Mvcbll.Checklogin().Usercheck() || userid == 0)
            {
                r.Write("window.location.href='" + Fun.Webdirectory + "account/login?fromurl=" + back + "';");
                return;
            }
            SqlParameter[] p = { new SqlParameter("@userid", SqlDbType.Int) };
            p[0].Value = userid;
            DateTime day = Fun.Totime(issuedate).Date;
            using (DataTable tb = DB.ExecuteReader("select starttime,endtime from mvc_userreg where userid=@userid", p))
            {
                if (tb.Rows.Count > 0)
                {
                    DateTime start = Fun.Totime(tb.Rows[0][0].ToString()), end = Fun.Totime(tb.Rows[0][1].ToString());
                    if (start != DateTime.MinValue && end != DateTime.MinValue && start.Date <= day && day <= end.Date) return;
                }
            }
            r.Write("window.location.href='" + Fun.Webdirectory + "account/mypackage?fromurl=" + back + "';");
        }
    }
}
