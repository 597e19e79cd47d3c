/*
 * Stores a request's address, page, user agent, referrer and two more address fields in mvc_iplog
 * with the database time, on a new thread so the caller does not wait; set the properties before
 * calling StartLogThread.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>Logs a request in full (mvc_iplog) on its own thread.</summary>
    public class IpLogMorebll
    {
        public string Url1 { get; set; }
        public string Userip { get; set; }
        public string Useragent { get; set; }
        public string Referurl { get; set; }
        public string IPagent { get; set; }
        public string IPaddr { get; set; }

        public void StartLogThread()
        {
            new Thread(Log).Start();
        }

        void Log()
        {
            // An exception escaping this thread would end the process, so any failure is dropped
            // and the row is simply not written.
            try
            {
                SqlParameter[] p =
                {
                    new SqlParameter("@ip", Userip ?? ""), new SqlParameter("@url", Url1 ?? ""),
                    new SqlParameter("@useragent", Useragent ?? ""), new SqlParameter("@referurl", Referurl ?? ""),
                    new SqlParameter("@ipagent", IPagent ?? ""), new SqlParameter("@ipaddr", IPaddr ?? "")
                };
                DB.ExecuteNonQuery("insert into mvc_iplog (ip,url,useragent,referurl,ipagent,ipaddr,addtime) values (@ip,@url,@useragent,@referurl,@ipagent,@ipaddr,getdate())", p);
            }
            catch
            {
            }
        }
    }
}
