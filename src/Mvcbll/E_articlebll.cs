using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>Readers' contributions (e_article).</summary>
    public class E_articlebll
    {
        public int Update(string title, string content, string fordoc, string contact, string tel, string email, int isread, int id)
        {
            SqlParameter[] p = {
                new SqlParameter("@title", SqlDbType.NVarChar), new SqlParameter("@content", SqlDbType.NText),
                new SqlParameter("@fordoc", SqlDbType.VarChar), new SqlParameter("@contact", SqlDbType.NVarChar),
                new SqlParameter("@tel", SqlDbType.VarChar), new SqlParameter("@email", SqlDbType.VarChar),
                new SqlParameter("@isread", SqlDbType.Bit), new SqlParameter("@id", SqlDbType.Int) };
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
