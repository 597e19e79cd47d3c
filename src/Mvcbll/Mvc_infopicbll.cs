using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Web;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>The pictures of articles' text (mvc_infopic); picurl is below the web directory.</summary>
    public static class Mvc_infopicbll
    {
        static SqlParameter Int(string name, int value)
        {
            SqlParameter p = new SqlParameter(name, SqlDbType.Int);
            p.Value = value;
            return p;
        }

        /// <summary>Records an uploaded picture, not yet tied to an article; returns its id.</summary>
        public static int Insert(string picurl, string picname)
        {
            SqlParameter[] p = { new SqlParameter("@picurl", SqlDbType.VarChar, 200), new SqlParameter("@picname", SqlDbType.NVarChar, 200) };
            p[0].Value = picurl;
            p[1].Value = picname ?? "";
            DB.ExecuteNonQuery("insert into mvc_infopic (infoid,picurl,picname) values (0,@picurl,@picname)", p);
            return DB.ExecuteScalar("select max(id) from mvc_infopic", null);
        }

        /// <summary>The ids of an article's pictures, comma separated.</summary>
        public static string Picids(int infoid)
        {
            StringBuilder s = new StringBuilder();
            using (DataTable tb = DB.ExecuteReader("select id from mvc_infopic where infoid=@infoid order by id", new SqlParameter[] { Int("@infoid", infoid) }))
                foreach (DataRow r in tb.Rows)
                    s.Append((s.Length > 0 ? "," : "") + r[0]);
            return s.ToString();
        }

        /// <summary>1 when the article has pictures, else 0.</summary>
        public static int Ispic(int infoid)
        {
            return DB.ExecuteScalar("select count(id) from mvc_infopic where infoid=@infoid", new SqlParameter[] { Int("@infoid", infoid) }) > 0 ? 1 : 0;
        }

        /// <summary>Ties the pictures whose ids are given, comma separated, to the article.</summary>
        public static int UpdateInfoid(int infoid, string picids)
        {
            int n = 0;
            foreach (string s in picids.Split(','))
                if (Fun.Toint(s) > 0)
                    n += DB.ExecuteNonQuery("update mvc_infopic set infoid=@infoid where id=@id", new SqlParameter[] { Int("@infoid", infoid), Int("@id", Fun.Toint(s)) });
            return n;
        }

        /// <summary>Renames a picture.</summary>
        public static int UpdateName(string picname, int id)
        {
            SqlParameter[] p = { new SqlParameter("@picname", SqlDbType.NVarChar, 200), Int("@id", id) };
            p[0].Value = picname ?? "";
            return DB.ExecuteNonQuery("update mvc_infopic set picname=@picname where id=@id", p);
        }

        /// <summary>Deletes the pictures (files and rows) that belong to no article.</summary>
        public static void Delpic_nouse()
        {
            string where = " from mvc_infopic where infoid not in (select id from mvc_info)";
            using (DataTable tb = DB.ExecuteReader("select picurl" + where, null))
                foreach (DataRow r in tb.Rows)
                {
                    string path = HttpContext.Current.Server.MapPath(Fun.Webdirectory + r[0]);
                    if (r[0].ToString() != "" && File.Exists(path)) File.Delete(path);
                }
            DB.ExecuteNonQuery("delete" + where, null);
        }
    }
}
