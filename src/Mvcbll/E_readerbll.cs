using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>The e-mail subscribers (e_reader).</summary>
    public class E_readerbll
    {
        /// <summary>
        /// Signs an address up (chenname from token; isding, isvalid, isdui and issend from
        /// is_display, is_valid, public and criminal); 1 when stored, 0 when it is already there.
        /// </summary>
        public int Insert(string token, string email, int @public, int is_display, int is_valid, int criminal)
        {
            SqlParameter[] p = { new SqlParameter("@email", SqlDbType.VarChar, 100) };
            p[0].Value = email;
            if (DB.ExecuteScalar("select count(id) from e_reader where email=@email", p) > 0) return 0;
            p = new SqlParameter[]
            {
                new SqlParameter("@chenname", SqlDbType.NVarChar, 50), new SqlParameter("@email", SqlDbType.VarChar, 100),
                new SqlParameter("@isding", SqlDbType.Bit), new SqlParameter("@isvalid", SqlDbType.Bit),
                new SqlParameter("@isdui", SqlDbType.Bit), new SqlParameter("@issend", SqlDbType.Bit)
            };
            p[0].Value = Fun.left(token, 50);
            p[1].Value = email;
            p[2].Value = is_display;
            p[3].Value = is_valid;
            p[4].Value = @public;
            p[5].Value = criminal;
            return DB.ExecuteNonQuery("insert into e_reader (chenname,email,isding,isvalid,isdui,issend,addtime) values (@chenname,@email,@isding,@isvalid,@isdui,@issend,getdate())", p);
        }
    }
}
