using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>The public site's templates (e_moban).</summary>
    public static class E_mobanbll
    {
        /// <summary>The description of the template named classen; "" when there is none.</summary>
        public static string Classdes(string classen)
        {
            SqlParameter[] p = { new SqlParameter("@classen", SqlDbType.VarChar) };
            p[0].Value = classen ?? "";
            using (DataTable tb = DB.ExecuteReader("select top 1 classdes from e_moban where classen=@classen", p))
                return tb.Rows.Count > 0 ? tb.Rows[0][0].ToString() : "";
        }
    }
}
