/*
 * Plain data for one log record; Logtype and Logjb are ints whose values this class does not
 * define, and Addtime reads DateTime.MinValue until set.
 */
using System;

namespace Mvcmode
{
    /// <summary>One operation or error log record (mvc_log).</summary>
    public class Mvc_log
    {
        public int Id { get; set; }
        public int Logtype { get; set; }
        public int Logjb { get; set; }
        public string Username { get; set; }
        public string Cururl { get; set; }
        public string Fromurl { get; set; }
        public string Logcon { get; set; }
        public DateTime Addtime { get; set; }
        public string Logip { get; set; }
    }
}
