using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>Page sections (e_pageclass).</summary>
    public class E_pageclassbll
    {
        /// <summary>All sections in tree order.</summary>
        public static List<E_pageclass> Pageclasslist()
        {
            List<E_pageclass> list = new List<E_pageclass>();
            using (DataTable tb = DB.ExecuteReader("select id,classname,classen,parentid,depth from e_pageclass order by parentpath,sortid,id", null))
            {
                foreach (DataRow r in tb.Rows)
                    list.Add(new E_pageclass { Id = Fun.Toint(r["id"].ToString()), Classname = r["classname"].ToString(), Classen = r["classen"].ToString(),
                        Parentid = Fun.Toint(r["parentid"].ToString()), Depth = Fun.Toint(r["depth"].ToString()) });
            }
            return list;
        }

        /// <summary>The section name of a page (e_eachedition id), e.g. "A01"; "" when there is none.</summary>
        public static string Classn_edition(int editionid)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = editionid;
            using (DataTable tb = DB.ExecuteReader("select b.classname from e_eachedition a inner join e_pageclass b on a.pageid=b.id where a.id=@id", p))
                return tb.Rows.Count > 0 ? tb.Rows[0][0].ToString() : "";
        }

    

        static SqlParameter[] Classparms(string classname, string classen, string classdes, int parentid, int depth, int sortid, int isrefer, string referurl, int id)
        {
            SqlParameter[] p =
            {
                new SqlParameter("@classname", SqlDbType.NVarChar, 50), new SqlParameter("@classen", SqlDbType.VarChar, 50), new SqlParameter("@classdes", SqlDbType.NVarChar, 200),
                new SqlParameter("@parentid", SqlDbType.Int), new SqlParameter("@depth", SqlDbType.Int), new SqlParameter("@sortid", SqlDbType.Int),
                new SqlParameter("@isrefer", SqlDbType.Bit), new SqlParameter("@referurl", SqlDbType.VarChar, 200), new SqlParameter("@id", SqlDbType.Int)
            };
            object[] v = { classname ?? "", classen ?? "", classdes ?? "", parentid, depth, sortid, isrefer == 1, referurl ?? "", id };
            for (int i = 0; i < p.Length; i++) p[i].Value = v[i];
            return p;
        }

        public static void Insert(string classname, string classen, string classdes, int parentid, int depth, int sortid, int isrefer, string referurl)
        {
            DB.ExecuteNonQuery("insert into e_pageclass (classname,classen,classdes,parentid,depth,sortid,isrefer,referurl) values (@classname,@classen,@classdes,@parentid,@depth,@sortid,@isrefer,@referurl)",
                Classparms(classname, classen, classdes, parentid, depth, sortid, isrefer, referurl, 0));
        }

        /// <summary>Saves a section's names, order and link; its place in the tree stays.</summary>
        public static void Update(string classname, string classen, string classdes, int sortid, int isrefer, string referurl, int id)
        {
            DB.ExecuteNonQuery("update e_pageclass set classname=@classname,classen=@classen,classdes=@classdes,sortid=@sortid,isrefer=@isrefer,referurl=@referurl where id=@id",
                Classparms(classname, classen, classdes, 0, 0, sortid, isrefer, referurl, id));
        }

        public int Maxid()
        {
            return DB.ExecuteScalar("select max(id) from e_pageclass", null);
        }

        /// <summary>Sets a section's parentpath: its parent's path followed by the parent's id ("0" at the root).</summary>
        public void UpdateParentpath(int id)
        {
            Treepath.Update("e_pageclass", "id", id);
        }

        /// <summary>True when the section has sections under it.</summary>
        public static bool Ischildclass(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            return DB.ExecuteScalar("select count(id) from e_pageclass where parentid=@id", p) > 0;
        }

        static DataRow Row(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            DataTable tb = DB.ExecuteReader("select id,classname,parentid,parentpath from e_pageclass where id=@id", p);
            return tb.Rows.Count > 0 ? tb.Rows[0] : null;
        }

        /// <summary>The path of a section from the root: its parentpath followed by its own id; "" when there is none.</summary>
        public static string Pagepath(int pageid)
        {
            DataRow r = Row(pageid);
            return r == null ? "" : r["parentpath"] + "," + pageid;
        }

        /// <summary>A section's name, marked (跨版) for a spread (ismany 1); "" when there is none.</summary>
        public static string Classn(int pageid, int ismany)
        {
            DataRow r = Row(pageid);
            if (r == null) return "";
            return r["classname"] + (ismany == 1 ? "(跨版)" : "");
        }

        /// <summary>
        /// A section's name after its parent's, e.g. "A叠 要闻", marked as Classn marks it; the
        /// callers' type (0 in lists, 3 in titles) gives the same text.
        /// </summary>
        public static string Classns(int pageid, int ismany, int type)
        {
            DataRow r = Row(pageid);
            if (r == null) return "";
            DataRow parent = Row(Fun.Toint(r["parentid"].ToString()));
            return (parent == null ? "" : parent["classname"] + " ") + Classn(pageid, ismany);
        }

        /// <summary>
        /// The section of page number num: the num-th section (in their order) under the section
        /// bigpageid (0: the top level); pagepath receives its path. 0 when there are fewer.
        /// </summary>
        public static int PageidFromNum(int num, int bigpageid, ref string pagepath)
        {
            SqlParameter[] p = { new SqlParameter("@pid", SqlDbType.Int) };
            p[0].Value = bigpageid;
            using (DataTable tb = DB.ExecuteReader("select id from e_pageclass where parentid=@pid order by sortid,id", p))
            {
                if (num < 1 || num > tb.Rows.Count) return 0;
                int id = Fun.Toint(tb.Rows[num - 1][0].ToString());
                pagepath = Pagepath(id);
                return id;
            }
        }
    }
}
