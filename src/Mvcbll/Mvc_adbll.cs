/*
 * Writes, deletes and reads the rows of mvc_ad. Insert and Update share one parameter list built
 * by Parms, so both write the same columns from the same arguments. adlist reads the ads of
 * several positions for a page, and Updatehits counts clicks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>Advertisements (mvc_ad), each in an ad position (typeid, mvc_adtype).</summary>
    public class Mvc_adbll
    {
        public void Insert(string adtitle, string adfile, string adlink, int adwidth, int adheight, string addes, int typeid)
        {
            DB.ExecuteNonQuery("insert into mvc_ad (typeid,adtitle,adlink,adfile,adwidth,adheight,addes,addtime,hits) values "
                + "(@typeid,@adtitle,@adlink,@adfile,@adwidth,@adheight,@addes,getdate(),0)", Parms(adtitle, adfile, adlink, adwidth, adheight, addes, typeid, 0));
        }

        /// <summary>
        /// Every column but hits and addtime is overwritten; the row is chosen by id.
        /// </summary>
        public void Update(string adtitle, string adfile, string adlink, int adwidth, int adheight, string addes, int typeid, int id)
        {
            DB.ExecuteNonQuery("update mvc_ad set typeid=@typeid,adtitle=@adtitle,adlink=@adlink,adfile=@adfile,adwidth=@adwidth,adheight=@adheight,addes=@addes where id=@id",
                Parms(adtitle, adfile, adlink, adwidth, adheight, addes, typeid, id));
        }

        /// <summary>
        /// Null strings become empty, so the text columns never get DBNull from these calls; the
        /// array's order matches the indexes set below.
        /// </summary>
        static SqlParameter[] Parms(string adtitle, string adfile, string adlink, int adwidth, int adheight, string addes, int typeid, int id)
        {
            SqlParameter[] p = {
                new SqlParameter("@adtitle", SqlDbType.NVarChar), new SqlParameter("@adfile", SqlDbType.VarChar), new SqlParameter("@adlink", SqlDbType.VarChar),
                new SqlParameter("@adwidth", SqlDbType.Int), new SqlParameter("@adheight", SqlDbType.Int), new SqlParameter("@addes", SqlDbType.NVarChar),
                new SqlParameter("@typeid", SqlDbType.Int), new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = adtitle ?? ""; p[1].Value = adfile ?? ""; p[2].Value = adlink ?? ""; p[3].Value = adwidth; p[4].Value = adheight; p[5].Value = addes ?? "";
            p[6].Value = typeid; p[7].Value = id;
            return p;
        }

        /// <summary>
        /// Returns the number of rows deleted: 0 when no ad has the id.
        /// </summary>
        public int Del(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            return DB.ExecuteNonQuery("delete from mvc_ad where id=@id", p);
        }

        /// <summary>The ads of the positions whose English names (mvc_adtype.classen) are given, comma separated, in position order.</summary>
        public static List<Mvc_ad> adlist(string classens)
        {
            // Each position takes one query, in the order given. Duplicates in classens list the
            // same ads twice, and a null or empty list still runs one query for an empty name.
            List<Mvc_ad> list = new List<Mvc_ad>();
            foreach (string classen in (classens ?? "").Split(','))
            {
                SqlParameter[] p = { new SqlParameter("@classen", SqlDbType.VarChar, 50) };
                p[0].Value = classen.Trim();
                // Within a position, the newest ad (highest id) comes first.
                using (DataTable tb = DB.ExecuteReader("select a.id,b.classen,a.adtitle,a.adlink,a.adfile,a.adwidth,a.adheight,a.addes from mvc_ad a inner join mvc_adtype b on a.typeid=b.id where b.classen=@classen order by a.id desc", p))
                    foreach (DataRow r in tb.Rows)
                        list.Add(new Mvc_ad { Id = Fun.Toint(r["id"].ToString()), Classen = r["classen"].ToString(), Adtitle = r["adtitle"].ToString(), Adlink = r["adlink"].ToString(),
                            Adfile = r["adfile"].ToString(), Adwidth = Fun.Toint(r["adwidth"].ToString()), Adheight = Fun.Toint(r["adheight"].ToString()), Addes = r["addes"].ToString() });
            }
            return list;
        }

        /// <summary>Counts one more click on an ad.</summary>
        public static void Updatehits(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            // hits is raised inside the database, so clicks counted at the same time do not
            // overwrite one another.
            DB.ExecuteNonQuery("update mvc_ad set hits=hits+1 where id=@id", p);
        }
    }
}
