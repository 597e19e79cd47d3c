using System;

namespace Mvcmode
{
    /// <summary>A reader's sign-in account (mvc_user).</summary>
    public class Mvc_user
    {
        public int Id { get; set; }
        public string User_en { get; set; }
        public string User_que { get; set; }
        public string User_ans { get; set; }
        public int User_state { get; set; }
        public int Jbid { get; set; }
    }
}
