using System;
using System.Configuration;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>The iOS app release, from the settings IosVersion, IosDownurl and IosDes.</summary>
    public static class IosUpdatebll
    {
        public static IosUpdate Get()
        {
            return new IosUpdate
            {
                Version = ConfigurationManager.AppSettings["IosVersion"] ?? "",
                Downurl = ConfigurationManager.AppSettings["IosDownurl"] ?? "",
                Des = ConfigurationManager.AppSettings["IosDes"] ?? ""
            };
        }
    }
}
