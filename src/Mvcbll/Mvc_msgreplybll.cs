/*
 * Adds and rewrites the reply text of a guestbook message in mvc_msgreply; both methods build
 * their parameters with the shared Parms pair of msgid and reply.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>The manager's reply to a guestbook message (mvc_msgreply).</summary>
    public class Mvc_msgreplybll
    {
        public void Insert(int msgid, string reply)
        {
            DB.ExecuteNonQuery("insert into mvc_msgreply (msgid,reply,addtime) values (@msgid,@reply,getdate())", Parms(msgid, reply));
        }

        public void Update(int msgid, string reply)
        {
            // Matches on msgid, so every reply row of the message gets the new text, and addtime
            // moves to the current server time.
            DB.ExecuteNonQuery("update mvc_msgreply set reply=@reply,addtime=getdate() where msgid=@msgid", Parms(msgid, reply));
        }

        static SqlParameter[] Parms(int msgid, string reply)
        {
            SqlParameter[] p = { new SqlParameter("@msgid", SqlDbType.Int), new SqlParameter("@reply", SqlDbType.NVarChar, 3000) };
            p[0].Value = msgid;
            p[1].Value = reply;
            return p;
        }
    }
}
