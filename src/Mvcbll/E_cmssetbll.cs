/*
 * Reads and writes one CMS settings row in e_cmsset. The Cmsset getter loads it, and Update calls
 * that getter to decide whether to insert the first row or update the existing one.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>The CMS push settings, one row of e_cmsset.</summary>
    public class E_cmssetbll
    {
        /// <summary>The settings; null while none are saved.</summary>
        public E_cmsset Cmsset
        {
            get
            {
                // With several rows, "top 1 … order by id" makes the lowest id win.
                using (DataTable tb = DB.ExecuteReader("select top 1 id,cmstype,cataurl,cataurl2,posturl from e_cmsset order by id", null))
                {
                    if (tb.Rows.Count == 0) return null;
                    DataRow r = tb.Rows[0];
                    return new E_cmsset { Id = Fun.Toint(r["id"].ToString()), Cmstype = Fun.Toint(r["cmstype"].ToString()),
                        Cataurl = r["cataurl"].ToString(), Cataurl2 = r["cataurl2"].ToString(), Posturl = r["posturl"].ToString() };
                }
            }
        }

        /// <summary>Saves the settings into the row, adding it the first time.</summary>
        public void Update(int cmstype, string cataurl, string cataurl2, string posturl)
        {
            // Each read of Cmsset runs a query. Null means no row exists yet, so the insert runs.
            // The update has no where clause, so it rewrites every row in the table.
            string sql = Cmsset == null
                ? "insert into e_cmsset (cmstype,cataurl,cataurl2,posturl) values (@cmstype,@cataurl,@cataurl2,@posturl)"
                : "update e_cmsset set cmstype=@cmstype,cataurl=@cataurl,cataurl2=@cataurl2,posturl=@posturl";
            SqlParameter[] p = {
                new SqlParameter("@cmstype", SqlDbType.Int),
                new SqlParameter("@cataurl", SqlDbType.VarChar, 200),
                new SqlParameter("@cataurl2", SqlDbType.VarChar, 200),
                new SqlParameter("@posturl", SqlDbType.VarChar, 200) };
            p[0].Value = cmstype;
            // Null arguments are stored as "", so the getter reads back empty strings rather than
            // nulls.
            p[1].Value = cataurl ?? "";
            p[2].Value = cataurl2 ?? "";
            p[3].Value = posturl ?? "";
            DB.ExecuteNonQuery(sql, p);
        }
    }
}
