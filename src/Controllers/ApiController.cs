/*
 * Serves a site's issue and edition data, WeChat signature data, app version records and a release
 * switch, mostly as JSON. Five actions first call VersionLimit.TrialFinish and stop with its text
 * when that text is longer than five characters. Pagelist and Lastqi load one E_eachqi issue
 * record and then its E_eachedition list. The edition loader is chosen by Data.PriceType and
 * Fun.IsMobileWeb. Except for Weixindemo and NoRight, each action writes its answer straight to
 * Response and returns an EmptyResult so that no view renders. Several actions serialize with the
 * same Json.NET settings, so they omit the same kinds of fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.Mvc;
using FeiShareLibrary;
using Mvcbll;
using Mvcmode;
using System.Xml;
using Mvccom;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
namespace Obvavo.Controllers
{
    /// <summary>
    /// Actions here read ViewData entries such as "Webd", which ApplicationController's constructor
    /// fills before any action runs.
    /// </summary>
    public class ApiController : ApplicationController
    {

        /// <summary>
        /// 取得指定期的版面
        /// </summary>
        /// <param name="id">E_eachqi的Id</param>
        /// <returns></returns>
        [OutputCache(Duration = 1265, VaryByParam = "none", VaryByCustom = "usercache", Order = 1), LoginFilter(Order = 2)]
        public ActionResult Pagelist(string id)
        {
            // Any id that Fun.Toint turns into 0 is rejected below with a plain-text message, and
            // nothing is loaded.
            int _id = Fun.Toint(id);

            // Keeps the vary:* header out of the response that output caching would otherwise add
            // when varying.
            Response.Cache.SetOmitVaryStar(true);
            if (_id == 0)
            {
                Response.Write("参数错误！");
                return new EmptyResult();
            }
            // A result longer than five characters is treated as a message to show in place of
            // data; a shorter result lets the request go on.
            string M_chk = Mvcbll.VersionLimit.TrialFinish();
            if (M_chk.Length > 5)
            {
                Response.Write(M_chk);
                return new EmptyResult();
            }
            // Reads the value the base constructor stored; ToString throws if that entry is null.
            string Webd = ViewData["Webd"].ToString();
            ApiPage model = new ApiPage();

            #region 期对象
            E_eachqi qiModel = new E_eachqi();
            // The issue is fetched once, and its Issuedate is passed to the edition lookup below.
            // ToShortDateString formats that date under the server's current culture.
            qiModel = E_eachqibll.eachqi(_id);
            model.Eachqi = qiModel;
            #endregion

            #region 版面对象
            List<E_eachedition> ModelList = new List<E_eachedition>();
            // PriceType 5, 6 and 7 always take EditionlistAddnews. Any other value takes it only
            // when Fun.IsMobileWeb is "1" and otherwise uses EditionlistAddnews_PCBAO, with the
            // same id and date in every case.
            switch (Data.PriceType)
            {
                case 5:
                case 6:
                case 7:
                    ModelList = E_eacheditionbll.EditionlistAddnews(_id, qiModel.Issuedate.ToShortDateString());
                    break;
                default:
                    if (Fun.IsMobileWeb == "1")
                    {
                        ModelList = E_eacheditionbll.EditionlistAddnews(_id, qiModel.Issuedate.ToShortDateString());
                    }
                    else
                    {
                        ModelList = E_eacheditionbll.EditionlistAddnews_PCBAO(_id, qiModel.Issuedate.ToShortDateString());
                    }
                    break;
            }

            model.editions = ModelList;
            #endregion

            #region JSON 序列化返回
            // Null properties and properties holding their type's default (0, false, null) are
            // left out, so clients must read a missing field as that default. Because
            // DateFormatString is set, dates are written as yyyy-MM-dd HH:mm:ss text.
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;
            settings.DefaultValueHandling = DefaultValueHandling.Ignore;
            settings.DateFormatHandling = DateFormatHandling.MicrosoftDateFormat;
            settings.DateFormatString = "yyyy-MM-dd HH:mm:ss";
            // The text is written raw, and the EmptyResult keeps MVC from rendering anything after
            // it.
            string json = JsonConvert.SerializeObject(model, Newtonsoft.Json.Formatting.Indented, settings);
            Response.Write(json);
            return new EmptyResult();
            #endregion
        }


        /// <summary>
        /// 取最新一期
        /// </summary>
        /// <returns></returns>
        [OutputCache(Duration = 1365, VaryByParam = "none", VaryByCustom = "usercache", Order = 1), LoginFilter(Order = 2)]
        public ActionResult Lastqi()
        {
            Response.Cache.SetOmitVaryStar(true);
            string M_chk = Mvcbll.VersionLimit.TrialFinish();
            if (M_chk.Length > 5)
            {
                Response.Write(M_chk);
                return new EmptyResult();
            }
            string Webd = ViewData["Webd"].ToString();
            E_eachqi model = new E_eachqi();
            // Unlike Pagelist, there is no id check here; the returned issue's own Id drives the
            // edition lookup.
            model = E_eachqibll.Lastqi(0);
            int qiid = model.Id;
            ApiPage _model = new ApiPage();

            #region 期对象
            _model.Eachqi = model;
            #endregion

            #region 版面对象
            List<E_eachedition> ModelList = new List<E_eachedition>();
            // Same PriceType and IsMobileWeb choice as in Pagelist.
            switch (Data.PriceType)
            {
                case 5:
                case 6:
                case 7:
                    ModelList = E_eacheditionbll.EditionlistAddnews(qiid, model.Issuedate.ToShortDateString());
                    break;
                default:
                    if (Fun.IsMobileWeb == "1")
                    {
                        ModelList = E_eacheditionbll.EditionlistAddnews(qiid, model.Issuedate.ToShortDateString());
                    }
                    else
                    {
                        ModelList = E_eacheditionbll.EditionlistAddnews_PCBAO(qiid, model.Issuedate.ToShortDateString());
                    }
                    break;
            }

            _model.editions = ModelList;
            #endregion

            #region JSON 序列化返回
            // Same serializer settings as Pagelist, so default-valued fields are omitted here too.
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;
            settings.DefaultValueHandling = DefaultValueHandling.Ignore;
            settings.DateFormatHandling = DateFormatHandling.MicrosoftDateFormat;
            settings.DateFormatString = "yyyy-MM-dd HH:mm:ss";
            string json = JsonConvert.SerializeObject(_model, Newtonsoft.Json.Formatting.Indented, settings);
            Response.Write(json);
            return new EmptyResult();
            #endregion
        }


        /// <summary>
        /// 取所有期
        /// </summary>
        /// <returns></returns>
        [OutputCache(Duration = 1260, VaryByParam = "none", VaryByCustom = "usercache", Order = 1), LoginFilter(Order = 2)]
        public ActionResult Allqi()
        {
            string M_chk = Mvcbll.VersionLimit.TrialFinish();
            if (M_chk.Length > 5)
            {
                Response.Write(M_chk);
                return new EmptyResult();
            } 
            // AllqiJson already returns serialized text, which is written unchanged, so its format
            // comes from E_eachqibll and not from the settings used elsewhere in this class.
            string json = E_eachqibll.AllqiJson();
            Response.Write(json);
            return new EmptyResult();
        }

        /// <summary>
        /// 更新发布状态
        /// </summary>
        /// <returns></returns>
        public ActionResult UpdateRelease()
        {
            // This action has no login filter and no output cache, so each call runs. The date
            // comes from the server's local clock in yyyy-MM-dd form.
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            E_eachqi model = new E_eachqi();
            model = E_eachqibll.getqicur(today);
            // Only an existing issue (Id above 0) that is not yet shown is switched; when getqicur
            // finds none, or the issue is already shown, the answer is "0".
            if (model.Id > 0 && model.Isshow == false)
            {
                E_eachqibll.UpdateIsshow(1, model.Id);
                // After the flag is set, ResetApplication is called, and the answer is "1"
                // whatever it returns.
                ResetApp ra = new ResetApp();
                bool result = ra.ResetApplication();
                Response.Write("1");
            }
            else
            {
                Response.Write("0");
            }
            
            return new EmptyResult();
        }

        /// <summary>
        /// 取所有期数
        /// </summary>
        /// <returns></returns>
        [OutputCache(Duration = 1260, VaryByParam = "none", VaryByCustom = "usercache", Order = 1), LoginFilter(Order = 2)]
        public ActionResult QiList()
        {
            string M_chk = Mvcbll.VersionLimit.TrialFinish();
            if (M_chk.Length > 5)
            {
                Response.Write(M_chk);
                return new EmptyResult();
            }
            // qilist(0, 0) supplies the list, which is wrapped in ApiQi as allqis so the JSON has
            // one top-level property.
            List<Mvcmode.E_eachqi> list = E_eachqibll.qilist(0, 0);
            ApiQi model = new ApiQi();
            model.allqis = list;
            #region JSON 序列化返回

            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;
            settings.DefaultValueHandling = DefaultValueHandling.Ignore;
            settings.DateFormatHandling = DateFormatHandling.MicrosoftDateFormat;
            settings.DateFormatString = "yyyy-MM-dd HH:mm:ss";
            string json = JsonConvert.SerializeObject(model, Newtonsoft.Json.Formatting.Indented, settings);
            Response.Write(json);
            return new EmptyResult();
            #endregion
        }

        /// <summary>
        /// 取微信分享信息
        /// </summary>
        /// <returns></returns>
        public ActionResult GetWeixinInfo()
        {
            Response.Cache.SetOmitVaryStar(true);
            string M_chk = Mvcbll.VersionLimit.TrialFinish();
            if (M_chk.Length > 5)
            {
                Response.Write(M_chk);
                return new EmptyResult();
            }
            // The encoding must be set before Form is first read, since ASP.NET decodes the form
            // body with it.
            Request.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");

            string url = "http://www.newspaper.example/";
            // A url in the form body wins over one in the query string because it is checked
            // second; with neither, the fixed default is used.
            if (Request.QueryString["url"] != null)
            {
                url = Request.QueryString["url"].ToString();
            }
            if (Request.Form["url"] != null)
            {
                url = Request.Form["url"].ToString();
            }
            Weixinbll wx = new Weixinbll();
            Mvcmode.Weixin model = new Mvcmode.Weixin();
            model = wx.getSignPackage(url);
            #region JSON 序列化返回
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.StringEscapeHandling = StringEscapeHandling.EscapeHtml;
            settings.NullValueHandling = NullValueHandling.Ignore;
            settings.DefaultValueHandling = DefaultValueHandling.Ignore;
            settings.DateFormatHandling = DateFormatHandling.MicrosoftDateFormat;
            settings.DateFormatString = "yyyy-MM-dd HH:mm:ss";
            string json = JsonConvert.SerializeObject(model, Newtonsoft.Json.Formatting.Indented, settings);
            Response.Write(json);
            return new EmptyResult();
            #endregion


        }

        /// <summary>
        /// 向允许的IP返回微信AccessToken或JsApiTicket
        /// </summary>
        /// <returns></returns>
        public ActionResult WeixinCache()
        {
            Response.Cache.SetOmitVaryStar(true);
            // For cachekey and hl alike, a form value overrides a query value.
            string cachekey = "";
            if (Request.QueryString["cachekey"] != null)
                cachekey = Request.QueryString["cachekey"].ToString();
            if (Request.Form["cachekey"] != null)
                cachekey = Request.Form["cachekey"].ToString();



            string hl = "utf-8";
            if (Request.QueryString["hl"] != null)
                hl = Request.QueryString["hl"].ToString();
            if (Request.Form["hl"] != null)
                hl = Request.Form["hl"].ToString();

            // Only "utf-8", "gb2312" and "gbk" change the encodings; any other hl leaves both as
            // they were. The response encoding set here decides the bytes of the JSON written at
            // the end.
            if (hl == "utf-8")
            {
                Request.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");
            }
            if (hl == "gb2312")
            {

                Request.ContentEncoding = System.Text.Encoding.GetEncoding("gb2312");
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("gb2312");
            }
            if (hl == "gbk")
            {
                Request.ContentEncoding = System.Text.Encoding.GetEncoding("gbk");
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("gbk");
            }
            string json = "";
            Weixinbll wx = new Weixinbll();
            // The body stays empty unless IsallowIP returns 1 and cachekey is exactly
            // "accesstoken" or "ticket".
            if (wx.IsallowIP() == 1)
            {
                if (cachekey == "accesstoken")
                {
                    json = wx.getAccessTokenJsonstring();
                }
                if (cachekey == "ticket")
                {
                    json = wx.getJsApiTicketJsonstring();
                }
            }
            Response.Write(json);
            return new EmptyResult();
        }

        /// <summary>
        /// 取iOS版本
        /// </summary>
        /// <returns></returns>
        public ActionResult IosVersion()
        {

            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;
            settings.DefaultValueHandling = DefaultValueHandling.Ignore;
            settings.DateFormatHandling = DateFormatHandling.MicrosoftDateFormat;
            settings.DateFormatString = "yyyy-MM-dd HH:mm:ss";
            // Whatever Get returns is serialized with the shared settings, so properties at their
            // default values are omitted.
            Mvcmode.IosUpdate model = Mvcbll.IosUpdatebll.Get();
            string json = JsonConvert.SerializeObject(model, Newtonsoft.Json.Formatting.Indented, settings);
            Response.Write(json);
            return new EmptyResult();


        }

        /// <summary>
        /// 取Android版本
        /// </summary>
        /// <returns></returns>
        public ActionResult AndroidVersion()
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;
            settings.DefaultValueHandling = DefaultValueHandling.Ignore;
            settings.DateFormatHandling = DateFormatHandling.MicrosoftDateFormat;
            settings.DateFormatString = "yyyy-MM-dd HH:mm:ss";
            // Works like IosVersion, but serializes the AndroidUpdate record.
            Mvcmode.AndroidUpdate model = Mvcbll.AndroidUpdatebll.Get();
            string json = JsonConvert.SerializeObject(model, Newtonsoft.Json.Formatting.Indented, settings);
            Response.Write(json);
            return new EmptyResult();

            
        }

        /// <summary>
        /// 微信调试页面
        /// </summary>
        /// <returns></returns>
        public ActionResult Weixindemo()
        {
            Request.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");
            string Webd = ViewData["Webd"].ToString();

            #region 如果是微信验证...
            // Request["echostr"] searches the query string, form, cookies and server variables.
            // When the value is present, it is echoed back alone as plain text, with nosniff so
            // browsers keep that content type.
            if (Request["echostr"] != null)
            {
                Response.ContentType = "text/plain";
                Response.AddHeader("X-Content-Type-Options", "nosniff");
                Response.Write(Request["echostr"].ToString());
                return new EmptyResult();
            }
            #endregion

            string url = "http://www.newspaper.example/";
            string url2 = "http://www.newspaper.example/";
            string title = "示例报刊网";

            int isform = 1;

            // A supplied url sets isform to 0 and clears the default title. url keeps the raw
            // value and url2 the decoded one, and a form value overrides a query value.
            if (Request.QueryString["url"] != null)
            {
                isform = 0;
                title = "";
                url = Request.QueryString["url"].ToString();
                url2 = Fun.Urldecode(Request.QueryString["url"].ToString());
            }
            if (Request.Form["url"] != null)
            {
                isform = 0;
                title = "";
                url = Request.Form["url"].ToString();
                url2 = Fun.Urldecode(Request.Form["url"].ToString());
            }

            ViewData["isform"] = isform;
            ViewData["url"] = url;
            ViewData["url2"] = url2;
            // A decoded title parameter replaces whatever title the url step left.
            if (Request["title"] != null)
                title = Fun.Urldecode(Request["title"].ToString());
            ViewData["title"] = title;
            string pic = "";
            if (Request["pic"] != null)
                pic = Fun.Urldecode(Request["pic"].ToString());

            // A missing or empty pic falls back to the fixed image address.
            if (pic == "") pic = Fun.Urldecode("http://www.newspaper.example/UpData/2015/4/20150411494.jpg");
            ViewData["pic"] = pic;

            // type 0, the default, renders Weixindemo with the package from getSignPackage()
            // called without a url. Any other type renders the default view with no model.
            int type = 0;
            if (Request["type"] != null)
                type = Fun.Toint(Request["type"].ToString());
            if (type == 0)
            {
                Weixinbll wx = new Weixinbll();
                Mvcmode.Weixin model = new Mvcmode.Weixin();
                model = wx.getSignPackage();
                return View("Weixindemo", model);
            }
            else
                return View();
        }
        /// <summary>
        /// A prefix such as 138 followed by eight more digits gives an 11-digit match. A null str
        /// makes IsMatch throw ArgumentNullException.
        /// </summary>
        private bool IsValidMobile(string str)
        {
            //验证手机号 
            Regex r = new Regex(@"^(((13[0-9]{1})|(15[0-9]{1})|(18[0-9]{1}))+\d{8})$");
            return r.IsMatch(str);
        }

        /// <summary>
        /// Renders the default NoRight view with no model of its own.
        /// </summary>
        public ActionResult NoRight()
        {
            return View();
        }

    }
}
