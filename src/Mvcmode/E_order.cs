/*
 * Plain data for one order; it refers to its package only by the int Packageid, and Paytime, a
 * non-nullable DateTime, reads DateTime.MinValue until something sets it.
 */
using System;

namespace Mvcmode
{
    /// <summary>A subscription order (e_order).</summary>
    public class E_order
    {
        public int Id { get; set; }
        public string Ordernum { get; set; }
        public int Userid { get; set; }
        public int Packageid { get; set; }
        public int Ptype { get; set; }
        public int Isfapiao { get; set; }
        public DateTime Addtime { get; set; }
        public DateTime Paytime { get; set; }
        public int Status { get; set; }
        public decimal Zonger { get; set; }
        public int Payway { get; set; }
    }
}
