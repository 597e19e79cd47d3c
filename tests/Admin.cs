using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace Tests
{
    /// <summary>Signs a manager in as the login page's script does: the password posted as its MD5 hash.</summary>
    public static class Admin
    {
        public static string Hash(string password)
        {
            using (MD5 md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(password))).Replace("-", "").ToLower();
        }

        public static Browser Login(Site site, string user, string password)
        {
            Browser b = new Browser(site);
            Assert.DoesNotContain("用户名或密码错误", Post(b, user, password == "" ? "" : Hash(password)));
            return b;
        }

        /// <summary>Posts the login form with the captcha read off its image, again while it is misread.</summary>
        public static string Post(Browser b, string user, string postedpass)
        {
            for (int i = 0; i < 8; i++)
            {
                string page = b.Get("/admin/login/Default.aspx");
                string code = Captcha.Read(b.GetBytes("/admin/login/CheckCode.aspx"));
                page = b.Submit("/admin/login/Default.aspx", page, "Login", new Dictionary<string, string> {
                    { "adminuser_txt", user }, { "adminpass_txt", postedpass }, { "checkcode_txt", code } });
                if (!page.Contains("验证码错误")) return page;
            }
            throw new Exception("the captcha was not read");
        }
    }
}
