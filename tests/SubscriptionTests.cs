/*
 * Walks one reader through buying a subscription package from start to finish, then checks an
 * admin state change on that order. The test seeds rows straight into the database with Site.Sql
 * and reads results back with Site.Scalar. It drives the site through Browser sessions from
 * AccountTests.Reader and Admin.Login. Later steps reuse the package id, order number and order id
 * captured by earlier steps, so the steps must run in order. The class belongs to the "site"
 * collection and takes its Site from SiteFixture.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>Subscriptions: packages, orders, the payment hand-off, invoices, prepaid cards.</summary>
    [Collection("site")]
    public class SubscriptionTests
    {
        readonly Site site;

        public SubscriptionTests(SiteFixture f) { site = f.Site; }

        /// <summary>
        /// Pairs alternating arguments into form fields, so Form("a","1","b","2") gives a→1 and
        /// b→2. A repeated key keeps its last value.
        /// </summary>
        static Dictionary<string, string> Form(params string[] kv)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
            return d;
        }

        [Fact]
        public void OrderHandOffInvoiceAndPrepaidCard()
        {
            Site.Sql("insert into e_package (pname,pfee,pdes,daypre,daynext,pfixed,sortid) values ('全年订阅甲',120,'一年的报纸',0,365,'',1)");
            // Takes the largest id as the package just inserted.
            int package = Site.Scalar("select max(id) from e_package");
            Browser b = AccountTests.Reader(site, "buyer_s1");
            Assert.Contains("全年订阅甲", b.Get("/account/mypackage"));
            Assert.Contains("全年订阅甲", b.Post("/account/orderinfo", Form("productid", package.ToString())));
            string saved = b.Post("/account/ordersave", Form("productid", package.ToString()));
            // Group 1 holds only the digits inside the ordernum span from the first save.
            string ordernum = Regex.Match(saved, "<span id=\"ordernum\">(\\d+)</span>").Groups[1].Value;
            // Saving the same package again returns the already-generated notice rather than a
            // second order form.
            Assert.Contains("您的订单已生成，请不要刷新本页面", b.Post("/account/ordersave", Form("productid", package.ToString())));
            // The regex limits ordernum to digits, so it drops straight into the quoted SQL
            // literal.
            int orderid = Site.Scalar("select id from e_order where ordernum='" + ordernum + "'");
            // The order total equals the package's pfee of 120.
            Assert.Equal(120, Site.Scalar("select zonger from e_order where id=" + orderid));

            Assert.Contains(ordernum, b.Post("/account/pay", Form("productid", package.ToString(), "ordernum", ordernum, "moneypay", "alipay")));
            string handoff = b.Post("/account/paysave", Form("productid", package.ToString(), "ordernum", ordernum, "moneypay", "alipay"));
            // The hand-off form posts to alipay.axd on the test site's own port and carries the
            // order number and the fee.
            Assert.Contains("action=\"http://127.0.0.1:" + site.Port + "/alipay.axd\"", handoff);
            Assert.Contains("name=\"out_trade_no\" value=\"" + ordernum + "\"", handoff);
            Assert.Contains("name=\"total_fee\" value=\"120", handoff);
            // Posting to that endpoint by hand leaves the order unpaid, which myorder then
            // confirms as 未付款.
            Assert.Contains("未支付", b.Post("/alipay.axd", Form("out_trade_no", ordernum, "total_fee", "120")));
            string orders = b.Get("/account/myorder");
            Assert.Contains(ordernum, orders);
            Assert.Contains("未付款", orders);

            // A very short company name is refused with "0". A full request returns the saved
            // invoice, including companyname.
            Assert.Equal("0", b.Post("/account/fapiaosave", Form("orderid", orderid.ToString(), "companyname", "短名")));
            Assert.Contains("\"companyname\": \"某某传媒有限公司\"", b.Post("/account/fapiaosave", Form("orderid", orderid.ToString(), "companyname", "某某传媒有限公司", "shuihao", "91110000", "contact", "钱七")));
            Assert.Contains("已申请", b.Get("/account/myorder"));
            // Another reader gets neither that order's invoice nor a new one on it, nor a crash for an order saved unasked.
            Browser other = AccountTests.Reader(site, "buyer_s2");
            Assert.Equal("0", other.Post("/account/showfapiao", Form("orderid", orderid.ToString())));
            Assert.Equal("0", other.Post("/account/fapiaosave", Form("orderid", orderid.ToString(), "companyname", "另一家传媒有限公司")));
            Assert.Contains("某某传媒有限公司", b.Post("/account/showfapiao", Form("orderid", orderid.ToString())));
            Assert.Contains("请不要刷新本页面", other.Post("/account/ordersave", Form("productid", package.ToString())));

            // The card is seeded unused, with orderid 0 and a value of 200, which is above the 120
            // order.
            Site.Sql("insert into e_card (cardnum,cardfee,orderid) values ('CARD-S1-0001',200,0)");
            // An unknown card number gives an empty body from both getcard and cardpay.
            Assert.Equal("", b.Get("/jquery/getcard?cardnum=CARD-S1-NONE"));
            Assert.Equal("", b.Get("/jquery/cardpay?cardnum=CARD-S1-NONE&orderid=" + orderid));
            Assert.StartsWith("200", b.Get("/jquery/getcard?cardnum=CARD-S1-0001"));
            Assert.Equal("0", b.Get("/jquery/getorderstate?orderid=" + orderid));
            // The first use ends in ":0:1". A repeat on the same card ends with this order's id
            // and 2. Meanwhile getorderstate moves from 0 to 1.
            Assert.EndsWith(":0:1", b.Get("/jquery/cardpay?cardnum=CARD-S1-0001&orderid=" + orderid));
            Assert.EndsWith(":" + orderid + ":2", b.Get("/jquery/cardpay?cardnum=CARD-S1-0001&orderid=" + orderid));
            Assert.Equal("1", b.Get("/jquery/getorderstate?orderid=" + orderid));

            Assert.Contains("已付款", b.Get("/account/myorder?orderid=" + orderid));
            string mine = b.Get("/account/mypackage");
            // With daypre 0 and daynext 365, the shown range runs from today to 365 days later.
            Assert.Contains("class=\"mypackage\">全年订阅甲：" + DateTime.Today.ToString("yyyy-MM-dd") + " 至 " + DateTime.Today.AddDays(365).ToString("yyyy-MM-dd"), mine);
            // The buyer's registration row now points at the bought package.
            Assert.Equal(package.ToString(), Site.Scalar("select packageid from mvc_userreg where userid=(select id from mvc_user where user_en='buyer_s1')").ToString());

            // After the admin sets paystate to 3, the order still reads as paid, but the Alipay
            // option is gone.
            Assert.Equal("ok", Admin.Login(site, "admin", "123456").Post("/admin/jquery/upstate.aspx", Form("id", orderid.ToString(), "paystate", "3")));
            string invoiced = b.Get("/account/myorder");
            Assert.Contains("已付款", invoiced);
            Assert.DoesNotContain("支付宝付款", invoiced);
        }
    }
}
