using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>Readers' comments (e_ping): top-level comments have parentid 0, replies the comment's id.</summary>
    public class E_pingbll
    {
        /// <summary>The first num replies to a comment, oldest first; all of them when type is 1, else only those shown.</summary>
        public List<E_ping> pagereplylist(int num, int pingid, int type)
        {
            SqlParameter[] p = { new SqlParameter("@pid", SqlDbType.Int) };
            p[0].Value = pingid;
            List<E_ping> list = new List<E_ping>();
            string sql = "select top " + num + " id,plsign,pldetail,isshen,addtime from e_ping where parentid=@pid" + (type == 1 ? "" : " and isshen=1") + " order by id";
            using (DataTable tb = DB.ExecuteReader(sql, p))
                foreach (DataRow r in tb.Rows)
                    list.Add(new E_ping { Id = Fun.Toint(r["id"].ToString()), Plsign = r["plsign"].ToString(), Pldetail = r["pldetail"].ToString(),
                        Isshen = r["isshen"] != DBNull.Value && Convert.ToBoolean(r["isshen"]), Addtime = Fun.Totime(r["addtime"].ToString()) });
            return list;
        }

        /// <summary>Deletes a comment with its replies: 1 when the comment was there, else 0.</summary>
        public int Delping(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            int n = DB.ExecuteNonQuery("delete from e_ping where id=@id", p);
            p = new SqlParameter[] { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            DB.ExecuteNonQuery("delete from e_ping where parentid=@id", p);
            return n > 0 ? 1 : 0;
        }
    }
}
