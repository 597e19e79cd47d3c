using System;
using System.Data;
using System.IO;
using System.Web;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>The pictures of corporate sections (mvc_corppic); picurl is below the web directory.</summary>
    public class Mvc_corppic
    {
        /// <summary>Deletes the pictures (files and rows) that belong to no section.</summary>
        public void Delpic_nouse()
        {
            string where = " from mvc_corppic where corpid not in (select id from mvc_corp)";
            using (DataTable tb = DB.ExecuteReader("select picurl" + where, null))
                foreach (DataRow r in tb.Rows)
                {
                    string path = HttpContext.Current.Server.MapPath(Fun.Webdirectory + r[0]);
                    if (r[0].ToString() != "" && File.Exists(path)) File.Delete(path);
                }
            DB.ExecuteNonQuery("delete" + where, null);
        }
    }
}
