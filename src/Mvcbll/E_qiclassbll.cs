using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>The contents sections of an issue (e_qiclass).</summary>
    public class E_qiclassbll
    {
        /// <summary>The sections of an issue under parentid, no deeper than depth, in their order.</summary>
        public List<E_qiclass> e_qiclass_list(int qiid, int parentid, int type, int depth)
        {
            SqlParameter[] p = { new SqlParameter("@qiid", SqlDbType.Int), new SqlParameter("@pid", SqlDbType.Int), new SqlParameter("@depth", SqlDbType.Int) };
            p[0].Value = qiid;
            p[1].Value = parentid;
            p[2].Value = depth;
            List<E_qiclass> list = new List<E_qiclass>();
            using (DataTable tb = DB.ExecuteReader("select id,qiid,classname,classen,parentid,referurl from e_qiclass where qiid=@qiid and parentid=@pid and depth<=@depth order by sortid,id", p))
            {
                foreach (DataRow r in tb.Rows)
                {
                    E_qiclass c = new E_qiclass();
                    c.Id = Fun.Toint(r["id"].ToString());
                    c.Qiid = Fun.Toint(r["qiid"].ToString());
                    c.Classname = r["classname"].ToString();
                    c.Classen = r["classen"].ToString();
                    c.Parentid = Fun.Toint(r["parentid"].ToString());
                    c.Referurl = r["referurl"].ToString();
                    list.Add(c);
                }
            }
            return list;
        }

        /// <summary>True when the issue has contents sections.</summary>
        public static bool Isqiclass(int qiid)
        {
            SqlParameter[] p = { new SqlParameter("@qiid", SqlDbType.Int) };
            p[0].Value = qiid;
            return DB.ExecuteScalar("select count(id) from e_qiclass where qiid=@qiid", p) > 0;
        }

        /// <summary>True when the section has sections under it in the issue.</summary>
        public static bool Ischildclass(int id, int qiid)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int), new SqlParameter("@qiid", SqlDbType.Int) };
            p[0].Value = id;
            p[1].Value = qiid;
            return DB.ExecuteScalar("select count(id) from e_qiclass where parentid=@id and qiid=@qiid", p) > 0;
        }

        public int Maxid()
        {
            return DB.ExecuteScalar("select max(id) from e_qiclass", null);
        }

        /// <summary>Sets a section's parentpath: its parent's path followed by the parent's id ("0" at the root).</summary>
        public void UpdateParentpath(int id)
        {
            Treepath.Update("e_qiclass", "id", id);
        }

        /// <summary>
        /// Sets the parentpath of every section of an issue, parents first. A section whose parent
        /// belongs to another issue (one copied from there) is first put under the copy of that
        /// parent in this issue: its section of the same name, English name and depth.
        /// </summary>
        public void Update_Parentpath(int qiid)
        {
            SqlParameter[] q = { new SqlParameter("@qiid", SqlDbType.Int) };
            q[0].Value = qiid;
            DB.ExecuteNonQuery("update e_qiclass set parentid=isnull((select min(c.id) from e_qiclass c inner join e_qiclass o on o.id=e_qiclass.parentid"
                + " where c.qiid=@qiid and c.classname=o.classname and isnull(c.classen,'')=isnull(o.classen,'') and c.depth=o.depth),parentid)"
                + " where qiid=@qiid and parentid in (select id from e_qiclass where qiid<>@qiid)", q);
            SqlParameter[] p = { new SqlParameter("@qiid", SqlDbType.Int) };
            p[0].Value = qiid;
            using (DataTable tb = DB.ExecuteReader("select id from e_qiclass where qiid=@qiid order by depth,id", p))
                foreach (DataRow r in tb.Rows)
                    UpdateParentpath(Fun.Toint(r[0].ToString()));
        }
    }
}
