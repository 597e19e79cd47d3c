/*
 * Handles the account side of a subscription site on ASP.NET MVC: sign-in and sign-out,
 * registration, ordering and paying for packages, the order list, password and profile edits,
 * merging a second account into the signed-in one, and saving and showing invoices. Sign-in and
 * registration write user and package cookies through Usercookie and Packagecookie, and later
 * actions read the current member's id from the userid cookie. Session["order"] is set to "add" by
 * Mypackage or OrderInfo and cleared by OrderSave, so each page view creates at most one order.
 * Many actions write a short status word or HTML straight to Response and return EmptyResult, and
 * the page's script reads that text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Text;
using System.Text.RegularExpressions;
using FeiShareLibrary;
using Mvcbll;
using Mvcmode;
using System.Data.SqlClient;


namespace Obvavo.Controllers
{
  

    /// <summary>
    /// Every action below reads request data itself through Request, Session and the cookie
    /// helpers; none binds to a model class except the FormCollection arguments.
    /// </summary>
    public class AccountController : ApplicationController
    {
        // GET: /Account/

        public ActionResult Index()
        {
            // A value of 1 from Fun.Ismobile renders the index view; any other value gets the
            // plain message below instead of a view.
            int rmobile = Fun.Ismobile;
            if (rmobile == 1)
                return View();
            else
            {
                // The message carries links back to account/mypackage and to the desktop site, and
                // EmptyResult keeps any view from being rendered after it.
                Response.Write("请在手机客户端中查看！<a href=\"" + Fun.Webdirectory + "account/mypackage\">返回</a>  <a href=\"" + Fun.PaperWebUrl + "\" target=\"_blank\">返回电脑端</a> ");
                return new EmptyResult(); 
            }
        }

        #region 帐户中心
        /// <summary>
        /// Picks where to return after login. The default is Fun.GetWeburl, the referrer overrides
        /// it, and a "fromurl" query value overrides both.
        /// </summary>
        public ActionResult Login()
        {

            string fromurl = Fun.GetWeburl;
            if (Request.UrlReferrer != null)
                fromurl = Request.UrlReferrer.ToString();

            if (Request.QueryString["fromurl"] != null)
                fromurl = Request.QueryString["fromurl"].ToString();

            // Any target containing "/login", checked in lower case, is replaced by the account
            // home, so a successful login does not land back on the login page.
            if (fromurl.ToLower().Contains("/login"))
                fromurl = Fun.GetWeburl + "account/";

            // Signin and Regsave write the user_en cookie, so a non-empty value means a member is
            // already signed in, and the page redirects to the account home.
            string user_en = Usercookie.Getcookie("user_en",true).ToString();

            if (user_en != "")
            {
                Response.Redirect(Fun.GetWeburl + "account/");
                return new EmptyResult(); 
            }
            // The lower-cased request host is passed through Fun.Encrypt with the key from
            // Fun.Encrypt_Pass, so the view gets only the encrypted form.
            string host = Request.Url.Host.ToLower().ToString();
            host = Fun.Encrypt(host, Fun.Encrypt_Pass()); 
            ViewData["host"] = host;
            ViewData["fromurl"] = fromurl;
            // Most views in this controller get this same issuedate value from
            // E_eachqibll.Maxissuedate.
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            return View();
        }


        /// <summary>
        /// 退出
        /// </summary>
        /// <returns></returns>
        public ActionResult LoginOut()
        {
            // Checklogin.Userout runs before the redirect so the member's sign-in state is cleared
            // first.
            Checklogin LoginOut = new Checklogin();
            LoginOut.Userout();
            if (Fun.PaperWebUrl.Split(':').Length > 2)
                Response.Redirect(Fun.PaperWebUrl + "account/login");
            else
                Response.Redirect(Fun.Webdirectory + "account/login");

            return new EmptyResult(); 
        }
        #endregion

        #region 登录
        /// <summary>
        /// Request validation is off for this action, so raw form text reaches Fun.userrep and
        /// Fun.rep. The reply is one plain word: "empty user", "empty pass", "invalid username",
        /// "success", "pass error" or "no reg".
        /// </summary>
        [ValidateInput(false)]
        public ActionResult Signin()
        {
            string fromurl = Fun.Webdirectory;

            if (Request.QueryString["fromurl"] != null)
                fromurl = Request.QueryString["fromurl"].ToString();

            ViewData["fromurl"] = fromurl;
            // Only the processed password goes through Fun.Md5, and that value is compared with
            // the stored user_pwd further down.
            string user_en = Fun.userrep(Request.Form["username"]);
            string password = Fun.rep(Request.Form["userpass"]);
            string md5password = Fun.Md5(password);
            string err = "";

            // Because err starts empty, only the first failing check sets it. With both fields
            // empty the result is "empty user". With user "ab" and an empty password it is "empty
            // pass", and the username format check is skipped because it sits in the else branch.
            if (user_en == "" && err=="")
            {
                err = "empty user";
            }
            if (password == "" && err == "")
            {
                err = "empty pass";
            }
            else if (!IsValidUser(user_en) && err == "")
            {
                err = "invalid username";
            }
            if (err != "")
            {
                Response.Write(err);
                return new EmptyResult(); 
            }
            int userid = 0;
            int jbid = 0;
            string user_pwd = "",lasttime="",r_nickname="",r_realname="";
            int Hits = 0;
            string r_packageid = "", r_starttime = "", r_endtime = "";

            bool logins = false;
            // Left join from mvc_user to mvc_userreg on a.id = b.userid. Column 0 is b.userid and
            // column 1 is b.id, and b.id is what goes into Hits.
            string sql = "select b.userid,b.id,a.jbid,a.user_pwd,a.lasttime,b.usernick,b.realname,b.packageid,b.starttime,b.endtime from mvc_user as a left join  mvc_userreg as b on a.id=b.userid  where  user_en= @user_en ";
            SqlParameter[] parameters = { new SqlParameter("@user_en", System.Data.SqlDbType.VarChar, 50) };
            parameters[0].Value = user_en;
            SqlDataReader reader = DB.DataReader(sql, parameters);
            if (reader.Read())
            {
                
                // Columns 0 to 4 are read by position and the rest by name, so the order of the
                // select list must match these indexes.
                userid = Fun.Toint(reader[0].ToString());
                Hits = Fun.Toint(reader[1].ToString());
                jbid = Fun.Toint(reader[2].ToString());
                user_pwd = reader[3].ToString();
                lasttime = reader[4].ToString();
                r_nickname = reader["usernick"].ToString();
                r_realname = reader["realname"].ToString();
                r_packageid = reader["packageid"].ToString();
                r_starttime = reader["starttime"].ToString();
                r_endtime = reader["endtime"].ToString();
                
                // The check is an exact, case-sensitive string comparison between the stored value
                // and Fun.Md5 of the typed password.
                if (user_pwd == md5password)
                {
                    logins = true;
                    err = "success";
                }
                else
                {
                    err = "pass error"; 
                }
            }
            else
            {
                err = "no reg";

            }
            // The reader is closed here, before the update below sends a second command through
            // DB.
            reader.Close();
            reader.Dispose();

            // Cookies and the login counter change only on a password match. For every other
            // outcome only err is written.
            if (logins)
            {
                string loginip = Fun.GetIP();
                // Stamps the server time, the client IP from Fun.GetIP, and adds one to the logins
                // counter for the row matched by id.
                sql = "update mvc_user set lasttime=getdate(),lastip=@lastip,logins=logins+1 where id=@id ";
                SqlParameter[] prams1 = { new SqlParameter("@lastip", System.Data.SqlDbType.VarChar, 50),
										new SqlParameter("@id", System.Data.SqlDbType.Int)
									};
                prams1[0].Value = loginip; prams1[1].Value = userid; 

                int ret = DB.ExecuteNonQuery(sql, prams1);

                // unionid stays empty when Mvc_userweixinbll.Getweixin returns null. The cookie is
                // still written, with an empty value.
                string unionid = "";
                //用户微信
                Mvcmode.Mvc_userweixin weixinuser = Mvcbll.Mvc_userweixinbll.Getweixin(userid);
                if (weixinuser != null)
                    unionid = weixinuser.Unionid;

                string Domain = "";
                // With Fun.Domain set to "example.com", Domain becomes ".example.com". With an
                // empty Fun.Domain, an empty string is passed to every cookie call below.
                if (Fun.Domain != "") Domain = "." + Fun.Domain;                
                // This cookie set is the one other actions read: userid identifies the member, and
                // packageid, starttime and endtime drive the package pages. Regsave writes the
                // same set.
                Usercookie.Savecookie("user_en", user_en, Domain, true);
                Usercookie.Savecookie("usernick", r_nickname, Domain, false);
                Usercookie.Savecookie("userid", userid.ToString(), Domain, true);
                Usercookie.Savecookie("jbid", jbid.ToString(), Domain, true);
                Packagecookie.Savecookie("packageid", r_packageid.ToString(), Domain, true);
                Packagecookie.Savecookie("starttime", r_starttime, Domain, false);
                Packagecookie.Savecookie("endtime", r_endtime, Domain, false);
                Usercookie.Savecookie("unionid", unionid, Domain, true);
                // memberlogin goes through SavecookieNopass with the extra argument 30, unlike the
                // other cookies.
                Usercookie.SavecookieNopass("memberlogin", "1", Domain, 30);
            }
            // The status word is written whether or not login succeeded, and the client script
            // decides what to do with it.
            Response.Write(err);
            return new EmptyResult(); 
        }
        #endregion

        #region 注册

        /// <summary>
        /// Serves the registration form. A "fromurl" query value overrides the default return
        /// target of the account home.
        /// </summary>
        public ActionResult Reg()
        {
            string fromurl = Fun.Webdirectory + "account/";
            if (Request.QueryString["fromurl"] != null)
                fromurl = Request.QueryString["fromurl"].ToString();

            ViewData["fromurl"] = fromurl;

            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            return View(); 
        }

        //提交注册信息
        [HttpPost]
        [ValidateInput(false)]
        public ActionResult Regsave(FormCollection form)
        {
            // apply_type is always 0 for self-registration and goes straight into the mvc_userreg
            // insert.
            int apply_type = 0;
            string user_en = Fun.userrep(form["username"]);
            string r_email = Fun.rep(form["email"]);
            string r_birthday = Fun.rep(form["birthday"]);

            // fromurl here is used only for the "back" link in the captcha error message. It is
            // the referrer when present, otherwise the reg page.
            string fromurl = Fun.Webdirectory + "account/reg";
            if (Request.UrlReferrer != null)
                fromurl = Request.UrlReferrer.ToString();

            // CheckCode ends up true only when both the session code and the posted code exist and
            // match ignoring case. Session "aB3x" with posted "AB3X" passes, while a missing
            // session value fails even if a code was posted.
            bool CheckCode = true;
            if (Request.Form["checkcode"] == null)
            {
                CheckCode = false;
            }
            string checkcode = Session["CheckCode"] as string;
            if (checkcode != null && Request.Form["checkcode"] != null)
            {
                if (String.Compare(checkcode, Request.Form["checkcode"].ToString(), true) != 0)
                {
                    CheckCode = false;
                }
            }
            else
                CheckCode = false;
            // The captcha runs before any field check, so a wrong code is reported even when other
            // fields are also wrong.
            if (!CheckCode)
            {
                Response.Write("请输入正确的验证码! <a href=\"" + fromurl + "\">返回</a>");
                return new EmptyResult(); 
            }

            // Checks stop at the first failure and send back a script that shows an alert and
            // steps back one history entry. The username must be 4 to 20 word characters, the
            // email must match IsValidEmail, and the birthday is optional but must parse when
            // given.
            if (user_en == "")
            {
                Fun.Outscriptmvc("alert(\"用户名不能为空！\");window.history.go(-1);");
                return new EmptyResult(); 
            }
            else if (!IsValidUser(user_en))
            {
                Fun.Outscriptmvc("alert(\"用户名格式不对!\");window.history.go(-1);");
                return new EmptyResult(); 
            }
            else if (r_email == "")
            {
                Fun.Outscriptmvc("alert(\"Email不能为空！\");window.history.go(-1);");
                return new EmptyResult(); 
            }
            else if (!IsValidEmail(r_email))
            {
                Fun.Outscriptmvc("alert(\"Email格式不对!\");window.history.go(-1);");
                return new EmptyResult(); 
            }
            else if (r_birthday != "" && !IsDate(r_birthday))
            {
                Fun.Outscriptmvc("alert(\"出生日期格式不对!\");window.history.go(-1);");
                return new EmptyResult(); 
            }

            //检测用户名和Email是否存在
            bool haveinfo = false;
            // Username uniqueness is checked in mvc_user and email uniqueness in mvc_userreg, as
            // two separate queries. Unlike the alerts above, these two alerts do not step back in
            // history.
            string sql = "select id from mvc_user  where  user_en= @user_en ";
            SqlParameter[] parameters = { new SqlParameter("@user_en", System.Data.SqlDbType.VarChar, 50) };
            parameters[0].Value = user_en;
            SqlDataReader reader = DB.DataReader(sql, parameters);
            if (reader.Read()) haveinfo = true;
            reader.Close();
            reader.Dispose();
            if (haveinfo)
            {
                Fun.Outscriptmvc("alert(\"该用户名已注册!\");");
                return new EmptyResult(); 
            }
            haveinfo = false;

            sql = "select id from mvc_userreg where email= @email ";
            SqlParameter[] parameters2 = { new SqlParameter("@email", System.Data.SqlDbType.VarChar, 50) };
            parameters2[0].Value = r_email;
            reader = DB.DataReader(sql, parameters2);
            if (reader.Read()) haveinfo = true;
            reader.Close();
            reader.Dispose();
            if (haveinfo)
            {
                Fun.Outscriptmvc("alert(\"该Email已注册!\");");
                return new EmptyResult(); 
            }

             
            // The password field is passed through Fun.rep and then Fun.Md5. The insert stores
            // that value, and Signin later compares against the same transform.
            string pass = Fun.Md5(Fun.rep(form["password"]));
            string r_question = "";
            string r_answer = "";
            int isuserclass = 0;
            // usertype 1 and isjbid 2 are fixed for new accounts. The jbid cookie below is written
            // from isjbid.
            int usertype = 1;
            int isjbid = 2;
            string loginip = Fun.GetIP();
            int hits = 0;
            string headpic = "";
            string r_nickname = Fun.rep(form["usernick"]);
            string r_realname = Fun.rep(form["realname"]);
            string r_contact = "";
            string r_linkname = r_realname ;
            string r_tel = Fun.rep(form["phone"]);
            string r_fax = "";
            string r_mobile = Fun.rep(form["mobilephone"]);
            string r_address = Fun.rep(form["address"]);           
            string r_zipcode = Fun.rep(form["zip"]);
            string r_qq = "";             
            string r_webaddress = "http://";

            // sex defaults to 1 when the field is absent. A present field goes through Fun.Toint.
            int usersex = 1;
            if (form["sex"] != null)
                usersex = Fun.Toint(form["sex"]);
            
            int industryid = Fun.Toint(form["industry"]);
            string post = Fun.rep(form["post"]);
            string degreeid = Fun.rep(form["degree"]);

            // The captcha is removed before the inserts, so the same code cannot be submitted
            // again for a second account.
            Session.Remove("CheckCode");
            Mvc_userbll userbll = new Mvc_userbll();
            // The id returned by the mvc_user insert becomes the userid foreign key of the
            // mvc_userreg row inserted next.
            int userid = userbll.Insert(user_en, pass, r_question, r_answer, isuserclass, usertype, isjbid, loginip);

            Mvc_userregbll bll = new Mvc_userregbll();  
            int ret = bll.Insert(apply_type, userid, r_nickname, r_realname, hits, r_contact, r_linkname, r_email, r_tel, r_fax, r_mobile, r_address, r_zipcode, r_qq, r_webaddress, headpic,             r_birthday, usersex, industryid, post, degreeid );

            ViewData["issuedate"] = E_eachqibll.Maxissuedate();

            // The new member is signed in at once, with the same cookies as Signin plus realname.
            // The package cookies are empty because no package has been bought yet.
            string Domain = "";
            if (Fun.Domain != "") Domain = "." + Fun.Domain;
            Usercookie.Savecookie("user_en", user_en, Domain, true);
            Usercookie.Savecookie("usernick", r_nickname, Domain, false);
            Usercookie.Savecookie("userid", userid.ToString(), Domain, true);
            Usercookie.Savecookie("jbid", isjbid.ToString(), Domain, true);
            Usercookie.Savecookie("realname", r_realname, Domain, false);
            Packagecookie.Savecookie("packageid", "",Domain,true);
            Packagecookie.Savecookie("starttime", "", Domain, false);
            Packagecookie.Savecookie("endtime", "", Domain, false);
            Usercookie.Savecookie("unionid", "", Domain, true);
            Usercookie.SavecookieNopass("memberlogin", "1", Domain, 30);
            return View(); 
        }
        #endregion

        #region 订阅产品
        /// <summary>
        /// Builds the package page. The package list is loaded only when the packageid cookie is
        /// non-empty, and that cookie value is passed to GetPackageList as is.
        /// </summary>
        [MemberLoginFilter(Order = 1)] 
        public ActionResult Mypackage()
        {

            string fromurl = Fun.Webdirectory + "account/";
            if (Request.QueryString["fromurl"] != null)
                fromurl = Request.QueryString["fromurl"].ToString();

            ViewData["fromurl"] = fromurl;



            string packageid = "";
            if (Packagecookie.Getcookie("packageid",true) != "")
            {
                packageid = Packagecookie.Getcookie("packageid", true);
                List<E_package> packagelist = Mvcbll.E_packagebll.GetPackageList(packageid);
                ViewData["packagelist"] = packagelist;
            }

            int productid = 0;
            // Setting "add" arms OrderSave for one order creation. OrderInfo does the same.
            Session["order"] = "add";
            if (Request.Form["productid"] != null)
                productid = Fun.Toint(Request.Form["productid"].ToString());
            ViewData["productid"] = productid.ToString();
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            return View(); 
        }

        /// <summary>
        /// Shows the details of the package chosen by the posted productid. A missing productid
        /// passes 0 to Getpackage.
        /// </summary>
        [MemberLoginFilter(Order = 1)] 
        public ActionResult OrderInfo()
        {
            int productid = 0;
            if (Request.Form["productid"] != null)
                productid = Fun.Toint(Request.Form["productid"].ToString());

            // Re-arms the one-shot order token, so returning to this page allows one more order.
            Session["order"] = "add";
            E_package package = E_packagebll.Getpackage(productid);
            
            ViewData["package"] = package;
            
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            return View();
        }

        /// <summary>
        /// Creates the order for the posted product and prepares the encrypted payment payload for
        /// the view.
        /// </summary>
        [MemberLoginFilter(Order = 1)]
        public ActionResult OrderSave()
        {
            int productid = 0;
            if (Request.Form["productid"] != null)
                productid = Fun.Toint(Request.Form["productid"].ToString());

            //获取要购买的产品信息
            E_package package = E_packagebll.Getpackage(productid);
            
            ViewData["package"] = package;
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();

            // Convert.ToString turns a missing session value into "". Only "add" passes. Clearing
            // it here makes a refresh of this page fall into the message branch instead of
            // inserting another order.
            if (Convert.ToString(Session["order"]) == "add")
            {
                Session["order"] = "";
            }
            else
            {
                Response.Write("您的订单已生成，请不要刷新本页面！<a href=\"JavaScript:history.go(-2);\">返回</a>");
                return new EmptyResult(); 
            }

            // The buyer comes from the userid cookie, not from the form.
            int userid = Fun.Toint(Usercookie.Getcookie("userid", true).ToString());
            
            E_orderbll bll = new E_orderbll();
            // The order number is taken from E_orderbll.Ordernum before the insert, and the same
            // value goes into the view and the payment subject.
            string ordernum = bll.Ordernum;
            // productid and fee are both taken from the loaded package, so the stored amount is
            // the package's Pfee and not anything posted.
            productid = package.Id;
            decimal fee = package.Pfee;
            int producttype = 0;            

            // Insert returns the new order id. A value of 0 or less leaves the view with a null
            // order.
            int orderid = bll.Insert(ordernum, userid, productid, fee, producttype, DateTime.Now);
            ViewData["ordernum"] = ordernum;


            // weixinpay is a comma-separated list of key:value pairs, such as
            // "out_trade_no:N,subject:S,total_fee:12.00,show_url:,orderid:5". It is encrypted with
            // the same key as the login host value before it reaches the view.
            string out_trade_no = ordernum;
            string subject = Data.Bkname + "订阅，订单号：" + out_trade_no;
            decimal total_fee = fee;
            string show_url = "";
            string weixinpay = "out_trade_no:" + out_trade_no + ",subject:" + subject + ",total_fee:" + total_fee + ",show_url:" + show_url + ",orderid:"+ orderid;
            weixinpay = Fun.Encrypt(weixinpay, Fun.Encrypt_Pass()); 
            ViewData["weixinpay"] = weixinpay;

            E_order order=new E_order();
            if (orderid>0)
            {
                order = E_orderbll.Getorder(orderid);
            }
            else
                order=null;

            ViewData["order"] = order;
            return View();
        }

        /// <summary>
        /// Prepares the payment-choice page from the posted productid, ordernum and moneypay. It
        /// writes nothing to the database.
        /// </summary>
        [MemberLoginFilter(Order = 1)]
        public ActionResult Pay()
        {
            int productid = 0;
            if (Request.Form["productid"] != null)
                productid = Fun.Toint(Request.Form["productid"].ToString());
            string ordernum = "";
            if (Request.Form["ordernum"] != null)
                ordernum = Fun.rep(Request.Form["ordernum"].ToString());
            
            string moneypay = "";
            if (Request.Form["moneypay"] != null)
                moneypay = Fun.rep(Request.Form["moneypay"].ToString());

            E_package package = E_packagebll.Getpackage(productid);

            ViewData["package"] = package;
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();

            int userid = Fun.Toint(Usercookie.Getcookie("userid", true).ToString());   
            E_order Myorder = new E_order();
            // The order is looked up by its number, not its id.
            Myorder = E_orderbll.Getorder(ordernum);

            ViewData["moneypay"] = moneypay;
            ViewData["order"] = Myorder;
            return View(); 
        }


        /// <summary>
        /// Sends the member to the payment gateway. The amount and text come from the package
        /// chosen by productid, and the order supplies only its number.
        /// </summary>
        [MemberLoginFilter(Order = 1)] 
        [ValidateInput(false)]
        public ActionResult Paysave()
        {
            int productid = 0;
            if (Request.Form["productid"] != null)
                productid = Fun.Toint(Request.Form["productid"].ToString());
            string ordernum = "";
            if (Request.Form["ordernum"] != null)
                ordernum = Fun.rep(Request.Form["ordernum"].ToString());
            
            string moneypay = "";
            if (Request.Form["moneypay"] != null)
                moneypay = Fun.rep(Request.Form["moneypay"].ToString());

            E_package package = E_packagebll.Getpackage(productid);

            ViewData["package"] = package;


            int userid = Fun.Toint(Usercookie.Getcookie("userid", true).ToString());

           
            E_order Myorder = new E_order();
            Myorder = E_orderbll.Getorder(ordernum);

            // "alipay" uses the gateway's default method. "netpay" and "tenpay" just write a
            // not-available message. Any other value is treated as a bank code, so moneypay "X"
            // becomes paymethod "bankPay" with defaultbank "X".
            switch (moneypay)
            {
                case "alipay":
                    string out_trade_no = Myorder.Ordernum;
                    string subject = package.Pname;
                    string body = package.Pdes;
                    string total_fee = package.Pfee.ToString();
                    string paymethod = "";
                    string defaultbank = "";
                    this.alipay(out_trade_no, subject, body, total_fee, paymethod, defaultbank);
                    break;
                case "netpay":
                    Response.Write("暂未提供网银在线支付接口！");
                    break;
                case "tenpay":
                    Response.Write("暂未提供财付通支付接口！");
                    break;
                default:
                    string out_trade_no2 = Myorder.Ordernum;
                    string subject2 = package.Pname;
                    string body2 = package.Pdes;
                    string total_fee2 = package.Pfee.ToString();
                    string paymethod2 = "bankPay";
                    string defaultbank2 = moneypay;
                    this.alipay(out_trade_no2, subject2, body2, total_fee2, paymethod2, defaultbank2);
                    break;
            }

            return new EmptyResult(); 
        }

        /// <summary>
        /// Lists the member's orders. When an orderid is given it first checks that order's state,
        /// and if needed refreshes the package cookies.
        /// </summary>
        [MemberLoginFilter(Order = 1)] 
        public ActionResult Myorder()
        {
            string fromurl =Fun.Webdirectory + "account/";
            if (Request.QueryString["fromurl"] != null)
                fromurl = Request.QueryString["fromurl"].ToString();
            ViewData["fromurl"] = fromurl;

            int orderid = 0;
            if (Request.QueryString["orderid"] != null)
                orderid = Fun.Toint(Request.QueryString["orderid"].ToString());      


            int userid = Fun.Toint(Usercookie.Getcookie("userid",true));

            //服务到期时启用，也就是付费启用                       
            int ordertf = 0;
            // The state lookup runs only when both the cookie userid and the query orderid are
            // positive.
            if (userid > 0 && orderid > 0)
            {
                ordertf = E_orderbll.OrderState(userid, orderid);
                // A state of 1 copies the order's package id and the package's start and end dates
                // into the package cookies through Updatecookie, so package pages see the new
                // subscription without a fresh login.
                if (ordertf == 1)
                {
                    
                    E_order order = E_orderbll.Getorder(orderid);
                    E_package package = E_packagebll.Getpackage(order.Packageid);
                    string Domain = "";
                    if (Fun.Domain != "") Domain = "." + Fun.Domain;

                    Packagecookie.Updatecookie("packageid", order.Packageid.ToString(), Domain, true);
                    Packagecookie.Updatecookie("starttime", package.Startdate, Domain, false);
                    Packagecookie.Updatecookie("endtime", package.Enddate, Domain, false);
                }
                        
            }

            string fromurl2 = Fun.Webdirectory + "account/myorder";
            int total = 0;
            List<E_order> orderlist = new List<E_order>();
            string pagemsg = "";
            // The order list, total count and paging text come back through the ref arguments.
            // Page 1 and the myorder URL are passed in.
            E_orderbll.Orderpagelist(userid, 0, fromurl2, "", 1, ref orderlist, ref total, ref pagemsg);
            ViewData["orderlist"] = orderlist;
            ViewData["total"] = total;
            ViewData["pagemsg"] = pagemsg;

            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            return View();
        }
        #endregion

        #region 用户付款
        /// <summary>
        /// Builds the payment page for an existing order, or for a renewal described entirely by
        /// query values.
        /// </summary>
        [MemberLoginFilter(Order = 1)] 
        public ActionResult MyPayment()
        {
            int userid = Fun.Toint(Usercookie.Getcookie("userid", true));
            int orderid = 0;
            if (Request.QueryString["orderid"] != null)
                orderid = Fun.Toint(Request.QueryString["orderid"].ToString());
            string ordernum = "";
            if (Request.QueryString["ordernum"] != null)
                ordernum = Fun.haorep(Request.QueryString["ordernum"].ToString());

            int fee = 0;
            if (Request.QueryString["fee"] != null)
                fee = Fun.Toint(Request.QueryString["fee"].ToString());

            int isc = 0;
            if (Request.QueryString["isc"] != null)
                isc = Fun.Toint(Request.QueryString["isc"].ToString());
            //获取订单的基本数据

            E_order order = new E_order();


            // Without a positive orderid, order stays the blank object created above.
            if (orderid > 0)
            {
                order = E_orderbll.Getorder(orderid);
            }
            //通过网站续费的情况
            if (isc == 1 && ordernum != "")
            {
                // For a renewal (isc 1 with a non-empty ordernum), the id is zeroed and the number
                // and amount come from the query. fee goes through Fun.Toint first, so the amount
                // is a whole number.
                order.Id = 0;
                order.Ordernum = ordernum;
                order.Zonger = Convert.ToDecimal(fee);

            }
            ViewData["order"] = order;


            string r_name = Usercookie.Getcookie("user_en", true);
            Mvc_userreg mvc_userreg = new Mvc_userreg();
            mvc_userreg = Mvc_userregbll.mvc_userreg(r_name);



            // Appending a 14-digit local timestamp after an underscore gives a different trade
            // number on each visit, even for the same order.
            string out_trade_no = order.Ordernum + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
            string body = Data.Bkname + "订阅，订单号：" + out_trade_no;
            string total_fee = order.Zonger.ToString();
            string show_url = "http://www.subscription-site.example/";

            // Same key:value layout and encryption as in OrderSave. orderid here is the query
            // value, so it is 0 for a renewal.
            string weixinpay = "out_trade_no:" + out_trade_no + ",subject:" + body + ",total_fee:" + total_fee + ",show_url:" + show_url + ",orderid:"+ orderid;
            weixinpay = Fun.Encrypt(weixinpay, Fun.Encrypt_Pass()); 
            ViewData["weixinpay"] = weixinpay;

            // The view model is the registration record found by the user_en cookie.
            return View(mvc_userreg);
        }
        #endregion

        #region 修改密码
        /// <summary>
        /// Serves the change-password form.
        /// </summary>
        [MemberLoginFilter(Order = 1)]
        public ActionResult Editpass()
        {
            int userid = Fun.Toint(Usercookie.Getcookie("userid", true));
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            return View();
        }
        /// <summary>
        /// Replies "oldpass" when Fun.Md5 of the old password differs from the stored one,
        /// "success" after an update, or "empty".
        /// </summary>
        [MemberLoginFilter(Order = 1)] 
        [ValidateInput(false)]
        [HttpPost]
        public void Editpasssave(FormCollection form)
        {
            int r_userid = Fun.Toint(Usercookie.Getcookie("userid", true));
            string r_old11 = Fun.userrep(form["oldpass"]);
            string r_pass1 = Fun.userrep(form["pass1"]);            
            string r_pass2 = Fun.userrep(form["pass2"]);

            // Both the old and new values go through Fun.userrep and then Fun.Md5, matching how
            // Signin checks passwords.
            r_old11 = Fun.Md5(r_old11);
            string r_pass11 = Fun.Md5(r_pass1);

            Mvc_user mvc_user = new Mvc_user();
            mvc_user = Mvc_userbll.Getuser(r_userid);


            if (r_old11 != mvc_user.User_pwd)
            {
                Response.Write("oldpass");
            }
            else
            //修改密码
            {
                // The length test is applied to the value returned by Fun.Md5 for pass1, not to
                // the raw text.
                if (r_pass11.Length > 1)
                {
                    Mvc_userbll bll = new Mvc_userbll();
                    bll.UpdatePass(r_userid, r_pass11);
                    Response.Write("success");
                }
                else
                    Response.Write("empty");
            }
        }
        #endregion

        #region 修改用户信息
        /// <summary>
        /// Serves the profile form, loading the registration record with Userreg(userid, 1).
        /// </summary>
        [MemberLoginFilter(Order = 1)] 
        public ActionResult EditInfo()
        {
            int userid = Fun.Toint(Usercookie.Getcookie("userid", true));
            Mvc_userreg mvc_userreg = Mvc_userregbll.Userreg(userid, 1);

            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            return View(mvc_userreg);
        }

        [ValidateInput(false)]
        [HttpPost]
        public ActionResult EditInfoSave(FormCollection form)
        {
            int userid = Fun.Toint(Usercookie.Getcookie("userid", true));
            // The record is loaded to get mvc_userreg.Id. The update below is keyed by that
            // registration id, not by the user id.
            Mvc_userreg mvc_userreg = Mvc_userregbll.Userreg(userid, 1);
            string user_name = mvc_userreg.User.User_en;
            // Email is required and must match IsValidEmail. The other fields are stored as posted
            // after Fun.rep.
            int id = mvc_userreg.Id;
            
            string r_email = Fun.rep(form["email"]);
            if (r_email == "")
            {
                Fun.Outscriptmvc("alert(\"Email不能为空！\");window.history.go(-1);");
                return new EmptyResult(); 
            }
            else if (!IsValidEmail(r_email))
            {
                Fun.Outscriptmvc("alert(\"Email格式不对!\");window.history.go(-1);");
                return new EmptyResult(); 
            }

            Mvc_userregbll bll = new Mvc_userregbll();

            string r_realname = Fun.rep(form["realname"]);
            string r_linkname = r_realname;
            string r_nickname = Fun.rep(form["usernick"]);
            string r_tel = Fun.rep(form["phone"]);
            string r_mobile = Fun.rep(form["mobilephone"]);
            string r_address = Fun.rep(form["address"]); 
            string r_zipcode = Fun.rep(form["zip"]);
           
            string r_birthday = Fun.rep(form["birthday"]);
            int usersex = Fun.Toint(form["sex"]);

            int industryid = Fun.Toint(form["industry"]);         
            string post = Fun.rep(form["post"]);
            string degreeid =Fun.rep(form["degree"]);

            // The return value of Update_User is not checked, and the view is rendered either way.
            int userreg = bll.Update_User(id, r_nickname, r_realname, r_linkname, r_email, r_tel, r_mobile, r_address, r_zipcode, r_birthday, usersex,   industryid, post, degreeid );
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            return View();
        }
        #endregion

        #region 订单支付状态
        /// <summary>
        /// Shows the payment status page for the order given by its number in the query.
        /// </summary>
        [MemberLoginFilter(Order = 1)] 
         public ActionResult OrderPay()
        {
            string ordernum = "";
            if (Request.QueryString["ordernum"] != null)
                ordernum = Fun.rep(Request.QueryString["ordernum"].ToString());

            int userid = Fun.Toint(Usercookie.Getcookie("userid", true).ToString());
            E_orderbll bll = new E_orderbll();
            E_order order = new E_order();
            order = E_orderbll.Getorder(ordernum);
            
            // The package shown comes from the stored order's Packageid, not from the request.
            E_package package = E_packagebll.Getpackage(order.Packageid);

            ViewData["package"] = package;
            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            ViewData["ordernum"] = ordernum;
            return View(); 
        }
        #endregion

      

        #region 绑定用户

        /// <summary>
        /// Serves the bind page. membermenu "1" is passed to the view.
        /// </summary>
        [MemberLoginFilter(Order = 1)] 
        public ActionResult BindUser()
        {
            int userid = Fun.Toint(Usercookie.Getcookie("userid", true));

            ViewData["membermenu"] = "1";

            return View();
        }


        /// <summary>
        /// Merges another account, named by username and password, into the signed-in member.
        /// Replies are "pass error", "no user", "have", "success" or "empty".
        /// </summary>
        [MemberLoginFilter(Order = 1)] 
        public void BindUsersave(FormCollection form)
        {
            int userid = Fun.Toint(Usercookie.Getcookie("userid", true));

            ViewData["membermenu"] = "1";

            string user_name = Fun.userrep(form["username"]);
            string pass1 = Fun.userrep(form["pass1"]);
            string pass2 = Fun.userrep(form["pass2"]);

            // pass1 and pass2 must match before any lookup. After that, Fun.Md5 of pass1 must
            // equal the target account's stored password.
            if (pass1 != pass2)
            {
                Response.Write("pass error");     
            }
            else
            {
                string r_pass = Fun.Md5(pass1);
                Mvc_userreg mvc_userreg = new Mvc_userreg();
                mvc_userreg = Mvc_userregbll.mvc_userreg(user_name);
                if (mvc_userreg == null)
                {
                    Response.Write("no user");  
                }
                else if (r_pass != mvc_userreg.User.User_pwd)
                {
                    Response.Write("pass error");  
                }
                else
                {
                    //取得VIP用户的相关资料
                    if (user_name != "")
                    {
                        Mvc_userbll bll = new Mvc_userbll();

                        int t_userid = mvc_userreg.Userid;

                        int n_userid = userid;
                        // The merge goes ahead only when Mvc_userweixinbll.IsUserid returns 0 for
                        // the target account. Any other value replies "have".
                        int IsUserId = Mvc_userweixinbll.IsUserid(t_userid);


                        // From here, "o_user" is the signed-in member (n_userid) and "mvc_userreg"
                        // is the account being absorbed (t_userid).
                        if (IsUserId == 0)
                        {
                            
                            Mvc_userreg o_user = new Mvc_userreg();
                            o_user = Mvc_userregbll.Userreg(n_userid, 1);

                            string r_name = mvc_userreg.User.User_en;
                            string r_pwd = mvc_userreg.User.User_pwd;
                            // The login row takes the target's name and password. The question and
                            // answer stay the member's unless the member's question is empty.
                            string r_que = o_user.User.User_que;
                            string r_ans = o_user.User.User_ans;
                            if (r_que == "")
                                {
                                    r_que = mvc_userreg.User.User_que;
                                    r_ans = mvc_userreg.User.User_ans;
                                }
                            // User type and jbid keep the larger of the two values, so a member
                            // with jbid 2 binding a target with jbid 5 ends up with 5.
                            int userType = o_user.User.User_type;
                            int userType1 = mvc_userreg.User.User_type;
                            if (userType1 > userType)
                                userType = userType1;

                            int jbid = o_user.User.Jbid;
                            int jbid1 = mvc_userreg.User.Jbid;
                            if (jbid1 > jbid) jbid = jbid1;

                            int ret = bll.Updatebind(n_userid, r_name, r_pwd, r_que, r_ans, userType, jbid); 

                            // Rules differ per field. Nickname, logo, birthday, degree, package id
                            // and both package dates keep the member's value unless it is empty.
                            // Realname and the contact fields prefer the target's value when it is
                            // non-empty.
                            string usernick = o_user.Usernick;
                            string usernick1 = mvc_userreg.Usernick;
                            if (usernick == "") usernick = usernick1;



                            // City data is merged only when the member's city id is 0. Then the
                            // target's id is taken, its path fills an empty path, and its name
                            // replaces the member's whenever it is non-empty.
                            int salecity1 = o_user.Cityid;
                            int city1 = mvc_userreg.Cityid;
                            string citypath = o_user.Citypath;
                            string cityname = o_user.Cityname;
                            if (salecity1 == 0)
                            {
                                salecity1 = city1;
                                string citypath1 = mvc_userreg.Citypath;
                                if (citypath == "") citypath = citypath1;
                                string cityname1 = mvc_userreg.Cityname;
                                if (cityname1 != "") cityname = cityname1;

                            }

                            string realname = o_user.Realname;
                            string realname1 = mvc_userreg.Realname;
                            if (realname1 != "") realname = realname1;
                            // The member's class value is replaced only when the target's class is
                            // 0, and then it is replaced by that 0.
                            int userClassExt = o_user.Userclass;
                            int userClassExt1 = mvc_userreg.Userclass;
                            if (userClassExt1 == 0)
                                userClassExt = userClassExt1;

                            string usersfz = o_user.Usersfz;
                            string usersfz1 = mvc_userreg.Usersfz;
                            if (usersfz1 != "") { usersfz = usersfz1; }
                            string linkman = o_user.Contact;
                            string linkman1 = mvc_userreg.Contact;
                            if (linkman1 != "") linkman = linkman1;
                            string linkemail = o_user.Email;
                            string linkemail1 = mvc_userreg.Email;
                            if (linkemail1 != "") linkemail = linkemail1;
                            string tel = o_user.Tel;
                            string tel1 = mvc_userreg.Tel;
                            if (tel1 != "") tel = tel1;
                            string fax = o_user.Fax;
                            string fax1 = mvc_userreg.Fax;
                            if (fax1 != "") fax = fax1;
                            string move = o_user.Mobile;
                            string move1 = mvc_userreg.Mobile;
                            if (move1 != "") move = move1;
                            string address = o_user.Address;
                            string address1 = mvc_userreg.Address;
                            if (address1 != "") address = address1;
                            string linkpostcode = o_user.Postcode;
                            string linkpostcode1 = mvc_userreg.Postcode;
                            if (linkpostcode1 != "") linkpostcode = linkpostcode1;
                            string qq = o_user.Userqq;
                            string qq1 = mvc_userreg.Userqq;
                            if (qq1 != "") qq = qq1;
                            string web1 = mvc_userreg.Userweb;
                            string web = o_user.Userweb ;
                            if (web1 != "") web = web1;
                             
                            string logoPic = o_user.Userlogo;
                            string logoPic1 = mvc_userreg.Userlogo;
                            if (logoPic == "")
                            {
                                logoPic = logoPic1;
                            }

                            string birthday = o_user.Birthday.ToString();
                            string birthday1 = mvc_userreg.Birthday.ToString();
                            if (birthday == "") birthday = birthday1;

                            // Sex always stays the member's value.
                            int sex = o_user.Sex;

                            int industryid = o_user.Hangye;
                            int industryid1 = mvc_userreg.Hangye;
                            if (industryid == 0) industryid = industryid1;
                            string post = o_user.Zhiwu;
                            string post1 = mvc_userreg.Zhiwu;
                            if (post1 != "") post = post1;
                            string degree = o_user.Xueli;
                            string degree1 = mvc_userreg.Xueli;
                            if (degree == "")
                            {
                                degree = degree1;
                            }
                            string packageid = o_user.Packageid;
                            string packageid1 = mvc_userreg.Packageid;
                            if (packageid == "")
                            {
                                packageid = packageid1;
                            }
                            string starttime = o_user.Starttime;
                            string starttime1 = mvc_userreg.Starttime;
                            if (starttime == "")
                            {
                                starttime = starttime1;
                            }
                            string endtime = o_user.Endtime;
                            string endtime1 = mvc_userreg.Endtime;
                            if (endtime == "")
                            {
                                endtime = endtime1;
                            }

                            // Hit counts add up: 3 from the member and 4 from the target store 7.
                            int Hits = o_user.Hits;
                            int Hits1 = mvc_userreg.Hits;
                            Hits = Hits + Hits1;

                            Mvc_userregbll regbll = new Mvc_userregbll();
                             // The merged values are written to the member's registration row,
                             // after the login row was updated above.
                             ret  = regbll.Updatebind(n_userid, usernick, salecity1, citypath, realname, userClassExt, usersfz, linkman, linkemail, tel, fax, move, address, linkpostcode, qq, web,logoPic, birthday,  sex, industryid, post, degree, packageid, starttime, endtime, Hits);


                            // Binduser is called for the e_order and e_ping tables with both ids.
                            // The target's registration row is then deleted with Deluserreg.
                            ret = regbll.Binduser("e_order", n_userid, t_userid);
                            ret = regbll.Binduser("e_ping", n_userid, t_userid);

                            ret = regbll.Deluserreg(t_userid);
                            Response.Write("success");     
                        }
                        else
                        {
                            Response.Write("have");     
                        }
                    }
                    else
                        Response.Write("empty");     
                }
            }
        }
              
   

        #endregion
         #region 注册项
        /// <summary>
        /// Serves the registration terms page, with the same fromurl handling as Reg.
        /// </summary>
        public ActionResult RegItems()
        {
            string fromurl = Fun.Webdirectory + "account/";
            if (Request.QueryString["fromurl"] != null)
                fromurl = Request.QueryString["fromurl"].ToString();

            ViewData["fromurl"] = fromurl;

            ViewData["issuedate"] = E_eachqibll.Maxissuedate();
            return View(); 
        }
        #endregion

        #region 公用函数

        bool IsValidEmail(string strIn)
        {
            // Return true if strIn is in valid e-mail format.
            return Regex.IsMatch(strIn, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
        }

        /// <summary>
        /// Accepts 4 to 20 characters of \w, which in .NET includes Unicode letters and underscore.
        /// "ab_1" passes, while "abc" and "a.bcd" fail.
        /// </summary>
        private bool IsValidUser(string str)
        {
            Regex reg = new Regex(@"^[\w]{4,20}$");
            return reg.IsMatch(str);
        }

        /// <summary>
        /// DateTime.Parse uses the current culture, so the accepted formats follow the server's
        /// culture settings. Any exception counts as not a date.
        /// </summary>
        public bool IsDate(string str)
        {
            try
            {
                DateTime.Parse(str);
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region 准备支付接口

        /// <summary>
        /// Builds the parameter set for the Alipay direct-pay request and writes the HTML returned
        /// by Com.Alipay.Service to the response.
        /// </summary>
        public void alipay(string out_trade_no, string subject, string body, string total_fee, string paymethod, string defaultbank)
        {
            string it_b_pay = "";

            string exter_invoke_ip = "";
            string show_url = "http://www.periodical-shop.example/";

            string extra_common_param = "";
            string buyer_email = "";
            string royalty_type = "";
            string royalty_parameters = "";
            // SortedDictionary keeps the parameters ordered by key, whatever the order of the Add
            // calls.
            SortedDictionary<string, string> sParaTemp = new SortedDictionary<string, string>();

            sParaTemp.Add("payment_type", "1");

            sParaTemp.Add("show_url", show_url);
            sParaTemp.Add("out_trade_no", out_trade_no);
            sParaTemp.Add("subject", subject);
            sParaTemp.Add("body", body);
            sParaTemp.Add("total_fee", total_fee);
            sParaTemp.Add("paymethod", paymethod);
            sParaTemp.Add("defaultbank", defaultbank);
            // anti_phishing_key is filled from it_b_pay, which is empty, as are the IP, extra,
            // buyer and royalty fields.
            sParaTemp.Add("anti_phishing_key", it_b_pay);
            sParaTemp.Add("exter_invoke_ip", exter_invoke_ip);
            sParaTemp.Add("extra_common_param", extra_common_param);
            sParaTemp.Add("buyer_email", buyer_email);
            sParaTemp.Add("royalty_type", royalty_type);
            sParaTemp.Add("royalty_parameters", royalty_parameters);
               
            // 创建请求
            Com.Alipay.Service aliservice = new Com.Alipay.Service();
            // The returned HTML is written as is, and the browser then carries the request on to
            // the gateway.
            string html = aliservice.Create_direct_pay_by_user(sParaTemp);

            Response.Write(html);
        }
        #endregion

        #region 订单删除
        /// <summary>
        /// 订单删除
        /// </summary>
        /// <returns></returns>
        [ValidateInput(false)]
        [MemberLoginFilter(Order = 1)]
        public void Orderdel()
        {
            // Deletes an order by the posted id for the signed-in member. Replies "ok" when
            // Delorder returns 1, otherwise "no". Nothing is written when either id is not
            // positive.
            int id =0;
            if (Request.Form["id"] != null)
               id= Fun.Toint(Request.Form["id"].ToString());

           int userid=0;
            // userid stays 0 unless the cookie converts to a positive number.
            if(Fun.Toint(Usercookie.Getcookie("userid", true))>0)
            {
                userid =Fun.Toint(Usercookie.Getcookie("userid", true));
            }
            if (id > 0 && userid>0)
            {
                E_orderbll bll = new E_orderbll();
                
                int ret = bll.Delorder(id,userid);
                if (ret == 1)
                    Response.Write("ok");
                else
                    Response.Write("no");

            }
            // Response.End ends the request here. In ASP.NET it throws a ThreadAbortException to
            // stop processing.
            Response.End();
        }


        /// <summary>
        /// 保存发票
        /// </summary>
        /// <returns></returns>
        [MemberLoginFilter(Order = 1)]
        public ActionResult Fapiaosave()
        {
            // Saves or updates the invoice details for one order and replies with a small JSON
            // object, or "0" when the checks fail.
            string WebDirectory = Fun.Webdirectory;

            int userid = Fun.Toint(Usercookie.Getcookie("userid", true).ToString());
            
            int orderid = 0;
            if (Request.Form["orderid"] != null)
                orderid = Fun.Toint(Fun.Urldecode(Request.Form["orderid"].ToString()));


            string companyname = "";
            if (Request.Form["companyname"] !=null)
                companyname = Fun.rep(Fun.Urldecode(Request.Form["companyname"].ToString()));
                            
            string shuihao = "";
            if (Request.Form["shuihao"] != null)
                shuihao = Fun.rep(Fun.Urldecode(Request.Form["shuihao"].ToString()));

            string contact = "";
            if (Request.Form["contact"] != null)
                contact = Fun.rep(Fun.Urldecode(Request.Form["contact"].ToString()));
                
            string address = "";
            if (Request.Form["address"] != null)
                address = Fun.rep(Fun.Urldecode(Request.Form["address"].ToString()));
                        
            string mobile = "";
            if (Request.Form["mobile"] != null)
                mobile = Fun.rep(Fun.Urldecode(Request.Form["mobile"].ToString()));
            
            string remark = "";
            if (Request.Form["remark"] != null)
                remark = Fun.rep(Fun.Urldecode(Request.Form["remark"].ToString()));

            
            //发票保存到数据库

            if (orderid > 0 && userid > 0 && companyname.Length > 5 && E_orderbll.Getorder(orderid).Userid == userid)
            {
                // Reached only when the order id and user id are positive, the company name has at
                // least 6 characters, and the order belongs to the cookie user. The order is
                // fetched only if the earlier tests pass.
                E_fapiaobll bll = new E_fapiaobll();
                int id = 0;
                // One invoice per order. An existing one is updated and then reloaded for its id,
                // otherwise Insert returns the new id.
                if (E_fapiaobll.Ishaveadd(orderid))
                {
                    bll.UpdateOrder(userid, orderid, companyname, shuihao, contact, address, mobile, remark);
                         
                    E_fapiao mymode = E_fapiaobll.GetmodelOrder(orderid);
                    id = mymode.Id;

                }
                else
                {
                    id = bll.Insert(userid, orderid, companyname, shuihao, contact, address, mobile, remark);

                }

                
                // Only remark goes through Fun.String2Json before it is placed in the reply. The
                // other fields are appended as they were after Fun.rep.
                remark = Fun.String2Json(remark);
               
                //拼发票信息
                StringBuilder returnstr = new StringBuilder();
                // The reply has the shape {"classtable": [ { "fapiaoid": "id", "companyname":
                // "...", ..., "remark": "..." } ] }, with every value quoted as a string.
                returnstr.Append("{\"classtable\": [ ");
                returnstr.Append("{ \"fapiaoid\": \"");
                returnstr.Append(id);
                returnstr.Append("\", \"companyname\": \"");
                returnstr.Append(companyname);
                returnstr.Append("\", \"shuihao\": \"");
                returnstr.Append(shuihao);
                returnstr.Append("\", \"contact\": \"");
                returnstr.Append(contact);
                returnstr.Append("\", \"address\": \"");
                returnstr.Append(address);
                returnstr.Append("\", \"mobile\": \"");
                returnstr.Append(mobile);
                returnstr.Append("\", \"remark\": \"");
                returnstr.Append(remark);
                returnstr.Append("\" }");
                returnstr.Append(" ] }");
                Response.Write(returnstr.ToString());
                returnstr = null;
            }
            else
            {
                // "0" covers every failed check, including an order owned by someone else.
                Response.Write("0");
            }
            // Response.End stops the request, so the return statement after it is normally not
            // reached.
            Response.End();
            return new EmptyResult(); 
        }

        /// <summary>
        /// 显示发票
        /// </summary>
        /// <returns></returns>
        [MemberLoginFilter(Order = 1)]
        public ActionResult Showfapiao()
        {
            // Returns the stored invoice for an order as indented JSON, or "0".
            string WebDirectory = Fun.Webdirectory;

            int userid = Fun.Toint(Usercookie.Getcookie("userid", true).ToString());
            int orderid = 0;
            if (Request.Form["orderid"] != null)
                orderid = Fun.Toint(Fun.Urldecode(Request.Form["orderid"].ToString()));

            // The same ownership check as in Fapiaosave. The order must belong to the cookie user.
            if (orderid > 0 && userid > 0 && E_orderbll.Getorder(orderid).Userid == userid)
            {
                E_fapiao mymode = E_fapiaobll.GetmodelOrder(orderid);

                // Null and default-valued members are left out, so a property holding 0 or null
                // does not appear at all. With DateFormatString set, dates are written as
                // "yyyy-MM-dd HH:mm:ss".
                Newtonsoft.Json.JsonSerializerSettings set = new Newtonsoft.Json.JsonSerializerSettings();
                //忽略空值
                set.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                //忽略默认值
                set.DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Ignore;
                //指定DateTime类型格式
                set.DateFormatHandling = Newtonsoft.Json.DateFormatHandling.MicrosoftDateFormat;
                
                //指定DateTime格式
                set.DateFormatString = "yyyy-MM-dd HH:mm:ss";
                // SerializeObject receives whatever GetmodelOrder returned. A null result would
                // serialize as the JSON literal null.
                string mydata = Newtonsoft.Json.JsonConvert.SerializeObject(mymode, Newtonsoft.Json.Formatting.Indented, set);
                Response.Write(mydata);            
            }
            else
            {
                Response.Write("0");
            }
            // Ends the response right after the JSON or "0".
            Response.End();
            return new EmptyResult(); 
        }
        #endregion

    }

    
}
