/*
 * Pushes one news item to an external CMS after it has been added. With a newsid and the cata1
 * session value present, a request without save=1 shows a success link and an in-progress message
 * and sets Isajax to 1. A request with save=1 loads the news, signs the date and id, posts the
 * fields as JSON to the configured Posturl, clears the session values, writes the remote reply and
 * ends. Without a newsid or without the session value, only an error message is shown.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
using Mvcbll;
using System.Web.SessionState;
using Mvccom;
using Mvcmode;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.Globalization;

namespace Obvavo.admin
{
    public class CmsIntime : System.Web.UI.Page
    {
        protected Literal Literal1;

        /// <summary>
        /// Public flag that is set to 1 only on the branch without save=1.
        /// </summary>
        public int Isajax = 0;
        public int Newsid = 0;
        public int Infoid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {

            if (Request.QueryString["newsid"] != null)
            
                Newsid = int.Parse(Request.QueryString["newsid"].ToString());
            
            // The return link defaults to Newsadd.aspx and is attribute-encoded before being
            // placed in the HTML.
            string from = "Newsadd.aspx";

            if (Request.QueryString["from"] != null)
                from = Request.QueryString["from"].ToString();

            string save = "";
            if (Request.QueryString["save"] != null)
                save = Request.QueryString["save"].ToString();

            string str = "";

            if (Newsid>0 && Session["cata1"]!=null)
            {

                str = "<p class=\"succms\"><span></span>新闻添加成功！ <a href=\"" +
                      HttpUtility.HtmlAttributeEncode(from) + "\" >返回</a></p>";
                
                if (save == "1")
                {
 
                    E_cmssetbll c = new E_cmssetbll();
                    string sendurl = c.Cmsset.Posturl;
                   
                    string result = "";
                    
                     DateTime before = DateTime.Now;

                    E_news myModel = new E_news();
                    myModel = E_newsbll.GetNewsIntimes(Newsid);
                    Infoid = myModel.Infoid;
                    // Formats with the invariant culture as yyyy-MM-dd and then strips the dashes,
                    // giving an eight-digit date.
                    string pData=before.ToString("yyyy-MM-dd", DateTimeFormatInfo.InvariantInfo).Replace("-","");

                    // The signed text is the eight-digit date, a colon and the id; for newsid 42
                    // it ends in ":42".
                    string signStr=pData+":"+ Newsid.ToString();
                    string keystr = Fun. Encrypt_Pass();
                    // CmsPass.Enpass combines signStr with the key from Fun.Encrypt_Pass, and the
                    // result is sent as sign next to the same date and newsid.
                    result = CmsPass.Enpass(signStr,keystr);
                    XmlData xmldata = new XmlData(); //定义新的XML对像实例 
                    xmldata.SetValue("sign", result);
                    xmldata.SetValue("date", pData);
                    xmldata.SetValue("newsid", Newsid);


                    // cata2 is converted without a null check, so it has to be set whenever cata1
                    // is.
                    string cata1 = Session["cata1"].ToString();
                    string cata2 = Session["cata2"].ToString();
                    xmldata.SetValue("cata1", cata1);
                    xmldata.SetValue("cata2", cata2);
                    xmldata.SetValue("jiantitle", myModel.Jiantitle);
                    xmldata.SetValue("title", myModel.Title);

                    xmldata.SetValue("subtitle", myModel.SubTitle);
                    xmldata.SetValue("keywords", myModel.Keywords);
                    xmldata.SetValue("content", myModel.Content);

                    xmldata.SetValue("froms", myModel.Froms);
                    xmldata.SetValue("fromsurl", myModel.Fromsurl);
                    xmldata.SetValue("author", myModel.Author);

                    xmldata.SetValue("reporter", myModel.Reporter);
                    xmldata.SetValue("editer", myModel.Editer);
                    xmldata.SetValue("auditor", myModel.Auditor);

                    xmldata.SetValue("picsmall", myModel.Picsmall);
                    xmldata.SetValue("tvurl", myModel.Tvurl);


                    string json = xmldata.ToJson() ;

                    int timeout = 6; 

                    string postresult = HttpService.PostJson(json, sendurl, true, timeout, "utf-8");

                    Log.Debug("cmsintimes", "Refund response : " + postresult);
                    DateTime after = DateTime.Now;
                    Int32 time = (int)(after - before).TotalMilliseconds;

                    



                    // The session values are cleared after the post, so a repeated save=1 request
                    // falls into the error branch.
                    Session["cata1"] = null;
                    Session["cata2"] = null;


                    // The remote reply is written as is and the response ends, so Literal1 is
                    // never set on this path.
                    Response.Write(postresult);
                    Response.End();
 
                }
                else
                {
                    
                    Isajax = 1;

                    str += "<p class=\"curcms\" id=\"intimesmsg\"><span></span>正在同步新闻……</p>";
                    
                }


            }
            else
            {
                str += "<p class=\"errorcms\"><span></span>同步新闻参数错误！ </p>";
            }
            Literal1.Text = str;

        }
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }


    }
}
