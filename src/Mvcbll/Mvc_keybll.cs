using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>The sensitive keyword list (mvc_key, one row of words separated by commas or lines).</summary>
    public class Mvc_keybll
    {
        /// <summary>Reads the keyword list and keeps its words in the cache as "keysims".</summary>
        public static void Mvc_keysimsSetCache()
        {
            List<Mvc_keysim> list = new List<Mvc_keysim>();
            using (DataTable tb = DB.ExecuteReader("select top 1 keyword from mvc_key order by id", null))
            {
                if (tb.Rows.Count > 0)
                {
                    foreach (string w in tb.Rows[0][0].ToString().Split(new char[] { ',', '，', '|', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                        if (w.Trim() != "") list.Add(new Mvc_keysim { Keysim = w.Trim() });
                }
            }
            HttpRuntime.Cache.Insert("keysims", list);
        }
    }
}
