/*
 * Returns the E_fapiao record for an order id as indented JSON.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using FeiShareLibrary;
using FeiShareLibrary.Control;
using Mvcbll;
using Mvcmode;
using System.Data.SqlClient;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Obvavo.admin.jquery
{
    public class Showfapiao : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {

            Checklogin ck = new Checklogin();
            ck.Admincheck();//用户权限检验   

            Response.Cache.SetOmitVaryStar(true);
            int orderid = 0; 
            // Request[] searches the query string, form, cookies and server variables, so either
            // GET or POST works. A missing or empty value leaves orderid at 0.
            if (Request["orderid"] != null && Request["orderid"].ToString() != "") orderid = Fun.Toint(Request["orderid"].ToString()); 

            E_fapiao fp = E_fapiaobll.GetmodelOrder(orderid);
            
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode); 

            JsonSerializerSettings jsetting = new JsonSerializerSettings();
            // Null and default-valued properties, such as zero numbers and false flags, are left
            // out of the output.
            jsetting.NullValueHandling = NullValueHandling.Ignore;
            jsetting.DefaultValueHandling = DefaultValueHandling.Ignore;
            jsetting.DateFormatHandling =DateFormatHandling.MicrosoftDateFormat;
            // Because a format string is set, dates are written in this pattern rather than in the
            // Microsoft format above.
            jsetting.DateFormatString = "yyyy-MM-dd HH:mm:ss";

            // A null record serializes to the text "null".
            string result = Newtonsoft.Json.JsonConvert.SerializeObject(fp, Formatting.Indented, jsetting);

            Response.Write(result);
            Response.End();
        }
    }
}
