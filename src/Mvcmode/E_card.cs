namespace Mvcmode
{
    /// <summary>A prepaid card (e_card); Orderid is the order it paid, 0 while unused.</summary>
    public class E_card
    {
        public int Id { get; set; }
        public string Cardnum { get; set; }
        public decimal Cardfee { get; set; }
        public int Orderid { get; set; }
    }
}
