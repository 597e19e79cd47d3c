using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using FeiShareLibrary;

namespace Obvavo.admin.controls
{
    /// <summary>
    /// Picks a region of mvc_area: one list per level, posted as sel0, sel1 ... (the page takes
    /// the deepest one chosen); lower levels are filled from jquery/Areaclass.aspx.
    /// </summary>
    public class Areaclass : System.Web.UI.UserControl
    {
        public int Areaid { get; set; }

        /// <summary>The deepest level of the regions, so the lists are sel0 to sel{Depth}.</summary>
        public int Depth
        {
            get { return DB.ExecuteScalar("select max(depth) from mvc_area"); }
        }

        /// <summary>The lists, with the chosen region and its parents selected.</summary>
        protected string Lists()
        {
            string path = "0";
            if (Areaid > 0)
            {
                SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
                p[0].Value = Areaid;
                using (DataTable tb = DB.ExecuteReader("select parentpath from mvc_area where areaid=@id", p))
                    if (tb.Rows.Count > 0) path = tb.Rows[0][0] + "," + Areaid;
            }
            string[] chain = path.Split(',');
            StringBuilder s = new StringBuilder();
            for (int level = 0; level <= Depth; level++)
            {
                s.Append("<select name=\"sel" + level + "\" id=\"sel" + level + "\" onchange=\"areachange(" + level + ")\"><option value=\"\">请选择</option>");
                if (level < chain.Length)
                {
                    SqlParameter[] p = { new SqlParameter("@pid", SqlDbType.Int) };
                    p[0].Value = Fun.Toint(chain[level]);
                    string chosen = level + 1 < chain.Length ? chain[level + 1] : "";
                    using (DataTable tb = DB.ExecuteReader("select areaid,cnname from mvc_area where parentid=@pid order by sortid", p))
                        foreach (DataRow r in tb.Rows)
                            s.Append("<option value=\"" + r[0] + "\"" + (r[0].ToString() == chosen ? " selected=\"selected\"" : "") + ">" + Fun.haorep(r[1].ToString()) + "</option>");
                }
                s.Append("</select> ");
            }
            return s.ToString();
        }
    }
}
