/*
 * Takes a subscription form post, checks the email address and stores it as a new reader record,
 * writing a short plain-text status instead of rendering a view. Dingyuesave cleans the address,
 * validates it with IsValidEmail, and then uses the row count the insert returns to tell a new
 * record from an existing one.
 */
using Mvcbll;
using System.Text;
using System.Web;
using System.Web.Mvc;
using Mvcmode;
using Mvccom;
using MvcViewEngine;
using FeiShareLibrary;

namespace Obvavo.Controllers
{
    public class DingyueController : ApplicationController
    {
        public void Dingyuesave(FormCollection form)
        {
            Request.ContentEncoding = Encoding.GetEncoding("utf-8");
            int e_type = Fun.Toint(ViewData["E_type"].ToString());
            string email = "";
            // The value is URL-decoded before Fun.rep runs, so an escaped address is checked in
            // its decoded form; a missing field leaves it empty.
            if (form["s_email"] != null) email = Fun.rep(Fun.Urldecode(form["s_email"]));

            // Response.End stops the request, so an empty or malformed address never reaches the
            // insert below.
            if (email == "")
            {
                Response.Write("empty email"); Response.End();
            }
            else if (!IsValidEmail(email))
            {
                Response.Write("format error"); Response.End();
            }

            string chenname = "";
            int recordcount = 0;
            int isdui = 0;
            int isding = 1;
            int isvalid = 1;
            int issend = 0;

            Mvcbll.E_readerbll ereaderbll = new Mvcbll.E_readerbll();
            recordcount = ereaderbll.Insert(chenname, email, isdui, isding, isvalid, issend);

            // Only a count of exactly 1 counts as a new row; any other count, including 0, gets
            // the already-saved reply.
            if (recordcount == 1)
            {
                Response.Write("success"); Response.End();
            }
            else
            {
                Response.Write("have save"); Response.End();
            }

        }

        private bool IsValidEmail(string strIn)
        {
            // Return true if strIn is in valid e-mail format.
            return System.Text.RegularExpressions.Regex.IsMatch(strIn,
                   @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
        }
    }
}
