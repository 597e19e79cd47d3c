using System;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// The edition's limits. The free edition has no trial period, so it never finishes.
    /// </summary>
    public static class VersionLimit
    {
        /// <summary>Empty while the copy may run; a message (longer than five characters) once a trial has ended.</summary>
        public static string TrialFinish()
        {
            return "";
        }
    }
}
