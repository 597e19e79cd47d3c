using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>The about pages (mvc_corp).</summary>
    public class Mvc_corp
    {
        /// <summary>Links to the about pages under parentid, for the page footer.</summary>
        public static string Con_About(int parentid)
        {
            SqlParameter[] p = { new SqlParameter("@pid", SqlDbType.Int) };
            p[0].Value = parentid;
            StringBuilder s = new StringBuilder();
            using (DataTable tb = DB.ExecuteReader("select classname,classen,isrefer,referurl from mvc_corp where parentid=@pid order by sortid,id", p))
            {
                foreach (DataRow r in tb.Rows)
                {
                    bool refer = r["isrefer"] != DBNull.Value && Convert.ToBoolean(r["isrefer"]);
                    string href = refer ? r["referurl"].ToString() : Fun.Webdirectory + "about/" + r["classen"];
                    if (s.Length > 0) s.Append(" | ");
                    s.Append("<a href=\"" + href + "\">" + r["classname"] + "</a>");
                }
            }
            return s.ToString();
        }

        /// <summary>The ids from the top about page down to this one, comma separated; "" for 0.</summary>
        public string Classpath(int id)
        {
            if (id == 0) return "";
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            string path = "";
            using (DataTable tb = DB.ExecuteReader("select parentpath from mvc_corp where id=@id", p))
                if (tb.Rows.Count > 0) path = tb.Rows[0][0].ToString();
            StringBuilder s = new StringBuilder();
            foreach (string part in path.Split(','))
                if (Fun.Toint(part) > 0) s.Append(part.Trim() + ",");
            return s.ToString() + id;
        }
    }
}
