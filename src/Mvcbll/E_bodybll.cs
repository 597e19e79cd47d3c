/*
 * Stores and reads the managers' newsletters in e_body and keeps track of a sending run. Insert
 * and Update share one parameter builder, Parms, and the SQL names rely on the order of its array.
 * Bodysingle loads a letter with defaults filled in, and Updatenums saves the subscriber id a run
 * has reached. Updatesuc marks the letter sent and resets that position to 0.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Obvavo.UI;

namespace Mvcbll
{
    /// <summary>The managers' newsletters (e_body); emailnum is the subscriber id a run got to.</summary>
    public class E_bodybll
    {
        public void Insert(int adminid, string fromemail, string fromchen, string toemail, string fromkey, string title, string bodystr, string addfile, string bodycode, int htmltype, int issend, int istxt)
        {
            // A new letter starts with emailnum 0, meaning no subscriber has been reached yet. The
            // @id slot that Parms adds is filled with 0 and is not used by this statement.
            DB.ExecuteNonQuery("insert into e_body (adminid,fromemail,fromchen,toemail,fromkey,title,bodystr,addfile,bodycode,htmltype,issend,istxt,emailnum,addtime) values "
                + "(@adminid,@fromemail,@fromchen,@toemail,@fromkey,@title,@bodystr,@addfile,@bodycode,@htmltype,@issend,@istxt,0,getdate())",
                Parms(adminid, fromemail, fromchen, toemail, fromkey, title, bodystr, addfile, bodycode, htmltype, issend, istxt, 0));
        }

        public void Update(int adminid, string fromemail, string fromchen, string toemail, string fromkey, string title, string bodystr, string addfile, string bodycode, int htmltype, int issend, int istxt, int id)
        {
            // Because the match is on adminid as well as id, the call changes a row only when it
            // belongs to the given adminid; otherwise no row changes. adminid itself is never
            // updated.
            DB.ExecuteNonQuery("update e_body set fromemail=@fromemail,fromchen=@fromchen,toemail=@toemail,fromkey=@fromkey,title=@title,bodystr=@bodystr,addfile=@addfile,"
                + "bodycode=@bodycode,htmltype=@htmltype,issend=@issend,istxt=@istxt where id=@id and adminid=@adminid",
                Parms(adminid, fromemail, fromchen, toemail, fromkey, title, bodystr, addfile, bodycode, htmltype, issend, istxt, id));
        }

        static SqlParameter[] Parms(int adminid, string fromemail, string fromchen, string toemail, string fromkey, string title, string bodystr, string addfile, string bodycode, int htmltype, int issend, int istxt, int id)
        {
            SqlParameter[] p = {
                new SqlParameter("@adminid", SqlDbType.Int), new SqlParameter("@fromemail", SqlDbType.VarChar), new SqlParameter("@fromchen", SqlDbType.NVarChar),
                new SqlParameter("@toemail", SqlDbType.NText), new SqlParameter("@fromkey", SqlDbType.VarChar), new SqlParameter("@title", SqlDbType.NVarChar),
                new SqlParameter("@bodystr", SqlDbType.NText), new SqlParameter("@addfile", SqlDbType.VarChar), new SqlParameter("@bodycode", SqlDbType.VarChar),
                new SqlParameter("@htmltype", SqlDbType.Int), new SqlParameter("@issend", SqlDbType.Bit), new SqlParameter("@istxt", SqlDbType.Bit),
                new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = adminid; p[1].Value = fromemail; p[2].Value = fromchen; p[3].Value = toemail; p[4].Value = fromkey; p[5].Value = title;
            // issend and istxt arrive as ints and become bits through != 0, so 2 and -1 are both
            // stored as 1.
            p[6].Value = bodystr; p[7].Value = addfile; p[8].Value = bodycode; p[9].Value = htmltype; p[10].Value = issend != 0; p[11].Value = istxt != 0;
            p[12].Value = id;
            return p;
        }

        public int Del(int id)
        {
            // Deletes by id alone, with no adminid condition, unlike Update.
            return DB.ExecuteNonQuery("delete from e_body where id=@id", Id(id));
        }

        /// <summary>One newsletter; an empty one (Id 0) when there is none.</summary>
        public E_body Bodysingle(int id)
        {
            // These defaults, including the utf-8 encoding name and Id 0, are what a caller gets
            // back when no row matches.
            E_body b = new E_body { Fromemail = "", Fromchen = "", Title = "", Bodystr = "", Addfile = "", Bodycode = "utf-8" };
            using (DataTable tb = DB.ExecuteReader("select id,fromemail,fromchen,title,bodystr,addfile,bodycode,htmltype,istxt,emailnum from e_body where id=@id", Id(id)))
            {
                if (tb.Rows.Count == 0) return b;
                DataRow r = tb.Rows[0];
                b.Id = Fun.Toint(r["id"].ToString());
                b.Fromemail = r["fromemail"].ToString();
                b.Fromchen = r["fromchen"].ToString();
                b.Title = r["title"].ToString();
                b.Bodystr = r["bodystr"].ToString();
                b.Addfile = r["addfile"].ToString();
                b.Bodycode = r["bodycode"].ToString();
                b.Htmltype = Fun.Toint(r["htmltype"].ToString());
                // A null istxt reads as false instead of being passed to Convert.ToBoolean.
                b.Istxt = r["istxt"] != DBNull.Value && Convert.ToBoolean(r["istxt"]);
                b.Emailnum = Fun.Toint(r["emailnum"].ToString());
            }
            return b;
        }

        /// <summary>Keeps the subscriber id a run has got to, so that it can be taken up again there.</summary>
        public void Updatenums(int id, int readerid)
        {
            SqlParameter[] p = { new SqlParameter("@num", SqlDbType.Int), new SqlParameter("@id", SqlDbType.Int) };
            // The value stored is the reader id, not a count. After subscriber 1520 has been sent,
            // passing 1520 lets a later run see where this one stopped.
            p[0].Value = readerid;
            p[1].Value = id;
            DB.ExecuteNonQuery("update e_body set emailnum=@num where id=@id", p);
        }

        /// <summary>Marks the newsletter sent once a run has gone through every subscriber.</summary>
        public void Updatesuc(int id)
        {
            // Setting emailnum back to 0 together with issend=1 leaves no stored position, so
            // Bodysingle reports Emailnum 0 for a finished letter.
            DB.ExecuteNonQuery("update e_body set issend=1,emailnum=0 where id=@id", Id(id));
        }

        static SqlParameter[] Id(int id)
        {
            // A new array is built on each call, so Del, Bodysingle and Updatesuc never share
            // parameter objects.
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            return p;
        }
    }
}
