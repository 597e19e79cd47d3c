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
                // Unloaded a moment later, once the asking request has ended: unloaded at once,
                // Mono could fail that request while it released its session.
                System.Threading.ThreadPool.QueueUserWorkItem(delegate
                {
                    System.Threading.Thread.Sleep(1000);
                    HttpRuntime.UnloadAppDomain();
                });
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
