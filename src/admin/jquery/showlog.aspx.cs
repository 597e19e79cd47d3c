/*
 * Looks up one Mvc_log entry by logid and replies with it as indented JSON.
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
    public class Showlog : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {

            Checklogin ck = new Checklogin();
            ck.Admincheck();//用户权限检验   

            Response.Cache.SetOmitVaryStar(true);
            int logid = 0;
            // logid may come from the query string or a form post. It stays 0 when it is absent or
            // empty.
            if (Request["logid"] != null && Request["logid"].ToString() != "") logid = Fun.Toint(Request["logid"].ToString());

            Mvc_log logart = Mvc_logbll.Getmodel(logid);

            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);

            JsonSerializerSettings jsetting = new JsonSerializerSettings();
            // Properties that are null or hold their type's default value are dropped, so a client
            // must treat missing fields as defaults.
            jsetting.NullValueHandling = NullValueHandling.Ignore;
            jsetting.DefaultValueHandling = DefaultValueHandling.Ignore;
            jsetting.DateFormatHandling = DateFormatHandling.MicrosoftDateFormat;
            // This custom pattern is the one applied to every date in the output.
            jsetting.DateFormatString = "yyyy-MM-dd HH:mm:ss";

            string result = Newtonsoft.Json.JsonConvert.SerializeObject(logart, Formatting.Indented, jsetting);

            Response.Write(result);
            Response.End();
        }
    }
}
