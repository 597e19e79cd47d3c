/*
 * Signs in to the management area through its captcha-guarded login, using Admin to post
 * MD5-hashed passwords and Browser.Submit to post back WebForms pages through a named button. It
 * then checks the resulting pages, redirects and database rows. Tests seed rows into the shared
 * database with Site.Sql and read results with Site.Scalar. Manager passwords are stored as the
 * hash of the hash that the login page posts. The facts cover login refusals, the menu and log,
 * paging, page pictures, a manager's own password change, client validators, menu entries, edition
 * limits, and roles without rights being sent to Noright.aspx.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>The management area's shell: login, menu, own password, menu entries, log.</summary>
    [Collection("site")]
    public class AdminShellTests
    {
        readonly Site site;

        public AdminShellTests(SiteFixture f) { site = f.Site; }

        [Fact]
        public void AdminRequiresLoginAndRefusesWrongCaptchaAndEmptyPassword()
        {
            Browser b = new Browser(site);
            // An anonymous request for a management page ends on the login page. That page's HTML
            // is then reused as the form to submit.
            string page = b.Get("/admin/Adminmanage.aspx");
            Assert.Contains("/admin/login/Default.aspx", b.Url);
            // The captcha image is fetched but not read, and the typed-in code must be answered
            // with the wrong-captcha text.
            b.GetBytes("/admin/login/CheckCode.aspx");
            page = b.Submit("/admin/login/Default.aspx", page, "Login", new Dictionary<string, string> {
                { "adminuser_txt", "admin" }, { "adminpass_txt", Admin.Hash("123456") }, { "checkcode_txt", "ZZZZZ" } });
            Assert.Contains("验证码错误！", page);
            // Admin.Post retries until the captcha is read correctly, so this refusal comes from
            // the empty password and not from the code.
            Assert.Contains("用户名和密码不能为空！", Admin.Post(b, "admin", ""));
        }

        [Fact]
        public void LoginShowsMenuAndLogsIt()
        {
            // Admin.Login asserts that the login page reported no wrong name or password. It
            // returns the signed-in session.
            Browser b = Admin.Login(site, "admin", "123456");
            string page = b.Get("/admin/default.aspx");
            Assert.Contains("管理首页", page);
            Assert.Contains("Termmanage.aspx", page);
            page = b.Get("/admin/Logmanage.aspx");
            // The successful sign-in is written to the log, so the log page must show the success
            // entry.
            Assert.Contains("登录成功", page);
        }
    
        [Fact]
        public void LogGoBoxAndGuestbookPagerShowThePageAskedFor()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            StringBuilder sql = new StringBuilder();
            // Inserts 40 numbered log entries and 40 guestbook messages in one batch. The
            // two-digit numbering from ToString("00") keeps one number from being a prefix of
            // another, as 1 would be of 10 to 19.
            for (int i = 1; i <= 40; i++)
                sql.Append("insert into mvc_log (logtype,username,logcon) values (1,'admin','翻页日志" + i.ToString("00") + "');"
                    + "insert into mvc_msg (contact,des) values ('翻页留言" + i.ToString("00") + "','请问何时出版');");
            Site.Sql(sql.ToString());
            // Posts 2 in the log page's go-to box through Submithao. The answer must mark 2 as the
            // current page, and entry 08 must fall on it while 09 does not.
            string page = b.Submit("/admin/Logmanage.aspx?logtype=1", b.Get("/admin/Logmanage.aspx?logtype=1"), "Submithao", new Dictionary<string, string> { { "gopage", "2" } });
            Assert.Contains("<strong>2</strong>", page);
            Assert.Contains("翻页日志08", page);
            Assert.DoesNotContain("翻页日志09", page);
            // A negative number in the role list's go-to box must still render a page that shows
            // its position text.
            Assert.Contains("目前是第", b.Submit("/admin/Adminjbmanage.aspx", b.Get("/admin/Adminjbmanage.aspx"), "Submithao", new Dictionary<string, string> { { "gopage", "-2" } }));
            page = b.Get("/admin/Msgmanage.aspx");
            // Follows the guestbook pager's own page-2 link. The href is HTML-encoded in the
            // markup, so it is decoded before it is requested.
            page = b.Get("/admin/" + WebUtility.HtmlDecode(Regex.Match(page, "href=\"(Msgmanage.aspx[^\"]*pg=2)\"").Groups[1].Value));
            Assert.Contains("<strong>2</strong>", page);
            Assert.Contains("翻页留言22", page);
            Assert.DoesNotContain("翻页留言23", page);
        }

        [Fact]
        public void ManagementPagesShowNoBrokenPicture()
        {
            // Seeds rows that make the pages draw their icons: a picture article with a video URL
            // for the news list, a province with a child city for the area tree and City.aspx, and
            // below, files of several types plus a subfolder for DirBrowse.
            Site.Sql("insert into mvc_info (title,ispic,tvurl) values ('图标文章',1,'http://127.0.0.1/v.mp4')");
            Site.Sql("insert into e_news (infoid,qiid) values ((select max(id) from mvc_info),0)");
            Site.Sql("insert into mvc_infopic (infoid,picurl) values ((select max(id) from mvc_info),'Savedata/upfile/icon.gif')");
            Site.Sql("insert into mvc_area (areaid,cnname,parentid,depth,parentpath) values (9901,'图标省',0,0,'0')");
            Site.Sql("insert into mvc_area (areaid,cnname,parentid,depth,parentpath) values (9902,'图标市',9901,1,'0,9901')");
            string dir = Path.Combine(Site.Root, "src", "Savedata", "icons-t");
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            foreach (string f in new[] { "a.pdf", "a.jpg", "a.gif", "a.txt" }) File.WriteAllText(Path.Combine(dir, f), "x");
            Browser b = Admin.Login(site, "admin", "123456");
            string pages = b.Get("/admin/Newsmanage.aspx") + b.Get("/admin/DirBrowse.aspx?fpath=/Savedata/icons-t") + b.Get("/admin/Citymanage.aspx")
                + b.Post("/admin/jquery/City.aspx", new Dictionary<string, string> { { "p", "9901" } });
            HashSet<string> pictures = new HashSet<string>();
            // Collects every img src across the four pages into a set, so a picture drawn many
            // times is fetched only once.
            foreach (Match m in Regex.Matches(pages, "<img[^>]*src=\"([^\"]+)\"")) pictures.Add(m.Groups[1].Value);
            // Each of these icons must be among the collected sources, so a page that stops
            // drawing one fails here instead of passing with fewer pictures.
            foreach (string name in new[] { "image.gif", "tv.gif", "conimage.png", "pdf.jpg", "jpg.jpg", "gif.jpg", "file.jpg", "di.jpg", "tree/jia.gif", "tree/jian.gif" })
                Assert.Contains("images/" + name, pictures);
            foreach (string src in pictures)
            {
                // Resolves each src against /admin/ as a browser would, so relative paths are
                // checked as they are served. Each must answer 200, and the src is the failure
                // message.
                b.GetBytes(new Uri(new Uri("http://127.0.0.1:" + site.Port + "/admin/"), src).AbsoluteUri);
                Assert.True(b.Status == 200, src);
            }
        }

        [Fact]
        public void ChangedPasswordLogsIn()
        {
            // The stored password is MD5 applied twice, because the login form posts one hash and
            // the table holds that hash hashed again.
            Site.Sql("insert into mvc_admin (adminuser,adminname,adminpass,jbid) values ('editor','编辑','" + Admin.Hash(Admin.Hash("old-pass")) + "',1)");
            Browser b = Admin.Login(site, "editor", "old-pass");
            string page = b.Get("/admin/Adminpass.aspx");
            Assert.Contains("editor", page);
            // Both new-password fields carry the hash of the new password, matching what
            // Admin.Login later posts.
            page = b.Submit("/admin/Adminpass.aspx", page, "Add", new Dictionary<string, string> {
                { "adminpass_txt", Admin.Hash("new-pass") }, { "adminpassI_txt", Admin.Hash("new-pass") } });
            Assert.Contains("修改成功", page);
            // Admin.Login asserts success, so signing in with the new password shows that the
            // change was stored.
            Admin.Login(site, "editor", "new-pass");
        }

        [Fact]
        public void FormsSendTheirValidatorsToABrowser()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            // A desktop browser user agent makes WebForms send client-side validation script. The
            // validator declarations and WebForm_OnSubmit must then appear in the page.
            b.UserAgent = "Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0.0.0 Safari/537.36";
            string page = b.Get("/admin/Adminpass.aspx");
            Assert.Contains("ctl00_ContentPlaceHolder1_RequiredFieldValidator5.errormessage = \"确认密码不能为空\"", page);
            Assert.Contains("ctl00_ContentPlaceHolder1_CompareValidator1.controltocompare = \"ctl00_ContentPlaceHolder1_adminpass_txt\"", page);
            Assert.Contains("WebForm_OnSubmit", page);
            // Loads the validator script from the WebResource.axd URL found in the page, decoded
            // from its HTML form, and requires it to define RequiredFieldValidatorEvaluateIsValid.
            Assert.Contains("RequiredFieldValidatorEvaluateIsValid", b.Get(WebUtility.HtmlDecode(Regex.Match(page, "src=\"(/WebResource.axd[^\"]+)\"").Groups[1].Value)));
        }

        [Fact]
        public void MenuEntryAddedShows()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            string page = b.Get("/admin/Adminmenuadd.aspx");
            page = b.Submit("/admin/Adminmenuadd.aspx", page, "Add", new Dictionary<string, string> {
                { "classname_txt", "测试导航" }, { "sortid_txt", "9" } });
            Assert.Contains("导航添加成功", page);
            Assert.Contains("测试导航", b.Get("/admin/Adminmenumanage.aspx"));
        }

        [Fact]
        public void FreeEditionRefusesManagerAndRoleChanges()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            string page = b.Get("/admin/Adminmanage.aspx");
            // Adding a manager is answered with a link to ProductLimit.aspx?from=5, whose page
            // says manager management is unsupported. Adding a role gives from=4. Neither action
            // writes a row, so no manager named third exists afterwards.
            page = b.Submit("/admin/Adminmanage.aspx", page, "Add", new Dictionary<string, string> {
                { "adminuser_txt", "third" }, { "adminname_txt", "三" }, { "adminpass_txt", Admin.Hash("x") }, { "adminpassI_txt", Admin.Hash("x") } });
            Assert.Contains("ProductLimit.aspx?from=5", page);
            Assert.Contains("不支持管理员管理", b.Get("/admin/ProductLimit.aspx?from=5"));
            page = b.Get("/admin/Adminjbmanage.aspx");
            page = b.Submit("/admin/Adminjbmanage.aspx", page, "Add", new Dictionary<string, string> { { "jbname_txt", "编辑" } });
            Assert.Contains("ProductLimit.aspx?from=4", page);
            Assert.Equal(0, Site.Scalar("select count(*) from mvc_admin where adminuser='third'"));
        }
    
        [Fact]
        public void ManagerAccountsBehindTheEditionCheck()
        {
            // Calls Mvcbll.Mvc_admin directly, bypassing the pages that stop at the edition check,
            // to show that inserting and updating managers works at that layer.
            Mvcbll.Mvc_admin accounts = new Mvcbll.Mvc_admin();
            accounts.Insert("fourth", "四", Admin.Hash(Admin.Hash("four")), 1);
            int id = Site.Scalar("select id from mvc_admin where adminuser='fourth'");
            // Update_nopass changes the name and role but leaves the password alone. Update then
            // replaces the password too, and the final login confirms it.
            accounts.Update_nopass("fourth", "肆", 2, id);
            Assert.Equal(2, Site.Scalar("select jbid from mvc_admin where id=" + id));
            accounts.Update("fourth", "肆", Admin.Hash(Admin.Hash("five")), 1, id);
            Admin.Login(site, "fourth", "five");
        }

        [Fact]
        public void RoleWithoutTheRightIsRefused()
        {
            // A role with adminsee 0 and an empty menus list. guest takes the newest role id,
            // which is this role as long as no other role is inserted in between.
            Site.Sql("insert into mvc_adminjb (jbname,adminsee,menus) values ('reader',0,'')");
            Site.Sql("insert into mvc_admin (adminuser,adminname,adminpass,jbid) values ('guest','客','" + Admin.Hash(Admin.Hash("guest")) + "',(select max(id) from mvc_adminjb))");
            Browser b = Admin.Login(site, "guest", "guest");
            string page = b.Get("/admin/Adminmanage.aspx");
            Assert.Contains("/admin/Noright.aspx", b.Url);
            Assert.Contains("您没有此项操作的权限", page);
            Assert.DoesNotContain("Termmanage.aspx", page);
            // A postback to ResetApp's button also ends on Noright, as do the package page's
            // update and the subscription mail send below.
            b.Submit("/admin/ResetApp.aspx", b.Get("/admin/ResetApp.aspx"), "Button1", new Dictionary<string, string>());
            Assert.Contains("/admin/Noright.aspx", b.Url);
            Site.Sql("insert into e_package (pname,pfee) values ('访客套餐',1)");
            string package = "/admin/Packageedit.aspx?id=" + Site.Scalar("select max(id) from e_package");
            b.Submit(package, b.Get(package), "update_userdate", new Dictionary<string, string>());
            Assert.Contains("/admin/Noright.aspx", b.Url);
            // Gives guest an SMTP account pointing at the test Mailbox server, so an allowed send
            // would be delivered there. Mailbox.Find finding nothing shows that no mail went out.
            Site.Sql("insert into e_smtp (adminid,smtpchen,smtpemail,smtpserver,smtppass) values ((select id from mvc_admin where adminuser='guest'),'客','guest@localhost','" + Mailbox.Server + "','')");
            b.Submit("/admin/Dingyueemail.aspx", b.Get("/admin/Dingyueemail.aspx"), "Sendto", new Dictionary<string, string> {
                { "toemail_txt", "anyone@example.com" }, { "title_txt", "无权直接发送" }, { "htmltype_txt", "0" } });
            Assert.Contains("/admin/Noright.aspx", b.Url);
            Assert.Empty(Mailbox.Find("无权直接发送"));
        }
    }
}
