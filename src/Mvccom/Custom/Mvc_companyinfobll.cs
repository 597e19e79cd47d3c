/*
 * Reads the company's details from the mvc_companyinfo table into a Mvc_companyinfo object for the
 * pages.
 */
using System.Data;
using FeiShareLibrary;
using Mvcmode;

namespace Mvccom.Custom
{
    /// <summary>The company information (the single mvc_companyinfo row).</summary>
    public static class Mvc_companyinfobll
    {
        /// <summary>The company row; an empty one when there is none.</summary>
        public static Mvc_companyinfo Mvc_companyinfo
        {
            get
            {
                Mvc_companyinfo c = new Mvc_companyinfo();
                // Each read of the property queries the database again, and when there are several
                // rows the one with the lowest id is used.
                using (DataTable tb = DB.ExecuteReader("select top 1 id,companyname,simname,address,postcode,tel,fax,email from mvc_companyinfo order by id", null))
                {
                    // With no row, the object comes back with none of its fields set from the
                    // table.
                    if (tb.Rows.Count == 0) return c;
                    DataRow r = tb.Rows[0];
                    c.Id = Fun.Toint(r["id"].ToString());
                    c.Companyname = r["companyname"].ToString();
                    c.Simname = r["simname"].ToString();
                    c.Address = r["address"].ToString();
                    c.Postcode = r["postcode"].ToString();
                    c.Tel = r["tel"].ToString();
                    c.Fax = r["fax"].ToString();
                    c.Email = r["email"].ToString();
                }
                return c;
            }
        }
    }
}
