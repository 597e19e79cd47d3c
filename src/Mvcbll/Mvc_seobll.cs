/*
 * Reads the title, keywords and description of one mvc_seo row for a class number. Homeseo asks
 * for class 1 and Pageseo for class 2, and each call runs its own query.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>Page titles, keywords and descriptions (mvc_seo): classid 1 the home page, 2 the other pages.</summary>
    public static class Mvc_seobll
    {
        static Mvc_seo Get(int classid)
        {
            SqlParameter[] p = { new SqlParameter("@classid", SqlDbType.Int) };
            p[0].Value = classid;
            // Starts with empty strings, so a class with no row still yields a usable object
            // rather than null.
            Mvc_seo s = new Mvc_seo { Title = "", Keywords = "", Description = "" };
            // top 1 with order by id picks the lowest-id row when a class has several.
            using (DataTable tb = DB.ExecuteReader("select top 1 title,keywords,description from mvc_seo where classid=@classid order by id", p))
            {
                if (tb.Rows.Count > 0)
                {
                    s.Title = tb.Rows[0]["title"].ToString();
                    s.Keywords = tb.Rows[0]["keywords"].ToString();
                    s.Description = tb.Rows[0]["description"].ToString();
                }
            }
            return s;
        }

        public static Mvc_seo Homeseo() { return Get(1); }

        public static Mvc_seo Pageseo() { return Get(2); }
    }
}
