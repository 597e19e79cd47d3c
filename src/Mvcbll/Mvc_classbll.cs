using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// The news site's categories (mvc_class on the second database), used instead of the
    /// paper's own when articles are shown on the news site at once (Isintime).
    /// </summary>
    public static class Mvc_classbll
    {
        static DataRow Row(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            DataTable tb = new DataTable();
            using (SqlDataReader dr = DBIP.DataReader("select id,classname,classen,parentid from mvc_class where id=@id", p))
                tb.Load(dr);
            return tb.Rows.Count > 0 ? tb.Rows[0] : null;
        }

        /// <summary>A category's name; "" for none.</summary>
        public static string Classn(int id)
        {
            DataRow r = Row(id);
            return r == null ? "" : r["classname"].ToString();
        }

        /// <summary>The ids from the top category down to this one, comma separated; "" for none.</summary>
        public static string Classpath(int id)
        {
            string path = "";
            for (DataRow r = Row(id); r != null; r = Row(Fun.Toint(r["parentid"].ToString())))
            {
                path = r["id"] + (path == "" ? "" : "," + path);
                if (Fun.Toint(r["parentid"].ToString()) == 0) break;
            }
            return path;
        }

        /// <summary>The depth of the deepest category (0 for top-level ones only).</summary>
        public static int Depth()
        {
            return Math.Max(0, Deepest(0, -1));
        }

        static int Deepest(int id, int depth)
        {
            SqlParameter[] p = { new SqlParameter("@pid", SqlDbType.Int) };
            p[0].Value = id;
            DataTable children = new DataTable();
            using (SqlDataReader dr = DBIP.DataReader("select id from mvc_class where parentid=@pid", p))
                children.Load(dr);
            int max = depth;
            foreach (DataRow r in children.Rows)
                max = Math.Max(max, Deepest(Fun.Toint(r[0].ToString()), depth + 1));
            return max;
        }

        /// <summary>The English path of a category: its ancestors' English names and its own, joined by "/".</summary>
        public static string oneclassen(int id)
        {
            StringBuilder s = new StringBuilder();
            foreach (string c in Classpath(id).Split(','))
            {
                DataRow r = c == "" ? null : Row(Fun.Toint(c));
                if (r != null) s.Append((s.Length > 0 ? "/" : "") + r["classen"]);
            }
            return s.ToString();
        }
    }
}
