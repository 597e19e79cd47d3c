/*
 * Plain data for the company row; all fields but Id are free strings, null until set, with no
 * format kept for Tel, Fax or Email.
 */
namespace Mvcmode
{
    /// <summary>The company information (mvc_companyinfo).</summary>
    public class Mvc_companyinfo
    {
        public int Id { get; set; }
        public string Companyname { get; set; }
        public string Simname { get; set; }
        public string Address { get; set; }
        public string Postcode { get; set; }
        public string Tel { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
    }
}
