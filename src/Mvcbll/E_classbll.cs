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

        static E_class Read(DataRow r)
        {
            return new E_class { Id = Fun.Toint(r["id"].ToString()), Classname = r["classname"].ToString(), Classen = r["classen"].ToString(),
                Parentid = Fun.Toint(r["parentid"].ToString()), Depth = Fun.Toint(r["depth"].ToString()), Parentpath = r["parentpath"].ToString() };
        }

        static E_class Get(int id)
        {
            System.Data.SqlClient.SqlParameter[] p = { new System.Data.SqlClient.SqlParameter("@id", SqlDbType.Int) };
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
            System.Data.SqlClient.SqlParameter[] p = { new System.Data.SqlClient.SqlParameter("@pid", SqlDbType.Int) };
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

        /// <summary>The name of a category; "" when there is none.</summary>
        public static string Classns(int id, int type)
        {
            System.Data.SqlClient.SqlParameter[] p = { new System.Data.SqlClient.SqlParameter("@id", SqlDbType.Int) { Value = id } };
            using (DataTable tb = DB.ExecuteReader("select classname from e_class where id=@id", p))
                return tb.Rows.Count > 0 ? tb.Rows[0][0].ToString() : "";
        }
    }
}
