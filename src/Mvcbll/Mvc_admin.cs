/*
 * Writes manager accounts to mvc_admin. Insert stamps inputdate and editdate with the database
 * time. Update rewrites every account field including the stored password hash, and Update_nopass
 * does the same but leaves adminpass as it is.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>Manager accounts (mvc_admin); passwords arrive already hashed.</summary>
    public class Mvc_admin
    {
        public void Insert(string adminuser, string adminname, string adminpass, int jbid)
        {
            // The string parameters take their type from the values given; only jbid is typed
            // explicitly.
            SqlParameter[] p = { new SqlParameter("@adminuser", adminuser), new SqlParameter("@adminname", adminname),
                new SqlParameter("@adminpass", adminpass), new SqlParameter("@jbid", SqlDbType.Int) };
            p[3].Value = jbid;
            DB.ExecuteNonQuery("insert into mvc_admin (adminuser,adminname,adminpass,jbid,inputdate,editdate) values (@adminuser,@adminname,@adminpass,@jbid,getdate(),getdate())", p);
        }

        public void Update(string adminuser, string adminname, string adminpass, int jbid, int id)
        {
            SqlParameter[] p = { new SqlParameter("@adminuser", adminuser), new SqlParameter("@adminname", adminname),
                new SqlParameter("@adminpass", adminpass), new SqlParameter("@jbid", SqlDbType.Int), new SqlParameter("@id", SqlDbType.Int) };
            p[3].Value = jbid;
            p[4].Value = id;
            // Both updates match by id only; no row changes when the id is unknown.
            DB.ExecuteNonQuery("update mvc_admin set adminuser=@adminuser,adminname=@adminname,adminpass=@adminpass,jbid=@jbid,editdate=getdate() where id=@id", p);
        }

        /// <summary>
        /// Keeps the stored adminpass; editdate still moves to the database's current time.
        /// </summary>
        public void Update_nopass(string adminuser, string adminname, int jbid, int id)
        {
            SqlParameter[] p = { new SqlParameter("@adminuser", adminuser), new SqlParameter("@adminname", adminname),
                new SqlParameter("@jbid", SqlDbType.Int), new SqlParameter("@id", SqlDbType.Int) };
            p[2].Value = jbid;
            p[3].Value = id;
            DB.ExecuteNonQuery("update mvc_admin set adminuser=@adminuser,adminname=@adminname,jbid=@jbid,editdate=getdate() where id=@id", p);
        }
    }
}
