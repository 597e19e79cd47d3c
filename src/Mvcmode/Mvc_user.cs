/*
 * Plain data for one reader account; Mvc_userreg carries one of these in its User property. Logins
 * reads 0 and Lasttime and Addtime read DateTime.MinValue until set.
 */
using System;

namespace Mvcmode
{
    /// <summary>A reader account (mvc_user).</summary>
    public class Mvc_user
    {
        public int Id { get; set; }
        public string User_en { get; set; }
        public string User_pwd { get; set; }
        public string User_que { get; set; }
        public string User_ans { get; set; }
        public int User_type { get; set; }
        public int User_state { get; set; }
        public int Jbid { get; set; }
        public DateTime Lasttime { get; set; }
        public string Lastip { get; set; }
        public int Logins { get; set; }
        public DateTime Addtime { get; set; }
    }
}
