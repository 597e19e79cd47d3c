using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// The rights of the signed-in manager's role (mvc_adminjb, through mvc_admin.jbid): each
    /// right is a bit column named by its code, such as adminsee or ismanage.
    /// </summary>
    public static class Mvc_adminjbbll
    {
        static bool Right(string code)
        {
            HttpContext ctx = HttpContext.Current;
            if (ctx.Session["Id"] == null) return false;
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = Fun.Toint(ctx.Session["Id"].ToString());
            using (DataTable tb = DB.ExecuteReader("select b.* from mvc_admin a inner join mvc_adminjb b on a.jbid=b.id where a.id=@id", p))
            {
                if (tb.Rows.Count == 0 || !tb.Columns.Contains(code)) return false;
                object v = tb.Rows[0][code];
                return v != DBNull.Value && Convert.ToBoolean(v);
            }
        }

        public static void Verifi(string code)
        {
            Verifi(code, null);
        }

        /// <summary>Sends a manager without the right to Noright.aspx, whose link leads back to backurl.</summary>
        public static void Verifi(string code, string backurl)
        {
            if (Right(code)) return;
            HttpContext ctx = HttpContext.Current;
            if (backurl == null) backurl = ctx.Request.UrlReferrer != null ? ctx.Request.UrlReferrer.ToString() : "";
            ctx.Response.Redirect(Fun.Webdirectory + Fun.ManageDirectory + "/Noright.aspx?from=" + HttpUtility.UrlEncode(backurl), false);
            ctx.Response.End();
        }

        public static void Verifijquery(string code)
        {
            Verifijquery(code, null);
        }

        /// <summary>For AJAX pages: answers "noright" and ends when the manager lacks the right.</summary>
        public static void Verifijquery(string code, string backurl)
        {
            if (Right(code)) return;
            HttpContext ctx = HttpContext.Current;
            ctx.Response.Clear();
            ctx.Response.Write("noright");
            ctx.Response.End();
        }
    }
}
