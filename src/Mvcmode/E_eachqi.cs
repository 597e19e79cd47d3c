/*
 * Plain data for one issue; ApiQi lists these and ApiPage pairs one with its pages. Issuedate
 * reads DateTime.MinValue until set.
 */
using System;

namespace Mvcmode
{
    /// <summary>An issue (e_eachqi).</summary>
    public class E_eachqi
    {
        public int Id { get; set; }
        public int Totalqi { get; set; }
        public int Y_qi { get; set; }
        public DateTime Issuedate { get; set; }
        public bool Isshow { get; set; }
        public string Qiname { get; set; }
        public string Qipic { get; set; }
        public string Qilink { get; set; }
    }
}
