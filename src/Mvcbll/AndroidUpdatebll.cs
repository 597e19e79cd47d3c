/*
 * Reads the Android release record from three application settings each time Get is called;
 * nothing is kept between calls.
 */
using System;
using System.Configuration;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>The Android app release, from the settings AndroidVersion, AndroidDownurl and AndroidDes.</summary>
    public static class AndroidUpdatebll
    {
        public static AndroidUpdate Get()
        {
            // A missing key yields "" instead of null, so every field is always a string.
            return new AndroidUpdate
            {
                Version = ConfigurationManager.AppSettings["AndroidVersion"] ?? "",
                Downurl = ConfigurationManager.AppSettings["AndroidDownurl"] ?? "",
                Des = ConfigurationManager.AppSettings["AndroidDes"] ?? ""
            };
        }
    }
}
