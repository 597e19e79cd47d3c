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
    }
}
