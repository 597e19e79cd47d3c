/*
 * Stores only the visitor's address and the database time in mvc_iplog, on a new thread; set
 * Userip before StartLogThread, and a null address is stored as an empty string.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>Logs a visitor's address (mvc_iplog) on its own thread, for spotting floods.</summary>
    public class IpLogbll
    {
        public string Userip { get; set; }

        public void StartLogThread()
        {
            new Thread(Log).Start();
        }

        void Log()
        {
            // A failure is dropped so that it cannot end the process from this thread.
            try
            {
                SqlParameter[] p = { new SqlParameter("@ip", SqlDbType.VarChar, 50) };
                p[0].Value = Userip ?? "";
                DB.ExecuteNonQuery("insert into mvc_iplog (ip,addtime) values (@ip,getdate())", p);
            }
            catch
            {
            }
        }
    }
}
