using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>The management menu tree (mvc_adminmenu); ids are given by the code.</summary>
    public class Mvc_adminmenu
    {
        public static int Maxid()
        {
            return DB.ExecuteScalar("select max(id) from mvc_adminmenu", null);
        }

        /// <summary>Sets an entry's parentpath: its parent's path followed by the parent's id ("0" at the root).</summary>
        public void UpdateParentpath(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            string path = "0";
            using (DataTable tb = DB.ExecuteReader("select a.parentid,b.parentpath from mvc_adminmenu a left join mvc_adminmenu b on a.parentid=b.id where a.id=@id", p))
            {
                if (tb.Rows.Count == 0) return;
                int parentid = Fun.Toint(tb.Rows[0][0].ToString());
                if (parentid > 0) path = tb.Rows[0][1].ToString() + "," + parentid;
            }
            SqlParameter[] q = { new SqlParameter("@path", SqlDbType.VarChar, 200), new SqlParameter("@id", SqlDbType.Int) };
            q[0].Value = path;
            q[1].Value = id;
            DB.ExecuteNonQuery("update mvc_adminmenu set parentpath=@path where id=@id", q);
        }
    }
}
