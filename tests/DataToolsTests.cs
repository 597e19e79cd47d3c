using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Tests
{
    /// <summary>Excel import and export, backup, image optimisation, clean-up, diagnostics, upgrade and data-fix pages (issue 17).</summary>
    [Collection("site")]
    public class DataToolsTests
    {
        /// <summary>
        /// Shared with the other tests in the "site" collection, so rows and files made here stay
        /// visible to them.
        /// </summary>
        readonly Site site;

        public DataToolsTests(SiteFixture f) { site = f.Site; }

        /// <summary>
        /// Full disk path under src/Savedata, so a test can check what a page wrote to disk.
        /// </summary>
        static string Savedata(string path) { return Path.Combine(Site.Root, "src", "Savedata", path); }

        /// <summary>
        /// Builds an .xlsx in memory with one sheet named "Sheet1". Each array is one row and every
        /// cell is written as a string, so "711" arrives as text.
        /// </summary>
        static byte[] Xlsx(params string[][] rows)
        {
            XSSFWorkbook book = new XSSFWorkbook();
            ISheet sheet = book.CreateSheet("Sheet1");
            for (int r = 0; r < rows.Length; r++)
            {
                IRow row = sheet.CreateRow(r);
                for (int c = 0; c < rows[r].Length; c++) row.CreateCell(c).SetCellValue(rows[r][c]);
            }
            using (MemoryStream m = new MemoryStream())
            {
                book.Write(m);
                return m.ToArray();
            }
        }

        [Fact]
        public void ExcelSheetIsReadImportedAsArticlesAndAnIssueExported()
        {
            int[] qi = NewsTests.Issue(711);
            // The third row names total issue 999, which has no issue, so the import step must
            // report it and skip it.
            byte[] file = Xlsx(new[] { "totalqi", "numberid", "maintitle", "author", "bkfilename", "bak" },
                new[] { "711", "1", "导入一", "甲", "D711-1", "" }, new[] { "711", "2", "导入二", "乙", "D711-2", "" }, new[] { "999", "1", "无此期", "丙", "D999", "" });
            Browser b = Admin.Login(site, "admin", "123456");
            string page = b.Get("/admin/Exceladd.aspx");
            Assert.Contains("EXCEL数据表添加成功", b.Submit("/admin/Exceladd.aspx", page, "Add", new Dictionary<string, string> {
                { "excelname_txt", "导入测试" }, { "tablename_txt", "Sheet_t711" } }, new Dictionary<string, Tuple<string, byte[]>> { { "picsmall_file", Tuple.Create("t.xlsx", file) } }));
            int id = Site.Scalar("select id from mvc_excel where excelname='导入测试'");
            Dictionary<string, string> form = new Dictionary<string, string> { { "id", id.ToString() } };
            // Loading the sheet copies all three rows into Sheet_t711, including the row for 999;
            // the issue check comes only at import.
            Assert.Contains("入库成功", b.Post("/admin/jquery/ExceltoSqlserver.aspx", form));
            Assert.Equal(3, Site.Scalar("select count(*) from Sheet_t711"));
            // Loading the same record a second time must report failure.
            Assert.Contains("入库失败", b.Post("/admin/jquery/ExceltoSqlserver.aspx", form));
            // A record whose file does not exist must also fail to load.
            Site.Sql("insert into mvc_excel (excelname,excelfile,tablename) values ('无文件','Savedata/none-t711.xlsx','Sheet_n711')");
            Assert.Contains("入库失败", b.Post("/admin/jquery/ExceltoSqlserver.aspx", new Dictionary<string, string> { { "id", Site.Scalar("select id from mvc_excel where excelname='无文件'").ToString() } }));
            Assert.Contains("未导入刊期总期数记录：999", b.Post("/admin/jquery/ExceltoImport.aspx", form));
            // The row with number 2 is expected to end up on edition qi[2] of issue 711.
            Assert.Equal(qi[2], Site.Scalar("select c.editionid from mvc_info a inner join e_news b on a.id=b.infoid inner join e_newsban c on b.id=c.newsid where a.title='导入二' and a.author='乙'"));
            Assert.Contains("已入库", b.Get("/admin/Excelmanage.aspx"));

            string json = b.Post("/admin/jquery/ExcelExport.aspx", new Dictionary<string, string> { { "muban", "1" }, { "qiid", qi[0].ToString() } });
            Assert.Contains("导出成功", json);
            // The export answer has a space after the colon in "path", unlike the upload answer.
            // The path is relative to the web root, hence the leading "/".
            string path = Regex.Match(json, "\"path\": \"([^\"]+)\"").Groups[1].Value;
            ISheet sheet = new XSSFWorkbook(new MemoryStream(b.GetBytes("/" + path))).GetSheet("Sheet1");
            // Row 0 is the header row and column 2 is maintitle. The articles follow in the order
            // of their numbers.
            Assert.Equal("maintitle", sheet.GetRow(0).GetCell(2).StringCellValue);
            Assert.Equal("导入一", sheet.GetRow(1).GetCell(2).StringCellValue);
            Assert.Equal("导入二", sheet.GetRow(2).GetCell(2).StringCellValue);
            Assert.Contains("导出Excel下载", b.Get("/admin/Excelmanage.aspx"));
        }

        [Fact]
        public void DatabaseBackupIsWrittenWhereThePageSays()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            string page = b.Get("/admin/databak.aspx");
            page = b.Submit("/admin/databak.aspx", page, "Add", new Dictionary<string, string>());
            // The page prints the full disk path of the backup, up to the next tag.
            string file = Regex.Match(page, "备份文件名：([^<]+)").Groups[1].Value;
            Assert.EndsWith(".bak", file);
            Assert.StartsWith(Savedata("database"), file);
            Assert.True(new FileInfo(file).Length > 0);
            int status;
            // The backup must exist on disk yet answer 404 when requested over HTTP.
            site.Get("/Savedata/database/" + Path.GetFileName(file), out status);
            Assert.Equal(404, status);
        }

        [Fact]
        public void ImagesOfAFolderAreNarrowedToTheWidthGiven()
        {
            // The tool is given the parent folder, so a file in a subfolder must be reached too.
            string dir = Savedata("webimage-test/sub");
            Directory.CreateDirectory(dir);
            // The width of 2400 is above the 1800 asked for below, so the file must be rewritten.
            using (Bitmap bmp = new Bitmap(2400, 120))
                bmp.Save(Path.Combine(dir, "big.jpg"), System.Drawing.Imaging.ImageFormat.Jpeg);
            Browser b = Admin.Login(site, "admin", "123456");
            string page = b.Get("/admin/Webimage.aspx");
            Assert.Contains("处理成功", b.Submit("/admin/Webimage.aspx", page, "Add", new Dictionary<string, string> {
                { "webdir_txt", "Savedata/webimage-test" }, { "imgwidth_txt", "1800" } }));
            // The file is read back from disk, and the using block releases the lock FromFile
            // holds on it.
            using (Image img = Image.FromFile(Path.Combine(dir, "big.jpg")))
                Assert.Equal(1800, img.Width);
        }

        [Fact]
        public void UnusedPicturesAndTextsAreCleanedUp()
        {
            Directory.CreateDirectory(Savedata("upfile"));
            // A picture row with infoid 0 and an info row with only a title are both unreferenced,
            // so both must go.
            File.WriteAllText(Savedata("upfile/unused.gif"), "x");
            Site.Sql("insert into mvc_infopic (infoid,picurl) values (0,'Savedata/upfile/unused.gif')");
            Site.Sql("insert into mvc_info (title) values ('孤立内容')");
            Browser b = Admin.Login(site, "admin", "123456");
            Assert.Contains("已删除", b.Get("/admin/delnousepic.aspx"));
            Assert.False(File.Exists(Savedata("upfile/unused.gif")));
            Assert.Equal(0, Site.Scalar("select count(*) from mvc_infopic where picurl='Savedata/upfile/unused.gif'"));
            Assert.Equal(0, Site.Scalar("select count(*) from mvc_info where title='孤立内容'"));
        }

        [Fact]
        public void UpgradeSendsAVisitorToSignInAndAddsTheMissingColumnOnceForAManager()
        {
            // Drops the column so the upgrade page has something to add.
            Site.Sql("alter table e_link drop column sortid");
            Browser visitor = new Browser(site);
            visitor.Get("/admin/Update_63_2.aspx");
            Assert.Contains("/admin/login/Default.aspx", visitor.Url);
            Browser b = Admin.Login(site, "admin", "123456");
            b.Get("/admin/Update_63_2.aspx");
            Assert.Equal(200, b.Status);
            // Site.Scalar would fail if the column were still missing. Zero non-null values shows
            // the column was added empty.
            Assert.Equal(0, Site.Scalar("select count(sortid) from e_link"));
            b.Get("/admin/Update_63_2.aspx");
            // A second run must not succeed now that the column exists.
            Assert.NotEqual(200, b.Status);
        }

        [Fact]
        public void DataFixesMendMapsAndCommentDetails()
        {
            int[] qi = NewsTests.Issue(712);
            // The map has an id but no name. The fix is expected to add name="usemap".
            Site.Sql("update e_eachedition set pagemap='<map id=\"usemap\"></map>' where id=" + qi[1]);
            // The comment row gets an empty pagename, and the fix must fill its issuedate.
            Site.Sql("insert into e_ping (qiid,editionid,pagename) values (" + qi[0] + "," + qi[1] + ",'')");
            Browser b = Admin.Login(site, "admin", "123456");
            Assert.Contains("更新完成", b.Get("/admin/Update_Hot.aspx"));
            Assert.Equal(1, Site.Scalar("select count(*) from e_eachedition where pagemap like '%name=\"usemap\"%' and id=" + qi[1]));
            Assert.Contains("更新完成", b.Get("/admin/Update_Ping.aspx"));
            Assert.Equal(1, Site.Scalar("select count(*) from e_ping where issuedate<>'' and editionid=" + qi[1]));
            // The picture path has a year folder with a suffix, and the text holds the editor's
            // page-break tag. After the fixes, both must match the plain forms checked at the end.
            Site.Sql("insert into mvc_info (doccode,[content]) values ('198705-2','<img src=\"/banmian/1987年/5/a.jpg\" />_tinymce_page_break_tag_')");
            Site.Sql("insert into mvc_info (doccode,title) values ('X712','旧题')");
            // The sheet row is matched to the article by bkfilename = doccode.
            Site.Sql("create table Sheet_fix712 (maintitle nvarchar(100), bak nvarchar(100), bkfilename varchar(100))");
            Site.Sql("insert into Sheet_fix712 values ('主标题','图片新闻','X712')");
            // All three fix pages run before the checks, so each check holds whichever page makes
            // that change.
            Assert.Contains("更新完成", b.Get("/admin/Update_Content_xz.aspx"));
            Assert.Contains("更新完成", b.Get("/admin/Update_Content_xz2.aspx"));
            Assert.Contains("更新完成", b.Get("/admin/Update_Page.aspx"));
            Assert.Equal(1, Site.Scalar("select count(*) from mvc_info where [content]='<img src=\"/banmian/1987/5/a.jpg\" /><!-- pagebreak -->' and doccode='198705-2'"));
            Assert.Equal(1, Site.Scalar("select count(*) from mvc_info where title='图片新闻' and subtitle='主标题' and ispic=1 and doccode='X712'"));
        }

        [Fact]
        public void DiagnosticsListImageCodecsAndAHash()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            Assert.Contains("image/jpeg", b.Get("/admin/default.aspx?test=1"));
            // The whole body must be exactly 32 lowercase hex digits.
            Assert.Matches("^[0-9a-f]{32}$", b.Get("/admin/test.aspx"));
        }

        [Fact]
        public void OldDataIsBroughtOverFromTheSecondDatabase()
        {
            // The second database is on the same SQL Server port as the site database.
            using (System.Data.SqlClient.SqlConnection c = new System.Data.SqlClient.SqlConnection("server=127.0.0.1," + Site.SqlPort + ";database=obvavonews;uid=sa;pwd=obvavo;"))
            {
                c.Open();
                foreach (string sql in new[] {
                    "create table FangBao_BigClass (bigclassid int, bigclassname nvarchar(50))",
                    "create table FangBao_SmallClass (SmallClassID int, SmallClassName nvarchar(50), PicFile varchar(200), pdffile varchar(200), banmian nvarchar(50), rect ntext, BigClassName nvarchar(50))",
                    "create table FangBao_News (id int, title nvarchar(200), content ntext, bigclassname nvarchar(50), smallclassname nvarchar(50), news_smallclassid int, come nvarchar(50), [user] nvarchar(50), infotime datetime, hits int)",
                    "insert into FangBao_BigClass values (901, '2019-05-06')",
                    "insert into FangBao_SmallClass values (31, '第一版', '/banmian/1.jpg', '', '要闻', '<IMG src=\"/banmian/1.jpg\" useMap=#AutoMap1><MAP name=AutoMap1><AREA target=_blank coords=0,0,10,10 href=\"5001.html\"></MAP>', '2019-05-06')",
                    "insert into FangBao_News values (5001, '旧报文章', '<p>旧文</p>', '2019-05-06', '第一版', 31, '本报', '记者', '2019-05-06', 7)" })
                    new System.Data.SqlClient.SqlCommand(sql, c).ExecuteNonQuery();
            }
            Browser b = Admin.Login(site, "admin", "123456");
            Assert.Contains("数据升级完成", b.Get("/admin/Update_Olddata.aspx"));
            // The old news id 5001 becomes the doccode of the new article, and its hits carry
            // over.
            int newsid = Site.Scalar("select a.id from e_news a inner join mvc_info b on a.infoid=b.id where b.doccode='5001' and b.title='旧报文章' and b.hits=7");
            int qiid = Site.Scalar("select id from e_eachqi where totalqi=901");
            // The old map's href "5001.html" must be rewritten to the new article's address. The
            // date folder is taken from the old issue name, and the area gains an id of the form
            // area_list_<newsid>.
            Assert.Equal(1, Site.Scalar("select count(*) from e_eachedition where pagemap like '%href=\"/content/2019-05/06/" + newsid + ".html\" id=\"area_list_" + newsid + "\"%' and qiid=" + qiid));
        }
    }
}
