using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using System.Collections.Generic;

namespace Mvcbll
{
    /// <summary>The e-mail subscribers (e_reader).</summary>
    public class E_readerbll
    {
        /// <summary>Signs an address up; 1 when stored, 0 when it is already there.</summary>
        public int Insert(string chenname, string email, int isdui, int isding, int isvalid, int issend)
        {
            SqlParameter[] p = { new SqlParameter("@email", SqlDbType.VarChar, 100) };
            p[0].Value = email;
            if (DB.ExecuteScalar("select count(id) from e_reader where email=@email", p) > 0) return 0;
            p = new SqlParameter[]
            {
                new SqlParameter("@chenname", SqlDbType.NVarChar, 50), new SqlParameter("@email", SqlDbType.VarChar, 100),
                new SqlParameter("@isding", SqlDbType.Bit), new SqlParameter("@isvalid", SqlDbType.Bit),
                new SqlParameter("@isdui", SqlDbType.Bit), new SqlParameter("@issend", SqlDbType.Bit)
            };
            p[0].Value = Fun.left(chenname, 50);
            p[1].Value = email;
            p[2].Value = isding;
            p[3].Value = isvalid;
            p[4].Value = isdui;
            p[5].Value = issend;
            return DB.ExecuteNonQuery("insert into e_reader (chenname,email,isding,isvalid,isdui,issend,addtime) values (@chenname,@email,@isding,@isvalid,@isdui,@issend,getdate())", p);
        }

        public int Update(string chenname, string email, int issend, int isvalid, int isding, int isdui, int id)
        {
            SqlParameter[] p = {
                new SqlParameter("@chenname", SqlDbType.NVarChar), new SqlParameter("@email", SqlDbType.VarChar),
                new SqlParameter("@issend", SqlDbType.Bit), new SqlParameter("@isvalid", SqlDbType.Bit), new SqlParameter("@isding", SqlDbType.Bit),
                new SqlParameter("@isdui", SqlDbType.Bit), new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = chenname; p[1].Value = email; p[2].Value = issend != 0; p[3].Value = isvalid != 0; p[4].Value = isding != 0; p[5].Value = isdui != 0; p[6].Value = id;
            return DB.ExecuteNonQuery("update e_reader set chenname=@chenname,email=@email,issend=@issend,isvalid=@isvalid,isding=@isding,isdui=@isdui where id=@id", p);
        }

        public int Del(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            return DB.ExecuteNonQuery("delete from e_reader where id=@id", p);
        }

        /// <summary>Puts the subscribers of the comma list of ids into the sending queue.</summary>
        public void Updatetodui(string selid)
        {
            Ids("update e_reader set isdui=1 where id in ", selid);
        }

        /// <summary>Takes the subscribers of the comma list of ids out of the sending queue.</summary>
        public void Updatenodui(string selid)
        {
            Ids("update e_reader set isdui=0 where id in ", selid);
        }

        /// <summary>After a run: takes the subscribers it reached out of the queue; those it did not stay in.</summary>
        public void Updatenodui()
        {
            DB.ExecuteNonQuery("update e_reader set isdui=0 where issend=1", null);
        }

        /// <summary>Marks every subscriber not sent, for a new run.</summary>
        public void Updatenosend()
        {
            DB.ExecuteNonQuery("update e_reader set issend=0", null);
        }

        /// <summary>After a run: marks sent the queued subscribers (isall 0) or every confirmed one (isall 1).</summary>
        public void Updatetosend(int isall)
        {
            if (isall == 0)
                DB.ExecuteNonQuery("update e_reader set issend=1 where isdui=1 and isvalid=1 and isding=1", null);
            else
                DB.ExecuteNonQuery("update e_reader set issend=1 where isvalid=1 and isding=1", null);
        }

        static void Ids(string sql, string selid)
        {
            List<SqlParameter> p = new List<SqlParameter>();
            foreach (string s in (selid ?? "").Split(','))
            {
                if (Fun.Toint(s) <= 0) continue;
                SqlParameter one = new SqlParameter("@id" + p.Count, SqlDbType.Int);
                one.Value = Fun.Toint(s);
                p.Add(one);
            }
            if (p.Count == 0) return;
            string names = "";
            foreach (SqlParameter one in p) names += (names == "" ? "" : ",") + one.ParameterName;
            DB.ExecuteNonQuery(sql + "(" + names + ")", p.ToArray());
        }
    }
}
