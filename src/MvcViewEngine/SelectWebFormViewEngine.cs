using System;
using System.Collections.Concurrent;
using System.IO;
using System.Web.Hosting;
using System.Web.Mvc;

namespace MvcViewEngine
{
    /// <summary>
    /// The WebForms view engine of one template: it looks in Views/{template}/ first, then falls
    /// back to the default template's views in Views/.
    /// </summary>
    public class SelectWebFormViewEngine : WebFormViewEngine
    {
        public string Name { get; private set; }

        public SelectWebFormViewEngine() : this("default")
        {
        }

        public SelectWebFormViewEngine(string name)
        {
            Name = name;
            string t = "~/Views/" + name + "/";
            MasterLocationFormats = new[] { t + "{1}/{0}.master", t + "Shared/{0}.master", "~/Views/{1}/{0}.master", "~/Views/Shared/{0}.master" };
            ViewLocationFormats = new[] { t + "{1}/{0}.aspx", t + "{1}/{0}.ascx", t + "Shared/{0}.aspx", t + "Shared/{0}.ascx",
                "~/Views/{1}/{0}.aspx", "~/Views/{1}/{0}.ascx", "~/Views/Shared/{0}.aspx", "~/Views/Shared/{0}.ascx" };
            PartialViewLocationFormats = ViewLocationFormats;
            // The engines share one type, so a shared location cache would mix their templates.
            ViewLocationCache = DefaultViewLocationCache.Null;
        }
    
        static readonly ConcurrentDictionary<string, string> realpaths = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The path of a view file as it is spelled on disk, found without regard to case (the
        /// controller and action names come from the address as typed); null when there is none.
        /// </summary>
        static string RealPath(string virtualPath)
        {
            return realpaths.GetOrAdd(virtualPath, v =>
            {
                string dir = HostingEnvironment.MapPath("~/");
                string real = "~";
                foreach (string part in v.Substring(2).Split('/'))
                {
                    string found = null;
                    if (Directory.Exists(dir))
                        foreach (string entry in Directory.GetFileSystemEntries(dir))
                            if (string.Equals(Path.GetFileName(entry), part, StringComparison.OrdinalIgnoreCase)) { found = Path.GetFileName(entry); break; }
                    if (found == null) return null;
                    dir = Path.Combine(dir, found);
                    real += "/" + found;
                }
                return real;
            });
        }

        protected override bool FileExists(ControllerContext controllerContext, string virtualPath)
        {
            return RealPath(virtualPath) != null;
        }

        protected override IView CreateView(ControllerContext controllerContext, string viewPath, string masterPath)
        {
            return base.CreateView(controllerContext, RealPath(viewPath), string.IsNullOrEmpty(masterPath) ? masterPath : RealPath(masterPath));
        }

        protected override IView CreatePartialView(ControllerContext controllerContext, string partialPath)
        {
            return base.CreatePartialView(controllerContext, RealPath(partialPath));
        }
    }
}
