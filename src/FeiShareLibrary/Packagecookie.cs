namespace FeiShareLibrary
{
    /// <summary>The signed-in reader's subscription cookies (packageid, starttime, endtime).</summary>
    public static class Packagecookie
    {
        public static string Getcookie(string name, bool decrypt)
        {
            return Usercookie.Getcookie(name, decrypt);
        }

        public static void Savecookie(string name, string value, string domain, bool encrypt)
        {
            Usercookie.Savecookie(name, value, domain, encrypt);
        }

        /// <summary>Replaces the cookie's value, as after a paid order.</summary>
        public static void Updatecookie(string name, string value, string domain, bool encrypt)
        {
            Usercookie.Savecookie(name, value, domain, encrypt);
        }
    }
}
