/*
 * Plain data for a reader's profile that also carries the matching account object; nothing here
 * keeps User.Id equal to Userid.
 */
using System;

namespace Mvcmode
{
    /// <summary>A reader's profile (mvc_userreg) with its account.</summary>
    public class Mvc_userreg
    {
        public int Id { get; set; }
        public int Userid { get; set; }
        public int Userclass { get; set; }
        public string Usernick { get; set; }
        public string Realname { get; set; }
        public int Hits { get; set; }
        public string Contact { get; set; }
        public string Email { get; set; }
        public string Tel { get; set; }
        public string Fax { get; set; }
        public string Mobile { get; set; }
        public string Address { get; set; }
        public string Postcode { get; set; }
        public string Userqq { get; set; }
        public string Userweb { get; set; }
        public string Userlogo { get; set; }
        public string Usersfz { get; set; }
        public int Cityid { get; set; }
        public string Cityname { get; set; }
        public string Citypath { get; set; }
        public DateTime Birthday { get; set; }
        public int Sex { get; set; }
        public int Hangye { get; set; }
        public string Zhiwu { get; set; }
        public string Xueli { get; set; }
        /// <summary>
        /// Packageid, Starttime and Endtime are strings, unlike the int E_package.Id and the
        /// DateTime Birthday and Addtime, so callers must parse them and allow for empty or null
        /// values.
        /// </summary>
        public string Packageid { get; set; }
        public string Starttime { get; set; }
        public string Endtime { get; set; }
        public DateTime Addtime { get; set; }
        /// <summary>
        /// Null unless whatever loads the profile also sets the account.
        /// </summary>
        public Mvc_user User { get; set; }
    }
}
