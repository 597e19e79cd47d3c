using FeiShareLibrary;

namespace Mvccom.Custom
{
    /// <summary>Addresses of the public pages.</summary>
    public static class Linkurl
    {
        /// <summary>The about page of a mvc_corp row, by its classen.</summary>
        public static string about_link(string classen)
        {
            return Fun.Webdirectory + "about/" + classen;
        }
    }
}
