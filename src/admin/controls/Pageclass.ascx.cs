using System;
using System.Web.UI;
using FeiShareLibrary;
using Mvcbll;

namespace Obvavo.admin.controls
{
    /// <summary>
    /// Picks a page section level by level (posted as selpage0 .. selpageDepth); choosing one
    /// puts its order number into the page-number box Number_id. admin/js/controls.js fills the
    /// boxes from jquery/Pageclass, starting from the section Pageid.
    /// </summary>
    public class Pageclass : UserControl
    {
        /// <summary>The deepest level of the sections (0 when they are all at the top).</summary>
        public int Depth
        {
            get { return DB.ExecuteScalar("select max(depth) from e_pageclass", null); }
        }

        /// <summary>The client id of the page-number box.</summary>
        public string Number_id { get; set; }

        public int Pageid { get; set; }

        /// <summary>The sections from the top down to Pageid, one per level.</summary>
        protected string[] Path()
        {
            if (Pageid == 0) return new string[0];
            string path = E_pageclassbll.Pagepath(Pageid);
            return path.Length > 2 ? path.Substring(2).Split(',') : new string[0];
        }
    }
}
