using System;
using System.Collections.Generic;
using System.Data;
using Mvcmode;
using System.Text;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>Article categories (e_class).</summary>
    public class E_classbll
    {
        /// <summary>
        /// The menu of the categories under parentid, each linking to its list (or to its own
        /// address when it refers elsewhere), after a home link marked current when ishome is "1".
        /// </summary>
        public string Con(int parentid, string ishome, int classid)
        {
            StringBuilder s = new StringBuilder();
            s.Append("<li" + (ishome == "1" ? " class=\"current\"" : "") + "><a href=\"" + Fun.Webdirectory + "\">首页</a></li>");
            System.Data.SqlClient.SqlParameter[] p = { new System.Data.SqlClient.SqlParameter("@pid", SqlDbType.Int) };
            p[0].Value = parentid;
            using (DataTable tb = DB.ExecuteReader("select id,classname,classen,isrefer,referurl from e_class where parentid=@pid order by sortid,id", p))
            {
                foreach (DataRow r in tb.Rows)
                {
                    int id = Fun.Toint(r["id"].ToString());
                    bool refer = r["isrefer"] != DBNull.Value && Convert.ToBoolean(r["isrefer"]);
                    string href = refer ? r["referurl"].ToString() : Fun.Webdirectory + "content/" + r["classen"] + "/c" + id + ".do";
                    s.Append("<li" + (id == classid ? " class=\"current\"" : "") + "><a href=\"" + href + "\">" + r["classname"] + "</a></li>");
                }
            }
            return s.ToString();
        }
    
        /// <summary>All categories in tree order.</summary>
        public static List<E_class> Classlist()
        {
            List<E_class> list = new List<E_class>();
            using (DataTable tb = DB.ExecuteReader("select id,classname,classen,parentid,depth,parentpath from e_class order by parentpath,sortid,id", null))
            {
                foreach (DataRow r in tb.Rows)
                    list.Add(new E_class { Id = Fun.Toint(r["id"].ToString()), Classname = r["classname"].ToString(), Classen = r["classen"].ToString(),
                        Parentid = Fun.Toint(r["parentid"].ToString()), Depth = Fun.Toint(r["depth"].ToString()), Parentpath = r["parentpath"].ToString() });
            }
            return list;
        }

        /// <summary>The name of a category; "" when there is none.</summary>
        public static string Classns(int id, int type)
        {
            System.Data.SqlClient.SqlParameter[] p = { new System.Data.SqlClient.SqlParameter("@id", SqlDbType.Int) { Value = id } };
            using (DataTable tb = DB.ExecuteReader("select classname from e_class where id=@id", p))
                return tb.Rows.Count > 0 ? tb.Rows[0][0].ToString() : "";
        }
    }
}
