/*
 * Plain data for one invoice request; Userid and Orderid are bare ints with no link enforced here,
 * so an unset one reads 0, and Addtime reads DateTime.MinValue.
 */
using System;

namespace Mvcmode
{
    /// <summary>An invoice request for an order (e_fapiao).</summary>
    public class E_fapiao
    {
        public int Id { get; set; }
        public int Userid { get; set; }
        public int Orderid { get; set; }
        public string Companyname { get; set; }
        public string Shuihao { get; set; }
        public string Contact { get; set; }
        public string Address { get; set; }
        public string Mobile { get; set; }
        public string Remark { get; set; }
        public DateTime Addtime { get; set; }
    }
}
