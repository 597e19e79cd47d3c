using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// Subscription packages (e_package): a reader who buys one may read the issues from daypre
    /// days before to daynext days after the day they pay, or between the fixed dates of pfixed
    /// ("start,end") when it has them.
    /// </summary>
    public class E_packagebll
    {
        public int Insert(string pname, decimal pfee, string pdes, int daypre, string daypredes, int daynext, string daynextdes, string pfixed, int sortid)
        {
            return DB.ExecuteNonQuery("insert into e_package (pname,pfee,pdes,daypre,daypredes,daynext,daynextdes,pfixed,sortid) values "
                + "(@pname,@pfee,@pdes,@daypre,@daypredes,@daynext,@daynextdes,@pfixed,@sortid)", Parms(pname, pfee, pdes, daypre, daypredes, daynext, daynextdes, pfixed, sortid, 0));
        }

        public int Update(int id, string pname, decimal pfee, string pdes, int daypre, string daypredes, int daynext, string daynextdes, string pfixed, int sortid)
        {
            return DB.ExecuteNonQuery("update e_package set pname=@pname,pfee=@pfee,pdes=@pdes,daypre=@daypre,daypredes=@daypredes,daynext=@daynext,daynextdes=@daynextdes,"
                + "pfixed=@pfixed,sortid=@sortid where id=@id", Parms(pname, pfee, pdes, daypre, daypredes, daynext, daynextdes, pfixed, sortid, id));
        }

        static SqlParameter[] Parms(string pname, decimal pfee, string pdes, int daypre, string daypredes, int daynext, string daynextdes, string pfixed, int sortid, int id)
        {
            SqlParameter[] p = {
                new SqlParameter("@pname", SqlDbType.NVarChar), new SqlParameter("@pfee", SqlDbType.Decimal), new SqlParameter("@pdes", SqlDbType.NVarChar),
                new SqlParameter("@daypre", SqlDbType.Int), new SqlParameter("@daypredes", SqlDbType.NVarChar), new SqlParameter("@daynext", SqlDbType.Int),
                new SqlParameter("@daynextdes", SqlDbType.NVarChar), new SqlParameter("@pfixed", SqlDbType.VarChar), new SqlParameter("@sortid", SqlDbType.Int),
                new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = pname ?? ""; p[1].Value = pfee; p[2].Value = pdes ?? ""; p[3].Value = daypre; p[4].Value = daypredes ?? ""; p[5].Value = daynext;
            p[6].Value = daynextdes ?? ""; p[7].Value = pfixed ?? ""; p[8].Value = sortid; p[9].Value = id;
            return p;
        }

        /// <summary>Deletes a package that has no orders: 1, or 0 when orders refer to it.</summary>
        public int Del(int id)
        {
            if (DB.ExecuteScalar("select count(id) from e_order where packageid=@id", Id(id)) > 0) return 0;
            return DB.ExecuteNonQuery("delete from e_package where id=@id", Id(id)) > 0 ? 1 : 0;
        }

        /// <summary>One package; an empty one (Id 0) when there is none.</summary>
        public static E_package Getpackage(int id)
        {
            List<E_package> list = List("select id,pname,pfee,pdes,daypre,daynext,pfixed from e_package where id=@id", Id(id));
            return list.Count > 0 ? list[0] : new E_package { Pname = "", Pdes = "", Startdate = "", Enddate = "" };
        }

        /// <summary>The packages of a comma list of ids, in their order.</summary>
        public static List<E_package> GetPackageList(string ids)
        {
            List<E_package> list = new List<E_package>();
            foreach (string s in (ids ?? "").Split(','))
            {
                if (Fun.Toint(s) <= 0) continue;
                E_package p = Getpackage(Fun.Toint(s));
                if (p.Id > 0) list.Add(p);
            }
            return list;
        }

        static List<E_package> List(string sql, SqlParameter[] p)
        {
            List<E_package> list = new List<E_package>();
            using (DataTable tb = DB.ExecuteReader(sql, p))
                foreach (DataRow r in tb.Rows)
                {
                    string[] fixedd = (r["pfixed"].ToString() + ",").Split(',');
                    list.Add(new E_package { Id = Fun.Toint(r["id"].ToString()), Pname = r["pname"].ToString(), Pfee = Convert.ToDecimal(r["pfee"]), Pdes = r["pdes"].ToString(),
                        Daypre = Fun.Toint(r["daypre"].ToString()), Daynext = Fun.Toint(r["daynext"].ToString()), Startdate = fixedd[0], Enddate = fixedd[1] });
                }
            return list;
        }

        static SqlParameter[] Id(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            return p;
        }
    }
}
