/*
 * Code-behind for the admin home page. A test query parameter makes it list the server's image
 * encoder MIME types and decoder descriptions, then end the response. Otherwise it calls, in turn,
 * business-layer getters for the issue date range, site setting, SEO records, about content, and
 * page and class lists.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
using Mvcbll;
using Mvcmode;


namespace Obvavo.admin
{
    public partial class Default : System.Web.UI.Page
    {
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Any value of test, even an empty one, triggers the diagnostic listing.
            if (Request.QueryString["test"] != null)
            {
                System.Drawing.Imaging.ImageCodecInfo[] ImageEncoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();

                for (int i = 0; i < ImageEncoders.Length; i++)
                {

                    Response.Write(ImageEncoders[i].MimeType + "<br>");

                }

                System.Drawing.Imaging.ImageCodecInfo[] srr = System.Drawing.Imaging.ImageCodecInfo.GetImageDecoders();
                for (int i = 0; i < srr.Length; i++)
                {
                    Response.Write("FormatDescription:" + srr[i].FormatDescription + "<br>");

                }
                // Ends the response, so the normal page does not render after the list.
                Response.End();

            }


            // The getters below run in this order on every request without the test parameter,
            // postbacks included.
            string eachissuedatemax = E_eachqibll.Maxissuedate();
            string eachissuedatemin = E_eachqibll.Minissuedate();
            E_setting setting = E_settingbll.Sitesetting;

            Mvc_seo page = Mvc_seobll.Pageseo();
            Mvc_seo home = Mvc_seobll.Homeseo();

            string prosrc = Mvc_corp.Con_About(0);

            List<E_pageclass> elist = E_pageclassbll.Pageclasslist();
            List<E_class> cmodelist = E_classbll.Classlist();

            setting = null;
            page = null;
            home = null;
            prosrc = null;
            elist = null;
            cmodelist = null;




        }
    }
}
