// STAND-IN for the Alipay payment SDK (Com.Alipay.Service): a billing service cannot be reached
// from here. It builds the same kind of hand-off the SDK does - a form that posts the payment
// request to the gateway - but the gateway is a setting (appSettings "AlipayGateway", by default
// this site's alipay.axd, see Gateway.cs), no merchant key is used, and nothing is ever charged.
using System.Collections.Generic;
using System.Configuration;
using System.Text;
using System.Web;
using FeiShareLibrary;

namespace Com.Alipay
{
    public class Service
    {
        /// <summary>The gateway the hand-off posts to.</summary>
        public static string Gateway
        {
            get
            {
                string v = ConfigurationManager.AppSettings["AlipayGateway"];
                return string.IsNullOrEmpty(v) ? Fun.GetWeburl + "alipay.axd" : v;
            }
        }

        /// <summary>
        /// The direct-payment request (service create_direct_pay_by_user with the given
        /// parameters) as an HTML form that submits itself to the gateway.
        /// </summary>
        public string Create_direct_pay_by_user(SortedDictionary<string, string> sParaTemp)
        {
            SortedDictionary<string, string> para = new SortedDictionary<string, string>(sParaTemp);
            para["service"] = "create_direct_pay_by_user";
            para["_input_charset"] = "utf-8";
            para["return_url"] = Fun.GetWeburl + "account/myorder";
            StringBuilder s = new StringBuilder();
            s.Append("<form id=\"alipaysubmit\" name=\"alipaysubmit\" action=\"" + HttpUtility.HtmlAttributeEncode(Gateway) + "\" method=\"post\">");
            foreach (KeyValuePair<string, string> kv in para)
                s.Append("<input type=\"hidden\" name=\"" + HttpUtility.HtmlAttributeEncode(kv.Key) + "\" value=\"" + HttpUtility.HtmlAttributeEncode(kv.Value ?? "") + "\"/>");
            s.Append("<input type=\"submit\" value=\"确认\"/></form>");
            s.Append("<script>document.forms['alipaysubmit'].submit();</script>");
            return s.ToString();
        }
    }
}
