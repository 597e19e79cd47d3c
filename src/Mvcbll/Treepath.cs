using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// The parentpath of the tree tables (categories, sections, menus, regions): a row's parent's
    /// path followed by the parent's key, "0" at the root.
    /// </summary>
    static class Treepath
    {
        /// <summary>Sets the parentpath of the row of table whose key column holds id.</summary>
        public static void Update(string table, string key, int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) { Value = id } };
            string path = "0";
            using (DataTable tb = DB.ExecuteReader("select b." + key + ",b.parentpath from " + table + " a inner join " + table + " b on a.parentid=b." + key + " where a." + key + "=@id", p))
                if (tb.Rows.Count > 0) path = tb.Rows[0][1] + "," + tb.Rows[0][0];
            SqlParameter[] q = { new SqlParameter("@path", SqlDbType.VarChar, 200) { Value = path }, new SqlParameter("@id", SqlDbType.Int) { Value = id } };
            DB.ExecuteNonQuery("update " + table + " set parentpath=@path where " + key + "=@id", q);
        }
    }
}
