/*
 * Tests play an anonymous reader posting to the public forms and check each result in the reply
 * text, the database and, for the guestbook, a mail file on disk. Captcha-guarded forms are posted
 * once with a wrong code and then through Captcha.Post. Further posts show whether a code stays
 * valid after a validation failure and whether it is used up once something is stored. A second
 * group posts fields percent-encoded the way js/reader.js sends them, and checks how markup and
 * punctuation come back on the pages and in the rows. The remaining tests cover the about page,
 * e-mail sign-up, and comments with replies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>Reader input: about pages, contributions, guestbook, e-mail sign-up, comments.</summary>
    [Collection("site")]
    public class ReaderInputTests
    {
        readonly Site site;

        public ReaderInputTests(SiteFixture f) { site = f.Site; }

        /// <summary>
        /// Same key/value pairing as in the other test classes: a later duplicate key overwrites.
        /// </summary>
        static Dictionary<string, string> Form(params string[] kv)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
            return d;
        }

        [Fact]
        public void AboutPageShowsItsText()
        {
            // The about entry is inserted directly and addressed by its classen slug.
            Site.Sql("insert into mvc_corp (classname,classen,content,parentid,parentpath,sortid) values ('本报介绍','intro-t1','<p>本报创刊于二〇三一年</p>',0,'0',1)");
            string page = new Browser(site).Get("/about/intro-t1");
            Assert.Contains("<h1>本报介绍</h1>", page);
            Assert.Contains("<p>本报创刊于二〇三一年</p>", page);
        }

        [Fact]
        public void ContributionWithFileIsStoredAndTheFileSaved()
        {
            Browser b = new Browser(site);
            Assert.Contains("about/tougaosave", b.Get("/about/contribute"));
            string up = "/Jqueryfile/Docup.aspx?inputname=doc&extname=doc,txt";
            // The upload page accepts doc and txt; its reply names the saved file in an upurl
            // span, whose path is resolved under src in Site.Root to read the file back.
            string result = b.Submit(up, b.Get(up), null, Form(), new Dictionary<string, Tuple<string, byte[]>> { { "upfile", Tuple.Create("稿件.doc", Encoding.UTF8.GetBytes("投稿正文")) } });
            string url = Regex.Match(result, "<span id=\"upurl\">([^<]+)</span>").Groups[1].Value;
            Assert.Equal("投稿正文", File.ReadAllText(Path.Combine(Site.Root, "src", url.TrimStart('/'))));
            // Only the listed document types are taken: a page the server would run is refused.
            Assert.Contains("只能上传", b.Submit(up, b.Get(up), null, Form(), new Dictionary<string, Tuple<string, byte[]>> { { "upfile", Tuple.Create("x.aspx", new byte[] { 60 }) } }));

            // Fetching the captcha image starts a code for this session, so the fixed value posted
            // next is refused.
            b.GetBytes("/jquery/checkcode");
            Dictionary<string, string> form = Form("checkcode", "XXXX", "title", "一篇来稿", "detail", "来稿正文", "doc", url, "contactman", "李四", "tel", "123", "email", "lisi@example.com");
            Assert.Contains("请输入正确的验证码", b.Post("/about/tougaosave", form));
            form["title"] = "";
            // With a valid code, the empty title is what gets refused.
            Assert.Equal("empty title", Captcha.Post(b, "/about/tougaosave", form, "checkcode"));
            form["title"] = "一篇来稿";
            // The same code is still taken after a validation failure, so a plain post now
            // succeeds.
            Assert.Equal("success", b.Post("/about/tougaosave", form));
            Assert.Equal(1, Site.Scalar("select count(*) from e_article where title='一篇来稿' and fordoc='" + url + "' and contact='李四'"));
            // Once a contribution is stored, its code is used up; with a fresh code the duplicate
            // is reported as already saved.
            Assert.Contains("请输入正确的验证码", b.Post("/about/tougaosave", form));
            Assert.Equal("have save", Captcha.Post(b, "/about/tougaosave", form, "checkcode"));
            Browser a = Admin.Login(site, "admin", "123456");
            string edit = a.Get("/admin/Tougaoedit.aspx?id=" + Site.Scalar("select id from e_article where title='一篇来稿'"));
            string link = Regex.Match(edit, "<a href=\"([^\"]+)\" target=\"_blank\">下载</a>").Groups[1].Value;
            // The download link is relative, so it is resolved against the edit page's own URL.
            Assert.Equal("投稿正文", Encoding.UTF8.GetString(a.GetBytes(new Uri(new Uri(a.Url), link).AbsoluteUri)));

            // In the skin whose form asks for sign-in, a signed-in reader's page is not given to a visitor.
            Browser reader = AccountTests.Reader(site, "author_c1"), visitor = new Browser(site);
            // The skin is chosen by cookie, so both browsers get the same skin.
            reader.SetCookie("skinname", "dali");
            visitor.SetCookie("skinname", "dali");
            Assert.Contains("about/tougaosave", reader.Get("/about/contribute"));
            visitor.Get("/about/contribute");
            // A visitor is redirected to sign-in rather than shown the form.
            Assert.Contains("/account/login", visitor.Url);
        }

        [Fact]
        public void GuestbookMessageWithTheRightCaptchaIsStoredAndMailed()
        {
            Browser b = new Browser(site);
            Assert.Contains("liuyan/addsave", b.Get("/liuyan"));
            b.GetBytes("/jquery/checkcode");
            Dictionary<string, string> form = Form("verifyCode", "ZZZZZ", "contact", "王留言", "email", "w@example.com", "des", "请问何时出版下一期？");
            Assert.Contains("请输入正确的验证码", b.Post("/liuyan/addsave", form));
            form["des"] = "太短";
            Assert.Contains("留言内容太少", Captcha.Post(b, "/liuyan/addsave", form, "verifyCode"));
            form["des"] = "请问何时出版下一期？";
            // The corrected post takes the same code; a code that stored a message is not taken again.
            Assert.Contains("留言成功", b.Post("/liuyan/addsave", form));
            Assert.Contains("请输入正确的验证码", b.Post("/liuyan/addsave", form));
            Assert.Equal(1, Site.Scalar("select count(*) from mvc_msg where contact='王留言'"));

            // Mail is delivered as files in this folder; the loop polls up to 50 times with 200 ms
            // between passes, about 10 s, because sending is not awaited.
            string box = Path.Combine(Site.Root, "run-test", "site", "mail", "new");
            string mail = null;
            for (int i = 0; i < 50 && mail == null; i++, Thread.Sleep(200))
                foreach (string f in Directory.GetFiles(box))
                {
                    string text = File.ReadAllText(f);
                    // The body follows the first blank line and is base64 of UTF-8; line breaks
                    // are stripped before decoding.
                    string body = text.Substring(text.IndexOf("\n\n") + 2).Replace("\n", "").Replace("\r", "");
                    if (Encoding.UTF8.GetString(Convert.FromBase64String(body)).Contains("请问何时出版下一期？")) mail = text;
                }
            Assert.NotNull(mail);
            Assert.Contains("X-RcptTo: webmaster@localhost", mail);
        }

        [Fact]
        public void GuestbookAndContributionPostedEncodedAsTheirPagesPostKeepTheirText()
        {
            // Only angle brackets are escaped in storage; plus signs and the percent sign survive
            // because each value is percent-encoded before posting.
            const string text = "C++ a+b 100% <b>粗</b>", stored = "C++ a+b 100% &lt;b&gt;粗&lt;/b&gt;";
            Browser b = new Browser(site);
            Assert.Contains("encodeURIComponent", b.Get("/js/reader.js"));
            Assert.Contains("onsubmit=\"return postencoded(this)\"", b.Get("/liuyan"));
            // The name field additionally escapes the apostrophe as &#39;.
            const string name = "O&#39;Brien &lt;b&gt;粗&lt;/b&gt;";
            Assert.Contains("留言成功", Captcha.Post(b, "/liuyan/addsave", Encoded("contact", "O'Brien <b>粗</b>", "des", text), "verifyCode"));
            // Messages are hidden until isshow is set, so it is set here for the public list to
            // show this one.
            Site.Sql("update mvc_msg set isshow=1 where contact='" + name + "'");
            string page = b.Get("/liuyan");
            Assert.Contains("<p>" + stored + "</p>", page);
            Assert.Contains("<strong>" + name + "</strong>", page);
            Assert.Contains("<td>" + name + "</td>", Admin.Login(site, "admin", "123456").Get("/admin/Msgmanage.aspx"));

            Assert.Contains("onsubmit=\"return postencoded(this)\"", b.Get("/about/contribute"));
            Assert.Equal("success", Captcha.Post(b, "/about/tougaosave", Encoded("title", text, "detail", text, "contactman", "加号作者", "tel", "+86 10", "email", "plus@example.com"), "checkcode"));
            Assert.Equal(1, Site.Scalar("select count(*) from e_article where contact='加号作者' and tel='+86 10' and title='" + stored + "' and [content]='" + stored + "'"));
        }

        /// <summary>Fields as js/reader.js posts them: each value encoded with encodeURIComponent.</summary>
        static Dictionary<string, string> Encoded(params string[] kv)
        {
            Dictionary<string, string> d = Form(kv);
            // The keys are copied with ToList before values are replaced; each value is escaped,
            // e.g. "a+b" becomes "a%2Bb".
            foreach (string k in d.Keys.ToList()) d[k] = Uri.EscapeDataString(d[k]);
            return d;
        }

        [Fact]
        public void EmailSignUpFormStoresTheAddressOnceForTheManagersList()
        {
            Paper p = new Paper("2034-01-16", "E");
            Browser b = new Browser(site);
            // The sign-up form is found on a paper page and its action read from it, so the test
            // posts wherever the page points.
            Match form = Regex.Match(b.Get(p.Path), "<form method=\"post\" action=\"([^\"]+)\" onsubmit=\"return postencoded\\(this\\)\"><p>邮件订阅：<input type=\"text\" name=\"s_email\"");
            Assert.True(form.Success);
            string action = form.Groups[1].Value;
            Assert.Equal("success", b.Post(action, Encoded("s_email", "sub1@example.com")));
            // A second sign-up for the same address, even sent unencoded, is reported as already
            // saved; a string without @ fails the format check.
            Assert.Equal("have save", b.Post(action, Form("s_email", "sub1@example.com")));
            Assert.Equal("format error", b.Post(action, Form("s_email", "sub1-at-example")));
            Assert.Equal(1, Site.Scalar("select count(*) from e_reader where email='sub1@example.com'"));
            Assert.Contains("<td>sub1@example.com</td>", Admin.Login(site, "admin", "123456").Get("/admin/Dingyuemanage.aspx"));
        }

        [Fact]
        public void CommentAndReplyShowUnderTheArticle()
        {
            Site.Sql("insert into e_eachqi (totalqi,y_qi,issuedate,isshow) values (41,41,'2031-06-01',1)");
            int qi = Site.Scalar("select max(id) from e_eachqi");
            Site.Sql("insert into mvc_info (title,isshow) values ('可评论的文章',1)");
            // The comment target is an e_news row tied to the new issue and article; its id is the
            // newsid posted below.
            Site.Sql("insert into e_news (infoid,qiid,issuedate) values ((select max(id) from mvc_info)," + qi + ",'2031-06-01')");
            int news = Site.Scalar("select max(id) from e_news");
            Browser b = new Browser(site);
            string ids = "qiid=" + qi + "&newsid=" + news;
            Dictionary<string, string> form = Form("qiid", qi.ToString(), "editionid", "0", "newsid", news.ToString(), "author1", "读者甲", "content1", "", "point", "4");
            Assert.Contains("评论内容不能为空", b.Post("/comment/addcommentsave", form));
            form["content1"] = "写得真好";
            Assert.Contains("评论发表成功", b.Post("/comment/addcommentsave", form));
            // Repeating the same comment is refused.
            Assert.Contains("请不要发表重复评论", b.Post("/comment/addcommentsave", form));
            int ping = Site.Scalar("select max(id) from e_ping where newsid=" + news);
            // A reply names its comment by pingid; with no signature it is refused.
            form["pingid"] = ping.ToString();
            form["content1"] = "谢谢夸奖";
            form["author1"] = "";
            Assert.Contains("署名不能为空", b.Post("/comment/addreplysave", form));
            form["author1"] = "编辑部";
            Assert.Contains("回复发表成功", b.Post("/comment/addreplysave", form));

            string block = b.Get("/comment/pagecomment?" + ids);
            Assert.Contains("写得真好", block);
            Assert.Contains("<strong>编辑部</strong> 回复：谢谢夸奖", block);
            // The average is 4.00 from one rating: the reply is posted with the same point field
            // but is not counted.
            Assert.Contains("平均评分：4.00（1人）", block);
            string full = b.Get("/comment?qi=" + qi + "&ns=" + news);
            Assert.Contains("可评论的文章</a>", full);
            Assert.Contains("写得真好", full);
        }
    }
}
