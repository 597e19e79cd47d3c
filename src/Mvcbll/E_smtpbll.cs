using System.Data;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>The mail server settings (e_smtp).</summary>
    public class E_smtpbll
    {
        /// <summary>The first e_smtp row, on the submission port; an empty one when there is none.</summary>
        public static E_smtp Smtpcache
        {
            get
            {
                E_smtp s = new E_smtp();
                s.Smtpport = 587;
                using (DataTable tb = DB.ExecuteReader("select top 1 id,smtpchen,smtpemail,smtpserver,smtppass from e_smtp order by id", null))
                {
                    if (tb.Rows.Count == 0) return s;
                    DataRow r = tb.Rows[0];
                    s.Id = Fun.Toint(r["id"].ToString());
                    s.Smtpchen = r["smtpchen"].ToString();
                    s.Smtpemail = r["smtpemail"].ToString();
                    s.Smtpserver = r["smtpserver"].ToString();
                    s.Smtppass = r["smtppass"].ToString();
                }
                return s;
            }
        }
    }
}
