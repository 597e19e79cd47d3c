using System.Data.SqlClient;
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
            SqlParameter[] p = { new SqlParameter("@pid", SqlDbType.Int) };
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

        static E_class Read(DataRow r)
        {
            return new E_class { Id = Fun.Toint(r["id"].ToString()), Classname = r["classname"].ToString(), Classen = r["classen"].ToString(),
                Parentid = Fun.Toint(r["parentid"].ToString()), Depth = Fun.Toint(r["depth"].ToString()), Parentpath = r["parentpath"].ToString() };
        }

        static E_class Get(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            using (DataTable tb = DB.ExecuteReader("select id,classname,classen,parentid,depth,parentpath from e_class where id=@id", p))
                return tb.Rows.Count > 0 ? Read(tb.Rows[0]) : null;
        }

        /// <summary>
        /// A category (an empty one when there is none): path receives its breadcrumb, from the
        /// top-level category down to it, and topid the id of that top-level category.
        /// </summary>
        public static void Classoutstr(int id, int type, ref string path, ref string topid, ref E_class eclass)
        {
            E_class c = Get(id);
            if (c == null) return;
            eclass = c;
            StringBuilder s = new StringBuilder();
            for (int depth = 0; c != null && depth < 20; depth++)
            {
                s.Insert(0, (depth > 0 ? "<span>&gt;</span>" : "") + "<a href=\"" + Linkclass.list(c.Classen, c.Id) + "\">" + c.Classname + "</a>");
                topid = c.Id.ToString();
                c = c.Parentid > 0 ? Get(c.Parentid) : null;
            }
            path = s.ToString();
        }

        /// <summary>The categories under parentid as list items linking to their lists, classid marked current.</summary>
        public string Classlist(int type, int parentid, int classid)
        {
            StringBuilder s = new StringBuilder();
            SqlParameter[] p = { new SqlParameter("@pid", SqlDbType.Int) };
            p[0].Value = parentid;
            using (DataTable tb = DB.ExecuteReader("select id,classname,classen,parentid,depth,parentpath from e_class where parentid=@pid order by sortid,id", p))
                foreach (DataRow r in tb.Rows)
                {
                    E_class c = Read(r);
                    s.Append("<li" + (c.Id == classid ? " class=\"current\"" : "") + "><a href=\"" + Linkclass.list(c.Classen, c.Id) + "\">" + c.Classname + "</a></li>");
                }
            return s.ToString();
        }

        /// <summary>A category's name linking to its list; "" when there is none.</summary>
        public static string Classlink(int classid)
        {
            E_class c = Get(classid);
            return c == null ? "" : "<a href=\"" + Linkclass.list(c.Classen, c.Id) + "\">" + c.Classname + "</a>";
        }
    

        static SqlParameter Id(int id)
        {
            SqlParameter p = new SqlParameter("@id", SqlDbType.Int);
            p.Value = id;
            return p;
        }
        /// <summary>The depth of the deepest category (0 for top-level ones only).</summary>
        public static int Depth()
        {
            return DB.ExecuteScalar("select max(depth) from e_class", null);
        }
        /// <summary>The ids of a category's ancestors from the top down, then its own, comma separated; "" for none.</summary>
        public static string Classpath(int classid)
        {
            using (DataTable tb = DB.ExecuteReader("select parentpath from e_class where id=@id", new SqlParameter[] { Id(classid) }))
            {
                if (tb.Rows.Count == 0) return "";
                string path = tb.Rows[0][0].ToString();
                return (path == "0" || path == "" ? "" : path.Substring(2) + ",") + classid;
            }
        }
        /// <summary>A category's name with its ancestors' before it, joined by "&gt;"; "" for none.</summary>
        public static string Classns(int classid, int type)
        {
            StringBuilder s = new StringBuilder();
            foreach (string id in Classpath(classid).Split(','))
            {
                if (id == "") continue;
                using (DataTable tb = DB.ExecuteReader("select classname from e_class where id=@id", new SqlParameter[] { Id(Fun.Toint(id)) }))
                    if (tb.Rows.Count > 0) s.Append((s.Length > 0 ? "&gt;" : "") + tb.Rows[0][0]);
            }
            return s.ToString();
        }
        /// <summary>True when the category has categories under it.</summary>
        public static bool Ischildclass(int classid)
        {
            return DB.ExecuteScalar("select count(id) from e_class where parentid=@id", new SqlParameter[] { Id(classid) }) > 0;
        }
        public int Maxid()
        {
            return DB.ExecuteScalar("select max(id) from e_class", null);
        }
        /// <summary>Sets a category's parentpath: its parent's path followed by the parent's id ("0" at the top).</summary>
        public void UpdateParentpath(int id)
        {
            Treepath.Update("e_class", "id", id);
        }
    }
}
