/*
 * Reads the whole request body into a byte array sized from the stream length with a single Read
 * call. It decodes the bytes with Encoding.Default, not the utf-8 set on Request.ContentEncoding.
 * It then writes the text back unchanged and ends the response, so no page markup follows the
 * echoed body.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
using Mvcbll;
using System.Web.SessionState;

namespace Obvavo.admin
{
    public class CmsSaveTest : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {

            Response.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");
            Response.Charset = "utf-8";
            Request.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");
            string request_json = "";
            byte[] byte_data = new byte[Request.InputStream.Length];
            Request.InputStream.Read(byte_data, 0, byte_data.Length);
            request_json = System.Text.Encoding.Default.GetString(byte_data);

            Response.Write(request_json);


            Response.End();

        }
    }
}
