/*
 * Reads and writes reader accounts in mvc_user through parameterised statements run by DB. Getuser
 * loads one row and hands it to Read. Mvc_userregbll also calls Read, with the prefix "u_", for
 * its joined account columns. Insert, Updatebind, UpdatePass and Update write rows, and IsUsername
 * counts the rows that carry a name. Each method runs its own statement, so no state is shared
 * between calls.
 */
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>Reader accounts (mvc_user).</summary>
    public class Mvc_userbll
    {
        /// <summary>Adds an account (user_state from userstate) signed in from ip; the new account's id.</summary>
        public int Insert(string user_en, string user_pwd, string user_que, string user_ans, int userstate, int usertype, int jbid, string ip)
        {
            SqlParameter[] p =
            {
                new SqlParameter("@user_en", SqlDbType.VarChar, 50), new SqlParameter("@user_pwd", SqlDbType.VarChar, 50),
                new SqlParameter("@user_que", SqlDbType.NVarChar, 100), new SqlParameter("@user_ans", SqlDbType.NVarChar, 100),
                new SqlParameter("@user_state", SqlDbType.Int), new SqlParameter("@user_type", SqlDbType.Int),
                new SqlParameter("@jbid", SqlDbType.Int), new SqlParameter("@lastip", SqlDbType.VarChar, 50)
            };
            p[0].Value = user_en;
            p[1].Value = user_pwd;
            p[2].Value = user_que;
            p[3].Value = user_ans;
            p[4].Value = userstate;
            p[5].Value = usertype;
            p[6].Value = jbid;
            // Only the ip goes through Fun.left, with the same 50 as the @lastip size; the other
            // strings are passed as given.
            p[7].Value = Fun.left(ip, 50);
            // The new row starts with logins 1, and both lasttime and addtime are set to the
            // server's getdate(). The trailing select @@identity makes ExecuteScalar return the id
            // that the insert produced.
            return DB.ExecuteScalar("insert into mvc_user (user_en,user_pwd,user_que,user_ans,user_state,user_type,jbid,lasttime,lastip,logins,addtime) values (@user_en,@user_pwd,@user_que,@user_ans,@user_state,@user_type,@jbid,getdate(),@lastip,1,getdate()); select @@identity", p);
        }


        /// <summary>The account; an empty one (Id 0) when there is none.</summary>
        public static Mvc_user Getuser(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            // The prefix is "" because this query selects plain id and addtime. When no row
            // matches, a new Mvc_user is returned and its Id stays at the default 0.
            using (DataTable tb = DB.ExecuteReader("select id,user_en,user_pwd,user_que,user_ans,user_type,user_state,jbid,lasttime,lastip,logins,addtime from mvc_user where id=@id", p))
                return tb.Rows.Count > 0 ? Read(tb.Rows[0], "") : new Mvc_user();
        }

        /// <summary>An account from a row whose account columns carry the prefix.</summary>
        internal static Mvc_user Read(DataRow r, string prefix)
        {
            Mvc_user u = new Mvc_user();
            // Only id and addtime take the prefix. In the profile join both names also exist on
            // mvc_userreg, so they arrive as u_id and u_addtime, while the other account columns
            // keep their own names.
            u.Id = Fun.Toint(r[prefix + "id"].ToString());
            u.User_en = r["user_en"].ToString();
            u.User_pwd = r["user_pwd"].ToString();
            u.User_que = r["user_que"].ToString();
            u.User_ans = r["user_ans"].ToString();
            u.User_type = Fun.Toint(r["user_type"].ToString());
            u.User_state = Fun.Toint(r["user_state"].ToString());
            u.Jbid = Fun.Toint(r["jbid"].ToString());
            u.Lasttime = Fun.Totime(r["lasttime"].ToString());
            u.Lastip = r["lastip"].ToString();
            u.Logins = Fun.Toint(r["logins"].ToString());
            u.Addtime = Fun.Totime(r[prefix + "addtime"].ToString());
            return u;
        }

        /// <summary>True when the name is taken.</summary>
        public static bool IsUsername(string user_en)
        {
            SqlParameter[] p = { new SqlParameter("@user_en", SqlDbType.VarChar, 50) };
            p[0].Value = user_en;
            // Counts every row with exactly this name, so any count of 1 or more means the name is
            // taken.
            return DB.ExecuteScalar("select count(id) from mvc_user where user_en=@user_en", p) > 0;
        }

        /// <summary>Gives the account the name, password and details of an account merged into it.</summary>
        public int Updatebind(int id, string user_en, string user_pwd, string user_que, string user_ans, int user_type, int jbid)
        {
            SqlParameter[] p =
            {
                new SqlParameter("@user_en", SqlDbType.VarChar, 50), new SqlParameter("@user_pwd", SqlDbType.VarChar, 50),
                new SqlParameter("@user_que", SqlDbType.NVarChar, 100), new SqlParameter("@user_ans", SqlDbType.NVarChar, 100),
                new SqlParameter("@user_type", SqlDbType.Int), new SqlParameter("@jbid", SqlDbType.Int),
                new SqlParameter("@id", SqlDbType.Int)
            };
            p[0].Value = user_en;
            p[1].Value = user_pwd;
            p[2].Value = user_que;
            p[3].Value = user_ans;
            p[4].Value = user_type;
            p[5].Value = jbid;
            p[6].Value = id;
            // user_state, lasttime, lastip and logins are left as they are; the result is what
            // DB.ExecuteNonQuery returns for the update.
            return DB.ExecuteNonQuery("update mvc_user set user_en=@user_en,user_pwd=@user_pwd,user_que=@user_que,user_ans=@user_ans,user_type=@user_type,jbid=@jbid where id=@id", p);
        }

        /// <summary>Sets the password (its MD5).</summary>
        public void UpdatePass(int id, string user_pwd)
        {
            SqlParameter[] p = { new SqlParameter("@user_pwd", SqlDbType.VarChar, 50), new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = user_pwd;
            p[1].Value = id;
            // The update's result is not returned, so the method gives no sign of whether a row
            // matched.
            DB.ExecuteNonQuery("update mvc_user set user_pwd=@user_pwd where id=@id", p);
        }

        /// <summary>Changes an account; an empty password leaves the stored one.</summary>
        public int Update(int userid, string user_en, string user_pwd, string user_que, string user_ans, int user_type, int user_state, int jbid)
        {
            // These parameters carry no size, unlike the ones in Insert and Updatebind, and no
            // value here passes through Fun.left.
            SqlParameter[] p = {
                new SqlParameter("@user_en", SqlDbType.VarChar), new SqlParameter("@user_pwd", SqlDbType.VarChar),
                new SqlParameter("@user_que", SqlDbType.NVarChar), new SqlParameter("@user_ans", SqlDbType.NVarChar),
                new SqlParameter("@user_type", SqlDbType.Int), new SqlParameter("@user_state", SqlDbType.Int),
                new SqlParameter("@jbid", SqlDbType.Int), new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = user_en; p[1].Value = user_pwd; p[2].Value = user_que; p[3].Value = user_ans; p[4].Value = user_type; p[5].Value = user_state; p[6].Value = jbid; p[7].Value = userid;
            // The password assignment is spliced in only when user_pwd is not empty. With "", the
            // statement reads set user_en=@user_en,user_que=... and the stored password stays,
            // while @user_pwd is still sent but unused.
            return DB.ExecuteNonQuery("update mvc_user set user_en=@user_en," + (user_pwd == "" ? "" : "user_pwd=@user_pwd,")
                + "user_que=@user_que,user_ans=@user_ans,user_type=@user_type,user_state=@user_state,jbid=@jbid where id=@id", p);
        }
    }
}
