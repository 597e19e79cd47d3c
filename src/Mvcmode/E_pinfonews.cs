namespace Mvcmode
{
    /// <summary>An article's average rating from its comments (e_sconews).</summary>
    public class E_pinfonews
    {
        public int Newsid { get; set; }
        public decimal Scores { get; set; }
        public int Nums { get; set; }
    }
}
