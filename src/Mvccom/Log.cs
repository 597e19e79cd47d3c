/*
 * Appends timestamped debug lines to a log file that holds one day's entries.
 */
using System;
using System.IO;
using System.Web;
using FeiShareLibrary;

namespace Mvccom
{
    /// <summary>A debugging log of exchanges with other systems: Savedata/log/yyyyMMdd.log.</summary>
    public static class Log
    {
        public static void Debug(string type, string msg)
        {
            // The folder is created when it is missing and left as it is otherwise, so the first
            // entry of a site needs no setup.
            string dir = HttpContext.Current.Server.MapPath(Fun.Webdirectory + Fun.Savedata + "/log/");
            Directory.CreateDirectory(dir);
            File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd") + ".log"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " DEBUG " + type + " " + msg + Environment.NewLine);
        }
    }
}
