/*
 * Forwards each MVC view lookup to the engine registered for the request's template name, which it
 * reads through GetSelectSkinName. Find and release calls both go to whichever engine matches at
 * the moment of the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace MvcViewEngine
{
    /// <summary>
    /// Hands each view lookup to the engine of the visitor's template (skin), or to the first
    /// engine when that template has none.
    /// </summary>
    public class SelectViewEngine : IViewEngine
    {
        public Dictionary<string, IViewEngine> Engines { get; private set; }

        public SelectViewEngine()
        {
            Engines = new Dictionary<string, IViewEngine>();
        }

        /// <summary>
        /// The lookup uses the exact key. A template "blue" with no "blue" entry falls back to
        /// Engines.Values.First(), so at least one engine must be registered before any view is
        /// found.
        /// </summary>
        IViewEngine Select(ControllerContext context)
        {
            IViewEngine e;
            if (Engines.TryGetValue(context.HttpContext.GetSelectSkinName(), out e)) return e;
            return Engines.Values.First();
        }

        public ViewEngineResult FindPartialView(ControllerContext controllerContext, string partialViewName, bool useCache)
        {
            return Select(controllerContext).FindPartialView(controllerContext, partialViewName, useCache);
        }

        public ViewEngineResult FindView(ControllerContext controllerContext, string viewName, string masterName, bool useCache)
        {
            return Select(controllerContext).FindView(controllerContext, viewName, masterName, useCache);
        }

        public void ReleaseView(ControllerContext controllerContext, IView view)
        {
            Select(controllerContext).ReleaseView(controllerContext, view);
        }
    }
}
