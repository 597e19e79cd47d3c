/*
 * Reads and writes subscription packages in e_package through the DB helpers, passing values as
 * SqlParameter arrays. Read turns a row into an E_package and works out the reading window
 * (Startdate, Enddate) each time a row is read. A package without fixed dates therefore gets a
 * window that moves with the current day, and E_orderbll.UpdateUser copies that window onto a
 * reader through Getpackage. Insert and Update share Parms, which fills ten parameters in one
 * fixed order. Del refuses while any order still names the package.
 */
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
        /// <summary>
        /// The list ends in a space, so a where or order by clause can follow it directly.
        /// </summary>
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
            // With pfixed "" the split gives one element, so the rolling window is used. Fixed
            // dates are kept as trimmed text and are not checked to be dates.
            string[] fixeddates = k.Pfixed.Split(',');
            if (fixeddates.Length == 2 && fixeddates[0].Trim() != "" && fixeddates[1].Trim() != "")
            {
                k.Startdate = fixeddates[0].Trim();
                k.Enddate = fixeddates[1].Trim();
            }
            else
            {
                // With daypre 7 and daynext 30, the window runs from seven days before today to
                // thirty days after, both as yyyy-MM-dd. A read on another day gives other dates.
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
            // All packages are read in sortid, id order and filtered in memory, so the result
            // keeps that order and not the order of the ids.
            using (DataTable tb = DB.ExecuteReader(select + "order by sortid,id", null))
            {
                List<string> want = new List<string>();
                // Each piece is kept as the text of its parsed number, the same form as the row's
                // id. Pieces that are not above 0 are dropped.
                foreach (string id in (ids ?? "").Split(','))
                    if (Fun.Toint(id) > 0) want.Add(Fun.Toint(id).ToString());
                foreach (DataRow r in tb.Rows)
                    if ((ids ?? "").Trim() == "" || want.Contains(r["id"].ToString()))
                        list.Add(Read(r));
            }
            return list;
        }

        public int Insert(string pname, decimal pfee, string pdes, int daypre, string daypredes, int daynext, string daynextdes, string pfixed, int sortid)
        {
            return DB.ExecuteNonQuery("insert into e_package (pname,pfee,pdes,daypre,daypredes,daynext,daynextdes,pfixed,sortid) values "
                + "(@pname,@pfee,@pdes,@daypre,@daypredes,@daynext,@daynextdes,@pfixed,@sortid)", Parms(pname, pfee, pdes, daypre, daypredes, daynext, daynextdes, pfixed, sortid, 0));
        }

        /// <summary>
        /// Returns the number of rows changed, which is 0 when no package has this id.
        /// </summary>
        public int Update(int id, string pname, decimal pfee, string pdes, int daypre, string daypredes, int daynext, string daynextdes, string pfixed, int sortid)
        {
            return DB.ExecuteNonQuery("update e_package set pname=@pname,pfee=@pfee,pdes=@pdes,daypre=@daypre,daypredes=@daypredes,daynext=@daynext,daynextdes=@daynextdes,"
                + "pfixed=@pfixed,sortid=@sortid where id=@id", Parms(pname, pfee, pdes, daypre, daypredes, daynext, daynextdes, pfixed, sortid, id));
        }

        /// <summary>
        /// Positions are fixed: the insert and update statements find each value by name, and the
        /// id always goes last. A null string is sent as "".
        /// </summary>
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
            // Any order with this packageid blocks the delete, whatever the order's status. Each
            // statement gets its own array built by Id.
            if (DB.ExecuteScalar("select count(id) from e_order where packageid=@id", Id(id)) > 0) return 0;
            return DB.ExecuteNonQuery("delete from e_package where id=@id", Id(id)) > 0 ? 1 : 0;
        }

        static SqlParameter[] Id(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            return p;
        }
    }
}
