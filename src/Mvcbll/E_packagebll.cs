using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>Subscription packages (e_package).</summary>
    public class E_packagebll
    {
        const string select = "select id,pname,pfee,pdes,daypre,daypredes,daynext,daynextdes,pfixed,sortid from e_package ";

        /// <summary>
        /// A package from its row. The issues it lets a reader read run from Startdate to Enddate:
        /// the fixed dates (pfixed "start,end") when it has them, otherwise from daypre days
        /// before today to daynext days after.
        /// </summary>
        static E_package Read(DataRow r)
        {
            E_package k = new E_package();
            k.Id = Fun.Toint(r["id"].ToString());
            k.Pname = r["pname"].ToString();
            k.Pfee = Convert.ToDecimal(r["pfee"]);
            k.Pdes = r["pdes"].ToString();
            k.Daypre = Fun.Toint(r["daypre"].ToString());
            k.Daypredes = r["daypredes"].ToString();
            k.Daynext = Fun.Toint(r["daynext"].ToString());
            k.Daynextdes = r["daynextdes"].ToString();
            k.Pfixed = r["pfixed"].ToString();
            k.Sortid = Fun.Toint(r["sortid"].ToString());
            string[] fixeddates = k.Pfixed.Split(',');
            if (fixeddates.Length == 2 && fixeddates[0].Trim() != "" && fixeddates[1].Trim() != "")
            {
                k.Startdate = fixeddates[0].Trim();
                k.Enddate = fixeddates[1].Trim();
            }
            else
            {
                k.Startdate = DateTime.Today.AddDays(-k.Daypre).ToString("yyyy-MM-dd");
                k.Enddate = DateTime.Today.AddDays(k.Daynext).ToString("yyyy-MM-dd");
            }
            return k;
        }

        /// <summary>The package; an empty one (Id 0) when there is none.</summary>
        public static E_package Getpackage(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            using (DataTable tb = DB.ExecuteReader(select + "where id=@id", p))
                return tb.Rows.Count > 0 ? Read(tb.Rows[0]) : new E_package();
        }

        /// <summary>The packages of a comma-separated id list, as a reader's packageid holds them; every package for "".</summary>
        public static List<E_package> GetPackageList(string ids)
        {
            List<E_package> list = new List<E_package>();
            using (DataTable tb = DB.ExecuteReader(select + "order by sortid,id", null))
            {
                List<string> want = new List<string>();
                foreach (string id in (ids ?? "").Split(','))
                    if (Fun.Toint(id) > 0) want.Add(Fun.Toint(id).ToString());
                foreach (DataRow r in tb.Rows)
                    if ((ids ?? "").Trim() == "" || want.Contains(r["id"].ToString()))
                        list.Add(Read(r));
            }
            return list;
        }
    }
}
