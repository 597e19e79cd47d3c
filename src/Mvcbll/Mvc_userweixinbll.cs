/*
 * Ties site accounts to WeChat identities stored in mvc_userweixin and signs readers in through
 * them. UseridGet finds the account for a unionid and openid pair. Weixinlogin refreshes that
 * identity's stored details, while Weixinreg creates the user, its registration row and the
 * identity row. Both build their SQL parameters from the same WeChat details dictionary through
 * Weixinparams and Str. Both finish in Login, which records the visit on mvc_user and writes the
 * sign-in cookies, and Getweixin and IsUserid read the same table by account id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>Readers' WeChat identities (mvc_userweixin) and the WeChat sign-in.</summary>
    public class Mvc_userweixinbll
    {
        /// <summary>The WeChat identity of an account; null when it has none.</summary>
        public static Mvc_userweixin Getweixin(int userid)
        {
            SqlParameter[] p = { new SqlParameter("@userid", SqlDbType.Int) };
            p[0].Value = userid;
            // When one account has several identity rows, order by id makes Rows[0] the one with
            // the lowest id.
            using (DataTable tb = DB.ExecuteReader("select id,userid,openid,nickname,sex,city,province,country,headimgurl,privilege,unionid from mvc_userweixin where userid=@userid order by id", p))
            {
                // Callers get null rather than an empty object, so they must check it before
                // reading fields.
                if (tb.Rows.Count == 0) return null;
                DataRow r = tb.Rows[0];
                Mvc_userweixin w = new Mvc_userweixin();
                w.Id = Fun.Toint(r["id"].ToString());
                w.Userid = Fun.Toint(r["userid"].ToString());
                w.Openid = r["openid"].ToString();
                w.Nickname = r["nickname"].ToString();
                w.Sex = Fun.Toint(r["sex"].ToString());
                w.City = r["city"].ToString();
                w.Province = r["province"].ToString();
                w.Country = r["country"].ToString();
                w.Headimgurl = r["headimgurl"].ToString();
                w.Privilege = r["privilege"].ToString();
                w.Unionid = r["unionid"].ToString();
                return w;
            }
        }

        /// <summary>The number of WeChat identities tied to the account (0: none).</summary>
        public static int IsUserid(int userid)
        {
            SqlParameter[] p = { new SqlParameter("@userid", SqlDbType.Int) };
            p[0].Value = userid;
            return DB.ExecuteScalar("select count(id) from mvc_userweixin where userid=@userid", p);
        }

        /// <summary>The account tied to a WeChat unionid and openid; 0 when there is none.</summary>
        public static int UseridGet(string unionid, string openid)
        {
            SqlParameter[] p = { new SqlParameter("@unionid", SqlDbType.VarChar, 50), new SqlParameter("@openid", SqlDbType.VarChar, 50) };
            p[0].Value = unionid;
            p[1].Value = openid;
            // Both ids must match, and when several rows do, the row with the lowest id decides
            // the account.
            return DB.ExecuteScalar("select top 1 userid from mvc_userweixin where unionid=@unionid and openid=@openid order by id", p);
        }

        static string Str(Dictionary<string, object> model, string key)
        {
            object o;
            // A missing key and a null value both give "", so no value read from the model is ever
            // null; other values, such as a numeric sex, go through ToString.
            return model.TryGetValue(key, out o) && o != null ? o.ToString() : "";
        }

        /// <summary>The WeChat user's details (as WeChat's user info names them) as parameters.</summary>
        static SqlParameter[] Weixinparams(Dictionary<string, object> model, int userid)
        {
            // The same ten parameters serve the insert in Weixinreg and the update in Weixinlogin,
            // where @unionid and @userid only select the row.
            SqlParameter[] p =
            {
                new SqlParameter("@openid", SqlDbType.VarChar, 50), new SqlParameter("@nickname", SqlDbType.NVarChar, 50),
                new SqlParameter("@sex", SqlDbType.TinyInt), new SqlParameter("@city", SqlDbType.VarChar, 50),
                new SqlParameter("@province", SqlDbType.VarChar, 50), new SqlParameter("@country", SqlDbType.VarChar, 50),
                new SqlParameter("@headimgurl", SqlDbType.VarChar, 200), new SqlParameter("@privilege", SqlDbType.VarChar, 300),
                new SqlParameter("@unionid", SqlDbType.VarChar, 50), new SqlParameter("@userid", SqlDbType.Int)
            };
            // Each text value is passed through Fun.left with the size declared for its parameter
            // above.
            p[0].Value = Fun.left(Str(model, "openid"), 50);
            p[1].Value = Fun.left(Str(model, "nickname"), 50);
            // The TinyInt parameter takes a byte, so the text is read as an int and then cast; for
            // example "2" becomes 2.
            p[2].Value = (byte)Fun.Toint(Str(model, "sex"));
            p[3].Value = Fun.left(Str(model, "city"), 50);
            p[4].Value = Fun.left(Str(model, "province"), 50);
            p[5].Value = Fun.left(Str(model, "country"), 50);
            p[6].Value = Fun.left(Str(model, "headimgurl"), 200);
            // Carriage returns, line feeds and spaces are removed before the 300-character cut, so
            // a multi-line value such as "[\r\n  \"a\"\r\n]" is stored as "[\"a\"]".
            p[7].Value = Fun.left(Str(model, "privilege").Replace("\r", "").Replace("\n", "").Replace(" ", ""), 300);
            p[8].Value = Fun.left(Str(model, "unionid"), 50);
            p[9].Value = userid;
            return p;
        }

        /// <summary>Signs the account in (the cookies Account/Signin sets) and counts the sign-in.</summary>
        static void Login(int userid, string unionid)
        {
            SqlParameter[] p = { new SqlParameter("@lastip", SqlDbType.VarChar, 50), new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = Fun.left(Fun.GetIP(), 50);
            p[1].Value = userid;
            // The count is raised inside SQL with logins=logins+1, so each call adds one without
            // reading the total first.
            DB.ExecuteNonQuery("update mvc_user set lasttime=getdate(),lastip=@lastip,logins=logins+1 where id=@id", p);
            Mvc_userreg u = Mvc_userregbll.Userreg(userid, 1);
            string Domain = "";
            // With a configured domain d the cookies are written for ".d" and are shared with its
            // subdomains; with none they stay on the current host.
            if (Fun.Domain != "") Domain = "." + Fun.Domain;
            Usercookie.Savecookie("user_en", u.User.User_en, Domain, true);
            Usercookie.Savecookie("usernick", u.Usernick, Domain, false);
            Usercookie.Savecookie("userid", userid.ToString(), Domain, true);
            Usercookie.Savecookie("jbid", u.User.Jbid.ToString(), Domain, true);
            Packagecookie.Savecookie("packageid", u.Packageid, Domain, true);
            Packagecookie.Savecookie("starttime", u.Starttime, Domain, false);
            Packagecookie.Savecookie("endtime", u.Endtime, Domain, false);
            Usercookie.Savecookie("unionid", unionid, Domain, true);
            Usercookie.SavecookieNopass("memberlogin", "1", Domain, 30);
        }

        /// <summary>Signs in the account tied to the WeChat user, keeping its WeChat details up to date.</summary>
        public void Weixinlogin(Dictionary<string, object> model, int userid)
        {
            // If no row has both this unionid and userid, nothing changes here, yet Login below
            // still signs the account in.
            DB.ExecuteNonQuery("update mvc_userweixin set openid=@openid,nickname=@nickname,sex=@sex,city=@city,province=@province,country=@country,headimgurl=@headimgurl,privilege=@privilege where unionid=@unionid and userid=@userid", Weixinparams(model, userid));
            Login(userid, Str(model, "unionid"));
        }

        /// <summary>
        /// Makes an account for a new WeChat user (named wx_ and the openid, with a password no
        /// one knows; an old account can later be merged into it), ties the WeChat identity to it
        /// and signs it in; userid receives the new account's id.
        /// </summary>
        public void Weixinreg(Dictionary<string, object> model, ref int userid)
        {
            Mvc_userbll userbll = new Mvc_userbll();
            // The user row must come first, because its new id, stored through ref into userid,
            // keys the registration row and the WeChat row below.
            userid = userbll.Insert(Fun.left("wx_" + Str(model, "openid"), 50), Fun.Md5(Guid.NewGuid().ToString()), "", "", 0, 1, 2, Fun.GetIP());
            new Mvc_userregbll().Insert(0, userid, Fun.rep(Str(model, "nickname")), "", 0, "", "", "", "", "", "", "", "", "", "", Str(model, "headimgurl"), "", Fun.Toint(Str(model, "sex")), 0, "", "");
            // Weixinparams receives the new userid, which ties the identity row to the account
            // just created.
            DB.ExecuteNonQuery("insert into mvc_userweixin (openid,nickname,sex,city,province,country,headimgurl,privilege,unionid,userid) values (@openid,@nickname,@sex,@city,@province,@country,@headimgurl,@privilege,@unionid,@userid)", Weixinparams(model, userid));
            Login(userid, Str(model, "unionid"));
        }
    }
}
