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
            for (int i = 0; i < 5; i++)
            {
                string page = b.Get("/admin/login/Default.aspx");
                string code = Captcha.Read(b.GetBytes("/admin/login/CheckCode.aspx"));
                page = b.Submit("/admin/login/Default.aspx", page, "Login", new Dictionary<string, string> {
                    { "adminuser_txt", user }, { "adminpass_txt", Hash(password) }, { "checkcode_txt", code } });
                if (!page.Contains("验证码错误")) 
                {
                    Assert.DoesNotContain("用户名或密码错误", page);
                    return b;
                }
            }
            throw new Exception("the captcha was not read");
        }
    }
}
