using System;

namespace FeiShareLibrary
{
    /// <summary>
    /// The product's licence data. No licence ships with this project, so these are the values of
    /// an unlicensed copy: the free edition (ProductType 0) with no price type and no key.
    /// </summary>
    public static class Data
    {
        static readonly object nokey = "";

        /// <summary>The licensed paper name; an unlicensed copy carries the free edition's name.</summary>
        public static string Bkname { get { return "免费版"; } }

        public static object Key { get { return nokey; } }

        public static object KeyReal { get { return nokey; } }

        public static string ProductCachename { get { return "productkey"; } }

        public static int ProductType { get { return 0; } }

        public static int PriceType { get { return 0; } }

        /// <summary>The program's version.</summary>
        public static string AppVersion { get { return "6.3"; } }

        /// <summary>News mode (the article category menu) is not part of the free edition.</summary>
        public static string Isnews { get { return "0"; } }
    
        /// <summary>The number of rows on a page of the order lists.</summary>
        public static int Pagesize { get { return 20; } }

        /// <summary>The picture a page or article shows when it has none of its own.</summary>
        public static string Defautlogo { get { return "images/logo.png"; } }
    }
}
