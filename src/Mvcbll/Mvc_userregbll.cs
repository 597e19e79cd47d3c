/*
 * Reads and writes reader profiles in mvc_userreg, each tied through userid to an account row in
 * mvc_user. Every read goes through Get, which joins the two tables with the shared select text,
 * keeps only the first row and fills both the profile and its account, the latter by way of
 * Mvc_userbll.Read. Each write method sends one parameterised statement through DB. Most strings
 * pass through Fun.left with the same length as their parameter, and birthdays pass through Date.
 * Binduser and Deluserreg change rows of other tables that share the account id.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>Readers' profiles (mvc_userreg), each with its account (mvc_user).</summary>
    public class Mvc_userregbll
    {
        /// <summary>
        /// Profile columns come from alias b and account columns from alias a. a.id and a.addtime
        /// are renamed u_id and u_addtime so they don't collide with b.id and b.addtime, which is
        /// why Read is later given the prefix "u_". The text ends with a space so a where clause
        /// can be appended directly, and the inner join drops any profile whose account row is
        /// gone.
        /// </summary>
        const string select = "select b.id,b.userid,b.userclass,b.usernick,b.realname,b.hits,b.contact,b.email,b.tel,b.fax,b.mobile,b.address,b.postcode,b.userqq,b.userweb,b.userlogo,b.usersfz,b.cityid,b.cityname,b.citypath,b.birthday,b.sex,b.hangye,b.zhiwu,b.xueli,b.packageid,b.starttime,b.endtime,b.addtime,"
            + "a.id as u_id,a.user_en,a.user_pwd,a.user_que,a.user_ans,a.user_type,a.user_state,a.jbid,a.lasttime,a.lastip,a.logins,a.addtime as u_addtime from mvc_userreg b inner join mvc_user a on a.id=b.userid ";

        /// <summary>
        /// Runs the shared select plus the caller's where clause and maps the first row only. It
        /// returns null when nothing matches, and each caller decides whether to replace that null
        /// with an empty object.
        /// </summary>
        static Mvc_userreg Get(string where, SqlParameter[] p)
        {
            using (DataTable tb = DB.ExecuteReader(select + where, p))
            {
                if (tb.Rows.Count == 0) return null;
                DataRow r = tb.Rows[0];
                Mvc_userreg u = new Mvc_userreg();
                // Numeric columns go through Fun.Toint and dates through Fun.Totime; text columns
                // are read with ToString.
                u.Id = Fun.Toint(r["id"].ToString());
                u.Userid = Fun.Toint(r["userid"].ToString());
                u.Userclass = Fun.Toint(r["userclass"].ToString());
                u.Usernick = r["usernick"].ToString();
                u.Realname = r["realname"].ToString();
                u.Hits = Fun.Toint(r["hits"].ToString());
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
                u.Usersfz = r["usersfz"].ToString();
                u.Cityid = Fun.Toint(r["cityid"].ToString());
                u.Cityname = r["cityname"].ToString();
                u.Citypath = r["citypath"].ToString();
                u.Birthday = Fun.Totime(r["birthday"].ToString());
                u.Sex = Fun.Toint(r["sex"].ToString());
                u.Hangye = Fun.Toint(r["hangye"].ToString());
                u.Zhiwu = r["zhiwu"].ToString();
                u.Xueli = r["xueli"].ToString();
                // packageid, starttime and endtime are kept as raw text; UpdateDatePackage and
                // UpdateDateClear also write them as strings.
                u.Packageid = r["packageid"].ToString();
                u.Starttime = r["starttime"].ToString();
                u.Endtime = r["endtime"].ToString();
                u.Addtime = Fun.Totime(r["addtime"].ToString());
                // The same row holds the account columns, read with the u_ prefix for id and
                // addtime, so u.User is never null when a profile is found.
                u.User = Mvc_userbll.Read(r, "u_");
                return u;
            }
        }

        /// <summary>The profile by its account id (type 1) or its own id (otherwise); an empty one when there is none.</summary>
        public static Mvc_userreg Userreg(int id, int type)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            // type 1 looks the profile up by the account id in b.userid; any other value, such as
            // 0 or 2, uses the profile's own b.id.
            Mvc_userreg u = Get(type == 1 ? "where b.userid=@id" : "where b.id=@id", p);
            if (u == null)
            {
                u = new Mvc_userreg();
                u.User = new Mvc_user();
            }
            return u;
        }

        /// <summary>The profile of an account name; null when there is none.</summary>
        public static Mvc_userreg mvc_userreg(string user_en)
        {
            SqlParameter[] p = { new SqlParameter("@user_en", SqlDbType.VarChar, 50) };
            p[0].Value = user_en;
            // Unlike Userreg, there is no empty fallback: callers get null when the name has no
            // account, or has an account but no profile.
            return Get("where a.user_en=@user_en", p);
        }

        /// <summary>True when the address is taken.</summary>
        public static bool IsEmail(string email)
        {
            SqlParameter[] p = { new SqlParameter("@email", SqlDbType.VarChar, 50) };
            p[0].Value = email;
            // Counts every profile row with the address, whichever account it belongs to.
            return DB.ExecuteScalar("select count(id) from mvc_userreg where email=@email", p) > 0;
        }

        /// <summary>
        /// Converts birthday text for a DateTime parameter. Whatever Fun.Totime returns as
        /// DateTime.MinValue is sent as DBNull, so the column is stored as NULL; any other result
        /// is sent as the DateTime itself.
        /// </summary>
        static object Date(string s)
        {
            DateTime d = Fun.Totime(s);
            return d == DateTime.MinValue ? (object)DBNull.Value : d;
        }

        /// <summary>
        /// Adds a reader's profile: the region cityid, the profile's userclass, id card number
        /// and contact person (registration passes none of the first three and the real name as
        /// contact); 1 when stored.
        /// </summary>
        public int Insert(int cityid, int userid, string usernick, string realname, int userclass, string usersfz, string contact, string email, string tel, string fax, string mobile, string address, string postcode, string qq, string web, string userlogo, string birthday, int sex, int hangye, string zhiwu, string xueli)
        {
            // The order here matters only for the p[i] assignments below, which must match these
            // indexes. SqlClient binds parameters by name, so the statement's column order can
            // differ.
            SqlParameter[] p =
            {
                new SqlParameter("@userid", SqlDbType.Int), new SqlParameter("@userclass", SqlDbType.Int),
                new SqlParameter("@usernick", SqlDbType.NVarChar, 50), new SqlParameter("@realname", SqlDbType.NVarChar, 50),
                new SqlParameter("@cityid", SqlDbType.Int), new SqlParameter("@contact", SqlDbType.NVarChar, 50),
                new SqlParameter("@email", SqlDbType.VarChar, 50), new SqlParameter("@tel", SqlDbType.VarChar, 50),
                new SqlParameter("@fax", SqlDbType.VarChar, 50), new SqlParameter("@mobile", SqlDbType.VarChar, 50),
                new SqlParameter("@address", SqlDbType.NVarChar, 200), new SqlParameter("@postcode", SqlDbType.VarChar, 20),
                new SqlParameter("@userqq", SqlDbType.VarChar, 50), new SqlParameter("@userweb", SqlDbType.VarChar, 200),
                new SqlParameter("@userlogo", SqlDbType.VarChar, 200), new SqlParameter("@birthday", SqlDbType.DateTime),
                new SqlParameter("@sex", SqlDbType.TinyInt), new SqlParameter("@hangye", SqlDbType.TinyInt),
                new SqlParameter("@zhiwu", SqlDbType.NVarChar, 50), new SqlParameter("@xueli", SqlDbType.NVarChar, 50),
                new SqlParameter("@usersfz", SqlDbType.VarChar, 50)
            };
            p[0].Value = userid;
            p[1].Value = userclass;
            p[2].Value = Fun.left(usernick, 50);
            p[3].Value = Fun.left(realname, 50);
            p[4].Value = cityid;
            p[5].Value = Fun.left(contact, 50);
            p[6].Value = Fun.left(email, 50);
            p[7].Value = Fun.left(tel, 50);
            p[8].Value = Fun.left(fax, 50);
            p[9].Value = Fun.left(mobile, 50);
            p[10].Value = Fun.left(address, 200);
            p[11].Value = Fun.left(postcode, 20);
            p[12].Value = Fun.left(qq, 50);
            p[13].Value = Fun.left(web, 200);
            p[14].Value = Fun.left(userlogo, 200);
            p[15].Value = Date(birthday);
            // sex and hangye are sent as bytes to match their TinyInt parameters.
            p[16].Value = (byte)sex;
            p[17].Value = (byte)hangye;
            p[18].Value = Fun.left(zhiwu, 50);
            p[19].Value = Fun.left(xueli, 50);
            p[20].Value = Fun.left(usersfz, 50);
            // hits starts at 0 and addtime at the server's getdate(); citypath, packageid,
            // starttime and endtime are not set by this insert. The result is the count that
            // DB.ExecuteNonQuery gives.
            return DB.ExecuteNonQuery("insert into mvc_userreg (userid,userclass,usernick,realname,hits,cityid,contact,email,tel,fax,mobile,address,postcode,userqq,userweb,userlogo,birthday,sex,hangye,zhiwu,xueli,usersfz,addtime) values (@userid,@userclass,@usernick,@realname,0,@cityid,@contact,@email,@tel,@fax,@mobile,@address,@postcode,@userqq,@userweb,@userlogo,@birthday,@sex,@hangye,@zhiwu,@xueli,@usersfz,getdate())", p);
        }

        /// <summary>Changes the profile's own details (contact holds linkname).</summary>
        public int Update_User(int id, string usernick, string realname, string linkname, string email, string tel, string mobile, string address, string postcode, string birthday, int sex, int hangye, string zhiwu, string xueli)
        {
            // Only usernick, realname, contact, email, tel, mobile, address, postcode, birthday,
            // sex, hangye, zhiwu and xueli are written. userclass, cityid, citypath, fax, qq, web,
            // logo, usersfz, hits and the package fields are left unchanged.
            SqlParameter[] p =
            {
                new SqlParameter("@usernick", SqlDbType.NVarChar, 50), new SqlParameter("@realname", SqlDbType.NVarChar, 50),
                new SqlParameter("@contact", SqlDbType.NVarChar, 50), new SqlParameter("@email", SqlDbType.VarChar, 50),
                new SqlParameter("@tel", SqlDbType.VarChar, 50), new SqlParameter("@mobile", SqlDbType.VarChar, 50),
                new SqlParameter("@address", SqlDbType.NVarChar, 200), new SqlParameter("@postcode", SqlDbType.VarChar, 20),
                new SqlParameter("@birthday", SqlDbType.DateTime), new SqlParameter("@sex", SqlDbType.TinyInt),
                new SqlParameter("@hangye", SqlDbType.TinyInt), new SqlParameter("@zhiwu", SqlDbType.NVarChar, 50),
                new SqlParameter("@xueli", SqlDbType.NVarChar, 50), new SqlParameter("@id", SqlDbType.Int)
            };
            p[0].Value = Fun.left(usernick, 50);
            p[1].Value = Fun.left(realname, 50);
            p[2].Value = Fun.left(linkname, 50);
            p[3].Value = Fun.left(email, 50);
            p[4].Value = Fun.left(tel, 50);
            p[5].Value = Fun.left(mobile, 50);
            p[6].Value = Fun.left(address, 200);
            p[7].Value = Fun.left(postcode, 20);
            p[8].Value = Date(birthday);
            p[9].Value = (byte)sex;
            p[10].Value = (byte)hangye;
            p[11].Value = Fun.left(zhiwu, 50);
            p[12].Value = Fun.left(xueli, 50);
            p[13].Value = id;
            // The row is matched on the profile's own id, not on userid.
            return DB.ExecuteNonQuery("update mvc_userreg set usernick=@usernick,realname=@realname,contact=@contact,email=@email,tel=@tel,mobile=@mobile,address=@address,postcode=@postcode,birthday=@birthday,sex=@sex,hangye=@hangye,zhiwu=@zhiwu,xueli=@xueli where id=@id", p);
        }

        /// <summary>Gives the profile of account userid the merged details of an old account.</summary>
        public int Updatebind(int userid, string usernick, int cityid, string citypath, string realname, int userclass, string usersfz, string contact, string email, string tel, string fax, string mobile, string address, string postcode, string userqq, string userweb, string userlogo, string birthday, int sex, int hangye, string zhiwu, string xueli, string packageid, string starttime, string endtime, int hits)
        {
            // Keyed by userid rather than the profile id, this writes almost every profile column,
            // including hits and the package fields, from the values passed in. Because birthday
            // passes through Date, a date that Fun.Totime gives as DateTime.MinValue ends up NULL.
            SqlParameter[] p =
            {
                new SqlParameter("@usernick", SqlDbType.NVarChar, 50), new SqlParameter("@cityid", SqlDbType.Int),
                new SqlParameter("@citypath", SqlDbType.VarChar, 200), new SqlParameter("@realname", SqlDbType.NVarChar, 50),
                new SqlParameter("@userclass", SqlDbType.Int), new SqlParameter("@usersfz", SqlDbType.VarChar, 50),
                new SqlParameter("@contact", SqlDbType.NVarChar, 50), new SqlParameter("@email", SqlDbType.VarChar, 50),
                new SqlParameter("@tel", SqlDbType.VarChar, 50), new SqlParameter("@fax", SqlDbType.VarChar, 50),
                new SqlParameter("@mobile", SqlDbType.VarChar, 50), new SqlParameter("@address", SqlDbType.NVarChar, 200),
                new SqlParameter("@postcode", SqlDbType.VarChar, 20), new SqlParameter("@userqq", SqlDbType.VarChar, 50),
                new SqlParameter("@userweb", SqlDbType.VarChar, 200), new SqlParameter("@userlogo", SqlDbType.VarChar, 200),
                new SqlParameter("@birthday", SqlDbType.DateTime), new SqlParameter("@sex", SqlDbType.TinyInt),
                new SqlParameter("@hangye", SqlDbType.TinyInt), new SqlParameter("@zhiwu", SqlDbType.NVarChar, 50),
                new SqlParameter("@xueli", SqlDbType.NVarChar, 50), new SqlParameter("@packageid", SqlDbType.VarChar, 120),
                new SqlParameter("@starttime", SqlDbType.VarChar, 500), new SqlParameter("@endtime", SqlDbType.VarChar, 500),
                new SqlParameter("@hits", SqlDbType.Int), new SqlParameter("@userid", SqlDbType.Int)
            };
            p[0].Value = Fun.left(usernick, 50);
            p[1].Value = cityid;
            p[2].Value = Fun.left(citypath, 200);
            p[3].Value = Fun.left(realname, 50);
            p[4].Value = userclass;
            p[5].Value = Fun.left(usersfz, 50);
            p[6].Value = Fun.left(contact, 50);
            p[7].Value = Fun.left(email, 50);
            p[8].Value = Fun.left(tel, 50);
            p[9].Value = Fun.left(fax, 50);
            p[10].Value = Fun.left(mobile, 50);
            p[11].Value = Fun.left(address, 200);
            p[12].Value = Fun.left(postcode, 20);
            p[13].Value = Fun.left(userqq, 50);
            p[14].Value = Fun.left(userweb, 200);
            p[15].Value = Fun.left(userlogo, 200);
            p[16].Value = Date(birthday);
            p[17].Value = (byte)sex;
            p[18].Value = (byte)hangye;
            p[19].Value = Fun.left(zhiwu, 50);
            p[20].Value = Fun.left(xueli, 50);
            // packageid, starttime and endtime pass through Fun.left with 120, 500 and 500, the
            // sizes of their parameters; they are copied from the arguments, not recomputed from
            // the package.
            p[21].Value = Fun.left(packageid, 120);
            p[22].Value = Fun.left(starttime, 500);
            p[23].Value = Fun.left(endtime, 500);
            p[24].Value = hits;
            p[25].Value = userid;
            return DB.ExecuteNonQuery("update mvc_userreg set usernick=@usernick,cityid=@cityid,citypath=@citypath,realname=@realname,userclass=@userclass,usersfz=@usersfz,contact=@contact,email=@email,tel=@tel,fax=@fax,mobile=@mobile,address=@address,postcode=@postcode,userqq=@userqq,userweb=@userweb,userlogo=@userlogo,birthday=@birthday,sex=@sex,hangye=@hangye,zhiwu=@zhiwu,xueli=@xueli,packageid=@packageid,starttime=@starttime,endtime=@endtime,hits=@hits where userid=@userid", p);
        }

        /// <summary>Moves the orders (table "e_order") or comments ("e_ping") of account oldid to account newid.</summary>
        public int Binduser(string table, int newid, int oldid)
        {
            // The name is concatenated into the statement rather than bound, so only these two
            // table names ever reach the statement text. Any other name returns 0 and runs
            // nothing.
            if (table != "e_order" && table != "e_ping") return 0;
            SqlParameter[] p = { new SqlParameter("@newid", SqlDbType.Int), new SqlParameter("@oldid", SqlDbType.Int) };
            p[0].Value = newid;
            p[1].Value = oldid;
            // Every row of the table whose userid is oldid moves to newid; the result is the count
            // that DB.ExecuteNonQuery gives.
            return DB.ExecuteNonQuery("update " + table + " set userid=@newid where userid=@oldid", p);
        }

        /// <summary>Deletes the account userid and its profile.</summary>
        public int Deluserreg(int userid)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = userid;
            // The profile is deleted before the account, and only this first count is returned.
            // The account delete's result is ignored, so 0 means no profile row matched, even if
            // an account row was removed.
            int n = DB.ExecuteNonQuery("delete from mvc_userreg where userid=@id", p);
            // A new parameter is built for the second statement instead of reusing p, since an
            // ADO.NET SqlParameter can belong to only one command's collection at a time.
            p = new SqlParameter[] { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = userid;
            DB.ExecuteNonQuery("delete from mvc_user where id=@id", p);
            return n;
        }

        /// <summary>Changes the profile id of the account userid as the management area edits it; province is not kept.</summary>
        public int Update(int cityid, int userid, int id, string usernick, string realname, int province, string usersfz, string contact, string email, string tel, string fax,
            string mobile, string address, string postcode, string userqq, string userweb, string userlogo, string birthday, int sex, int hangye, string zhiwu, string xueli)
        {
            // cityid is the only region value written, and citypath is left as it is.
            SqlParameter[] p =
            {
                new SqlParameter("@usernick", SqlDbType.NVarChar, 50), new SqlParameter("@realname", SqlDbType.NVarChar, 50),
                new SqlParameter("@usersfz", SqlDbType.VarChar, 50), new SqlParameter("@contact", SqlDbType.NVarChar, 50),
                new SqlParameter("@email", SqlDbType.VarChar, 50), new SqlParameter("@tel", SqlDbType.VarChar, 50),
                new SqlParameter("@fax", SqlDbType.VarChar, 50), new SqlParameter("@mobile", SqlDbType.VarChar, 50),
                new SqlParameter("@address", SqlDbType.NVarChar, 200), new SqlParameter("@postcode", SqlDbType.VarChar, 20),
                new SqlParameter("@userqq", SqlDbType.VarChar, 50), new SqlParameter("@userweb", SqlDbType.VarChar, 200),
                new SqlParameter("@userlogo", SqlDbType.VarChar, 200), new SqlParameter("@birthday", SqlDbType.DateTime),
                new SqlParameter("@sex", SqlDbType.TinyInt), new SqlParameter("@hangye", SqlDbType.TinyInt),
                new SqlParameter("@zhiwu", SqlDbType.NVarChar, 50), new SqlParameter("@xueli", SqlDbType.NVarChar, 50),
                new SqlParameter("@cityid", SqlDbType.Int), new SqlParameter("@id", SqlDbType.Int), new SqlParameter("@userid", SqlDbType.Int)
            };
            p[0].Value = Fun.left(usernick, 50);
            p[1].Value = Fun.left(realname, 50);
            p[2].Value = Fun.left(usersfz, 50);
            p[3].Value = Fun.left(contact, 50);
            p[4].Value = Fun.left(email, 50);
            p[5].Value = Fun.left(tel, 50);
            p[6].Value = Fun.left(fax, 50);
            p[7].Value = Fun.left(mobile, 50);
            p[8].Value = Fun.left(address, 200);
            p[9].Value = Fun.left(postcode, 20);
            p[10].Value = Fun.left(userqq, 50);
            p[11].Value = Fun.left(userweb, 200);
            p[12].Value = Fun.left(userlogo, 200);
            p[13].Value = Date(birthday);
            p[14].Value = (byte)sex;
            p[15].Value = (byte)hangye;
            p[16].Value = Fun.left(zhiwu, 50);
            p[17].Value = Fun.left(xueli, 50);
            p[18].Value = cityid;
            p[19].Value = id;
            p[20].Value = userid;
            // Both id and userid must match, so an id that belongs to another account's profile
            // changes no row.
            return DB.ExecuteNonQuery("update mvc_userreg set usernick=@usernick,realname=@realname,usersfz=@usersfz,contact=@contact,email=@email,tel=@tel,fax=@fax,mobile=@mobile,address=@address,postcode=@postcode,userqq=@userqq,userweb=@userweb,userlogo=@userlogo,birthday=@birthday,sex=@sex,hangye=@hangye,zhiwu=@zhiwu,xueli=@xueli,cityid=@cityid where id=@id and userid=@userid", p);
        }

        /// <summary>Takes the reader's package and its reading dates away.</summary>
        public int UpdateDateClear(int userid)
        {
            SqlParameter[] p = { new SqlParameter("@userid", SqlDbType.Int) { Value = userid } };
            // Sets the three package columns to empty strings, not NULL, on every profile of the
            // account.
            return DB.ExecuteNonQuery("update mvc_userreg set packageid='',starttime='',endtime='' where userid=@userid", p);
        }

        /// <summary>Gives the readers who have the package its fixed reading dates, when it has them (pfixed).</summary>
        public void UpdateDatePackage(E_package package)
        {
            // Returns without a query when the package is null, has Id 0, or its Pfixed does not
            // split on commas into exactly two parts. "a,b" continues, while "" (one part) or
            // "a,b,c" (three parts) stops here.
            if (package == null || package.Id == 0 || (package.Pfixed ?? "").Split(',').Length != 2) return;
            // The dates written are Startdate and Enddate; Pfixed only decides whether the update
            // runs.
            SqlParameter[] p = { new SqlParameter("@starttime", SqlDbType.VarChar, 500) { Value = package.Startdate }, new SqlParameter("@endtime", SqlDbType.VarChar, 500) { Value = package.Enddate },
                new SqlParameter("@packageid", SqlDbType.VarChar, 120) { Value = package.Id.ToString() } };
            // packageid is matched as text equal to the package id. For Id 7, only profiles whose
            // packageid is exactly "7" change; a value such as "7,9" is not matched.
            DB.ExecuteNonQuery("update mvc_userreg set starttime=@starttime,endtime=@endtime where packageid=@packageid", p);
        }
    }
}
