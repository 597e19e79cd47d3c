using System;
using System.Security.Cryptography;
using System.Text;

namespace Mvccom
{
    /// <summary>Reads what FeiShareLibrary.Fun.Encrypt wrote (DES, key and IV the first 8 bytes of the key).</summary>
    public static class DESEncrypt
    {
        /// <summary>The plain text; "" when s is not a text the key encrypted.</summary>
        public static string Decrypt(string s, string key)
        {
            try
            {
                byte[] k = Encoding.UTF8.GetBytes((key + "00000000").Substring(0, 8));
                using (DES des = DES.Create())
                using (ICryptoTransform t = des.CreateDecryptor(k, k))
                {
                    byte[] b = Convert.FromBase64String(s ?? "");
                    return Encoding.UTF8.GetString(t.TransformFinalBlock(b, 0, b.Length));
                }
            }
            catch (FormatException) { return ""; }
            catch (CryptographicException) { return ""; }
        }
    }
}
