using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>
    /// Readers' details (mvc_userreg). The packages a reader has are packageid, a comma list, with
    /// starttime and endtime the matching comma lists of dates they may read from and to.
    /// </summary>
    public class Mvc_userregbll
    {
        const string fields = "id,userid,usernick,realname,usersfz,contact,email,tel,fax,mobile,address,postcode,userqq,userweb,userlogo,cityid,sex,birthday,hangye,zhiwu,xueli,packageid";

        public int Insert(int cityid, int userid, string usernick, string realname, int userclass, string usersfz, string contact, string email, string tel, string fax, string mobile,
            string address, string postcode, string userqq, string userweb, string userlogo, string birthday, int sex, int hangye, string zhiwu, string xueli)
        {
            List<SqlParameter> p = Parms(cityid, usernick, realname, usersfz, contact, email, tel, fax, mobile, address, postcode, userqq, userweb, userlogo, birthday, sex, hangye, zhiwu, xueli);
            p.Add(Int("@userid", userid));
            p.Add(Int("@userclass", userclass));
            return DB.ExecuteNonQuery("insert into mvc_userreg (userid,userclass,usernick,realname,hits,contact,email,tel,fax,mobile,address,postcode,userqq,userweb,userlogo,usersfz,"
                + "cityid,birthday,sex,hangye,zhiwu,xueli,addtime) values (@userid,@userclass,@usernick,@realname,0,@contact,@email,@tel,@fax,@mobile,@address,@postcode,@userqq,"
                + "@userweb,@userlogo,@usersfz,@cityid,@birthday,@sex,@hangye,@zhiwu,@xueli,getdate())", p.ToArray());
        }

        /// <summary>Changes the details row id of the reader userid; province is not kept.</summary>
        public int Update(int cityid, int userid, int id, string usernick, string realname, int province, string usersfz, string contact, string email, string tel, string fax,
            string mobile, string address, string postcode, string userqq, string userweb, string userlogo, string birthday, int sex, int hangye, string zhiwu, string xueli)
        {
            List<SqlParameter> p = Parms(cityid, usernick, realname, usersfz, contact, email, tel, fax, mobile, address, postcode, userqq, userweb, userlogo, birthday, sex, hangye, zhiwu, xueli);
            p.Add(Int("@userid", userid));
            p.Add(Int("@id", id));
            return DB.ExecuteNonQuery("update mvc_userreg set usernick=@usernick,realname=@realname,contact=@contact,email=@email,tel=@tel,fax=@fax,mobile=@mobile,address=@address,"
                + "postcode=@postcode,userqq=@userqq,userweb=@userweb,userlogo=@userlogo,usersfz=@usersfz,cityid=@cityid,birthday=@birthday,sex=@sex,hangye=@hangye,zhiwu=@zhiwu,"
                + "xueli=@xueli where id=@id and userid=@userid", p.ToArray());
        }

        static List<SqlParameter> Parms(int cityid, string usernick, string realname, string usersfz, string contact, string email, string tel, string fax, string mobile,
            string address, string postcode, string userqq, string userweb, string userlogo, string birthday, int sex, int hangye, string zhiwu, string xueli)
        {
            List<SqlParameter> p = new List<SqlParameter>();
            string[] names = { "usernick", "realname", "usersfz", "contact", "email", "tel", "fax", "mobile", "address", "postcode", "userqq", "userweb", "userlogo", "zhiwu", "xueli" };
            string[] values = { usernick, realname, usersfz, contact, email, tel, fax, mobile, address, postcode, userqq, userweb, userlogo, zhiwu, xueli };
            for (int i = 0; i < names.Length; i++)
            {
                SqlParameter one = new SqlParameter("@" + names[i], SqlDbType.NVarChar);
                one.Value = values[i] ?? "";
                p.Add(one);
            }
            SqlParameter day = new SqlParameter("@birthday", SqlDbType.DateTime);
            DateTime d = Fun.Totime(birthday);
            day.Value = d == DateTime.MinValue ? (object)DBNull.Value : d;
            p.Add(day);
            p.Add(Int("@cityid", cityid));
            p.Add(Int("@sex", sex));
            p.Add(Int("@hangye", hangye));
            return p;
        }

        static SqlParameter Int(string name, int value)
        {
            SqlParameter p = new SqlParameter(name, SqlDbType.Int);
            p.Value = value;
            return p;
        }

        /// <summary>
        /// A reader's details with their account, found by the account id (type 1) or by the
        /// details row id (type 0); empty details and account when there is none.
        /// </summary>
        public static Mvc_userreg Userreg(int id, int type)
        {
            Mvc_userreg u = new Mvc_userreg { Usernick = "", Realname = "", Usersfz = "", Contact = "", Email = "", Tel = "", Fax = "", Mobile = "", Address = "",
                Postcode = "", Userqq = "", Userweb = "", Userlogo = "", Zhiwu = "", Xueli = "", Packageid = "", User = new Mvc_user { User_en = "", User_que = "", User_ans = "" } };
            string sql = "select " + fields + " from mvc_userreg where " + (type == 1 ? "userid" : "id") + "=@id";
            using (DataTable tb = DB.ExecuteReader(sql, new[] { Int("@id", id) }))
            {
                if (tb.Rows.Count > 0)
                {
                    DataRow r = tb.Rows[0];
                    u.Id = Fun.Toint(r["id"].ToString());
                    u.Userid = Fun.Toint(r["userid"].ToString());
                    u.Usernick = r["usernick"].ToString();
                    u.Realname = r["realname"].ToString();
                    u.Usersfz = r["usersfz"].ToString();
                    u.Contact = r["contact"].ToString();
                    u.Email = r["email"].ToString();
                    u.Tel = r["tel"].ToString();
                    u.Fax = r["fax"].ToString();
                    u.Mobile = r["mobile"].ToString();
                    u.Address = r["address"].ToString();
                    u.Postcode = r["postcode"].ToString();
                    u.Userqq = r["userqq"].ToString();
                    u.Userweb = r["userweb"].ToString();
                    u.Userlogo = r["userlogo"].ToString();
                    u.Cityid = Fun.Toint(r["cityid"].ToString());
                    u.Sex = Fun.Toint(r["sex"].ToString());
                    u.Birthday = Fun.Totime(r["birthday"].ToString());
                    u.Hangye = Fun.Toint(r["hangye"].ToString());
                    u.Zhiwu = r["zhiwu"].ToString();
                    u.Xueli = r["xueli"].ToString();
                    u.Packageid = r["packageid"].ToString();
                }
            }
            int userid = type == 1 ? id : u.Userid;
            using (DataTable tb = DB.ExecuteReader("select id,user_en,user_que,user_ans,user_state,jbid from mvc_user where id=@id", new[] { Int("@id", userid) }))
            {
                if (tb.Rows.Count > 0)
                {
                    DataRow r = tb.Rows[0];
                    u.User.Id = Fun.Toint(r["id"].ToString());
                    u.User.User_en = r["user_en"].ToString();
                    u.User.User_que = r["user_que"].ToString();
                    u.User.User_ans = r["user_ans"].ToString();
                    u.User.User_state = Fun.Toint(r["user_state"].ToString());
                    u.User.Jbid = Fun.Toint(r["jbid"].ToString());
                }
            }
            return u;
        }

        /// <summary>Deletes a reader: details and account.</summary>
        public int Deluserreg(int userid)
        {
            int n = DB.ExecuteNonQuery("delete from mvc_userreg where userid=@id", new[] { Int("@id", userid) });
            return n + DB.ExecuteNonQuery("delete from mvc_user where id=@id", new[] { Int("@id", userid) });
        }

        /// <summary>Takes every package away from the reader.</summary>
        public int UpdateDateClear(int userid)
        {
            return DB.ExecuteNonQuery("update mvc_userreg set packageid='',starttime='',endtime='' where userid=@id", new[] { Int("@id", userid) });
        }

        /// <summary>Gives the readers who have the package its fixed dates, when it has them.</summary>
        public void UpdateDatePackage(E_package package)
        {
            if (package == null || string.IsNullOrEmpty(package.Startdate) || string.IsNullOrEmpty(package.Enddate)) return;
            using (DataTable tb = DB.ExecuteReader("select userid,packageid,starttime,endtime from mvc_userreg where packageid<>''", null))
                foreach (DataRow r in tb.Rows)
                {
                    string[] ids = r["packageid"].ToString().Split(',');
                    int i = Array.IndexOf(ids, package.Id.ToString());
                    if (i >= 0) SetDates(Fun.Toint(r["userid"].ToString()), ids, r["starttime"].ToString(), r["endtime"].ToString(), i, package.Startdate, package.Enddate);
                }
        }

        /// <summary>Gives the reader the package (or new dates for it), or takes it away when start is null.</summary>
        internal static void Setpackage(int userid, int packageid, string start, string end)
        {
            using (DataTable tb = DB.ExecuteReader("select packageid,starttime,endtime from mvc_userreg where userid=@id", new[] { Int("@id", userid) }))
            {
                if (tb.Rows.Count == 0) return;
                DataRow r = tb.Rows[0];
                List<string> ids = new List<string>(r["packageid"].ToString().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                int i = ids.IndexOf(packageid.ToString());
                if (i < 0 && start == null) return;
                if (i < 0) { ids.Add(packageid.ToString()); i = ids.Count - 1; }
                SetDates(userid, ids.ToArray(), r["starttime"].ToString(), r["endtime"].ToString(), i, start, end);
            }
        }

        /// <summary>Writes the lists back with position i set to start/end, or removed when start is null.</summary>
        static void SetDates(int userid, string[] ids, string starttime, string endtime, int i, string start, string end)
        {
            List<string> idl = new List<string>(ids), sl = new List<string>(starttime.Split(',')), el = new List<string>(endtime.Split(','));
            while (sl.Count < idl.Count) sl.Add("");
            while (el.Count < idl.Count) el.Add("");
            if (start == null) { idl.RemoveAt(i); sl.RemoveAt(i); el.RemoveAt(i); }
            else { sl[i] = start; el[i] = end; }
            SqlParameter[] p = { new SqlParameter("@p", SqlDbType.VarChar), new SqlParameter("@s", SqlDbType.VarChar), new SqlParameter("@e", SqlDbType.VarChar), Int("@id", userid) };
            p[0].Value = string.Join(",", idl);
            p[1].Value = string.Join(",", sl.GetRange(0, idl.Count));
            p[2].Value = string.Join(",", el.GetRange(0, idl.Count));
            DB.ExecuteNonQuery("update mvc_userreg set packageid=@p,starttime=@s,endtime=@e where userid=@id", p);
        }
    }
}
