/*
 * Writes readers' contributions to e_article. Insert refuses a second row with the same title and
 * email, Update rewrites every field of a row chosen by id, and Del removes one row by id. Each
 * returns what DB.ExecuteNonQuery reports, except for Insert's early 0.
 */
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>Readers' contributions (e_article).</summary>
    public class E_articlebll
    {
        /// <summary>
        /// Stores a contribution with its uploaded file's path (isread from istop); 1 when stored,
        /// 0 when the same title from the same address is already there.
        /// </summary>
        public int Insert(string title, string content, string fordoc, string contact, string tel, string email, int istop)
        {
            SqlParameter[] p = { new SqlParameter("@title", SqlDbType.NVarChar, 200), new SqlParameter("@email", SqlDbType.VarChar, 100) };
            // The title and email are cut to their stored lengths before the duplicate check. A
            // 250-character title is therefore compared as its first 200 characters, the same form
            // in which it would be stored.
            p[0].Value = Fun.left(title, 200);
            p[1].Value = Fun.left(email, 100);
            if (DB.ExecuteScalar("select count(id) from e_article where title=@title and email=@email", p) > 0) return 0;
            p = new SqlParameter[]
            {
                new SqlParameter("@title", SqlDbType.NVarChar, 200), new SqlParameter("@content", SqlDbType.NText),
                new SqlParameter("@fordoc", SqlDbType.VarChar, 200), new SqlParameter("@contact", SqlDbType.NVarChar, 50),
                new SqlParameter("@tel", SqlDbType.VarChar, 50), new SqlParameter("@email", SqlDbType.VarChar, 100),
                new SqlParameter("@isread", SqlDbType.Bit)
            };
            p[0].Value = Fun.left(title, 200);
            p[1].Value = content;
            p[2].Value = Fun.left(fordoc, 200);
            p[3].Value = Fun.left(contact, 50);
            p[4].Value = Fun.left(tel, 50);
            p[5].Value = Fun.left(email, 100);
            // istop goes straight into the isread bit, so the caller's value decides whether the
            // contribution starts out as read.
            p[6].Value = istop;
            return DB.ExecuteNonQuery("insert into e_article (title,[content],fordoc,contact,tel,email,isread,addtime) values (@title,@content,@fordoc,@contact,@tel,@email,@isread,getdate())", p);
        }

        /// <summary>
        /// Unlike Insert, Update neither truncates the values nor checks for duplicates, and it
        /// maps any non-zero isread to true.
        /// </summary>
        public int Update(string title, string content, string fordoc, string contact, string tel, string email, int isread, int id)
        {
            SqlParameter[] p = {
                new SqlParameter("@title", SqlDbType.NVarChar), new SqlParameter("@content", SqlDbType.NText),
                new SqlParameter("@fordoc", SqlDbType.VarChar), new SqlParameter("@contact", SqlDbType.NVarChar),
                new SqlParameter("@tel", SqlDbType.VarChar), new SqlParameter("@email", SqlDbType.VarChar),
                new SqlParameter("@isread", SqlDbType.Bit), new SqlParameter("@id", SqlDbType.Int) };
            // Values are assigned by position, so their order must match the parameter array
            // above.
            p[0].Value = title; p[1].Value = content; p[2].Value = fordoc; p[3].Value = contact;
            p[4].Value = tel; p[5].Value = email; p[6].Value = isread != 0; p[7].Value = id;
            return DB.ExecuteNonQuery("update e_article set title=@title,[content]=@content,fordoc=@fordoc,contact=@contact,tel=@tel,email=@email,isread=@isread where id=@id", p);
        }

        public int Del(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            return DB.ExecuteNonQuery("delete from e_article where id=@id", p);
        }
    }
}
