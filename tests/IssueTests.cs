using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Issues, page sections, pages with their pictures, hot spots and issue contents (management).</summary>
    [Collection("site")]
    public class IssueTests
    {
        readonly Site site;

        public IssueTests(SiteFixture f) { site = f.Site; }

        /// <summary>
        /// Builds a form from alternating keys and values. An odd count throws on kv[i + 1], and a
        /// repeated key keeps its last value.
        /// </summary>
        static Dictionary<string, string> Form(params string[] kv)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
            return d;
        }

        /// <summary>Uploads a file as the upload controls do; the path below the web directory, or the refusal.</summary>
        public static string Upload(Browser b, string url, string name, byte[] bytes)
        {
            // Posts with no page and no button, as the upload controls do. This answer has no
            // space after the colon in "path".
            string r = b.Submit(url, "", null, Form(), new Dictionary<string, Tuple<string, byte[]>> { { "file", Tuple.Create(name, bytes) } });
            Match m = Regex.Match(r, "\"path\":\"([^\"]+)\"");
            return m.Success ? m.Groups[1].Value : r;
        }

        /// <summary>Adds an issue on Termadd; its id.</summary>
        public static int AddIssue(Browser b, int totalqi, string name)
        {
            string page = b.Get("/admin/Termadd.aspx");
            page = b.Submit("/admin/Termadd.aspx", page, "Add", Form("startdate_txt", "2026-03-01", "enddate_txt", "2026-03-07", "totalqi_txt", totalqi.ToString(),
                "year_txt", "2026", "month_txt", "3", "day_txt", "5", "qiname_txt", name));
            Assert.Contains("刊期添加成功", page);
            return Site.Scalar("select id from e_eachqi where totalqi=" + totalqi);
        }

        [Fact]
        public void IssueAddedOnceListedEditedAndDeleted()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            int id = AddIssue(b, 9001, "春季刊");
            Assert.Equal(1, Site.Scalar("select count(*) from e_eachqi where id=" + id + " and year(issuedate)=2026 and month(issuedate)=3 and day(issuedate)=5 and isshow=1"));
            Assert.Contains("\"year\": \"2026\"", b.Get("/admin/jquery/year.aspx"));
            Assert.Contains("\"month\": \"3\"", b.Post("/admin/jquery/Month.aspx", Form("year", "2026")));
            Assert.Contains("第9001期(2026/03/05)", b.Post("/admin/jquery/Monthqi.aspx", Form("year", "2026", "month", "3")));
            // An edition left behind by a deleted issue does not break the list of issues with editions.
            Site.Sql("insert into e_eachedition (qiid,numberid,pagetitle) values (" + (id + 100000) + ",1,'孤版')");
            // Parse throws if the list is not valid JSON, and that is the check. The finally block
            // removes the orphan row even then, so later tests never see it.
            try { JObject.Parse(b.Post("/admin/jquery/Monthqi.aspx", Form("isnews", "1"))); }
            finally { Site.Sql("delete from e_eachedition where qiid=" + (id + 100000)); }

            string page = b.Get("/admin/Termadd.aspx");
            // Bad dates do not matter here, because the duplicate total issue number is refused
            // first.
            page = b.Submit("/admin/Termadd.aspx", page, "Add", Form("startdate_txt", "1", "enddate_txt", "2", "totalqi_txt", "9001", "year_txt", "2026"));
            Assert.Contains("第9001期已经添加，请不要重复添加刊期！", page);
            Assert.Equal(1, Site.Scalar("select count(*) from e_eachqi where totalqi=9001"));

            Assert.Contains("春季刊", b.Get("/admin/Termmanage.aspx"));
            page = b.Get("/admin/Termedit.aspx?id=" + id);
            // Only the name and day are sent, and the rest comes from the page as served.
            page = b.Submit("/admin/Termedit.aspx?id=" + id, page, "Add", Form("qiname_txt", "夏季刊", "day_txt", "6"));
            Assert.Contains("刊期修改成功", page);
            Assert.Equal(1, Site.Scalar("select count(*) from e_eachqi where id=" + id + " and qiname='夏季刊' and day(issuedate)=6"));
            // An impossible day is refused on edit as well as on add, and nothing is stored.
            Assert.Contains("2月没有30日", b.Submit("/admin/Termedit.aspx?id=" + id, b.Get("/admin/Termedit.aspx?id=" + id), "Add", Form("month_txt", "2", "day_txt", "30")));
            Assert.Contains("4月没有31日", b.Submit("/admin/Termadd.aspx", b.Get("/admin/Termadd.aspx"), "Add", Form("totalqi_txt", "9431", "year_txt", "2026", "month_txt", "4", "day_txt", "31")));
            Assert.Equal(0, Site.Scalar("select count(*) from e_eachqi where totalqi=9431"));
            Assert.Contains("刊期删除成功", b.Get("/admin/Termedit.aspx?action=del&id=" + id));
            Assert.Equal(0, Site.Scalar("select count(*) from e_eachqi where id=" + id));
        }

        [Fact]
        public void SectionsAddedEditedAndDeletedOnlyWhenUnused()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            string page = b.Get("/admin/Pageclassadd.aspx");
            Assert.Contains("版面添加成功", b.Submit("/admin/Pageclassadd.aspx", page, "Add", Form("classname_txt", "C叠", "sortid_txt", "1")));
            int parent = Site.Scalar("select id from e_pageclass where classname='C叠'");
            page = b.Get("/admin/Pageclassadd.aspx?parentid=" + parent);
            Assert.Contains("版面添加成功", b.Submit("/admin/Pageclassadd.aspx?parentid=" + parent, page, "Add", Form("classname_txt", "C01要闻", "sortid_txt", "1")));
            // A child section has depth 1 and parentpath "0,<parent id>".
            int child = Site.Scalar("select id from e_pageclass where classname='C01要闻' and depth=1 and parentpath='0," + parent + "'");
            string list = b.Get("/admin/Pageclassmanage.aspx");
            Assert.Contains("C叠 [0]", list);
            Assert.Contains("C01要闻 [1]", list);
            Assert.Contains("\"classname\": \"C01要闻\"", b.Post("/admin/jquery/Pageclass.aspx", Form("p", parent.ToString())));

            page = b.Get("/admin/Pageclassadd.aspx?action=edit&id=" + child);
            Assert.Contains("版面修改成功", b.Submit("/admin/Pageclassadd.aspx?action=edit&id=" + child, page, "Edit", Form("classname_txt", "C01头版")));
            // A section with children is refused before any check for pages.
            Assert.Contains("请先删除子版面", b.Get("/admin/Pageclassadd.aspx?action=del&id=" + parent));
            // A page pointing at the child blocks its deletion until the page is removed.
            Site.Sql("insert into e_eachedition (qiid,pageid,numberid) values (0," + child + ",1)");
            Assert.Contains("此版面有内容相关联", b.Get("/admin/Pageclassadd.aspx?action=del&id=" + child));
            Site.Sql("delete from e_eachedition where pageid=" + child);
            Assert.Contains("版面删除成功", b.Get("/admin/Pageclassadd.aspx?action=del&id=" + child));
            Assert.Equal(0, Site.Scalar("select count(*) from e_pageclass where classname='C01头版'"));
        }

        /// <summary>Uploads a one-page PDF, has its picture made and adds it as a page of the issue in the section.</summary>
        static string AddPage(Browser b, int qiid, int section, int number, string title, out string pdf)
        {
            pdf = Upload(b, "/editors/uploadinc/Upallfiles.aspx?extname=pdf", "page.pdf", Pdf.Make(title));
            string pic = Regex.Match(b.Post("/admin/jquery/MakePhoto.aspx", Form("p", pdf)), "\"pcpath\": \"([^\"]*)\"").Groups[1].Value;
            // The picture goes under Savedata/<year>/<month>/ for the current date, with the month
            // not zero-padded.
            Assert.Matches("^Savedata/" + DateTime.Now.Year + "/" + DateTime.Now.Month + "/.+\\.jpg$", pic);
            Assert.True(File.Exists(Path.Combine(Site.Root, "src", pic)));
            string page = b.Get("/admin/Editionadd.aspx");
            return b.Submit("/admin/Editionadd.aspx", page, "Add", Form("qi_sel", qiid.ToString(), "selpage0", section.ToString(), "numberid_txt", number.ToString(),
                "pagetitle_txt", title, "Uponenopostpic1$path", pdf, "Upmappic1$path", pic));
        }

        [Fact]
        public void PagesAddedFromPdfsWithPicturesListedEditedAndDeleted()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            int qiid = AddIssue(b, 9002, "");
            Site.Sql("insert into e_pageclass (classname,sortid,parentpath) values ('D01',1,'0'),('D02',2,'0')");
            // Assumes the two inserted sections get consecutive ids.
            int s1 = Site.Scalar("select id from e_pageclass where classname='D01'"), s2 = s1 + 1;
            string pdf;
            Assert.Contains("版面添加成功", AddPage(b, qiid, s1, 1, "Front", out pdf));
            Assert.Contains("版面添加成功", AddPage(b, qiid, s2, 2, "Sport", out pdf));
            // Assumes the two pages get consecutive ids.
            int e1 = Site.Scalar("select id from e_eachedition where qiid=" + qiid + " and numberid=1"), e2 = e1 + 1;
            // The first page has no previous page ("no"), and its next link points at page 2,
            // whose number is zero-padded.
            Assert.Equal(1, Site.Scalar("select count(*) from e_eachedition where id=" + e1 + " and nextlink like '%edition" + e2 + "_02.html' and prelink='no'"));
            // At this point pdf is the second upload.
            Assert.Equal(1, Site.Scalar("select count(*) from e_eachedition where id=" + e2 + " and pagepdf='" + pdf + "' and pagepic like 'Savedata/%.jpg'"));
            Browser reader = new Browser(site);
            string front = reader.Get("/content/2026-03/05/edition" + e1 + "_01.html");
            Assert.DoesNotContain("上一版", front);
            Assert.Contains("Sport", reader.Get(Regex.Match(front, "href=\"([^\"]*)\">下一版").Groups[1].Value));

            // A second page for a section already used in the issue is refused, and its uploaded
            // PDF is deleted.
            string dup = AddPage(b, qiid, s1, 1, "Again", out pdf);
            Assert.Contains("本期下D01版面已添加，请不要重复添加！", dup);
            Assert.False(File.Exists(Path.Combine(Site.Root, "src", pdf)));
            Assert.Equal(2, Site.Scalar("select count(*) from e_eachedition where qiid=" + qiid));
            string form = b.Get("/admin/Editionadd.aspx");
            Assert.Contains("版面不能为空！", b.Submit("/admin/Editionadd.aspx", form, "Add", Form("qi_sel", qiid.ToString(), "numberid_txt", "3", "pagetitle_txt", "None")));

            Assert.Contains("Sport", b.Get("/admin/Editionmanage.aspx?qi=" + qiid));
            Assert.Contains("\"classname\": \"D02\"", b.Post("/admin/jquery/Eachqipage.aspx", Form("qiid", qiid.ToString())));
            string page = b.Get("/admin/Editionedit.aspx?id=" + e2);
            page = b.Submit("/admin/Editionedit.aspx?id=" + e2, page, "Add", Form("pagetitle_txt", "Sports", "fromrefer", "Editionmanage.aspx?key=O'Brien"));
            Assert.Contains("版面修改成功！');window.location.href='Editionmanage.aspx?key=O\\u0027Brien';", page);
            Assert.Equal(1, Site.Scalar("select count(*) from e_eachedition where id=" + e2 + " and pagetitle='Sports' and qiid=" + qiid + " and pageid=" + s2));

            // An issue that still has pages cannot be deleted.
            Assert.Contains("由于本刊还有版面或者内容数据", b.Get("/admin/Termedit.aspx?action=del&id=" + qiid));
            // Ids are sent as "editionid:qiid". Deleting the last page resets the previous page's
            // next link to "no".
            Assert.Equal("ok", b.Post("/admin/jquery/EditionDel.aspx", Form("ids", e2 + ":" + qiid)));
            Assert.Equal(1, Site.Scalar("select count(*) from e_eachedition where id=" + e1 + " and nextlink='no'"));
        }

        [Fact]
        public void HotSpotRefusedInFreeEditionAndSavedBehindTheCheck()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            // Page of issue 0 with one article on it.
            Site.Sql("insert into e_eachedition (qiid,pageid,numberid,pagetitle) values (0,0,1,'热区版')");
            int id = Site.Scalar("select max(id) from e_eachedition");
            Site.Sql("insert into mvc_info (title) values ('热区文章')");
            Site.Sql("insert into e_news (infoid,qiid,issuedate) values ((select max(id) from mvc_info),0,'2026-03-05')");
            Site.Sql("insert into e_newsban (newsid,editionid) values ((select max(id) from e_news)," + id + ")");
            int news = Site.Scalar("select max(id) from e_news");

            string refused = b.Get("/admin/Hotedit.aspx?id=" + id);
            // The page must redirect to the limit page rather than show an alert.
            Assert.Contains("ProductLimit.aspx?from=84", refused);
            Assert.DoesNotContain("alert(", refused);
            Assert.Contains("不支持版面热区编辑", b.Get("/admin/ProductLimit.aspx?from=84"));
            // The link picker still lists the article's address for the page.
            Assert.Contains("/content/2026-03/05/" + news + ".html", b.Get("/Jqueryfile/List_editor_link.aspx?editionid=" + id));

            string map = "<map id=\"usemap\" name=\"usemap\"><area shape=\"rect\" coords=\"1,1,50,50\" href=\"/content/2026-03/05/" + news + ".html\" /></map>";
            // Saves the map by calling the business class directly, since the editor page is
            // refused. It updates one row.
            Assert.Equal(1, InProcess.Call(typeof(Mvcbll.E_eacheditionbll), "Update_pagemap", map, id));
            Assert.Equal(1, Site.Scalar("select count(*) from e_eachedition where id=" + id + " and pagemap like '%coords=\"1,1,50,50\"%'"));
            // A page that still has articles cannot be deleted.
            Assert.Contains("由于本版还有内容存在", b.Get("/admin/Editionedit.aspx?action=del&id=" + id + "&qiid=0"));
        }

        [Fact]
        public void IssueContentsAddedCopiedEditedAndDeleted()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            int qiid = AddIssue(b, 9003, ""), other = AddIssue(b, 9004, "");
            foreach (string name in new[] { "要闻", "体育" })
            {
                string page = b.Get("/admin/Qiclassadd.aspx?parentid=0&qi=" + qiid);
                Assert.Contains("目录分类添加成功", b.Submit("/admin/Qiclassadd.aspx?parentid=0&qi=" + qiid, page, "Add", Form("classname_txt", name)));
            }
            int top = Site.Scalar("select id from e_qiclass where qiid=" + qiid + " and classname='要闻'");
            string child = b.Get("/admin/Qiclassadd.aspx?parentid=" + top + "&qi=" + qiid);
            Assert.Contains("目录分类添加成功", b.Submit("/admin/Qiclassadd.aspx?parentid=" + top + "&qi=" + qiid, child, "Add", Form("classname_txt", "国内")));
            Assert.Contains("体育", b.Get("/admin/Qiclassmanage.aspx?qi=" + qiid));
            Assert.Contains("\"classname\": \"要闻\"", b.Post("/admin/jquery/qiclass.aspx", Form("qi", qiid.ToString())));
            Assert.Contains("目录管理", b.Get("/admin/Termmanage.aspx"));

            string copy = b.Get("/admin/Copyqiclass.aspx?qi=" + qiid);
            Assert.Contains("复制成功", b.Submit("/admin/Copyqiclass.aspx?qi=" + qiid, copy, "Startcopy", Form("forqiid_txt", other.ToString())));
            // Copying brings both top-level classes into the other issue.
            Assert.Equal(2, Site.Scalar("select count(*) from e_qiclass where qiid=" + other + " and parentpath='0'"));
            top = Site.Scalar("select id from e_qiclass where qiid=" + other + " and classname='要闻'");
            // The child is copied with parentid and parentpath pointing at the new parent's id,
            // not the old one.
            Assert.Equal(1, Site.Scalar("select count(*) from e_qiclass where qiid=" + other + " and classname='国内' and parentid=" + top + " and parentpath='0," + top + "'"));

            int id = Site.Scalar("select id from e_qiclass where qiid=" + qiid + " and classname='体育'");
            string edit = b.Get("/admin/Qiclassadd.aspx?action=edit&id=" + id + "&qi=" + qiid);
            Assert.Contains("目录分类修改成功", b.Submit("/admin/Qiclassadd.aspx?action=edit&id=" + id + "&qi=" + qiid, edit, "Edit", Form("classname_txt", "文体")));
            edit = b.Get("/admin/Qiclassadd.aspx?action=edit&id=" + id + "&qi=" + qiid);
            Assert.Contains("目录分类修改成功", b.Submit("/admin/Qiclassadd.aspx?action=edit&id=" + id + "&qi=" + qiid, edit, "Edit", Form("classname_txt", "图文\\视频")));
            // The backslash must survive into the JSON, and Parse unescapes it back to one
            // backslash.
            Assert.Contains("图文\\视频", JObject.Parse(b.Post("/admin/jquery/qiclass.aspx", Form("qi", qiid.ToString())))["classtable"].Select(c => (string)c["classname"]));
            Assert.Contains("分类删除成功", b.Get("/admin/Qiclassadd.aspx?action=del&id=" + id + "&qi=" + qiid));
            Assert.Equal(0, Site.Scalar("select count(*) from e_qiclass where id=" + id));
        }

        [Fact]
        public void YearsOfferedAndUploadsRefuseOtherTypes()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            string page = b.Get("/admin/Yearmanage.aspx");
            Assert.Contains("年份添加成功", b.Submit("/admin/Yearmanage.aspx", page, "Add", Form("years_txt", "2031")));
            Assert.Contains("<option value=\"2031\"", b.Get("/admin/Termadd.aspx"));
            page = b.Get("/admin/Yearmanage.aspx");
            // The GridView Delete command takes a row index. The test uses the last row, expecting
            // 2031 there.
            Assert.Contains("年份删除成功", b.Submit("/admin/Yearmanage.aspx", page, null, Form("__EVENTTARGET", "ctl00$ContentPlaceHolder1$GridView1", "__EVENTARGUMENT", "Delete$" + (Site.Scalar("select count(*) from e_year") - 1))));
            Assert.Equal(0, Site.Scalar("select count(*) from e_year where years=2031"));

            // A .txt is refused with success 0 even when posted to the PDF upload.
            Assert.Contains("\"success\":0", Upload(b, "/editors/uploadinc/Upallfiles.aspx?extname=pdf", "notes.txt", new byte[] { 65 }));
            string path = Upload(b, "/editors/uploadinc/Upallfiles.aspx?extname=pdf", "a.pdf", Pdf.Make("x"));
            Assert.Contains("\"Percentwidth\": 100", b.Get("/Jqueryfile/GetFileSize.aspx"));
            // The folder and file name are split at the last "/" of the returned path.
            string dir = "/" + path.Substring(0, path.LastIndexOf('/'));
            Assert.Contains(path.Substring(path.LastIndexOf('/') + 1), b.Get("/admin/FileBrowse.aspx?fpath=" + dir));
            Assert.Contains("value=\"" + path + "\"", b.Get("/admin/FileBrowse.aspx?fsel=/" + path + "&n=pagepdf_txt2"));
        }
    }
}
