using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Management of what readers send and have: comments, contributions, guestbook replies,
    /// subscribers and newsletters, reader accounts and levels, packages, orders, prepaid cards.
    /// </summary>
    [Collection("site")]
    public class ReaderServiceTests
    {
        readonly Site site;

        public ReaderServiceTests(SiteFixture f) { site = f.Site; }

        static int Last(string table)
        {
            // Returns the highest id, which the tests take to be the row they just inserted.
            return Site.Scalar("select max(id) from " + table);
        }

        /// <summary>Sets the manager's mail server to the stand-in, as the mail server page does (it sends itself a test mail).</summary>
        Browser WithMailServer(string email = "webmaster@localhost")
        {
            Browser b = Admin.Login(site, "admin", "123456");
            string page = b.Get("/admin/Dingyuesetup.aspx");
            // The password is left empty; the page saves only after its test mail gets through, so
            // the success text is asserted.
            page = b.Submit("/admin/Dingyuesetup.aspx", page, "Add", new Dictionary<string, string> {
                { "smtpchen_txt", "数字报" }, { "smtpemail_txt", email }, { "smtppass_txt", "" }, { "smtpserver_txt", Mailbox.Server } });
            Assert.Contains("邮箱配置成功", page);
            return b;
        }

        [Fact]
        public void MailServerThatFailsItsTestMailIsNotSaved()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            // Nothing listens on port 1, so the test mail fails and no row is saved.
            string page = b.Submit("/admin/Dingyuesetup.aspx", b.Get("/admin/Dingyuesetup.aspx"), "Add", new Dictionary<string, string> {
                { "smtpemail_txt", "paper@example.com" }, { "smtpserver_txt", "127.0.0.1:1" } });
            Assert.Contains("邮箱配置错误", page);
            Assert.Equal(0, Site.Scalar("select count(*) from e_smtp where smtpserver='127.0.0.1:1'"));
        }

        [Fact]
        public void CommentsAreRefusedInTheFreeEditionAndApprovedAndDeletedBehindTheCheck()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            // In this edition the comment page redirects to the product-limit page instead of
            // listing comments.
            Assert.Contains("ProductLimit.aspx?from=58", b.Get("/admin/Commentmanage.aspx"));
            Assert.Contains("不支持评论管理", b.Get("/admin/ProductLimit.aspx?from=58"));
            Site.Sql("insert into e_ping (plsign,pldetail,isshen,parentid) values ('读者甲','好文章',0,0)");
            int id = Last("e_ping");
            // A reply row points to the first comment through parentid, so deleting that comment
            // should remove both.
            Site.Sql("insert into e_ping (plsign,pldetail,isshen,parentid) values ('读者乙','同意',0," + id + ")");
            Assert.Equal("ok", b.Post("/admin/jquery/plupdate.aspx", new Dictionary<string, string> { { "id", id.ToString() }, { "isshen", "1" } }));
            Assert.Equal(1, Site.Scalar("select count(*) from e_ping where id=" + id + " and isshen=1"));
            b.Referer = "http://127.0.0.1:" + site.Port + "/admin/Commentmanage.aspx?key=O'Brien";
            Assert.Contains("评论删除成功！');this.location.href='http://127.0.0.1:" + site.Port + "/admin/Commentmanage.aspx?key=O\\u0027Brien';", b.Get("/admin/Commentp.aspx?id=" + id + "&action=del"));
            // Deleting a comment also removes its replies.
            Assert.Equal(0, Site.Scalar("select count(*) from e_ping where id=" + id + " or parentid=" + id));
        }

        [Fact]
        public void ReadingAContributionMarksItRead()
        {
            Site.Sql("insert into e_article (title,content,fordoc,contact,isread) values ('来稿一篇','来稿正文','Savedata/doc/a.doc','张三',0)");
            int id = Last("e_article");
            Browser b = Admin.Login(site, "admin", "123456");
            // The list marks the contribution unread; opening its edit page marks it read.
            Assert.Contains("未阅", b.Get("/admin/Tougaomanage.aspx"));
            string page = b.Get("/admin/Tougaoedit.aspx?id=" + id);
            Assert.Contains("来稿正文", page);
            Assert.Contains("/Savedata/doc/a.doc", page);
            Assert.Equal(1, Site.Scalar("select count(*) from e_article where id=" + id + " and isread=1"));
        }

        [Fact]
        public void GuestbookReplyIsMailedToTheVisitorThroughTheMailServerSetOnItsPage()
        {
            // The sender address is changed for this test, so mail arrives both at the visitor's
            // address and, as a confirmation, at the sender's.
            Browser b = WithMailServer("desk@example.com");
            Site.Sql("insert into mvc_msg (contact,email,des) values ('李四','visitor@example.com','请问怎么订阅？')");
            int id = Last("mvc_msg");
            string page = b.Get("/admin/msgreply.aspx?id=" + id);
            Assert.Contains("请问怎么订阅？", page);
            page = b.Submit("/admin/msgreply.aspx?id=" + id, page, "Add", new Dictionary<string, string> {
                { "reply_txt", "在订阅页面填写邮箱即可。" }, { "isreply_txt", "on" }, { "isshow_txt", "on" } });
            Assert.Contains("留言回复成功", page);
            Assert.Equal(1, Site.Scalar("select count(*) from mvc_msg where id=" + id + " and isreply=1 and isshow=1"));
            Assert.Single(Mailbox.Find("X-RcptTo: visitor@example.com", "在订阅页面填写邮箱即可。"));
            Assert.Single(Mailbox.Find("X-RcptTo: desk@example.com", "李四在线留言!-系统确认发送"));
            // Puts the default sender back so later tests find mail where they expect it.
            WithMailServer();
        }

        [Fact]
        public void NewsletterGoesToTheQueuedSubscribers()
        {
            Browser b = WithMailServer();
            Site.Sql("insert into e_reader (email,isvalid,isding) values ('one@example.com',1,1)");
            int one = Last("e_reader");
            // An address stored with a display name is shown HTML-escaped on the send page but
            // mailed to the bare address.
            Site.Sql("insert into e_reader (email,isvalid,isding) values ('Two <two@example.com>',1,1)");
            int two = Last("e_reader");
            string page = b.Get("/admin/Dingyuemanage.aspx?q=O'Brien");
            // Subscribers are queued by a comma-separated id list; the redirect keeps the query
            // with its apostrophe escaped.
            page = b.Submit("/admin/Dingyuemanage.aspx?q=O'Brien", page, "addsend", new Dictionary<string, string> { { "selid", one + "," + two } });
            Assert.Contains("已加入发送队列任务！');this.location.href='/admin/Dingyuemanage.aspx?q=O\\u0027Brien';", page);
            page = b.Get("/admin/Dingyueemail.aspx");
            page = b.Submit("/admin/Dingyueemail.aspx", page, "Save", new Dictionary<string, string> {
                { "title_txt", "本周新刊" }, { "txtContent", "第十期已经出版。" }, { "htmltype_txt", "0" }, { "fromrefer", "Dingyueemailmanage.aspx?q=O'Brien" } });
            Assert.Contains("邮件保存成功!');this.location.href='Dingyueemailmanage.aspx?q=O\\u0027Brien';", page);
            int body = Last("e_body");
            page = b.Get("/admin/Dingyuesend.aspx?s=0");
            Assert.Contains("本周新刊", page);
            // Sends the saved body to the queued readers.
            page = b.Submit("/admin/Dingyuesend.aspx?s=0", page, "Add", new Dictionary<string, string> { { "mainbody", body.ToString() }, { "mailselect", "0" } });
            Assert.Contains("所选邮件发送完毕", page);
            Assert.Contains("接收人：Two &lt;two@example.com&gt;", page);
            Assert.Single(Mailbox.Find("X-RcptTo: one@example.com", "本周新刊", "第十期已经出版。"));
            Assert.Single(Mailbox.Find("X-RcptTo: two@example.com", "本周新刊"));
            // After sending, each reader is flagged as sent and taken off the queue (isdui=0), and
            // the body is flagged as sent.
            Assert.Equal(2, Site.Scalar("select count(*) from e_reader where id in (" + one + "," + two + ") and issend=1 and isdui=0"));
            Assert.Equal(1, Site.Scalar("select count(*) from e_body where id=" + body + " and issend=1"));
        }

        [Fact]
        public void ReaderIsAddedFoundEditedAndDeleted()
        {
            // Area 9101 is inserted so the sel0 field can select it and the search list can show
            // its name.
            Site.Sql("insert into mvc_area (areaid,cnname,parentid,depth,parentpath) values (9101,'测试省',0,0,'0')");
            Browser b = Admin.Login(site, "admin", "123456");
            string page = b.Get("/admin/Useradd.aspx");
            page = b.Submit("/admin/Useradd.aspx", page, "Add", new Dictionary<string, string> {
                { "user_en_txt", "reader01" }, { "user_pwd_txt", "secret1" }, { "user_pwdI_txt", "secret1" }, { "email_txt", "r01@example.com" },
                { "usernick_txt", "小读者" }, { "sel0", "9101" } });
            Assert.Contains("用户添加成功", page);
            // The password is stored as Admin.Hash of the text entered.
            int userid = Site.Scalar("select id from mvc_user where user_en='reader01' and user_pwd='" + Admin.Hash("secret1") + "'");
            // Editing is addressed by the mvc_userreg id, while deleting uses the mvc_user id.
            int regid = Site.Scalar("select id from mvc_userreg where userid=" + userid + " and cityid=9101");
            page = b.Get("/admin/Usermanage.aspx");
            page = b.Submit("/admin/Usermanage.aspx", page, "Search1", new Dictionary<string, string> { { "key", "reader0" } });
            Assert.Contains("小读者", page);
            Assert.Contains("测试省", page);
            page = b.Get("/admin/Useredit.aspx?id=" + regid);
            Assert.Contains("r01@example.com", page);
            string refused = b.Submit("/admin/Useredit.aspx?id=" + regid, page, "Add", new Dictionary<string, string> {
                { "usernick_txt", "改名" }, { "user_pwd_txt", "secret2" }, { "user_pwdI_txt", "secret3" } });
            // Mismatched passwords refuse the whole form, so the new nickname is not saved either.
            Assert.Contains("两次输入密码不一致", refused);
            Assert.DoesNotContain("用户修改成功", refused);
            Assert.Equal(0, Site.Scalar("select count(*) from mvc_userreg where id=" + regid + " and usernick='改名'"));
            // The original edit page is resubmitted, not the refused one.
            page = b.Submit("/admin/Useredit.aspx?id=" + regid, page, "Add", new Dictionary<string, string> { { "usernick_txt", "老读者" } });
            Assert.Contains("用户修改成功", page);
            Assert.Equal(1, Site.Scalar("select count(*) from mvc_userreg where id=" + regid + " and usernick='老读者'"));
            Assert.Contains("用户删除成功", b.Get("/admin/Useredit.aspx?action=del&userid=" + userid));
            Assert.Equal(0, Site.Scalar("select count(*) from mvc_user where id=" + userid));
        }

        [Fact]
        public void ReaderLevelAndPackageAreAdded()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            string page = b.Get("/admin/Userjbmanage.aspx");
            page = b.Submit("/admin/Userjbmanage.aspx", page, "Add", new Dictionary<string, string> { { "jbname_txt", "金卡会员" }, { "haoadd_txt", "on" } });
            Assert.Contains("用户级别添加成功", page);
            // The checked box is stored as haoadd=1.
            Assert.Equal(1, Site.Scalar("select count(*) from mvc_userjb where jbname='金卡会员' and haoadd=1"));
            page = b.Get("/admin/Packageadd.aspx");
            page = b.Submit("/admin/Packageadd.aspx", page, "Add", new Dictionary<string, string> {
                { "pname_txt", "全年订阅" }, { "pfee_txt", "120" }, { "daypre_txt", "30" }, { "daynext_txt", "365" } });
            Assert.Contains("数字报套餐添加成功", page);
            Assert.Contains("全年订阅", b.Get("/admin/Packagemanage.aspx"));
            string edit = "/admin/Packageedit.aspx?id=" + Last("e_package");
            // Saving returns to fromrefer, whose apostrophe must arrive escaped.
            page = b.Submit(edit, b.Get(edit), "Add", new Dictionary<string, string> { { "fromrefer", "Packagemanage.aspx?key=O'Brien" } });
            Assert.Contains("数字报套餐修改成功！');this.location.href='Packagemanage.aspx?key=O\\u0027Brien';", page);
        }

        [Fact]
        public void PackageWithOrdersIsKept()
        {
            Site.Sql("insert into e_package (pname,pfee) values ('有订单的套餐',10)");
            int package = Last("e_package");
            Site.Sql("insert into e_order (ordernum,userid,packageid) values ('T-KEEP',1," + package + ")");
            Browser b = Admin.Login(site, "admin", "123456");
            // A package that has an order is not deleted.
            Assert.Contains("由于有相关订单存在", b.Get("/admin/Packageedit.aspx?action=del&id=" + package));
            Assert.Equal(1, Site.Scalar("select count(*) from e_package where id=" + package));
        }

        [Fact]
        public void PaidOrderGivesThePackageAndShowsItsInvoice()
        {
            Site.Sql("insert into e_package (pname,pfee,daypre,daynext) values ('月度订阅',10,7,30)");
            int package = Last("e_package");
            Site.Sql("insert into mvc_user (user_en,user_pwd,jbid) values ('buyer01','x',2)");
            int user = Last("mvc_user");
            Site.Sql("insert into mvc_userreg (userid,usernick) values (" + user + ",'买家')");
            Site.Sql("insert into e_order (ordernum,userid,packageid,isfapiao,status,zonger) values ('T-PAY'," + user + "," + package + ",1,0,10)");
            int order = Last("e_order");
            Site.Sql("insert into e_fapiao (userid,orderid,companyname,shuihao) values (" + user + "," + order + ",'某某报业公司','91330000X')");
            Browser b = Admin.Login(site, "admin", "123456");
            string page = b.Get("/admin/Ordermanage.aspx?status=0");
            Assert.Contains("T-PAY", page);
            Assert.Contains("buyer01", page);
            // Marking the order paid sets status 1 and gives the buyer the package, which then
            // shows on the buyer's edit page.
            Assert.Equal("ok", b.Post("/admin/jquery/upstate.aspx", new Dictionary<string, string> { { "id", order.ToString() }, { "paystate", "1" } }));
            Assert.Equal(1, Site.Scalar("select status from e_order where id=" + order));
            Assert.Contains("月度订阅", b.Get("/admin/Useredit.aspx?userid=" + user));
            Assert.Contains("发票信息", b.Get("/admin/Ordermanage.aspx?status=1"));
            Assert.Contains("某某报业公司", b.Post("/admin/jquery/showfapiao.aspx", new Dictionary<string, string> { { "orderid", order.ToString() } }));
            // Setting an order that is already paid back to unpaid is refused with "have".
            Assert.Equal("have", b.Post("/admin/jquery/upstate.aspx", new Dictionary<string, string> { { "id", order.ToString() }, { "paystate", "0" } }));
        }

        [Fact]
        public void PrepaidCardIsMadeListedAndUsedOneKept()
        {
            Browser b = Admin.Login(site, "admin", "123456");
            string page = b.Get("/admin/CardMake.aspx");
            page = b.Submit("/admin/CardMake.aspx", page, "make_key", new Dictionary<string, string>());
            // make_key fills the card-number field with eight uppercase letters or digits; the
            // same page is then posted with Add to save it.
            string card = Regex.Match(page, "value=\"([A-Z0-9]{8})\"[^>]*cardnum_txt").Groups[1].Value;
            Assert.NotEqual("", card);
            page = b.Submit("/admin/CardMake.aspx", page, "Add", new Dictionary<string, string> { { "cardfee_txt", "50" } });
            Assert.Contains("已保存", page);
            Assert.Contains(card, b.Get("/admin/Cardmanage.aspx"));
            Site.Sql("insert into e_card (cardnum,cardfee,orderid) values ('USED0001',20,7)");
            // A card with an order id counts as used and is not deleted.
            Assert.Contains("系统禁止直接删除", b.Get("/admin/CardMake.aspx?action=del&id=" + Last("e_card")));
            Assert.Equal(1, Site.Scalar("select count(*) from e_card where cardnum='USED0001'"));
        }
    }
}
