/*
 * Tests drive the running site through a signed-in admin Browser, upload PDFs built by Pdf.Make or
 * junk bytes through the PDF upload page, and post to the admin endpoints. Each result is checked
 * both in the response text and in database rows read with Site.Scalar. One path publishes a whole
 * issue from one PDF and then fetches each page's image and per-page PDF. The other drives a
 * text-extraction task from creation through processing, search, editing and deletion. Both paths
 * also check that a non-PDF file leaves nothing behind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>Publishing a whole issue from one PDF, and PDF text-extraction tasks (management).</summary>
    [Collection("site")]
    public class PdfTests
    {
        readonly Site site;

        public PdfTests(SiteFixture f) { site = f.Site; }

        /// <summary>
        /// Pairs consecutive arguments as key and value; a repeated key keeps its last value, and
        /// an odd count throws on kv[i + 1].
        /// </summary>
        static Dictionary<string, string> Form(params string[] kv)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
            return d;
        }

        const string pdfupload = "/editors/uploadinc/Upallfiles.aspx?extname=pdf";

        [Fact]
        public void ThreePagePdfBecomesAnIssueOfThreePagesOnce()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            int qiid = IssueTests.AddIssue(b, 9101, "");
            Site.Sql("insert into e_pageclass (classname,sortid,parentpath) values ('E叠',0,'0')");
            int big = Site.Scalar("select id from e_pageclass where classname='E叠'");
            // The child sections are inserted out of sort order (E03 first), so the checks below
            // show that pages follow sortid: page n lands on section E0n, not on insertion order.
            Site.Sql("insert into e_pageclass (classname,parentid,depth,sortid) values ('E03'," + big + ",1,3),('E01'," + big + ",1,1),('E02'," + big + ",1,2)");
            string pdf = IssueTests.Upload(b, pdfupload, "issue.pdf", Pdf.Make("One", "Two", "Three"));

            string r = b.Post("/admin/jquery/MakeqiPhoto.aspx", Form("p", pdf, "id", qiid.ToString(), "bigpageid", big.ToString(), "pdf", "1"));
            // The response reports a page count of 3, one per page of the uploaded PDF.
            Assert.Contains("\"page\":3 ,\"success\":1", r);
            Assert.Equal(3, Site.Scalar("select count(*) from e_eachedition where qiid=" + qiid));
            for (int n = 1; n <= 3; n++)
            {
                Assert.Equal(1, Site.Scalar("select count(*) from e_eachedition where qiid=" + qiid + " and numberid=" + n + " and pagetitle='Page E0" + n
                    + "' and pageid=(select id from e_pageclass where classname='E0" + n + "')"));
                string form = b.Get("/admin/Editionedit.aspx?id=" + Site.Scalar("select id from e_eachedition where qiid=" + qiid + " and numberid=" + n));
                // The edit form carries the saved page image and the page's own PDF in hidden path
                // fields, which are read back here by their name suffixes.
                string pic = Regex.Match(form, "value=\"([^\"]+)\" name=\"[^\"]+Upmappic1\\$path\"").Groups[1].Value;
                string page = Regex.Match(form, "value=\"([^\"]+)\" name=\"[^\"]+Uponenopostpic1\\$path\"").Groups[1].Value;
                byte[] jpg = b.GetBytes("/" + pic);
                // A JPEG begins with the bytes FF D8, so this checks that a real image was served,
                // not an error page.
                Assert.True(b.Status == 200 && jpg[0] == 0xFF && jpg[1] == 0xD8, pic);
                Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(b.GetBytes("/" + page), 0, 4));
            }
            // The issue's cover picture is set from the first page's image.
            Assert.Equal(1, Site.Scalar("select count(*) from e_eachqi where id=" + qiid + " and qipic like 'Savedata/%_1.jpg'"));
            // Publishing into an issue that already has pages is refused.
            Assert.Contains("本期已有发布版面", b.Post("/admin/jquery/MakeqiPhoto.aspx", Form("p", pdf, "id", qiid.ToString(), "bigpageid", big.ToString())));
        }

        [Fact]
        public void PublishingRefusesAFileThatIsNotAPdf()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            int qiid = IssueTests.AddIssue(b, 9102, "");
            string junk = IssueTests.Upload(b, pdfupload, "junk.pdf", new byte[] { 1, 2, 3, 4 });
            Assert.Contains("\"success\":0", b.Post("/admin/jquery/MakeqiPhoto.aspx", Form("p", junk, "id", qiid.ToString())));
            // The refusal leaves no edition rows behind.
            Assert.Equal(0, Site.Scalar("select count(*) from e_eachedition where qiid=" + qiid));
        }

        [Fact]
        public void PdfTaskExtractsTextShownOnItsPage()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            string pdf = IssueTests.Upload(b, pdfupload, "task.pdf", Pdf.Make("HarbourNews", "WeatherReport"));
            // The issue and edition are inserted directly so the task form has a target to select.
            Site.Sql("insert into e_eachqi (totalqi,issuedate,isshow) values (1,'2032-09-10',1)");
            int qiid = Site.Scalar("select max(id) from e_eachqi");
            Site.Sql("insert into e_eachedition (qiid,numberid,pagetitle) values (" + qiid + ",1,'任务版')");
            int edition = Site.Scalar("select max(id) from e_eachedition");
            string name = "task" + DateTime.Now.Ticks, page = b.Get("/admin/Pdfadd.aspx");
            Assert.Contains("PDF任务添加成功", b.Submit("/admin/Pdfadd.aspx", page, "Add", Form("pname_txt", name, "pdfpath_txt$path", pdf, "qi_sel", qiid.ToString(), "eachpage", edition.ToString())));
            // A new task starts unextracted (isextract=0).
            int id = Site.Scalar("select id from e_pdf where pname='" + name + "' and isextract=0");
            Assert.Contains("马上处理", b.Get("/admin/Pdfmanage.aspx"));

            Assert.Equal("ok", b.Post("/admin/jquery/pdfprocess.aspx", Form("pdfid", id.ToString())));
            // A task is processed only once; the second call is refused.
            Assert.Equal("该PDF任务已处理或不存在！", b.Post("/admin/jquery/pdfprocess.aspx", Form("pdfid", id.ToString())));
            Assert.Equal(1, Site.Scalar("select count(*) from e_pdf where id=" + id + " and isextract=1 and textpath='PdfProcess/temppdf/" + name + ".txt'"));
            // One picture row per page: the two-page PDF gives two.
            Assert.Equal(2, Site.Scalar("select count(*) from e_pdfpic where pdfid=" + id + " and picpath like '%.jpg'"));
            string text = b.Get("/admin/pdftext.aspx?id=" + id);
            Assert.Contains("HarbourNews", text);
            Assert.Contains("WeatherReport", text);
            Assert.Contains("WeatherReport", b.Get("/admin/pdftext.aspx?id=" + id + "&action=process"));
            int status;
            // Extracted text is indexed, so a type=3 page search finds the edition by a word from
            // page two.
            Assert.Contains("共找到 1 个版面", site.Get("/pagesearch?type=3&q=WeatherReport", out status));

            page = b.Get("/admin/Pdfedit.aspx?id=" + id);
            Assert.Contains("已处理", page);
            Assert.Contains("PDF任务修改成功", b.Submit("/admin/Pdfedit.aspx?id=" + id, page, "Add", Form("pname_txt", name + "b")));
            // Renaming the task keeps its extracted text.
            Assert.Contains("HarbourNews", b.Get("/admin/pdftext.aspx?id=" + id));
            Assert.Contains("PDF任务删除成功", b.Get("/admin/Pdfedit.aspx?action=del&id=" + id));
            // Deleting the task also removes its picture rows.
            Assert.Equal(0, Site.Scalar("select count(*) from e_pdfpic where pdfid=" + id));
        }

        [Fact]
        public void PdfTaskOfAFileThatIsNotAPdfStaysUnprocessed()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            string junk = IssueTests.Upload(b, pdfupload, "junk.pdf", new byte[] { 1, 2, 3, 4 });
            Site.Sql("insert into e_pdf (pname,pdfpath) values ('task9202','" + junk + "')");
            int id = Site.Scalar("select id from e_pdf where pname='task9202'");
            Assert.NotEqual("ok", b.Post("/admin/jquery/pdfprocess.aspx", Form("pdfid", id.ToString())));
            Assert.Equal(1, Site.Scalar("select count(*) from e_pdf where id=" + id + " and isextract=0"));
            // A failed extraction is logged as an error whose text names pdftotext and the xref it
            // could not find.
            Assert.True(Site.Scalar("select count(*) from mvc_log where logtype=2 and logcon like '%pdftotext%xref%'") > 0);
        }
    }
}
