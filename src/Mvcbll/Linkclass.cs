using System;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>The address of a category's article list.</summary>
    public static class Linkclass
    {
        public static string list(string classen, int id)
        {
            return Fun.Webdirectory + "content/" + classen + "/c" + id + ".do";
        }
    }
}
