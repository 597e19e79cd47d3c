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

        // The controller and action names come from the URL as typed, but Mono compiles a view
        // only under its files' own spelling, so each path is given that spelling first.
        protected override bool FileExists(ControllerContext controllerContext, string virtualPath)
        {
            return base.FileExists(controllerContext, Spelled(virtualPath));
        }

        protected override IView CreateView(ControllerContext controllerContext, string viewPath, string masterPath)
        {
            return base.CreateView(controllerContext, Spelled(viewPath), string.IsNullOrEmpty(masterPath) ? masterPath : Spelled(masterPath));
        }

        protected override IView CreatePartialView(ControllerContext controllerContext, string partialPath)
        {
            return base.CreatePartialView(controllerContext, Spelled(partialPath));
        }

        /// <summary>An app-relative path ("~/...") spelled as its folders and file are on disk, when they exist.</summary>
        static string Spelled(string virtualPath)
        {
            string dir = HostingEnvironment.MapPath("~/");
            string spelled = "~";
            foreach (string part in virtualPath.Substring(2).Split('/'))
            {
                string found = null;
                if (Directory.Exists(dir))
                    foreach (string entry in Directory.GetFileSystemEntries(dir))
                    {
                        string name = Path.GetFileName(entry);
                        if (name == part) { found = name; break; }
                        if (found == null && string.Equals(name, part, StringComparison.OrdinalIgnoreCase)) found = name;
                    }
                if (found == null) return virtualPath;
                spelled += "/" + found;
                dir = Path.Combine(dir, found);
            }
            return spelled;
        }
    }
}
