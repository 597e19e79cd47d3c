using System;
using System.Collections.Generic;
using System.Data;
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
            System.Data.SqlClient.SqlParameter[] p = { new System.Data.SqlClient.SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = editionid;
            using (DataTable tb = DB.ExecuteReader("select b.classname from e_eachedition a inner join e_pageclass b on a.pageid=b.id where a.id=@id", p))
                return tb.Rows.Count > 0 ? tb.Rows[0][0].ToString() : "";
        }
    }
}
