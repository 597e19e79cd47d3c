using System;
using FeiShareLibrary;

namespace Mvccom
{
    /// <summary>The signature of a CMS push, which the receiving CMS, sharing the key, can open.</summary>
    public static class CmsPass
    {
        /// <summary>The text encrypted with the key (DES, base64, as Fun.Encrypt does).</summary>
        public static string Enpass(string text, string key)
        {
            return Fun.Encrypt(text, key);
        }
    }
}
