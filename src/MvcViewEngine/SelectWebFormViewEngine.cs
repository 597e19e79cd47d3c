using System;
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
    }
}
