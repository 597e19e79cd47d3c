using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// Regions (mvc_area): areaid is given by the code, depth counts from 0 at the top, and
    /// parentpath is "0" followed by the ids of the parents.
    /// </summary>
    public class Mvc_area
    {
        public static int Maxareaid()
        {
            return DB.ExecuteScalar("select max(areaid) from mvc_area", null);
        }

        /// <summary>The regions under parentid (areaid, cnname), in order.</summary>
        public static DataTable Sel_all(int parentid)
        {
            return DB.ExecuteReader("select areaid,cnname from mvc_area where parentid=@pid order by sortid,areaid", Id("@pid", parentid));
        }

        /// <summary>The regions directly under areaid (none when it has no children).</summary>
        public static DataTable Sel_areaid(int areaid)
        {
            return DB.ExecuteReader("select areaid from mvc_area where parentid=@pid", Id("@pid", areaid));
        }

        /// <summary>Every region's id and parentpath.</summary>
        public static DataTable Sel_area2()
        {
            return DB.ExecuteReader("select areaid,parentpath from mvc_area", null);
        }

        public static int Update(int depth, string areaid)
        {
            SqlParameter[] p = { new SqlParameter("@depth", SqlDbType.Int), new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = depth;
            p[1].Value = Fun.Toint(areaid);
            return DB.ExecuteNonQuery("update mvc_area set depth=@depth where areaid=@id", p);
        }

        /// <summary>Sets the region's parentpath from its parent's: the parent's path and the parent's id.</summary>
        public void UpdateParentpath(int areaid)
        {
            Treepath.Update("mvc_area", "areaid", areaid);
        }

        /// <summary>The names of the region and its parents, from the top down.</summary>
        public static string Cnnames(int areaid)
        {
            string names = "";
            using (DataTable tb = DB.ExecuteReader("select parentpath,cnname from mvc_area where areaid=@id", Id("@id", areaid)))
            {
                if (tb.Rows.Count == 0) return "";
                foreach (string s in tb.Rows[0]["parentpath"].ToString().Split(','))
                {
                    if (Fun.Toint(s) <= 0) continue;
                    using (DataTable t2 = DB.ExecuteReader("select cnname from mvc_area where areaid=@id", Id("@id", Fun.Toint(s))))
                        if (t2.Rows.Count > 0) names += t2.Rows[0][0];
                }
                names += tb.Rows[0]["cnname"];
            }
            return names;
        }

        static SqlParameter[] Id(string name, int id)
        {
            SqlParameter[] p = { new SqlParameter(name, SqlDbType.Int) };
            p[0].Value = id;
            return p;
        }
    }
}
