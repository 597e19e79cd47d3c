using System;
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

        // URLs name controllers in any case (/account/login, /Account/Login) while the file
        // system here tells case, so view paths are matched to the files case-insensitively.
        protected override bool FileExists(ControllerContext controllerContext, string virtualPath)
        {
            return Actual(virtualPath) != null;
        }

        protected override IView CreateView(ControllerContext controllerContext, string viewPath, string masterPath)
        {
            return base.CreateView(controllerContext, Actual(viewPath) ?? viewPath, string.IsNullOrEmpty(masterPath) ? masterPath : Actual(masterPath) ?? masterPath);
        }

        protected override IView CreatePartialView(ControllerContext controllerContext, string partialPath)
        {
            return base.CreatePartialView(controllerContext, Actual(partialPath) ?? partialPath);
        }

        /// <summary>The virtual path as the files spell it; null when there is no such file.</summary>
        static string Actual(string virtualPath)
        {
            if (File.Exists(HostingEnvironment.MapPath(virtualPath))) return virtualPath;
            string dir = HostingEnvironment.MapPath("~/");
            string path = "~";
            foreach (string part in virtualPath.TrimStart('~', '/').Split('/'))
            {
                string found = null;
                if (Directory.Exists(dir))
                    foreach (string entry in Directory.GetFileSystemEntries(dir))
                        if (string.Equals(Path.GetFileName(entry), part, StringComparison.OrdinalIgnoreCase)) { found = entry; break; }
                if (found == null) return null;
                dir = found;
                path += "/" + Path.GetFileName(found);
            }
            return File.Exists(dir) ? path : null;
        }
    }
}
