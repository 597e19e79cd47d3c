using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>Readers' sign-in accounts (mvc_user).</summary>
    public class Mvc_userbll
    {
        /// <summary>Adds an account; vip is its user_type, authority its user_state (1 allowed in).</summary>
        public int Insert(string user_en, string user_pwd, string user_que, string user_ans, int vip, int authority, int jbid, string coding)
        {
            SqlParameter[] p = {
                new SqlParameter("@user_en", SqlDbType.VarChar), new SqlParameter("@user_pwd", SqlDbType.VarChar),
                new SqlParameter("@user_que", SqlDbType.NVarChar), new SqlParameter("@user_ans", SqlDbType.NVarChar),
                new SqlParameter("@user_type", SqlDbType.Int), new SqlParameter("@user_state", SqlDbType.Int), new SqlParameter("@jbid", SqlDbType.Int) };
            p[0].Value = user_en; p[1].Value = user_pwd; p[2].Value = user_que; p[3].Value = user_ans; p[4].Value = vip; p[5].Value = authority; p[6].Value = jbid;
            return DB.ExecuteNonQuery("insert into mvc_user (user_en,user_pwd,user_que,user_ans,user_type,user_state,jbid,lasttime,logins,addtime) values "
                + "(@user_en,@user_pwd,@user_que,@user_ans,@user_type,@user_state,@jbid,getdate(),0,getdate())", p);
        }

        /// <summary>The id of the newest account.</summary>
        public int Topid()
        {
            return DB.ExecuteScalar("select max(id) from mvc_user", null);
        }

        /// <summary>Changes an account; an empty password leaves the stored one.</summary>
        public int Update(int userid, string user_en, string user_pwd, string user_que, string user_ans, int user_type, int user_state, int jbid)
        {
            SqlParameter[] p = {
                new SqlParameter("@user_en", SqlDbType.VarChar), new SqlParameter("@user_pwd", SqlDbType.VarChar),
                new SqlParameter("@user_que", SqlDbType.NVarChar), new SqlParameter("@user_ans", SqlDbType.NVarChar),
                new SqlParameter("@user_type", SqlDbType.Int), new SqlParameter("@user_state", SqlDbType.Int),
                new SqlParameter("@jbid", SqlDbType.Int), new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = user_en; p[1].Value = user_pwd; p[2].Value = user_que; p[3].Value = user_ans; p[4].Value = user_type; p[5].Value = user_state; p[6].Value = jbid; p[7].Value = userid;
            return DB.ExecuteNonQuery("update mvc_user set user_en=@user_en," + (user_pwd == "" ? "" : "user_pwd=@user_pwd,")
                + "user_que=@user_que,user_ans=@user_ans,user_type=@user_type,user_state=@user_state,jbid=@jbid where id=@id", p);
        }
    }
}
