// STAND-IN for the Alipay gateway (see Service.cs): the page the payment hand-off posts to.
// It takes no money and never marks an order paid; it shows the request and answers that the
// order is unpaid, with a link back to the site's return_url.
using System.Web;

namespace Com.Alipay
{
    public class Gateway : IHttpHandler
    {
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            HttpRequest req = context.Request;
            HttpResponse r = context.Response;
            r.ContentType = "text/html";
            r.Charset = "utf-8";
            r.Write("<html><head><title>支付</title></head><body><p>支付宝(替身)：不收款</p>");
            r.Write("<p>订单号：" + HttpUtility.HtmlEncode(req["out_trade_no"]) + " 金额：" + HttpUtility.HtmlEncode(req["total_fee"]) + "</p>");
            r.Write("<p>trade_status: WAIT_BUYER_PAY（未支付）</p>");
            r.Write("<p><a href=\"" + HttpUtility.HtmlAttributeEncode(req["return_url"]) + "\">返回</a></p></body></html>");
        }
    }
}
