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

        /// <summary>The listed keywords that occur in the text; read again into the cache when it has none.</summary>
        public static List<Mvc_keysim> CheckKeyword(string text)
        {
            List<Mvc_keysim> words = HttpRuntime.Cache["keysims"] as List<Mvc_keysim>;
            if (words == null)
            {
                Mvc_keysimsSetCache();
                words = HttpRuntime.Cache["keysims"] as List<Mvc_keysim>;
            }
            List<Mvc_keysim> found = new List<Mvc_keysim>();
            foreach (Mvc_keysim k in words)
                if ((text ?? "").Contains(k.Keysim)) found.Add(k);
            return found;
        }

        /// <summary>Saves the keyword list (adding its row the first time) and reads it again into the cache.</summary>
        public void Update(string keyword)
        {
            System.Data.SqlClient.SqlParameter[] p = { new System.Data.SqlClient.SqlParameter("@keyword", SqlDbType.NText) };
            p[0].Value = keyword ?? "";
            if (DB.ExecuteScalar("select count(id) from mvc_key", null) == 0)
                DB.ExecuteNonQuery("insert into mvc_key (keyword) values (@keyword)", p);
            else
                DB.ExecuteNonQuery("update mvc_key set keyword=@keyword where id=(select min(id) from mvc_key)", p);
            Mvc_keysimsSetCache();
        }
    }
}
