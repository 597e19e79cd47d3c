/*
 * Drives the reader side of the site through a Browser session against the shared Site fixture,
 * and checks page text, the plain-text answers of actions and database rows read back with
 * Site.Scalar. Form builds the posted fields. Reader registers a fresh account through the
 * captcha-guarded form and hands its signed-in Browser to other tests. The facts cover
 * registration, profile and password edits, sign-in answers, partner single sign-on signed with
 * MD5, and WeChat login with an encrypted openid. All tests share one database, so each uses its
 * own user names and clears the e_signon table it fills.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Reader accounts: registration, sign-in and out, profile, password, WeChat login, single sign-on.</summary>
    [Collection("site")]
    public class AccountTests
    {
        /// <summary>
        /// Set once from the collection fixture, so every test in the "site" collection talks to
        /// the same running site and database.
        /// </summary>
        readonly Site site;

        public AccountTests(SiteFixture f) { site = f.Site; }

        /// <summary>
        /// Turns alternating name and value arguments into a field map: Form("a", "1", "b", "2")
        /// gives a=1 and b=2. A repeated name keeps its last value, and an odd count throws when
        /// kv[i + 1] is read for the last name.
        /// </summary>
        static Dictionary<string, string> Form(params string[] kv)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
            return d;
        }

        /// <summary>A new reader, registered through the form (with its captcha) and so signed in.</summary>
        public static Browser Reader(Site site, string name)
        {
            Browser b = new Browser(site);
            // Fetches the registration page in this session and checks that its form posts to
            // regsave before anything is posted.
            Assert.Contains("account/regsave", b.Get("/account/reg"));
            // Captcha.Post fills the checkcode field with the code read for this session and
            // posts. A fixed password lets callers sign in again with pw123456, and each name
            // yields its own email and nickname, so distinct names give distinct registrations.
            Assert.Contains("注册成功", Captcha.Post(b, "/account/regsave", Form("username", name, "password", "pw123456",
                "email", name + "@example.com", "usernick", "昵称" + name, "realname", "实名", "sex", "1"), "checkcode"));
            return b;
        }

        [Fact]
        public void RegisterSignInEditProfileChangePasswordAndSignOut()
        {
            Browser b = new Browser(site);
            // The captcha image is requested but its code is not read, and the post with a
            // typed-in code must get the wrong-code message.
            b.GetBytes("/jquery/checkcode");
            Assert.Contains("请输入正确的验证码", b.Post("/account/regsave", Form("checkcode", "ZZZZZ", "username", "reader_a1", "password", "pw123456", "email", "a1@example.com")));
            // The corrected post takes the same code; a code that made an account is not taken again.
            Dictionary<string, string> reg = Form("username", "ab", "password", "pw123456", "email", "a0@example.com");
            // The code is read correctly here, but the two-letter name fails the name check.
            // Captcha.Post leaves the code in reg's checkcode entry, which is why the next plain
            // post can succeed with it.
            Assert.Contains("用户名格式不对", Captcha.Post(b, "/account/regsave", reg, "checkcode"));
            reg["username"] = "reader_a0";
            Assert.Contains("注册成功", b.Post("/account/regsave", reg));
            // The same map with a new name and email: the code already spent on reader_a0 must now
            // be refused.
            reg["username"] = "reader_a00";
            reg["email"] = "a00@example.com";
            Assert.Contains("请输入正确的验证码", b.Post("/account/regsave", reg));
            // Replaces the session with a fresh one registered as reader_a1. Registration leaves
            // it signed in, which the account page shows by linking to mypackage.
            b = Reader(site, "reader_a1");
            Assert.Contains("account/mypackage", b.Get("/account/"));
            Assert.Contains("value=\"reader_a1@example.com\"", b.Get("/account/editinfo"));
            Assert.Contains("资料已保存", b.Post("/account/editinfosave", Form("email", "a1new@example.com", "usernick", "新昵称", "realname", "赵六", "phone", "010-1234", "sex", "0", "birthday", "1990-02-03")));
            string info = b.Get("/account/editinfo");
            Assert.Contains("value=\"a1new@example.com\"", info);
            Assert.Contains("value=\"1990-02-03\"", info);

            // editpasssave answers with a bare keyword: oldpass for a wrong current password and
            // success when it matches. The next test checks that the page turns these keywords
            // into messages.
            Assert.Equal("oldpass", b.Post("/account/editpasssave", Form("oldpass", "wrong", "pass1", "newpw789", "pass2", "newpw789")));
            Assert.Equal("success", b.Post("/account/editpasssave", Form("oldpass", "pw123456", "pass1", "newpw789", "pass2", "newpw789")));
            // After loginout, both the redirect and a later request for a protected page end on
            // the login URL.
            b.Get("/account/loginout");
            Assert.EndsWith("/account/login", b.Url);
            b.Get("/account/editinfo");
            Assert.EndsWith("/account/login", b.Url);

            // signin answers with fixed strings: empty user for a blank name, pass error for the
            // password that was just replaced, no reg for an unknown name, and success for the new
            // password.
            Assert.Equal("empty user", b.Post("/account/signin", Form("username", "", "userpass", "x")));
            Assert.Equal("pass error", b.Post("/account/signin", Form("username", "reader_a1", "userpass", "pw123456")));
            Assert.Equal("no reg", b.Post("/account/signin", Form("username", "nobody_a1", "userpass", "x")));
            Assert.Equal("success", b.Post("/account/signin", Form("username", "reader_a1", "userpass", "newpw789")));
            Assert.Contains("个人资料：reader_a1", b.Get("/account/editinfo"));
            // Expects 2 logins after the registration sign-in and the one successful signin above,
            // so the three refused posts add nothing.
            Assert.Equal(2, Site.Scalar("select logins from mvc_user where user_en='reader_a1'"));
        }

        [Fact]
        public void PasswordPageChecksTheNewPasswordAndHasAMessageForEachAnswer()
        {
            Browser b = Reader(site, "reader_p1");
            string page = b.Get("/account/editpass");
            // The form submits through editpass(this), whose script compares the two new-password
            // fields before posting.
            Assert.Contains("onsubmit=\"return editpass(this)\"", page);
            Assert.Contains("f.pass1.value != f.pass2.value", page);
            // What the action answers, posted as the page's script posts, is an answer the page shows as a message.
            string wrong = b.Post("/account/editpasssave", Form("oldpass", "wrong", "pass1", "new+pw%1", "pass2", "new+pw%1"));
            string right = b.Post("/account/editpasssave", Form("oldpass", "pw123456", "pass1", "new+pw%1", "pass2", "new+pw%1"));
            // Each real answer, plus the keyword empty, must appear in the page's script as a key
            // followed by a quoted message, such as "{ oldpass: '...'". The regex needs a { or a
            // space before the key, so a longer key that only ends in the same word does not
            // match.
            foreach (string answer in new[] { wrong, right, "empty" })
                Assert.Matches("[{ ]" + answer + ": '[^']+'", page);
        }

        [Fact]
        public void PartnerSignedUserAuthSignsInAndAWrongSignatureIsRefused()
        {
            // With e_signon empty, single sign-on has no settings, and userauth answers with the
            // not-configured text even for a well-formed request.
            Site.Sql("delete from e_signon");
            Assert.Contains("单一登录参数未设置", new Browser(site).Post("/services/userauth", Form("UserName", "sso_user", "Md5Auth", Md5("Key=&UserName=sso_user"))));
            // Once a key row exists, the signature must be the MD5 hex of
            // "Key=<signkey>&UserName=<name>". The finally block empties the table again, so later
            // tests find no settings.
            Site.Sql("insert into e_signon (signkey,userurl) values ('partner-key-1','')");
            try
            {
                Browser b = new Browser(site);
                // A signature made with another key gets key error and leaves the session signed
                // out, so mypackage redirects to login.
                Assert.Equal("key error", b.Post("/services/userauth", Form("UserName", "sso_user", "Md5Auth", Md5("Key=other&UserName=sso_user"))));
                b.Get("/account/mypackage");
                Assert.EndsWith("/account/login", b.Url);
                // The correct signature signs sso_user into this session and opens mypackage.
                // userexit then signs it out again.
                Assert.Equal("UserAuth Success", b.Post("/services/userauth", Form("UserName", "sso_user", "Md5Auth", Md5("Key=partner-key-1&UserName=sso_user"))));
                Assert.Contains("选择套餐", b.Get("/account/mypackage"));
                Assert.Equal("UserExit Success", b.Get("/services/userexit"));
                b.Get("/account/mypackage");
                Assert.EndsWith("/account/login", b.Url);
            }
            finally { Site.Sql("delete from e_signon"); }
        }

        /// <summary>
        /// Lower-case hex of the MD5 of the UTF-8 bytes. BitConverter gives pairs like "0A-1B",
        /// then the hyphens are dropped and the letters lowered.
        /// </summary>
        static string Md5(string s)
        {
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(s))).Replace("-", "").ToLower();
        }

        [Fact]
        public void WeixinLoginWithMatchingEncryptedOpenidCreatesAndSignsInItsReader()
        {
            // Reads EncryptKey from the site's own web.config under Site.Root, so the encrypted
            // openid is made with the key the site is configured with.
            string key = XDocument.Load(Path.Combine(Site.Root, "src", "web.config")).Descendants("add").First(a => (string)a.Attribute("key") == "EncryptKey").Attribute("value").Value;
            string userinfo = "{\"openid\":\"o_wx_t1\",\"unionid\":\"u_wx_t1\",\"nickname\":\"微信读者\",\"sex\":1,\"city\":\"Beijing\",\"privilege\":[]}";
            Browser b = new Browser(site);
            // enopenid encrypts a different openid than the one in userinfo. The login must be
            // refused, and no WeChat row may be written for this unionid.
            b.Post("/Jqueryfile/Weixinlogin.aspx", Form("userinfo", userinfo, "enopenid", FeiShareLibrary.Fun.Encrypt("o_wx_other", key), "fromurl", "/account/mypackage"));
            Assert.Equal(0, Site.Scalar("select count(*) from mvc_userweixin where unionid='u_wx_t1'"));

            // With matching openids the post follows fromurl to mypackage. It creates a reader
            // named "wx_" plus the openid, links it through a row keyed by the unionid, and uses
            // the WeChat nickname as the profile nickname.
            Assert.Contains("选择套餐", b.Post("/Jqueryfile/Weixinlogin.aspx", Form("userinfo", userinfo, "enopenid", FeiShareLibrary.Fun.Encrypt("o_wx_t1", key), "fromurl", "/account/mypackage")));
            Assert.EndsWith("/account/mypackage", b.Url);
            Assert.Contains("value=\"微信读者\"", b.Get("/account/editinfo"));
            int userid = Site.Scalar("select userid from mvc_userweixin where unionid='u_wx_t1'");
            Assert.Equal(1, Site.Scalar("select count(*) from mvc_user where id=" + userid + " and user_en='wx_o_wx_t1'"));

            // The same WeChat user again signs in to the same account.
            Browser again = new Browser(site);
            // A fresh session signs in with the same details. The unionid row count stays at 1, so
            // no second account is made.
            again.Post("/Jqueryfile/Weixinlogin.aspx", Form("userinfo", userinfo, "enopenid", FeiShareLibrary.Fun.Encrypt("o_wx_t1", key), "fromurl", "/account/editinfo"));
            Assert.Contains("个人资料：wx_o_wx_t1", again.Get("/account/editinfo"));
            Assert.Equal(1, Site.Scalar("select count(*) from mvc_userweixin where unionid='u_wx_t1'"));
            // fromurl may also be an absolute URL on the site's own host and port, and the post
            // still lands on the profile page.
            Assert.Contains("个人资料：wx_o_wx_t1", again.Post("/Jqueryfile/Weixinlogin.aspx", Form("userinfo", userinfo, "enopenid", FeiShareLibrary.Fun.Encrypt("o_wx_t1", key), "fromurl", "http://127.0.0.1:" + site.Port + "/account/editinfo")));

            // WeChat users whose details carry no unionid each get their own account.
            foreach (string openid in new[] { "o_wx_n1", "o_wx_n2" })
                Assert.Contains("个人资料：wx_" + openid, new Browser(site).Post("/Jqueryfile/Weixinlogin.aspx", Form("userinfo", "{\"openid\":\"" + openid + "\",\"nickname\":\"无<名>\"}",
                    "enopenid", FeiShareLibrary.Fun.Encrypt(openid, key), "fromurl", "/account/editinfo")));
            // Their nicknames are stored escaped, as registration stores a typed one (the management lists print it as stored).
            Assert.Equal(2, Site.Scalar("select count(*) from mvc_userreg where usernick='无&lt;名&gt;'"));
        }
    }
}
