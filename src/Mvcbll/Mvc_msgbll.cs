using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>Guestbook messages (mvc_msg).</summary>
    public class Mvc_msgbll
    {
        /// <summary>Sets whether the message has been answered and whether it is shown.</summary>
        public void Update(int id, int isreply, int isshow)
        {
            SqlParameter[] p = { new SqlParameter("@isreply", SqlDbType.Bit), new SqlParameter("@isshow", SqlDbType.Bit), new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = isreply != 0; p[1].Value = isshow != 0; p[2].Value = id;
            DB.ExecuteNonQuery("update mvc_msg set isreply=@isreply,isshow=@isshow where id=@id", p);
        }

        /// <summary>Deletes a message with its replies.</summary>
        public int Del(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            DB.ExecuteNonQuery("delete from mvc_msgreply where msgid=@id", p);
            p = new SqlParameter[] { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            return DB.ExecuteNonQuery("delete from mvc_msg where id=@id", p);
        }
    }
}
