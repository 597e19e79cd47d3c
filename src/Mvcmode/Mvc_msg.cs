/*
 * Plain data for one guestbook message; Isreply is a bool, so a new object starts as not replied,
 * and Addtime starts as DateTime.MinValue.
 */
using System;

namespace Mvcmode
{
    /// <summary>A guestbook message (mvc_msg).</summary>
    public class Mvc_msg
    {
        public int Id { get; set; }
        public string Contact { get; set; }
        public string Email { get; set; }
        public string Company { get; set; }
        public string Companyurl { get; set; }
        public string Fromtxt { get; set; }
        public string Tel { get; set; }
        public string Des { get; set; }
        public bool Isreply { get; set; }
        public DateTime Addtime { get; set; }
    }
}
