/*
 * Plain data for a reader's WeChat identity, tied to an account only through the int Userid;
 * Openid, Unionid and Privilege are stored as the strings given, Sex as an int.
 */
namespace Mvcmode
{
    /// <summary>A reader's WeChat identity (mvc_userweixin).</summary>
    public class Mvc_userweixin
    {
        public int Id { get; set; }
        public int Userid { get; set; }
        public string Openid { get; set; }
        public string Nickname { get; set; }
        public int Sex { get; set; }
        public string City { get; set; }
        public string Province { get; set; }
        public string Country { get; set; }
        public string Headimgurl { get; set; }
        public string Privilege { get; set; }
        public string Unionid { get; set; }
    }
}
