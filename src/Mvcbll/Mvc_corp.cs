/*
 * Reads and writes the about sections of mvc_corp, a tree kept through parentid, depth and a comma
 * list in parentpath. Con_About turns the children of one section into footer links, and Classpath
 * turns parentpath into a top-down id list. Insert stores parentpath as '0', and UpdateParentpath,
 * given the row's id, rewrites it from the parent.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using FeiShareLibrary;
using System.Collections.Generic;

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
                    // A null isrefer counts as false, so such a section links to its own about
                    // page.
                    bool refer = r["isrefer"] != DBNull.Value && Convert.ToBoolean(r["isrefer"]);
                    // Sections marked isrefer link to referurl as stored; the others link to
                    // about/{classen} under the web directory.
                    string href = refer ? r["referurl"].ToString() : Fun.Webdirectory + "about/" + r["classen"];
                    // Links are joined by " | " with nothing before the first; no sections give an
                    // empty string.
                    if (s.Length > 0) s.Append(" | ");
                    s.Append("<a href=\"" + href + "\">" + r["classname"] + "</a>");
                }
            }
            return s.ToString();
        }

        /// <summary>The ids from the top about page down to this one, comma separated; "" for 0.</summary>
        public string Classpath(int id)
        {
            // 0 is the root, which has no path.
            if (id == 0) return "";
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            string path = "";
            using (DataTable tb = DB.ExecuteReader("select parentpath from mvc_corp where id=@id", p))
                if (tb.Rows.Count > 0) path = tb.Rows[0][0].ToString();
            StringBuilder s = new StringBuilder();
            // Parts that Fun.Toint reads as 0 or less are dropped, so the leading root 0 never
            // appears. For example, parentpath "0,3,7" with id 12 gives "3,7,12", and an id with
            // no row gives just "12".
            foreach (string part in path.Split(','))
                if (Fun.Toint(part) > 0) s.Append(part.Trim() + ",");
            // The section's own id always ends the list.
            return s.ToString() + id;
        }

        /// <summary>Adds an about section; map1 is its map picture, pic1 (map2) its picture.</summary>
        public void Insert(string classname, string classen, string classkey, string classdes, string content, string map1, string pic1, int parentid, int depth, int sortid, int isrefer, string referurl)
        {
            // parentid and depth are added to the shared list only for the insert.
            List<SqlParameter> p = Parms(classname, classen, classkey, classdes, content, map1, pic1, sortid, isrefer, referurl);
            p.Add(new SqlParameter("@parentid", SqlDbType.Int) { Value = parentid });
            p.Add(new SqlParameter("@depth", SqlDbType.Int) { Value = depth });
            DB.ExecuteNonQuery("insert into mvc_corp (classname,classen,classkey,classdes,[content],parentid,depth,parentpath,sortid,isrefer,referurl,map1,map2) values "
                + "(@classname,@classen,@classkey,@classdes,@content,@parentid,@depth,'0',@sortid,@isrefer,@referurl,@map1,@map2)", p.ToArray());
        }

        public void Update(string classname, string classen, string classkey, string classdes, string content, string map1, string pic1, int sortid, int isrefer, string referurl, int id)
        {
            // Update leaves parentid, depth and parentpath as they are.
            List<SqlParameter> p = Parms(classname, classen, classkey, classdes, content, map1, pic1, sortid, isrefer, referurl);
            p.Add(new SqlParameter("@id", SqlDbType.Int) { Value = id });
            DB.ExecuteNonQuery("update mvc_corp set classname=@classname,classen=@classen,classkey=@classkey,classdes=@classdes,[content]=@content,sortid=@sortid,"
                + "isrefer=@isrefer,referurl=@referurl,map1=@map1,map2=@map2 where id=@id", p.ToArray());
        }

        static List<SqlParameter> Parms(string classname, string classen, string classkey, string classdes, string content, string map1, string pic1, int sortid, int isrefer, string referurl)
        {
            List<SqlParameter> p = new List<SqlParameter>();
            string[] names = { "@classname", "@classen", "@classkey", "@classdes", "@content", "@map1", "@map2", "@referurl" };
            string[] values = { classname, classen, classkey, classdes, content, map1, pic1, referurl };
            // Null text becomes empty; pic1 is stored in column map2 through @map2.
            for (int i = 0; i < names.Length; i++) p.Add(new SqlParameter(names[i], SqlDbType.NVarChar) { Value = values[i] ?? "" });
            p.Add(new SqlParameter("@sortid", SqlDbType.Int) { Value = sortid });
            // Any nonzero isrefer is stored as bit true.
            p.Add(new SqlParameter("@isrefer", SqlDbType.Bit) { Value = isrefer != 0 });
            return p;
        }

        /// <summary>The id of the newest section.</summary>
        public int Topid()
        {
            return DB.ExecuteScalar("select max(id) from mvc_corp", null);
        }

        /// <summary>Sets the section's parentpath from its parent's: the parent's path and the parent's id.</summary>
        public void UpdateParentpath(int id)
        {
            Treepath.Update("mvc_corp", "id", id);
        }
    }
}
