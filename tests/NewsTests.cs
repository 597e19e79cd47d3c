/*
 * Checks the newspaper admin pages by logging in through a Browser, submitting their forms and
 * reading rows back with Site.Scalar, while public article addresses are read with a plain
 * Browser. Issue and Article insert rows directly and take each new id as max(id), which holds
 * only because tests in the site collection run one at a time against the same database. Each test
 * that needs an issue passes its own totalqi, so the issue, its day and its pages are its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>Articles of a page, article categories, sensitive keywords and the CMS push (issue 7).</summary>
    [Collection("site")]
    public class NewsTests
    {
        readonly Site site;

        public NewsTests(SiteFixture f) { site = f.Site; }

        /// <summary>An issue with two pages; returns the ids "qiid,page1,page2".</summary>
        internal static int[] Issue(int totalqi)
        {
            // The day is totalqi % 28 + 1, which stays within 1 to 28 and so is valid in March:
            // 701 gives day 2 and issuedate '2021-03-02', and 704 gives day 5, which is why the
            // add test reads its article under /content/2021-03/05/.
            Site.Sql("insert into e_eachqi (totalqi,nowyear,nowmonth,nowday,issuedate,isshow) values (" + totalqi + ",2021,3," + (totalqi % 28 + 1) + ",'2021-03-" + (totalqi % 28 + 1).ToString("00") + "',1)");
            int qiid = Site.Scalar("select max(id) from e_eachqi");
            Site.Sql("insert into e_eachedition (qiid,numberid,pagetitle) values (" + qiid + ",1,'要闻')");
            Site.Sql("insert into e_eachedition (qiid,numberid,pagetitle) values (" + qiid + ",2,'综合')");
            // Both pages are taken from the latest edition id, the first being one below it, so
            // the two inserts must get consecutive ids with nothing inserted between them.
            int page1 = Site.Scalar("select max(id) from e_eachedition") - 1;
            return new[] { qiid, page1, page1 + 1 };
        }

        /// <summary>An article not yet placed; returns its e_news id.</summary>
        static int Article(int qiid)
        {
            // The article is an info row with an empty title plus an e_news row pointing at it and
            // the issue; with no e_newsban row it sits on no page yet.
            Site.Sql("insert into mvc_info (title,isshow) values ('',1)");
            Site.Sql("insert into e_news (infoid,qiid) values (" + Site.Scalar("select max(id) from mvc_info") + "," + qiid + ")");
            return Site.Scalar("select max(id) from e_news");
        }

        /// <summary>
        /// Logs in anew, loads the edit form and submits it through its Add button with the given
        /// fields and files; the reply is handed back through answer and the logged-in Browser is
        /// returned for further requests.
        /// </summary>
        static Browser Save(Site site, int newsid, Dictionary<string, string> values, Dictionary<string, Tuple<string, byte[]>> files, out string answer)
        {
            Browser b = Admin.Login(site, "admin", "123456");
            string page = b.Get("/admin/Newsedit.aspx?id=" + newsid);
            answer = b.Submit("/admin/Newsedit.aspx?id=" + newsid, page, "Add", values, files);
            return b;
        }

        [Fact]
        public void CategoriesAddedNestAndParentDeleteIsRefused()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            string page = b.Get("/admin/Classadd.aspx");
            Assert.Contains("分类添加成功", b.Submit("/admin/Classadd.aspx", page, "Add", new Dictionary<string, string> { { "classname_txt", "时政" }, { "classen_txt", "shizheng" } }));
            // The new top category is the latest e_class row; opening the add form with it as
            // parentid must preselect it in the parent list.
            int top = Site.Scalar("select max(id) from e_class");
            page = b.Get("/admin/Classadd.aspx?parentid=" + top);
            Assert.Contains("value=\"" + top + "\">时政</option>", page);
            b.Submit("/admin/Classadd.aspx?parentid=" + top, page, "Add", new Dictionary<string, string> { { "classname_txt", "国内" }, { "classen_txt", "guonei" } });
            Assert.Equal(top, Site.Scalar("select parentid from e_class where classname='国内'"));
            page = b.Get("/admin/Classmanage.aspx");
            Assert.Contains("时政 [" + top + "]", page);
            Assert.Contains("国内", page);
            // Deleting a category that still has a child is refused with the request to delete the
            // children first, and the child stays listed.
            Assert.Contains("请先删除子分类", b.Get("/admin/Classadd.aspx?action=del&id=" + top));
            Assert.Contains("国内", b.Get("/admin/Classmanage.aspx"));
        }

        [Fact]
        public void ArticleGetsPagePicturesAndNeighbourLinksAndIsDeleted()
        {
            int[] qi = Issue(701);
            Site.Sql("insert into e_class (classname,classen,parentpath) values ('经济','jingji','0')");
            int classid = Site.Scalar("select max(id) from e_class");
            int first = Article(qi[0]), second = Article(qi[0]);
            byte[] gif = Convert.FromBase64String("R0lGODlhAQABAIAAAAAAAP///yH5BAEAAAAALAAAAAABAAEAAAIBRAA7");
            string answer;
            // Places the first article on page one in the new category, with a small picture, a
            // picture and a picture name; each must land in its own table, as the checks below
            // read them.
            Save(site, first, new Dictionary<string, string> { { "title_txt", "第一篇" }, { "edittime_txt", "2021-03-02 08:00" }, { "sel0", classid.ToString() },
                { "qi_sel", qi[0].ToString() }, { "eachpage", qi[1].ToString() }, { "picname_txt", "配图" } },
                new Dictionary<string, Tuple<string, byte[]>> { { "picsmall_file", Tuple.Create("small.gif", gif) }, { "pic_file", Tuple.Create("pic.gif", gif) } }, out answer);
            Assert.Contains("新闻修改成功", answer);
            int info1 = Site.Scalar("select infoid from e_news where id=" + first);
            Assert.Equal(1, Site.Scalar("select count(*) from mvc_info where title='第一篇' and picsmall like 'Savedata/upfile/%.gif' and id=" + info1));
            Assert.Equal(1, Site.Scalar("select count(*) from mvc_infopic where picname='配图' and infoid=" + info1));
            Assert.Equal(qi[1], Site.Scalar("select editionid from e_newsban where newsid=" + first));
            Assert.Equal(classid, Site.Scalar("select classid from e_news where id=" + first));
            string form = Admin.Login(site, "admin", "123456").Get("/admin/Newsedit.aspx?id=" + first);
            Assert.Contains("第一篇", form);
            Assert.Contains("第01版 要闻(<a href=\"javascript:delpage(" + qi[1], form);
            Assert.Contains("value=\"" + classid + "\" selected=\"selected\">经济", form);
            Browser b = Save(site, second, new Dictionary<string, string> { { "title_txt", "第二篇" }, { "edittime_txt", "2021-03-02 09:00" },
                { "qi_sel", qi[0].ToString() }, { "eachpage", qi[1].ToString() } }, null, out answer);
            Assert.Contains("新闻修改成功", answer);
            // Saving the second article on the same page links the pair: the first gets nextlink
            // to the second's address with its title and prelink 'no', and the second gets the
            // first as pretitle and nextlink 'no'.
            Assert.Equal(1, Site.Scalar("select count(*) from mvc_info where nextlink like '%/content/2021-03/%/" + second + ".html' and nexttitle='第二篇' and prelink='no' and id=" + info1));
            Assert.Equal(1, Site.Scalar("select count(*) from mvc_info a inner join e_news b on a.id=b.infoid where a.pretitle='第一篇' and a.nextlink='no' and a.nexttitle='' and b.id=" + second));
            // The first article's address uses day 701 % 28 + 1 = 2, giving
            // /content/2021-03/02/{id}.html; the 'no' stored for a missing link must never reach
            // the page as an href.
            string article = new Browser(site).Get("/content/2021-03/" + (701 % 28 + 1).ToString("00") + "/" + first + ".html");
            Assert.Contains("下一篇：<a href=\"/content/2021-03/", article);
            Assert.DoesNotContain("href=\"no\"", article);
            string list = b.Get("/admin/Newsmanage.aspx");
            Assert.Contains("第一篇", list);
            Assert.Contains("经济", list);
            Assert.Contains("版面内容删除成功", b.Get("/admin/Newsedit.aspx?action=del&id=" + second));
            Assert.Equal(0, Site.Scalar("select count(*) from e_news where id=" + second));
            // Once the second article is deleted, Update_Href is run for the issue, and the first
            // must then have 'no' on both sides.
            b.Get("/admin/Update_Href.aspx?qiid=" + qi[0]);
            Assert.Equal(1, Site.Scalar("select count(*) from mvc_info where nextlink='no' and prelink='no' and id=" + info1));
            Assert.Equal("ok", b.Post("/admin/jquery/NewsDel.aspx", new Dictionary<string, string> { { "ids", first.ToString() } }));
            Assert.Equal(0, Site.Scalar("select count(*) from e_news where id=" + first));
        }

        /// <summary>Uploads a picture as the text box does; its record id and address.</summary>
        internal static Match Textpicture(Browser b, string handler)
        {
            // Posts the bytes as the file field to the named upload handler with no form page; the
            // reply is matched for "id":N,"url":"…", so Groups[1] holds the picture record id and
            // Groups[2] its address, and a reply without that shape gives a failed Match.
            byte[] gif = Convert.FromBase64String("R0lGODlhAQABAIAAAAAAAP///yH5BAEAAAAALAAAAAABAAEAAAIBRAA7");
            return Regex.Match(b.Submit("/editors/uploadinc/" + handler, "", null, new Dictionary<string, string>(),
                new Dictionary<string, Tuple<string, byte[]>> { { "file", Tuple.Create("text.gif", gif) } }), "\"id\":(\\d+),\"url\":\"([^\"]+)\"");
        }

        [Fact]
        public void ArticleIsAddedOnItsPagesAndContentsEntryWithThePictureInItsText()
        {
            int[] qi = Issue(704);
            Site.Sql("insert into e_qiclass (qiid,classname,parentid,depth,parentpath) values (" + qi[0] + ",'导读',0,0,'0')");
            int qiclid = Site.Scalar("select max(id) from e_qiclass");
            Browser b = Admin.Login(site, "admin", "123456");
            Assert.Contains("href=\"Newsadd.aspx\"", b.Get("/admin/Newsmanage.aspx"));
            Match pic = Textpicture(b, "Up.aspx");
            string text = "新的正文。\r\n第二段。\r\n<img src=\"" + pic.Groups[2].Value + "\" alt=\"\" />";
            string page = b.Get("/admin/Newsadd.aspx");
            Assert.Contains("版面内容添加", page);
            // eachpage names the second page while pagevalue lists both, and the article must get
            // one e_newsban row per page, two in all; picids_txt ties the uploaded picture record
            // to the article's info row.
            Assert.Contains("新闻添加成功", b.Submit("/admin/Newsadd.aspx", page, "Add", new Dictionary<string, string> { { "title_txt", "新添的一篇" },
                { "qi_sel", qi[0].ToString() }, { "eachpage", qi[2].ToString() }, { "pagevalue", qi[1] + "," + qi[2] }, { "qiclid_txt", qiclid.ToString() },
                { "txtContent", text }, { "picids_txt", pic.Groups[1].Value } }));
            int newsid = Site.Scalar("select max(id) from e_news");
            Assert.Equal(qiclid, Site.Scalar("select qiclid from e_news where qiid=" + qi[0] + " and id=" + newsid));
            Assert.Equal(2, Site.Scalar("select count(*) from e_newsban where newsid=" + newsid));
            Assert.Equal(newsid, Site.Scalar("select b.id from mvc_infopic a inner join e_news b on a.infoid=b.infoid where a.id=" + pic.Groups[1].Value));
            // Issue 704 lands on day 704 % 28 + 1 = 5; each CRLF-separated line of the text, the
            // picture line included, must come back wrapped in its own paragraph.
            string article = new Browser(site).Get("/content/2021-03/05/" + newsid + ".html");
            Assert.Contains("新添的一篇", article);
            Assert.Contains("<p>新的正文。</p>\r\n<p>第二段。</p>\r\n<p><img src=\"" + pic.Groups[2].Value + "\" alt=\"\" /></p>", article);
        }

        [Fact]
        public void ArticleWithoutPageIsRefusedAndTitleIsRequiredOnTheForm()
        {
            int[] qi = Issue(702);
            int newsid = Article(qi[0]);
            Browser b = Admin.Login(site, "admin", "123456");
            string page = b.Get("/admin/Newsedit.aspx?id=" + newsid);
            Assert.Contains("return checkform();", page);
            Assert.Contains("标题不能为空", page);
            // The form is sent without eachpage, so the save is refused for lacking a page and no
            // e_newsban row is written.
            string answer = b.Submit("/admin/Newsedit.aspx?id=" + newsid, page, "Add", new Dictionary<string, string> { { "title_txt", "无版面" }, { "edittime_txt", "2021-03-02" } });
            Assert.Contains("版面不能为空", answer);
            Assert.Equal(0, Site.Scalar("select count(*) from e_newsban where newsid=" + newsid));
            Site.Sql("insert into e_news (infoid,qiid) values (0," + qi[0] + ")");
            Assert.Contains("版面内容修改", b.Get("/admin/Newsedit.aspx?id=" + Site.Scalar("select max(id) from e_news")));
        }

        [Fact]
        public void ArticleWithoutItsInfoRowIsListedUnsyncedUnderCms()
        {
            // A setting with Iscms set is put in the HttpRuntime cache under sitesetting before
            // the private Showfabu is called through reflection with DBNull.Value; it must answer
            // 未同步. The finally removes the entry so later tests in the same process do not read
            // this setting.
            System.Web.HttpRuntime.Cache.Insert("sitesetting", new Mvcmode.E_setting { Iscms = 1 });
            try
            {
                System.Reflection.MethodInfo showfabu = typeof(Obvavo.admin.Newsmanage).GetMethod("Showfabu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                Assert.Contains("未同步", (string)showfabu.Invoke(new Obvavo.admin.Newsmanage(), new object[] { DBNull.Value }));
            }
            finally
            {
                System.Web.HttpRuntime.Cache.Remove("sitesetting");
            }
        }

        [Fact]
        public void PicturesOfAnArticleAreRenamedShownAndDeleted()
        {
            Directory.CreateDirectory(Path.Combine(Site.Root, "src/Savedata/upfile"));
            File.WriteAllText(Path.Combine(Site.Root, "src/Savedata/upfile/del-test.gif"), "x");
            Site.Sql("insert into mvc_infopic (infoid,picurl,picname) values (0,'Savedata/upfile/del-test.gif','')");
            int id = Site.Scalar("select max(id) from mvc_infopic");
            Browser b = Admin.Login(site, "admin", "123456");
            Assert.Equal("/Savedata/upfile/del-test.gif", b.Post("/admin/jquery/Getimgstr.aspx", new Dictionary<string, string> { { "p", id.ToString() } }));
            // The name is sent percent-encoded and must be stored decoded, as 新; the endpoint
            // answers 1.
            Assert.Equal("1", b.Post("/admin/jquery/Infopicupdate.aspx", new Dictionary<string, string> { { "id", id.ToString() }, { "picname", "%E6%96%B0" } }));
            Assert.Equal(1, Site.Scalar("select count(*) from mvc_infopic where picname='新' and id=" + id));
            // Delpic works from the record id and must remove the file on disk, while Delsmallpic
            // takes the stored relative path itself.
            Assert.Equal("1", b.Post("/admin/jquery/Delpic.aspx", new Dictionary<string, string> { { "p", id.ToString() } }));
            Assert.False(File.Exists(Path.Combine(Site.Root, "src/Savedata/upfile/del-test.gif")));
            File.WriteAllText(Path.Combine(Site.Root, "src/Savedata/upfile/del-small.gif"), "x");
            Assert.Equal("图片删除成功！", b.Post("/admin/jquery/Delsmallpic.aspx", new Dictionary<string, string> { { "p", "Savedata/upfile/del-small.gif" } }));
            Assert.False(File.Exists(Path.Combine(Site.Root, "src/Savedata/upfile/del-small.gif")));
        }

        [Fact]
        public void ClassAnswersChildCategories()
        {
            Site.Sql("insert into e_class (classname,classen,parentid,depth,parentpath) values ('父','fu',0,0,'0')");
            int parent = Site.Scalar("select max(id) from e_class");
            Site.Sql("insert into e_class (classname,classen,parentid,depth,parentpath) values ('子类','zi'," + parent + ",1,'0," + parent + "')");
            Browser b = Admin.Login(site, "admin", "123456");
            string json = b.Post("/admin/jquery/Class.aspx", new Dictionary<string, string> { { "p", parent.ToString() } });
            Assert.Contains("\"classname\": \"子类\"", json);
        }

        [Fact]
        public void KeywordsAndCmsAreRefusedInTheFreeEditionAndWorkBehindTheCheck()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            // Both settings pages send the admin to Noright, yet the keyword business class works
            // when called directly: after Update with a comma-separated list, CheckKeyword finds
            // the one listed word in the text and nothing in plain text.
            Assert.Contains("Noright.aspx?from=SiteSetting.aspx", b.Get("/admin/Keyword.aspx"));
            Assert.Contains("Noright.aspx?from=SiteSetting.aspx", b.Get("/admin/CmsSetup.aspx"));
            new Mvcbll.Mvc_keybll().Update("违禁词,敏感");
            Assert.Equal("敏感", Assert.Single(Mvcbll.Mvc_keybll.CheckKeyword("一段敏感的文字")).Keysim);
            Assert.Empty(Mvcbll.Mvc_keybll.CheckKeyword("平常的文字"));
        }

        [Fact]
        public void CmsPushIsSignedAndPostedToTheReceiverBehindTheCheck()
        {
            int[] qi = Issue(703);
            int newsid = Article(qi[0]);
            Site.Sql("update mvc_info set title='推送稿' where id=(select infoid from e_news where id=" + newsid + ")");
            // The receive address is set to CmsSaveTest on the test site itself, so the push is
            // checked without another server; Posturl is read back from this setting when posting.
            new Mvcbll.E_cmssetbll().Update(2, "http://127.0.0.1:" + site.Port + "/cata.aspx", "", "http://127.0.0.1:" + site.Port + "/admin/CmsSaveTest.aspx");
            Mvcmode.E_news n = Mvcbll.E_newsbll.GetNewsIntimes(newsid);
            Mvccom.XmlData data = new Mvccom.XmlData();
            string date = DateTime.Now.ToString("yyyyMMdd");
            // The sign is built from the text yyyyMMdd:newsid, today's date and the article id,
            // with the key from Encrypt_Pass; the reply must carry the title and a sign equal to
            // Encrypt of the same text and key.
            data.SetValue("sign", Mvccom.CmsPass.Enpass(date + ":" + newsid, FeiShareLibrary.Fun.Encrypt_Pass()));
            data.SetValue("newsid", newsid);
            data.SetValue("title", n.Title);
            string reply = Mvccom.HttpService.PostJson(data.ToJson(), new Mvcbll.E_cmssetbll().Cmsset.Posturl, true, 6, "utf-8");
            Assert.Contains("\"title\":\"推送稿\"", reply);
            Assert.Contains("\"sign\":\"" + FeiShareLibrary.Fun.Encrypt(date + ":" + newsid, FeiShareLibrary.Fun.Encrypt_Pass()) + "\"", reply);
            Browser b = Admin.Login(site, "admin", "123456");
            // Called with only newsid, CmsIntime answers with its parameter error, while
            // CmsIntimeUpdate answers 1 and marks the article's info row with iscms=1.
            Assert.Contains("同步新闻参数错误", b.Get("/admin/CmsIntime.aspx?newsid=" + newsid));
            Assert.Equal("1", b.Get("/admin/CmsIntimeUpdate.aspx?newsid=" + newsid));
            Assert.Equal(1, Site.Scalar("select count(*) from mvc_info where iscms=1 and id=" + n.Infoid));
        }
    }
}
