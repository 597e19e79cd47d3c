/*
 * Reads the pagemap of every e_eachedition row and adds a name attribute to the image-map tag.
 * Each result is saved back through E_eacheditionbll.Update_pagemap, keyed by the edition id. The
 * final message asks for the cache to be cleared afterwards.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using FeiShareLibrary;
using Mvcbll;
using Mvccom;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
namespace Obvavo.admin
{
    public class Update_Hot : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin cl = new Checklogin();
            cl.Admincheck();//检查管理员有没有登录



            Response.Write("正在更新……");
            Response.Flush();

            string sql = "select id,[pagemap] from e_eachedition ";

            SqlDataReader dr = FeiShareLibrary.DB.DataReader(sql);

            string hot = "";
            ArticlePage ap = new ArticlePage();
            int editionid = 0;
            while (dr.Read())
            {
                editionid = Fun.Toint(dr["id"].ToString());
                hot = dr["pagemap"].ToString();
                // The match ignores case, so <MAP ID="usemap"> is also rewritten. Tags already
                // rewritten have a space after the id instead of ">", so they don't match, and
                // running the page again leaves them unchanged.
                Regex ireg = new Regex("<map id=\"usemap\">", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                hot = ireg.Replace(hot, "<map id=\"usemap\" name=\"usemap\">"); //全部替换 
                // Every row is written back, including those where the regex found nothing to
                // replace.
                int m = Mvcbll.E_eacheditionbll.Update_pagemap(hot, editionid);
            }

            dr.Close();
            dr.Dispose();
            Response.Write("热点bug修复完成!<br>更新完成后请至后台清除缓存！");
        }





    }
}
