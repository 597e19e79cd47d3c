/*
 * Drives the admin pages as a signed-in manager. Each test logs in with Admin.Login, loads an
 * .aspx form and submits it through Browser.Submit with a named button and field values. It then
 * checks the message on the returned page and the row the form wrote, read with Site.Scalar. Some
 * tests also call the admin jquery endpoints or open the public page that shows the saved data.
 * Settings that take effect only when the application starts are checked through Restart. The
 * site-type test puts the type back at the end, since later tests share the same running site.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Management of the site itself: ads and ad positions, about sections, company info,
    /// settings and restart, templates, SEO titles, the sign-on key, regions and local areas.
    /// </summary>
    [Collection("site")]
    public class SiteSetupTests
    {
        readonly Site site;

        public SiteSetupTests(SiteFixture f) { site = f.Site; }

        /// <summary>
        /// Returns the largest value of key in the table, which is the newest row when ids grow;
        /// key defaults to id.
        /// </summary>
        static int Last(string table, string key = "id")
        {
            return Site.Scalar("select max(" + key + ") from " + table);
        }

        [Fact]
        public void AdPositionAndAdAreAdded()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            string page = b.Get("/admin/Adtypeadd.aspx");
            // Submit posts the form found in the fetched page, pressing Add with the given fields.
            page = b.Submit("/admin/Adtypeadd.aspx", page, "Add", new Dictionary<string, string> {
                { "classname_txt", "首页通栏" }, { "classen_txt", "topbanner" }, { "adwidth_txt", "960" }, { "adheight_txt", "90" } });
            Assert.Contains("广告位置添加成功", page);
            Assert.Contains("首页通栏", b.Get("/admin/Adtypemanage.aspx"));
            int type = Last("mvc_adtype");
            // Getadtypewidth answers with the position's width and height as width,height.
            Assert.Equal("960,90", b.Post("/admin/jquery/Getadtypewidth.aspx", new Dictionary<string, string> { { "type", type.ToString() } }));
            page = b.Get("/admin/ADadd.aspx");
            // The title holds double quotes so their escaping can be checked in the list, and a
            // small file named ad.gif is uploaded as the picture.
            page = b.Submit("/admin/ADadd.aspx", page, "Add", new Dictionary<string, string> {
                { "adtitle_txt", "订阅\"有礼\"" }, { "typeid_txt", type.ToString() }, { "adwidth_txt", "960" }, { "adheight_txt", "90" }, { "adlink_txt", "http://example.com/" } },
                new Dictionary<string, Tuple<string, byte[]>> { { "picsmall_file", Tuple.Create("ad.gif", new byte[] { 71, 73, 70, 56, 57, 97 }) } });
            Assert.Contains("广告添加成功", page);
            string list = b.Get("/admin/ADmanage.aspx");
            // The quotes come out as &quot; in the alt attribute.
            Assert.Contains("alt=\"订阅&quot;有礼&quot;\"", list);
            // The saved upload path under Savedata/upfile is read from the list, and the file must
            // exist under src.
            string file = Regex.Match(list, "src=\"/(Savedata/upfile/[^\"]+\\.gif)\"").Groups[1].Value;
            Assert.True(File.Exists(Path.Combine(Site.Root, "src", file)), file);
            // The row must hold the quoted title, the position and the same file path.
            Assert.Equal(1, Site.Scalar("select count(*) from mvc_ad where adtitle='订阅\"有礼\"' and typeid=" + type + " and adfile='" + file + "'"));
        }

        [Fact]
        public void AboutSectionIsAddedWithItsPictureAndIndentedParagraphs()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            // Textpicture uploads a picture through the editor; group 1 is its id and group 2 its
            // address, as they are used below.
            Match pic = NewsTests.Textpicture(b, "CorpUp.aspx");
            string page = b.Get("/admin/corpadd.aspx");
            Assert.Contains(";width:99%;", page);
            page = b.Submit("/admin/corpadd.aspx", page, "Add", new Dictionary<string, string> { { "classname_txt", "关于我们" }, { "classen_txt", "aboutus" },
                { "txtContent", "本报创刊于1950年。\r\n<b>每周</b>出版两期。\r\n<img src=\"" + pic.Groups[2].Value + "\" />" }, { "picids_txt", pic.Groups[1].Value } },
                new Dictionary<string, Tuple<string, byte[]>> { { "pic_file", Tuple.Create("office.jpg", new byte[] { 255, 216, 255 }) } });
            Assert.Contains("栏目添加成功", page);
            // Each of the three lines is saved in its own p, and the text lines begin with two
            // full-width spaces. The b tag is removed, while the img stays and gets no indent.
            string content = "<p>\u3000\u3000本报创刊于1950年。</p>\r\n<p>\u3000\u3000每周出版两期。</p>\r\n<p><img src=\"" + pic.Groups[2].Value + "\" /></p>";
            // parentpath '0' marks a top-level section.
            int id = Site.Scalar("select id from mvc_corp where classen='aboutus' and content='" + content + "' and parentpath='0'");
            // Two picture rows are expected: the editor picture and the pic_file upload.
            Assert.Equal(2, Site.Scalar("select count(*) from mvc_corppic where corpid=" + id));
            Assert.Contains("关于我们", b.Get("/admin/Corpmanage.aspx"));
            // Corp.aspx with p=0 lists the top-level sections.
            Assert.Contains("关于我们", b.Post("/admin/jquery/Corp.aspx", new Dictionary<string, string> { { "p", "0" } }));
            // The public about page shows the stored content unchanged.
            Assert.Contains(content, b.Get("/about/aboutus"));
        }

        [Fact]
        public void CompanyInfoIsChanged()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            string page = b.Get("/admin/companyinfo.aspx");
            page = b.Submit("/admin/companyinfo.aspx", page, "Add", new Dictionary<string, string> { { "companyname_txt", "晨光报社" }, { "tel_txt", "010-12345678" } });
            Assert.Contains("修改成功", page);
            // Company info is the single row with id 1, and the form updates it.
            Assert.Equal(1, Site.Scalar("select count(*) from mvc_companyinfo where id=1 and companyname='晨光报社' and tel='010-12345678'"));
        }

        /// <summary>Restarts the application from its page; a manager signed in again once it is back.</summary>
        Browser Restart(Browser b)
        {
            // Button1 is the restart button; its reply confirms the restart before the application
            // goes down.
            Assert.Contains("重启成功", b.Submit("/admin/ResetApp.aspx", b.Get("/admin/ResetApp.aspx"), "Button1", new Dictionary<string, string>()));
            // Up to 30 tries, 2 s apart, so about a minute. Each try signs in again and returns
            // once the settings page shows its e_type_txt field.
            for (int i = 0; i < 30; i++)
            {
                System.Threading.Thread.Sleep(2000);
                b = Admin.Login(site, "admin", "123456");
                if (b.Get("/admin/SiteSetting.aspx").Contains("e_type_txt")) return b;
            }
            throw new Exception("the site did not come back after the restart");
        }

        [Fact]
        public void SiteTypeIsSavedUnderTheLicensedNameAndTheRestartTakesIt()
        {
            Paper p = new Paper("2001-03-05", "ST");
            Browser b = Admin.Login(site, "admin", "123456");
            Assert.Contains("第02版：体育ST", b.Get(p.PageUrl(p.Page2, "02")));
            // sitename is sent with another name, and issort 0 goes with the settings form as in
            // the other settings test.
            Dictionary<string, string> values = new Dictionary<string, string> { { "sitename_txt", "别的报名" }, { "e_type_txt", "1" }, { "issort_txt", "0" } };
            string page = b.Submit("/admin/SiteSetting.aspx", b.Get("/admin/SiteSetting.aspx"), "Add", values);
            // The reply links to ResetApp.aspx because the new type needs a restart to take
            // effect.
            Assert.Contains("ResetApp.aspx", page);
            // e_type is saved as 1, but sitename keeps the licensed name 免费版, not the name that
            // was sent.
            Assert.Equal(1, Site.Scalar("select count(*) from e_setting where id=1 and e_type=1 and sitename='免费版'"));
            b = Restart(b);
            page = b.Get("/admin/SiteSetting.aspx");
            Assert.Contains("<option selected=\"selected\" value=\"1\">杂志</option>", page);
            Assert.Contains("<option selected=\"selected\" value=\"default\">默认模板</option>", page);
            // After the restart with type 1, page labels read 面 where they read 版 before.
            Assert.Contains("第02面：体育ST", b.Get(p.PageUrl(p.Page2, "02")));
            // Type 0 is saved back and the site restarted again, so the other tests that expect 版
            // labels still see them.
            values["e_type_txt"] = "0";
            b.Submit("/admin/SiteSetting.aspx", page, "Add", values);
            Assert.Equal(1, Site.Scalar("select count(*) from e_setting where id=1 and e_type=0 and e_style='default'"));
            Restart(b);
        }

        [Fact]
        public void PaidReadingIsRefusedInTheFreeEdition()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            string page = b.Submit("/admin/SiteSetting.aspx", b.Get("/admin/SiteSetting.aspx"), "Add", new Dictionary<string, string> { { "isfee_txt", "on" }, { "issort_txt", "0" } });
            // Asking for paid reading is refused with the edition message, and no row gets isfee
            // 1.
            Assert.Contains("只有增强版以上才可使用收费功能", page);
            Assert.Equal(0, Site.Scalar("select count(*) from e_setting where isfee=1"));
        }

        [Fact]
        public void TemplateIsAdded()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            string page = b.Submit("/admin/Mobanadd.aspx", b.Get("/admin/Mobanadd.aspx"), "Add", new Dictionary<string, string> {
                { "classname_txt", "蓝色模板" }, { "classen_txt", "blue" }, { "classdes_txt", "蓝色风格" } });
            Assert.Contains("模板添加成功", page);
            Assert.Contains("蓝色模板", b.Get("/admin/Mobanmanage.aspx"));
            // Getmobandes answers with the description of the template whose classen is p.
            Assert.Equal("蓝色风格", b.Post("/admin/jquery/Getmobandes.aspx", new Dictionary<string, string> { { "p", "blue" } }));
        }

        [Fact]
        public void SeoTitleMustHoldTheLicensedName()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            // The GridView's edit command for row 0 is raised by posting __EVENTTARGET and
            // __EVENTARGUMENT with no button.
            Dictionary<string, string> edit = new Dictionary<string, string> { { "__EVENTTARGET", "ctl00$ContentPlaceHolder1$GridView1" }, { "__EVENTARGUMENT", "Edit$0" } };
            string page = b.Submit("/admin/Seomanage.aspx", b.Get("/admin/Seomanage.aspx"), null, edit);
            page = b.Submit("/admin/Seomanage.aspx", page, "Edit", new Dictionary<string, string> { { "title_txt", "晨光数字报" } });
            // A title without the licensed name is refused.
            Assert.Contains("您的网站标题中应含有所授权的报刊名称", page);
            // With the licensed name in front, the title is accepted and stored for classid 1.
            page = b.Submit("/admin/Seomanage.aspx", page, "Edit", new Dictionary<string, string> { { "title_txt", "免费版·晨光数字报" } });
            Assert.Contains("网站标题信息修改成功", page);
            Assert.Equal(1, Site.Scalar("select count(*) from mvc_seo where classid=1 and title='免费版·晨光数字报'"));
        }

        [Fact]
        public void SignOnKeyIsMadeAndSaved()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            // make_key fills signkey_txt with a new 32-character lowercase hex key, which is then
            // read from the returned form.
            string page = b.Submit("/admin/SSO.aspx", b.Get("/admin/SSO.aspx"), "make_key", new Dictionary<string, string>());
            string key = Regex.Match(page, "value=\"([0-9a-f]{32})\"[^>]*signkey_txt").Groups[1].Value;
            Assert.NotEqual("", key);
            // Saving posts the same form, key included, together with the user address.
            page = b.Submit("/admin/SSO.aspx", page, "Add", new Dictionary<string, string> { { "userurl_txt", "http://127.0.0.1/login" } });
            Assert.Contains("已保存", page);
            Assert.Equal(1, Site.Scalar("select count(*) from e_signon where signkey='" + key + "' and userurl='http://127.0.0.1/login'"));
        }

        [Fact]
        public void RegionAndLocalAreaAreAdded()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            string page = b.Submit("/admin/Cityadd.aspx", b.Get("/admin/Cityadd.aspx"), "Add", new Dictionary<string, string> { { "cnname_txt", "江南省" } });
            Assert.Contains("地区添加成功", page);
            // A top region gets depth 0 and parentpath '0'.
            int top = Site.Scalar("select areaid from mvc_area where cnname='江南省' and depth=0 and parentpath='0'");
            // parentid in the query makes the new region a child, with depth 1 and parentpath
            // '0,{top}'.
            page = b.Submit("/admin/Cityadd.aspx?parentid=" + top, b.Get("/admin/Cityadd.aspx?parentid=" + top), "Add", new Dictionary<string, string> { { "cnname_txt", "江南市" } });
            Assert.Contains("地区添加成功", page);
            Assert.Equal(1, Site.Scalar("select count(*) from mvc_area where cnname='江南市' and depth=1 and parentpath='0," + top + "'"));
            Assert.Contains("江南省", b.Get("/admin/Citymanage.aspx"));
            // City.aspx with p lists the children of that region.
            Assert.Contains("江南市", b.Post("/admin/jquery/City.aspx", new Dictionary<string, string> { { "p", top.ToString() } }));
            page = b.Submit("/admin/LocalAreaadd.aspx", b.Get("/admin/LocalAreaadd.aspx"), "Add", new Dictionary<string, string> { { "cnname_txt", "城东区" } });
            Assert.Contains("区域添加成功", page);
            Assert.Contains("城东区", b.Get("/admin/LocalAreamanage.aspx"));
            // Cityidclass.aspx with p=0 lists the local area just added.
            Assert.Contains("城东区", b.Post("/admin/jquery/Cityidclass.aspx", new Dictionary<string, string> { { "p", "0" } }));
        }
    }
}
