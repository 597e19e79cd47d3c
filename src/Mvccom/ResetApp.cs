using System;
using System.Web;

namespace Mvccom
{
    /// <summary>Restarts the web application, so that settings read at start (routes, templates) are read anew.</summary>
    public class ResetApp
    {
        public bool ResetApplication()
        {
            try
            {
                HttpRuntime.UnloadAppDomain();
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
