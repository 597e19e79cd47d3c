using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>Which pages (editions) an article is on: e_newsban.</summary>
    public class E_newsbanbll
    {
        /// <summary>The ids of the article's pages, comma separated; "0" when it is on none.</summary>
        public string Editionids(int newsid)
        {
            SqlParameter[] p = { new SqlParameter("@newsid", SqlDbType.Int) };
            p[0].Value = newsid;
            StringBuilder ids = new StringBuilder();
            using (DataTable tb = DB.ExecuteReader("select editionid from e_newsban where newsid=@newsid order by id", p))
                foreach (DataRow r in tb.Rows)
                {
                    if (ids.Length > 0) ids.Append(",");
                    ids.Append(r[0]);
                }
            return ids.Length > 0 ? ids.ToString() : "0";
        }
    }
}
