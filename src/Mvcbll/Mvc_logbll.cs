using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>The operation and error log (mvc_log).</summary>
    public class Mvc_logbll
    {
        static string Cut(string s, int len)
        {
            s = s ?? "";
            return s.Length > len ? s.Substring(0, len) : s;
        }

        public static void Insert(int logtype, int logjb, string username, string cururl, string fromurl, string logcon, string logip)
        {
            SqlParameter[] p =
            {
                new SqlParameter("@logtype", SqlDbType.TinyInt), new SqlParameter("@logjb", SqlDbType.TinyInt),
                new SqlParameter("@username", SqlDbType.VarChar, 50), new SqlParameter("@cururl", SqlDbType.VarChar, 150),
                new SqlParameter("@fromurl", SqlDbType.VarChar, 150), new SqlParameter("@logcon", SqlDbType.NText),
                new SqlParameter("@logip", SqlDbType.VarChar, 30)
            };
            p[0].Value = logtype;
            p[1].Value = logjb;
            p[2].Value = Cut(username, 50);
            p[3].Value = Cut(cururl, 150);
            p[4].Value = Cut(fromurl, 150);
            p[5].Value = logcon ?? "";
            p[6].Value = Cut(logip, 30);
            DB.ExecuteNonQuery("insert into mvc_log (logtype,logjb,username,cururl,fromurl,logcon,addtime,logip) values (@logtype,@logjb,@username,@cururl,@fromurl,@logcon,getdate(),@logip)", p);
        }
    }
}
