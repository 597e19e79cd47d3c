/*
 * Answers the small asynchronous requests that the site's pages make from script: it returns
 * JavaScript snippets, plain-text flags, hand-built JSON lists and a few views, and records
 * clicks, likes and votes through the business-layer classes. Inputs come from the query string,
 * the form or a FormCollection, and where an action reads both query and form the form value wins;
 * numbers go through Fun.Toint and text through Fun.rep. Many actions write straight to Response
 * and return EmptyResult or call Response.End, so the body is exactly the written text. Outputwav
 * and GetState share speech-synthesis state through a SpeakThread keyed by the session ID plus the
 * article ID, and the Tts actions build player markup pointing at the wav file name Outputwav
 * produces. FeeRight, GetOrderState, GetCard and CardPay depend on the login check and the userid
 * cookie.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Text;
using System.Data.SqlClient;
using Mvcbll;
using Mvccom;
using FeiShareLibrary;
using Mvcmode;

namespace Obvavo.Controllers
{
    public class JqueryController : ApplicationController
    {
        /// <summary>
        /// Read from the site settings each time a controller instance is created, so once per
        /// request; the typeid locals in Editionlist and Titlelist are separate variables and do
        /// not touch this field.
        /// </summary>
        public int typeid = Mvcbll.E_settingbll.Sitesetting.E_type;

        /// <summary>
        /// powerby
        /// </summary>
        /// <returns></returns>
        [OutputCache(Duration = 12500, VaryByParam = "none")]
        public ActionResult Powerby()
        {
            // Drops the Vary: * header so the output cached for 12500 seconds can also be cached
            // downstream; the other cached actions use the same setting.
            Response.Cache.SetOmitVaryStar(true);

            StringBuilder sb = new StringBuilder();
            // The script defines a stub getbkinfo, then after 300 ms calls it and checks the
            // element with id powerby. If that element is missing, or its lowercased inner HTML
            // matches neither accepted credit markup, a credit notice is appended to the body.
            // powerstr2 is the same markup with unquoted attributes, so either serialisation
            // passes.
            sb.Append(@"
          function getbkinfo(){return;};
          setTimeout(function(){
            getbkinfo(); 
            var powerby = document.getElementById(""powerby"");
            var powerstrshow = '制作单位：www.talvera.com(免费版请不要修改软件版权标识) <a title=""数字报刊解决方案提供商"" href=""http://www.talvera.com/"" target=""blank"">talvera.com</a>';
            var powerstr = '制作单位：<a title=""数字报刊解决方案提供商"" href=""http://www.talvera.com/"" target=""blank"">talvera.com</a>';
            var powerstr2 = '制作单位：<a title=数字报刊解决方案提供商 href=""http://www.talvera.com/"" target=blank>talvera.com</a>';
            if (powerby == null) {
                document.body.innerHTML+=powerstrshow;      
              //  console.log('1'+powerstr2);
            }
            else if (powerby.innerHTML.toLowerCase() != powerstr.toLowerCase() && powerby.innerHTML.toLowerCase() != powerstr2.toLowerCase()) {
                document.body.innerHTML+=powerstrshow;      
              //  console.log('2');
            }
          },300);
       ");

            // The second script block is added only when ProductType is 0 and PriceType is 5 or 6;
            // ProductType 0 with PriceType 4, for example, gets the stub alone, so getbkinfo does
            // nothing.
            int Isedit = FeiShareLibrary.Data.PriceType;
            if (FeiShareLibrary.Data.ProductType == 0 && (Isedit == 5 || Isedit == 6))
            {
                // Appended to the same script as the stub, this later declaration of getbkinfo
                // replaces it, since JavaScript keeps the last function declaration of a name. It
                // fetches JSONP data and, when info has at least one entry, builds a linked image
                // from the first entry and puts it into the bkinfo element, or appends it to the
                // body when that element is absent.
                sb.Append(@"var bkinfofile= ""http://www.talvera.example/jquery/bkinfo"";
        function getbkinfo(){
	    $.ajax({type: ""GET"",
		            async: false,  
		            url:bkinfofile,
		            dataType: ""jsonp"",
		            jsonp: ""callback"",  
		            jsonpCallback:""data"",  
		            success: function (json) { 
		                    if (json.info.length>0) { 
		                        var bkhref=json.info[0].httplink;
								var bkimgfile=json.info[0].imgfile;
								var bkalt=json.info[0].imgalt;
								var img53bk= '<a href=""'+bkhref+'"" target=""_blank"" style=""display:block;z-index:999""><img src=""'+bkimgfile+'"" alt=""'+bkalt+'"" style=""display:block;z-index:999"" /></a>'; 
								 var bkinfo = document.getElementById(""bkinfo"");
								 if (bkinfo == null) 
									  document.body.innerHTML+=img53bk;  
								 else
								 {
								      $('#bkinfo').html(img53bk);
									  $('#bkinfo').css({""display"":""block"" ,""z-index"":""999""});
								 }
		                    } 
		            }, error: function (json) { console.log(""jsonfile error"") }
		        }); } 
               ");
            }
            // The text is written raw and EmptyResult adds nothing, so the response body is the
            // script itself.
            Response.Write(sb.ToString());
            sb = null;
            return new EmptyResult();
        }

        /// <summary>
        /// 阅读权限
        /// </summary>
        /// <returns></returns>
        public ActionResult FeeRight()
        {
            //判断是否开启了登录 ，开启，用户未登录的判断
            if (Mvcbll.E_settingbll.Sitesetting.Isuserlogin == 1)
            {

                // Missing parameters leave qiid and numid at 0 and issuedate empty.
                int qiid = 0;
                if (Request.QueryString["qiid"] != null)
                    qiid = Fun.Toint(Request.QueryString["qiid"].ToString());

                int numid = 0;
                if (Request.QueryString["numid"] != null)
                    numid = Fun.Toint(Request.QueryString["numid"].ToString());

                string issuedate = "";
                if (Request.QueryString["issuedate"] != null)
                    issuedate = Request.QueryString["issuedate"].ToString();

                // The referrer becomes the fromurl handed to the login page so the reader can come
                // back to the page that loaded this script; with no referrer it is empty.
                string fromurl = "";
                if (HttpContext.Request.UrlReferrer != null)
                    fromurl = HttpContext.Request.UrlReferrer.ToString();

                // The requested issue is compared with Fun.Lastqiid: a different issue is governed
                // by AllNum, the same issue by LastNum. In both cases -1 requires login for every
                // page, a positive value requires it only for pages whose numid exceeds it, and 0
                // requires nothing. For example AllNum 2 with numid 3 on a different issue runs
                // the check, while numid 2 does not.
                if (Fun.Lastqiid != qiid)
                {
                    if (Mvccom.FeeConfig.Feesetting.AllNum == -1)
                    {
                        Mvcbll.Checklogin chk = new Mvcbll.Checklogin();
                        bool okstr = chk.Usercheck();
                        if (!okstr)
                        {
                            // The response is a JavaScript statement, so the caller must run it as
                            // a script; a logged-in user gets nothing from this block.
                            Response.Write("window.location.href='" + Fun.Webdirectory + "account/login?fromurl=" + fromurl + "';");
                        }
                    }
                    else
                    {
                        if (Mvccom.FeeConfig.Feesetting.AllNum > 0 && numid > Mvccom.FeeConfig.Feesetting.AllNum)
                        {
                            Mvcbll.Checklogin chk = new Mvcbll.Checklogin();
                            bool okstr = chk.Usercheck();
                            if (!okstr)
                            {
                                Response.Write("window.location.href='" + Fun.Webdirectory + "account/login?fromurl=" + fromurl + "';");
                            }
                        }
                    }
                }
                else
                {
                    if (Mvccom.FeeConfig.Feesetting.LastNum == -1)
                    {
                        Mvcbll.Checklogin chk = new Mvcbll.Checklogin();
                        bool okstr = chk.Usercheck();
                        if (!okstr)
                        {
                            Response.Write("window.location.href='" + Fun.Webdirectory + "account/login?fromurl=" + fromurl + "';");
                        }
                    }
                    else if (Mvccom.FeeConfig.Feesetting.LastNum > 0 && numid > Mvccom.FeeConfig.Feesetting.LastNum)
                    {
                        Mvcbll.Checklogin chk = new Mvcbll.Checklogin();
                        bool okstr = chk.Usercheck();
                        if (!okstr)
                        {
                            Response.Write("window.location.href='" + Fun.Webdirectory + "account/login?fromurl=" + fromurl + "';");
                        }
                    }
                }
            }

            //判断付费阅读
            if (Mvcbll.E_settingbll.Sitesetting.Isfee == 1)
            {
                // The fee block re-reads the same parameters and runs independently of the login
                // block, so when both settings are on both may write to the response.
                int qiid = 0;
                if (Request.QueryString["qiid"] != null)
                    qiid = Fun.Toint(Request.QueryString["qiid"].ToString());

                int numid = 0;
                if (Request.QueryString["numid"] != null)
                    numid = Fun.Toint(Request.QueryString["numid"].ToString());

                string issuedate = "";
                if (Request.QueryString["issuedate"] != null)
                    issuedate = Request.QueryString["issuedate"].ToString();

                // 先判断简报本期阅读是否有权限
                string fromurl = "";
                if (HttpContext.Request.UrlReferrer != null)
                    fromurl = HttpContext.Request.UrlReferrer.ToString();

                // For an issue other than Fun.Lastqiid the fee rule depends on LastDay: -1 applies
                // the AllNum page rule straight away, a positive value applies it only to issues
                // older than that many days, and 0 applies nothing. The two ifs cannot both run
                // because -1 and positive values exclude each other.
                if (Fun.Lastqiid != qiid)
                {
                    if (Mvccom.FeeConfig.Feesetting.LastDay == -1)
                    {
                        if (Mvccom.FeeConfig.Feesetting.AllNum == -1)
                            Fee.RightProcess(fromurl, issuedate);
                        else
                        {
                            if (Mvccom.FeeConfig.Feesetting.AllNum > 0 && numid > Mvccom.FeeConfig.Feesetting.AllNum)
                            {
                                Fee.RightProcess(fromurl, issuedate);
                            }
                        }
                    }
                    if (Mvccom.FeeConfig.Feesetting.LastDay > 0)
                    {
                        int totaldays = Mvccom.FeeConfig.Feesetting.LastDay;
                        DateTime dt1 = DateTime.Now.Date + DateTime.Now.TimeOfDay;
                        // issuedate must parse as a date here; when LastDay is positive an empty
                        // or malformed value makes DateTime.Parse throw.
                        DateTime dt2 = DateTime.Parse(issuedate);
                        TimeSpan ts = dt1 - dt2;
                        // Days is the whole-day part of the span, truncated: an issue dated 10
                        // days and 5 hours ago gives 10, so with LastDay 7 the AllNum rule is
                        // applied, while with LastDay 10 it is not.
                        int c = ts.Days;
                        if (c > totaldays)
                        {
                            if (Mvccom.FeeConfig.Feesetting.AllNum == -1)
                                Fee.RightProcess(fromurl, issuedate);
                            else
                            {
                                if (Mvccom.FeeConfig.Feesetting.AllNum > 0 && numid > Mvccom.FeeConfig.Feesetting.AllNum)
                                {
                                    Fee.RightProcess(fromurl, issuedate);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // For the issue equal to Fun.Lastqiid only LastNum matters: -1 sends every
                    // page to Fee.RightProcess, a positive value only pages with numid above it,
                    // and LastDay is not consulted.
                    if (Mvccom.FeeConfig.Feesetting.LastNum == -1)
                        Fee.RightProcess(fromurl, issuedate);
                    else
                    {
                        if (Mvccom.FeeConfig.Feesetting.LastNum > 0 && numid > Mvccom.FeeConfig.Feesetting.LastNum)
                        {
                            Fee.RightProcess(fromurl, issuedate);
                        }
                    }
                }
            }
            return new EmptyResult();
        }

        /// <summary>
        /// 内容页面标题栏检测
        /// </summary>
        /// <returns></returns>
        [OutputCache(Duration = 11500, VaryByParam = "none")]
        public ActionResult Readtitle()
        {
            Response.Cache.SetOmitVaryStar(true);

            StringBuilder sb = new StringBuilder();
            // The HTML entity for the middle dot is turned into the character because the script
            // compares against document.title, where the browser has already decoded entities; the
            // warning text below keeps the raw name since it is inserted as HTML.
            string bkname = FeiShareLibrary.Data.Bkname.Replace("&#183;", "·");

            // The check is skipped when the user agent contains both a specific embedded-browser
            // token and windows. Otherwise, if the page title does not contain the name, the
            // script writes a notice with document.write and puts a red warning in front of the
            // body content.
            sb.Append(@"var curtitle_is = document.title;var useragentwindow=window.navigator.userAgent.toLowerCase(); var isweixinwindow=useragentwindow.indexOf('micromessenger')>=1 && useragentwindow.indexOf('windows')>=1; if (!isweixinwindow){  
            if (curtitle_is.indexOf('" + bkname + @"')<0) {");
            sb.Append(@" document.write(""请检查53BK数字报刊系统SN是否正确！"");var titlestrshow_is = '您的网站标题信息没有包含<span style=""color:red"">" + FeiShareLibrary.Data.Bkname + @"</span>信息!请检查53BK数字报刊系统SN是否正确！<br>';");
            sb.Append(@" document.body.innerHTML=titlestrshow_is+document.body.innerHTML;}}");
            Response.Write(sb.ToString());
            sb = null;
            return new EmptyResult();
        }
        
        /// <summary>
        /// Adds a hit to the info record named by infoid; a missing infoid is passed on as 0.
        /// </summary>
        public void Updatehits()
        {
            int infoid = 0;
            if (Request.QueryString["infoid"] != null)
                infoid = Fun.Toint(Request.QueryString["infoid"].ToString());

            Mvcbll.Mvc_info.Updatehits(infoid);
            // The body is only a JavaScript comment, which a script tag loads as a valid script
            // that does nothing.
            Response.Write("//");
        }
        /// <summary>
        /// 统计广告点击数
        /// </summary>
        public void Adcount()
        {
            // linkid identifies the advert; a missing value is passed to Updatehits as 0.
            int id = 0;
            if (Request.QueryString["linkid"] != null)
                id = Fun.Toint(Request.QueryString["linkid"].ToString());


            Mvcbll.Mvc_adbll.Updatehits(id);
            // The single character 1 acknowledges the count, and Response.End stops the request so
            // nothing else is appended.
            Response.Write("1");
            Response.End();
        }

        /// <summary>
        /// 统计链接点击数
        /// </summary>
        public void Linkcount()
        {
            // Same flow as Adcount, but the hit is counted through E_linkbll, still keyed by the
            // linkid parameter.
            int id = 0;
            if (Request.QueryString["linkid"] != null)
                id = Fun.Toint(Request.QueryString["linkid"].ToString());


            Mvcbll.E_linkbll.Updatehits(id);
            Response.Write("1");
            Response.End();
        }

        /// <summary>
        /// Returns the current state text of the speech-synthesis job that Outputwav started for
        /// this session and article.
        /// </summary>
        public void GetState()
        {
            // Without an id the default 327 is used; a form id overrides a query id.
            int id = 327;
            if (Request.QueryString["id"] != null)
                id = Fun.Toint(Request.QueryString["id"].ToString());

            if (Request.Form["id"] != null)
                id = Fun.Toint(Request.Form["id"].ToString());

            string mystr = "";

            SpeakThread fm = new SpeakThread();
            // The key must be built exactly as in Outputwav, session ID followed by article ID:
            // session abc with id 12 gives abc12, which is how this call finds that job's state.
            fm.Sessionid = Session.SessionID + id.ToString();
            mystr = fm.State;

            // The wildcard CORS header lets pages on other origins read this text.
            Response.AddHeader("Access-Control-Allow-Origin", "*");
            Response.Write(mystr);

            Response.End();
        }

        /// <summary>
        /// 用户注册帐号及登录帐号是否已经存在
        /// </summary>
        [ValidateInput(false)]
        public void checkusername()
        {
            string username = "";
            if (Request.QueryString["username"] != null)
                username = Fun.rep(Request.QueryString["username"].ToString());

            // A form value replaces a query value; both pass through Fun.rep before the lookup.
            if (Request.Form["username"] != null)
                username = Fun.rep(Request.Form["username"].ToString());

            // The answer is the inverse of the lookup: false means the name already exists and
            // true means it is free, the form a remote validator expects.
            bool hasone = Mvcbll.Mvc_userbll.IsUsername(username);
            if (hasone)
                Response.Write("false");
            else
                Response.Write("true");

            Response.End();
        }

        /// <summary>
        /// 验证码
        /// </summary>
        public void CheckCode()
        {
            // A fresh code is generated and handed to CreateCheckCodeImage, which produces the
            // image output; Response.End then stops the request.
            CheckCode checkcode = new CheckCode();
            checkcode.CreateCheckCodeImage(checkcode.GenerateCheckCode());
            Response.End();
        }

        /// <summary>
        /// 打印邮箱是否重复
        /// </summary>
        [ValidateInput(false)]
        public void checkemail()
        {
            string email = "";
            if (Request.QueryString["email"] != null)
                email = Fun.rep(Request.QueryString["email"].ToString());

            if (Request.Form["email"] != null)
                email = Fun.rep(Request.Form["email"].ToString());

            // Same pattern as checkusername, but the address is looked up with IsEmail; false
            // means it is already taken.
            bool hasone = Mvcbll.Mvc_userregbll.IsEmail(email);
            if (hasone)
                Response.Write("false");
            else
                Response.Write("true");

            Response.End();
        }

        /// <summary>
        /// 广告点赞统计
        /// </summary>
        public void Update_Point()
        {
            // banid and point accept query or form values, with the form winning; both default to
            // 0.
            int banid = 0;
            if (Request.QueryString["banid"] != null)
                banid = Fun.Toint(Request.QueryString["banid"].ToString());
            if (Request.Form["banid"] != null)
                banid = Fun.Toint(Request.Form["banid"].ToString());

            int point = 0;
            if (Request.QueryString["point"] != null)
                point = Fun.Toint(Request.QueryString["point"].ToString());
            if (Request.Form["point"] != null)
                point = Fun.Toint(Request.Form["point"].ToString());


            // A per-advert cookie named banpoint_ plus the ID marks that this browser has voted;
            // only a missing or empty cookie allows a vote.
            string pointonoff = Usercookie.Getcookie("banpoint_" + banid.ToString(), false);
            if (pointonoff == null || pointonoff == "")
            {
                decimal usescores = 0;
                int num = 0;
                // The cookie is written before the insert and kept for 365 days, so the next call
                // from this browser for the same advert takes the else branch.
                Usercookie.Savecookie("banpoint_" + banid.ToString(), point.ToString(), "", 365, false);
                E_scoeditionbll g = new E_scoeditionbll();
                // Insert fills usescores and num through ref; the response is the score text
                // passed through Fun.left with 3, a colon, and num.
                g.Insert(banid, 0, point, ref usescores, ref num);
                Response.Write(Fun.left(usescores.ToString(), 3) + ":" + num.ToString());
            }
            else
            {
                // A repeat vote gets an empty body, which tells the caller the vote was not
                // counted.
                Response.Write("");
            }
            Response.End();

        }


        //输出wav音频内容，要在内容夜刷新访问，3秒后再访问连接获取此处返回wavfile
        public ActionResult Outputwav()
        {
            // The CORS header is added first so that even the refusal text below is readable
            // across origins.
            Response.AddHeader("Access-Control-Allow-Origin", "*");

            int id = 0;
            if (Request.QueryString["id"] != null)
                id = Fun.Toint(Request.QueryString["id"].ToString());

            if (Request.Form["id"] != null)
                id = Fun.Toint(Request.Form["id"].ToString());


            // The wav name depends only on the e_news ID, so every request for the same article
            // maps to the same file.
            string wavfile = "article_" + id.ToString() + ".wav";
            // Unless the configured paper name equals one specific value, a ProductType below 4
            // stops here with no right! and no file.
            if (FeiShareLibrary.Data.Bkname != "中国新闻头条")
            {
                if (FeiShareLibrary.Data.ProductType < 4)
                {
                    wavfile = "";
                    Response.Write("no right!");
                    return new EmptyResult();
                }
            }

            string titlestr = "";
            string content = "";
            // The isshow test sits in the join condition, so as a left join the e_news row still
            // comes back when the info is hidden, with null title and content read as empty
            // strings; with no e_news row at all both stay empty.
            string sql = "select b.title,b.[content] from e_news a left join  mvc_info b on a.infoid=b.id and b.isshow=1  where a.id=@id";

            SqlParameter[] sqlParams1 ={ 
					new SqlParameter("@id", System.Data.SqlDbType.Int, 0) 
				                     };
            sqlParams1[0].Value = id;
            SqlDataReader dr = DB.DataReader(sql, sqlParams1);
            if (dr.Read())
            {
                titlestr = dr[0].ToString();
                content = dr[1].ToString();
            }
            dr.Close();
            dr.Dispose();

            // The physical folder comes from the web directory plus SpeakThread.Wavfolder, and the
            // file path is that folder string followed directly by the name.
            string path = Server.MapPath(Fun.Webdirectory + SpeakThread.Wavfolder);
            string wulipath = "";
            wulipath = path + wavfile;

            // Synthesis runs only when the file is missing; an existing file is reused and its
            // name returned at once. The folder is created first so Wulipath's directory exists
            // before synthesis.
            if (!System.IO.File.Exists(wulipath))
            {
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }

                string bodystr = content;
                SpeakThread fm = new SpeakThread();
                fm.Titlestr = titlestr;
                fm.Bodystr = bodystr;
                fm.Wulipath = wulipath;
                // This key is what GetState rebuilds to report progress for the same session and
                // article.
                fm.Sessionid = Session.SessionID + id.ToString();
                fm.SpeakChinaThread();
                // A non-empty Msg is written out and the name cleared, so the body then carries
                // only the message.
                if (fm.Msg != "")
                {
                    wavfile = "";
                    Response.Write(fm.Msg);
                }

            }
            // On success the body is the bare file name, for example article_42.wav for id 42.
            Response.Write(wavfile);

            return new EmptyResult();
        }


        //输出wav音频内容
        [OutputCache(Duration = 263, VaryByParam = "none")]
        public ActionResult Tts(string id)
        {
            Response.AddHeader("Access-Control-Allow-Origin", "*");
            Response.Cache.SetOmitVaryStar(true);

            string str = "";
            string referrerurl = "";
            if (Request.UrlReferrer != null)
                referrerurl = Request.UrlReferrer.ToString();

            // Only requests whose lowercased referrer contains /content/ or Fun.Domain get player
            // markup; any other referrer, including none, gets no right!.
            if (referrerurl.ToLower().Contains("/content/") || referrerurl.ToLower().Contains(Fun.Domain))
            {
                // This default remains when the referrer passes but ProductType is 3 or less.
                str = "no right: 1";
                if (FeiShareLibrary.Data.ProductType > 3)
                {
                    string mywav = "article_" + id + ".wav";
                    // The URL repeats Outputwav's file name under Fun.PaperWebUrl plus the wav
                    // folder; the markup is produced whether or not the file exists.
                    mywav = Fun.PaperWebUrl + SpeakThread.Wavfolder + mywav;
                    
                        str = @"<span class=""showplayer"" id=""showplayer1"">
                           <embed id=""speakaudio"" name=""speakaudio"" type=""application/x-oleobject"" classid=""CLSID:22d6f312-b0f6-11d0-94ab-0080c74c7e95"" src=""" + mywav + @""" >                            
                           </embed></span>";
                }
            }
            else str = "no right!";

            Response.Write(str);


            return new EmptyResult();

        }

        //输出wav音频内容
        // W3C
        [OutputCache(Duration = 263, VaryByParam = "none")]
        public ActionResult Tts_W3c(string id)
        {
            Response.AddHeader("Access-Control-Allow-Origin", "*");
            Response.Cache.SetOmitVaryStar(true);


            string str = "";
            string referrerurl = "";
            if (Request.UrlReferrer != null)
                referrerurl = Request.UrlReferrer.ToString();

            // Same referrer gate as Tts, but the product threshold is lower: ProductType above 2
            // is enough, so type 3 gets markup here and not from Tts.
            if (referrerurl.ToLower().Contains("/content/") || referrerurl.ToLower().Contains(Fun.Domain))
            {
                str = "no right: 1";
                if (FeiShareLibrary.Data.ProductType > 2)
                {
                    string mywav = "article_" + id + ".wav";
                    mywav = Fun.PaperWebUrl + SpeakThread.Wavfolder + mywav;
                    
                        // The wav URL is given both as an object param and on the inner embed, so
                        // a browser that ignores the object can still use the embed.
                        str = @"<span class=""showplayer"" id=""showplayer1"">
                        <object id=""speakaudio"" name=""speakaudio"" classid=""clsid:166B1BCA-3F9C-11CF-8075-444553540000"" codebase=""http://download.macromedia.com/pub/shockwave/cabs/director/sw.cab#version=10,1,1,0""  title=""tts wav"">
                            <param name=""src"" value=""" + mywav + @""" />
                            <embed src=""" + mywav + @""" pluginspage=""http://www.adobe.com/shockwave/download/"" width=""1"" height=""1"">
                        </object></span>";
                }
            }
            else str = "no right!";
            Response.Write(str);

            return new EmptyResult();

        }

        //输出wav音频内容
        // swf
        [OutputCache(Duration = 263, VaryByParam = "none")]
        public ActionResult TTS_Swf(string id)
        {
            Response.AddHeader("Access-Control-Allow-Origin", "*");
            Response.Cache.SetOmitVaryStar(true);


            string str = "";
            string referrerurl = "";
            if (Request.UrlReferrer != null)
                referrerurl = Request.UrlReferrer.ToString();

            // Same referrer gate and product threshold as Tts_W3c.
            if (referrerurl.ToLower().Contains("/content/") || referrerurl.ToLower().Contains(Fun.Domain))
            {
                str = "no right: 1";
                if (FeiShareLibrary.Data.ProductType > 2)
                {
                    string mywav = "article_" + id + ".wav";
                    mywav = Fun.PaperWebUrl + SpeakThread.Wavfolder + mywav;

                    // Here the wav URL is passed as the file query parameter of audio.swf, a
                    // relative path resolved against the requesting page.
                    str = @"<span class=""showplayer"" id=""showplayer1"">
                    <object classid=""clsid:D27CDB6E-AE6D-11cf-96B8-444553540000"" id=""audio"" codebase=""http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab"">
                <param name=""movie"" value=""audio.swf?file=" + mywav + @""" />
                <param name=""quality"" value=""high"" />
                <param name=""allowScriptAccess"" value=""sameDomain"" />
                <param name=""wmode"" value=""transparent"" />
                <embed src=""audio.swf?file=" + mywav + @""" wmode=""transparent"" quality=""high""   name=""audio"" align=""middle"" play=""true"" loop=""false"" allowScriptAccess=""always"" type=""application/x-shockwave-flash"" pluginspage=""http://www.macromedia.com/go/getflashplayer"" />
                </object></span>";
                }
            }
            else str = "no right!";
            Response.Write(str);

            return new EmptyResult();

        }

        //输出wav<audio audio>音频内容
        //Html5
        [OutputCache(Duration = 263, VaryByParam = "none")]
        public ActionResult TTS_Html5(string id)
        {
            Response.AddHeader("Access-Control-Allow-Origin", "*");
            Response.Cache.SetOmitVaryStar(true);

            // Unlike the other player actions there is no referrer gate; with ProductType 2 or
            // less the body is html5 error.
            string str = "html5 error";
            string mywav = "article_" + id + ".wav";
            mywav = Fun.PaperWebUrl + SpeakThread.Wavfolder + mywav;

            if (FeiShareLibrary.Data.ProductType > 2)
            {
                // The audio element plays the wav URL directly and autoplays; the fallback text
                // shows only in browsers without audio support.
                str = "<audio id=\"speakaudio\" src=\"" + mywav + "\" controls=\"controls\" autoplay=\"autoplay\">您的浏览器不支持 audio 标签。</audio>";
            }
            Response.Write(str);


            return new EmptyResult();

        }

        
        /// <summary>
        /// 内容留言点赞
        /// </summary>
        public void Plgood()
        {
            // The comment ID comes from the query id parameter; a missing one is passed as 0 and
            // nothing is written back.
            int plid = 0;
            if (Request.QueryString["id"] != null)
                plid = Fun.Toint(Request.QueryString["id"].ToString());

            Mvcbll.E_pingbll p = new E_pingbll();
            p.Updateplgood(plid);
        }

        /// <summary>
        /// 文章新闻点赞
        /// </summary>
        [HttpPost]
        public void ArticleGood()
        {
            // Only a posted form id counts, as the HttpPost attribute requires; the response body
            // is empty.
            int infoid = 0;
            if (Request.Form["id"] != null)
                infoid = Fun.Toint(Request.Form["id"].ToString());

            Mvcbll.Mvc_info.Updategood(infoid);
        }

        /// <summary>
        /// 公共广告js显示
        /// </summary>
        /// <param name="id">显示的类型区,用','分开</param>
        /// <returns></returns>
        [ValidateInput(false)]
        [OutputCache(Duration = 5900, VaryByParam = "none", VaryByCustom = "skincache")]

        public ActionResult GetAd(string id)
        {
            Response.Cache.SetOmitVaryStar(true);

            // id is a comma-separated list of ad areas, cleaned with Fun.rep and passed both to
            // adlist and to the view as classen; the cache also varies by the custom skincache
            // key.
            id = Fun.rep(id);
            List<Mvcmode.Mvc_ad> adlist = Mvcbll.Mvc_adbll.adlist(id);
            ViewData["classen"] = id;
            return View(adlist);
        }
        /// <summary>
        /// 获取侧栏广告
        /// </summary>
        /// <returns></returns>
        [OutputCache(Duration = 4500, VaryByParam = "none", VaryByCustom = "skincache")]

        public ActionResult GetSideAd()
        {
            Response.Cache.SetOmitVaryStar(true);

            // The left and right lists reach the view through ViewData rather than as the model.
            List<Mvcmode.Mvc_ad> adlistleft = Mvcbll.Mvc_adbll.adlist("sideleft");
            List<Mvcmode.Mvc_ad> adlistright = Mvcbll.Mvc_adbll.adlist("sideright");

            ViewData["adlistleft"] = adlistleft;
            ViewData["adlistright"] = adlistright;

            return View();
        }

        /// <summary>
        /// js调用内容区块
        /// </summary>
        /// <returns></returns>
        [OutputCache(Duration = 550, VaryByParam = "typeid;qiid;issuedate;type", VaryByCustom = "skincache")]
        public ActionResult Editionlist(FormCollection form)
        {
            Response.Cache.SetOmitVaryStar(true);

            int typeid = 0;
            if (form["typeid"] != null)
                typeid = Fun.Toint(form["typeid"]);

            int qiid = 0;
            if (form["qiid"] != null)
                qiid = Fun.Toint(form["qiid"]);
            string issuedate = "";
            if (form["issuedate"] != null)
                issuedate = Fun.rep(form["issuedate"]);
            int classid = 0;
            if (form["type"] != null)
                classid = Fun.Toint(form["type"]);

            // The model is the edition list for the given issue ID and date; absent values are
            // passed as 0 and an empty string.
            List<Mvcmode.E_eachedition> edlist = Mvcbll.E_eacheditionbll.Editionlist(qiid, issuedate);

            return View(edlist);
        }

        /// <summary>
        /// js调用版面文章列表
        /// </summary>
        /// <returns></returns>
        [ValidateInput(false)]
        [OutputCache(Duration = 338, VaryByParam = "typeid;editionid;issuedate;type", VaryByCustom = "skincache")]
        public ActionResult Titlelist(FormCollection form)
        {
            Response.Cache.SetOmitVaryStar(true);

            int typeid = 0;
            if (form["typeid"] != null)
                typeid = Fun.Toint(form["typeid"]);

            int editionid = 0;
            if (form["editionid"] != null)
                editionid = Fun.Toint(form["editionid"]);
            string issuedate = "";
            if (form["issuedate"] != null)
                issuedate = Fun.rep(form["issuedate"]);
            int classid = 0;
            if (form["type"] != null)
                classid = Fun.Toint(form["type"]);

            // The model is the article list for the given edition and date.
            List<Mvcmode.E_news> edlist = Mvcbll.E_newsbll.Contentlist(editionid, issuedate);

            return View(edlist);
        }
        /// <summary>
        /// Js调用期数列表
        /// </summary>
        /// <returns></returns>
        [OutputCache(Duration = 645, VaryByParam = "year;month")]
        public ActionResult Dayslist(FormCollection form)
        {
            Response.Cache.SetOmitVaryStar(true);

            int year = 0;
            int month = 0;
            if (form["year"] != null)
                year = Fun.Toint(form["year"]);

            if (form["month"] != null)
                month = Fun.Toint(form["month"]);

            // Getdays builds the whole response text for the year and month; absent values are
            // passed as 0.
            string str = E_eachqibll.Getdays(year, month);
            Response.Write(str);

            return new EmptyResult();
        }

        /// <summary>
        /// js调用年份
        /// </summary>
        /// <returns></returns>
        [OutputCache(Duration = 6360, VaryByParam = "none")]
        public ActionResult Year(FormCollection form)
        {
            Response.Cache.SetOmitVaryStar(true);

            StringBuilder sb = new StringBuilder();
            // JSON is built by hand: each item holds the year as a string, with a comma after
            // every item except the last, found by counting i up to n. Three years give three
            // objects and two commas; no years give an empty array.
            sb.Append("{\"classtable\": [ ");
            List<Mvcmode.E_allyear> yearlist = E_allyearbll.GetAllyear(0);
            int n = yearlist.Count;
            int i = 0;
            foreach (Mvcmode.E_allyear p in yearlist)
            {
                i += 1;
                if (i == n)
                {
                    sb.Append("{ \"year\": \"");
                    sb.Append(p.Cyear.ToString());
                    sb.Append("\"}");
                }
                else
                {
                    sb.Append("{ \"year\": \"");
                    sb.Append(p.Cyear.ToString());
                    sb.Append("\" },");
                }
            }
            sb.Append(" ] }");
            Response.Write(sb.ToString());
            sb = null;
            return new EmptyResult();
        }

        /// <summary>
        /// js调用月份
        /// </summary>
        /// <returns></returns>
        [OutputCache(Duration = 6530, VaryByParam = "year")]
        public ActionResult Month(FormCollection form)
        {
            Response.Cache.SetOmitVaryStar(true);

            StringBuilder sb = new StringBuilder();
            sb.Append("{\"classtable\": [ ");

            int year = 0;
            // An absent or empty year stays 0, which then matches only months stored with year 0.
            if (form["year"] != null && form["year"].ToString() != "")
                year = Fun.Toint(form["year"].ToString());

            List<Mvcmode.E_allmonth> resultList = new List<Mvcmode.E_allmonth>();
            List<Mvcmode.E_allmonth> monthlist = E_allmonthbll.GetAllmonth();
            if (monthlist != null)
            {
                // The full month list is filtered to the requested year and ordered by
                // E_allmonthbll.ComparerClass; if GetAllmonth returns null the result stays an
                // empty list.
                resultList = monthlist.FindAll(delegate(Mvcmode.E_allmonth p)
                {
                    return (p.Cyear == year);
                });
                resultList.Sort(new Mvcbll.E_allmonthbll.ComparerClass());
            }
            // Same last-item comma rule as in Year.
            int n = resultList.Count;
            int i = 0;
            foreach (Mvcmode.E_allmonth p in resultList)
            {
                i += 1;
                if (i == n)
                {
                    sb.Append("{ \"month\": \"");
                    sb.Append(p.Cmonth.ToString());
                    sb.Append("\"}");
                }
                else
                {
                    sb.Append("{ \"month\": \"");
                    sb.Append(p.Cmonth.ToString());
                    sb.Append("\" },");
                }
            }
            sb.Append(" ] }");
            Response.Write(sb.ToString());
            sb = null;
            return new EmptyResult();
        }
        /// <summary>
        /// js调用年月内的期号
        /// </summary>
        /// <returns></returns>
        [OutputCache(Duration = 363, VaryByParam = "year;month;nowqi;isadd;isnews;sort")]
        public ActionResult Monthqi(FormCollection form)
        {
            Response.Cache.SetOmitVaryStar(true);

            StringBuilder sb = new StringBuilder();
            sb.Append("{\"classtable\": [ ");
            int year = 0;
            if (form["year"] != null && form["year"].ToString() != "")
                year = Fun.Toint(form["year"].ToString());

            int month = 0;
            if (form["month"] != null && form["month"].ToString() != "")
                month = Fun.Toint(form["month"].ToString());

            int nowqi = 0;
            if (form["nowqi"] != null && form["nowqi"].ToString() != "")
                nowqi = Fun.Toint(form["nowqi"].ToString());
            int isadd = 0;
            if (form["isadd"] != null && form["isadd"].ToString() != "")
                isadd = Fun.Toint(form["isadd"].ToString());
            int isnews = 0;
            if (form["isnews"] != null && form["isnews"].ToString() != "")
                isnews = Fun.Toint(form["isnews"].ToString());
            // All inputs default to 0 and sort to down; each is read only when present and
            // non-empty.
            string sort = "down";
            if (form["sort"] != null && form["sort"].ToString() != "")
                sort = Fun.rep(form["sort"].ToString());

            // where and upordown set the filter and direction of the issue query. A year adds a
            // year filter and descending order; a month as well adds a month filter and resets to
            // ascending; isadd 1 forces descending again.
            string where = "";
            string upordown = "";

            if (year > 0)
            {
                upordown = " desc";
                where = " and nowyear=@nowyear ";
                if (month > 0)
                {
                    upordown = "";
                    where += " and nowmonth=@nowmonth ";
                }
            }

            if (isadd == 1)
                upordown = " desc";
            string str = "", str2 = "";

            //sort代表升序还是降序
            if (sort == "up")
                upordown = "";

            // The sort parameter is applied last and wins: down, the default, gives descending
            // order and up ascending, so the year, month and isadd rules only matter when sort has
            // some other value. For example a positive year and month with sort xyz give ascending
            // order.
            if (sort == "down")
                upordown = " desc";

            // Issues are ordered by total issue number unless the Isdatesort setting is 1, in
            // which case by issue date.
            string tmpstr = "totalqi";
            if (Mvcbll.E_settingbll.Sitesetting.Isdatesort == 1)
                tmpstr = "issuedate";


            // The qi column joins the issue number with the issue date in CONVERT style 111,
            // year/month/day; str2 counts the same rows.
            str = "select id,(N'第'+cast(totalqi as varchar) +N'期(' + CONVERT(varchar, issuedate, 111)+N')') as qi,issuedate,totalqi,y_qi,qiname from e_eachqi where 1=1 " + where + "  order by "+tmpstr+upordown;
            str2 = "select count(id) from e_eachqi where 1=1 " + where + "   ";

            // With isnews 1 only issues that have edition rows are listed, through a join with
            // e_eachedition and distinct IDs; where is rebuilt with the a. alias when a year is
            // given and stays empty otherwise.
            if (isnews == 1)
            {

                if (year > 0)
                {
                    where = " and a.nowyear=@nowyear ";
                    if (month > 0)
                        where += " and a.nowmonth=@nowmonth ";
                }

                str = "select distinct a.id,(N'第'+cast(a.totalqi as varchar) +N'期(' + CONVERT(varchar, a.issuedate, 111)+N')') as qi,a.totalqi,a.issuedate,a.totalqi,a.y_qi,a.qiname from e_eachqi as a right join e_eachedition as b on a.id=b.qiid  where 1=1 " + where + "  order by a."+tmpstr+upordown;

                str2 = "select count(distinct a.id) from e_eachqi as a right join e_eachedition as b on a.id=b.qiid where  1=1 " + where;
            }

            SqlParameter[] sqlParams1 ={ 
					new SqlParameter("@nowyear", System.Data.SqlDbType.Int, 4),
				    new SqlParameter("@nowmonth", System.Data.SqlDbType.Int, 2) 
				                     };
            sqlParams1[0].Value = year;
            sqlParams1[1].Value = month;

            // n is the number of rows the list query will return; it later decides which item is
            // last and so gets no trailing comma.
            int n = DB.ExecuteScalar(str2, sqlParams1);

            // With no year and more than 120 issues the full list is suppressed: both queries are
            // swapped for ones that match nothing, giving an empty array, unless isadd is 1, when
            // only the issue nowqi is returned. n is recounted with the new count query so the
            // comma rule still matches.
            if (year == 0 && n > 120)
            {
                 str = "select top 1 id from e_eachqi where 1=0  ";
                 str2 = "select count(id) from e_eachqi where 1=0 ";
                if (isadd == 1)
                {
                     str = "select id,(N'第'+cast(totalqi as varchar) +N'期(' + CONVERT(varchar, issuedate, 111)+N')') as qi,issuedate,totalqi,y_qi,qiname from e_eachqi where id=  @nowqi ";
                     str2 = "select count(id) from e_eachqi where id= @nowqi ";
                }
                 SqlParameter[] sqlParams1a ={ 
					new SqlParameter("@nowqi", System.Data.SqlDbType.Int, 0) 
				                     };
                sqlParams1a[0].Value = nowqi;
                  n = DB.ExecuteScalar(str2, sqlParams1a);
            }


            int j = 0;

            // One parameter set serves every variant of the list query, including the nowqi one.
            SqlParameter[] sqlParams2 ={ 
					new SqlParameter("@nowyear", System.Data.SqlDbType.Int, 4),
				    new SqlParameter("@nowmonth", System.Data.SqlDbType.Int, 2),
                    new SqlParameter("@nowqi", System.Data.SqlDbType.Int, 0) 
				                     };
            sqlParams2[0].Value = year;
            sqlParams2[1].Value = month;
            sqlParams2[2].Value = nowqi;
            SqlDataReader dr = DB.DataReader(str, sqlParams2);
            string qiid = "";
            string qiname = "";
            string issuedate = "";
            string issueurl = "";
            string totalqi = "";
            string totalqi_zh = "";
            string y_qi = "";
            string qiname2 = "";

            while (dr.Read())
            {
                j += 1;
                qiid = dr[0].ToString();
                qiname = dr[1].ToString();
                issuedate = dr["issuedate"].ToString();
                issueurl = Linkeachqi.eachqi(issuedate,0);
                totalqi = dr["totalqi"].ToString();
                y_qi = dr["y_qi"].ToString();
                qiname2 = dr["qiname"].ToString();

                // totalqi is parsed as a number and given to Money; its Convert result is sent as
                // totalqi_zh.
                double cashf = Double.Parse(totalqi);
                Money t1 = new Money(cashf);

                totalqi_zh = t1.Convert();

                // Every field is written as a JSON string; the row where j equals n is closed
                // without a comma.
                if (j == n)
                {
                    sb.Append("{ \"id\": \"");
                    sb.Append(qiid);
                    sb.Append("\", \"classname\": \"");
                    sb.Append(qiname);
                    sb.Append("\", \"issuedate\": \"");
                    sb.Append(issuedate);
                    sb.Append("\", \"qilink\": \"");
                    sb.Append(issueurl);
                    sb.Append("\", \"totalqi\": \"");
                    sb.Append(totalqi);
                    sb.Append("\", \"y_qi\": \"");
                    sb.Append(y_qi);
                    sb.Append("\", \"qiname\": \"");
                    sb.Append(qiname2);
                    sb.Append("\", \"totalqi_zh\": \"");
                    sb.Append(totalqi_zh);
                    sb.Append("\" }");

                }
                else
                {
                    sb.Append("{ \"id\": \"");
                    sb.Append(qiid);
                    sb.Append("\", \"classname\": \"");
                    sb.Append(qiname);
                    sb.Append("\", \"issuedate\": \"");
                    sb.Append(issuedate);
                    sb.Append("\", \"qilink\": \"");
                    sb.Append(issueurl);
                    sb.Append("\", \"totalqi\": \"");
                    sb.Append(totalqi);
                    sb.Append("\", \"y_qi\": \"");
                    sb.Append(y_qi);
                    sb.Append("\", \"qiname\": \"");
                    sb.Append(qiname2);
                    sb.Append("\", \"totalqi_zh\": \"");
                    sb.Append(totalqi_zh);
                    sb.Append("\" },");
                }

            }
            // The reader is closed before the array is finished and written.
            dr.Close();
            dr.Dispose();
            sb.Append(" ] }");
            Response.Write(sb.ToString());
            sb = null;
            return new EmptyResult();
        }
        
        /// <summary>
        /// 订单状态判断
        /// </summary>
        public void GetOrderState()
        {

            //判断是否登录
            bool isuser = true;
            // Without a logged-in user the body is no right and Response.End stops the request, so
            // the lookup below never runs.
            Checklogin ck = new Checklogin();
            isuser = ck.Usercheck();

            if (!isuser)
            {
                Response.Write("no right");
                Response.End();
            }

            int orderid = 0;
            if (Request.QueryString["orderid"] != null)
                orderid = Fun.Toint(Request.QueryString["orderid"].ToString());

            // The user ID comes from the userid cookie; the order state is looked up only when
            // both it and orderid are positive, otherwise 0 is written.
            int userid = Fun.Toint(Usercookie.Getcookie("userid", true));
            int state = 0;

            if (userid > 0 && orderid > 0)
            {
                state = E_orderbll.OrderState(userid,orderid);
            }
            Response.Write(state);
            Response.End();
        }

        /// <summary>
        /// 卡密报纸订阅实现
        /// </summary>
        public void GetCard()
        {
            //判断是否登录
            bool isuser = true;
            // Same login gate as GetOrderState.
            Checklogin ck = new Checklogin();
            isuser = ck.Usercheck();

            if (!isuser)
            {
                Response.Write("no right");
                Response.End();
            }

            string cardnum = "";
            if (Request.QueryString["cardnum"] != null)
                cardnum = Fun.rep(Request.QueryString["cardnum"].ToString());

            int userid = Fun.Toint(Usercookie.Getcookie("userid", true));

            string str = "";
            if (userid > 0)
            {
                // For a logged-in user with a matching card the body is the fee, a colon, and the
                // order the card is already tied to; otherwise it is empty.
                E_card card = E_cardbll.GetmodelNum(cardnum);

                if (card != null)
                    str = card.Cardfee.ToString() + ":" + card.Orderid.ToString();
            }
            Response.Write(str);
            Response.End();
        }

        /// <summary>
        /// Redeems a prepaid card against an order for the logged-in user and reports
        /// fee:orderid:status, with status 2 for a card already tied to an order, 1 for payment
        /// done and 0 for too small a fee; an unknown card, an orderid of 0 or no user gives an
        /// empty body.
        /// </summary>
        public void CardPay()
        {
            //判断是否登录
            bool isuser = true;
            Checklogin ck = new Checklogin();
            isuser = ck.Usercheck();

            if (!isuser)
            {
                Response.Write("no right");
                Response.End();
            }

            string cardnum = "";
            if (Request.QueryString["cardnum"] != null)
                cardnum = Fun.rep(Request.QueryString["cardnum"].ToString());

            int orderid = 0;
            if (Request.QueryString["orderid"] != null)
                orderid = Fun.Toint(Request.QueryString["orderid"].ToString());

            int userid = Fun.Toint(Usercookie.Getcookie("userid", true));

            string str = "";
            if (userid > 0)
            {
                E_card card = E_cardbll.GetmodelNum(cardnum);

                if (card != null)
                {
                    if (orderid > 0)
                    {
                        E_order order = new E_order();
                        E_orderbll orderbll = new E_orderbll();
                        order = E_orderbll.Getorder(orderid);
                        // A card whose Orderid is positive has already been used and is not
                        // applied again.
                        if (card.Orderid > 0)
                        {
                            str = card.Cardfee.ToString() + ":" + card.Orderid.ToString() + ":2";//该卡密已经被使用过了
                        }
                        else
                        {
                            // The card pays when its Cardfee is at least the order total Zonger:
                            // 50 against 50 pays, 49 against 50 does not.
                            if (card.Cardfee >= order.Zonger)//判断价格
                            {
                                // The order is updated first, then the user's subscription days,
                                // then the card is tied to the order, so the card is marked used
                                // only after the order change.
                                orderbll.Update_id(orderid, DateTime.Now, 1, 3);//更新订单状态
                                orderbll.UpdateUser(orderid);//用户状态，加上订阅天数
                                E_cardbll cardbll = new E_cardbll();
                                cardbll.UpdateOrderid(orderid, card.Id);//卡密，写入该订单
                                // card was loaded before UpdateOrderid, so its Orderid here is
                                // still 0: a card worth 50 gives 50:0:1.
                                str = card.Cardfee.ToString() + ":" + card.Orderid.ToString() + ":1";
                            }
                            else
                                str = card.Cardfee.ToString() + ":" + card.Orderid.ToString() + ":0";//卡内金额不足
                        }
                    }
                }
            }
            Response.Write(str);
            Response.End();
        }
    }
}
