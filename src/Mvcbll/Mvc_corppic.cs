using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>The pictures of corporate sections (mvc_corppic); picurl is below the web directory.</summary>
    public class Mvc_corppic
    {
        /// <summary>Deletes the pictures (files and rows) that belong to no section.</summary>
        public void Delpic_nouse()
        {
            string where = " from mvc_corppic where corpid not in (select id from mvc_corp)";
            using (DataTable tb = DB.ExecuteReader("select picurl" + where, null))
                foreach (DataRow r in tb.Rows)
                {
                    string path = HttpContext.Current.Server.MapPath(Fun.Webdirectory + r[0]);
                    if (r[0].ToString() != "" && File.Exists(path)) File.Delete(path);
                }
            DB.ExecuteNonQuery("delete" + where, null);
        }

        /// <summary>Stores an uploaded picture without a section; its id.</summary>
        public int Insert(string picurl)
        {
            SqlParameter[] p = { new SqlParameter("@picurl", SqlDbType.VarChar) };
            p[0].Value = picurl;
            DB.ExecuteNonQuery("insert into mvc_corppic (corpid,picurl,addtime) values (0,@picurl,getdate())", p);
            return DB.ExecuteScalar("select max(id) from mvc_corppic", null);
        }

        /// <summary>The ids of a section's pictures, comma separated.</summary>
        public string Picids(int corpid)
        {
            SqlParameter[] p = { new SqlParameter("@corpid", SqlDbType.Int) };
            p[0].Value = corpid;
            List<string> ids = new List<string>();
            using (DataTable tb = DB.ExecuteReader("select id from mvc_corppic where corpid=@corpid order by id", p))
                foreach (DataRow r in tb.Rows) ids.Add(r[0].ToString());
            return string.Join(",", ids);
        }

        /// <summary>Gives the pictures of the comma list of ids to the section; the number changed.</summary>
        public int UpdateCorpid(int corpid, string picids)
        {
            int n = 0;
            foreach (string s in (picids ?? "").Split(','))
            {
                if (Fun.Toint(s) <= 0) continue;
                SqlParameter[] p = { new SqlParameter("@corpid", SqlDbType.Int), new SqlParameter("@id", SqlDbType.Int) };
                p[0].Value = corpid;
                p[1].Value = Fun.Toint(s);
                n += DB.ExecuteNonQuery("update mvc_corppic set corpid=@corpid where id=@id", p);
            }
            return n;
        }
    }
}
