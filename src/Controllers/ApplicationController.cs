/*
 * Base controller that fills ViewData with the site directory, URL, SEO texts and site settings
 * each time a controller is constructed, so actions and views can read them. It also offers
 * helpers to keep a response out of the server cache and to read an error code from ViewData.
 */
using System.Web;
using System.Web.Mvc;
using FeiShareLibrary;
using Mvcbll;
namespace Obvavo.Controllers
{
    public class ApplicationController : Controller
    {

        /// <summary>
        /// The SEO and settings lookups run in two try blocks with empty catches. A failure in the
        /// first block still lets the settings load, but a failure inside a block skips that
        /// block's remaining keys and leaves them unset.
        /// </summary>
        public ApplicationController()
        {
            ViewData["Webd"] = Fun.Webdirectory;
            ViewData["Weburl"] = Fun.GetWeburl;
            try
            {
                // Pageseo is called once per key, three calls in all.
                ViewData["Title"] = Mvc_seobll.Pageseo().Title;
                ViewData["Keywords"] = Mvc_seobll.Pageseo().Keywords;
                ViewData["Description"] = Mvc_seobll.Pageseo().Description;
            }
            catch
            { }
            try
            {
                ViewData["Sitename"] = Data.Bkname;
                ViewData["E_type"] = E_settingbll.Sitesetting.E_type;
                ViewData["E_style"] = E_settingbll.Sitesetting.E_style;
                ViewData["M_style"] = E_settingbll.Sitesetting.M_style;
                ViewData["Logo"] = E_settingbll.Sitesetting.Logo;
                ViewData["Logotype"] = E_settingbll.Sitesetting.Logotype;
                ViewData["Issort"] = E_settingbll.Sitesetting.Issort;
                ViewData["Isuserstyle"] = E_settingbll.Sitesetting.Isuserstyle;
                ViewData["Icp"] = E_settingbll.Sitesetting.Icp;
                // Declaration goes through Fun.Textout before it is stored.
                ViewData["Declaration"] = Fun.Textout(E_settingbll.Sitesetting.Declaration);
            }
            catch { }



        }

        /// <summary>
        /// Keeps this answer out of the output cache. Mono's output cache ignores
        /// SetNoServerCaching, so a copy it keeps anyway is refused whenever it would be served.
        /// </summary>
        protected void NoServerCaching()
        {
            Response.Cache.SetNoServerCaching();
            Response.Cache.AddValidationCallback(MvcApplication.Refuse, null);
        }

        public void Appview()
        {
            int _Error = 0;
            // int.Parse throws FormatException if the stored value is not integer text; when the
            // key is missing, _Error stays 0.
            if (ViewData["Error"] != null)
                _Error = int.Parse(ViewData["Error"].ToString());
        }

    }
}
