using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// The IP list (mvc_ip), kept in the cache: banned addresses in blacklist mode, allowed ones in
    /// whitelist mode (e_setting IsAllowIP).
    /// </summary>
    public static class IpCachebll
    {
        const string cachename = "iplist";

        /// <summary>Adds an address to the list (none when empty) and reloads the cached list.</summary>
        public static void IpCachelistSet(string ip)
        {
            if (!string.IsNullOrEmpty(ip))
            {
                SqlParameter[] p = { new SqlParameter("@ip", SqlDbType.VarChar, 50) };
                p[0].Value = ip;
                DB.ExecuteNonQuery("insert into mvc_ip (ip,addtime) select @ip,getdate() where not exists (select id from mvc_ip where ip=@ip)", p);
            }
            HashSet<string> list = new HashSet<string>();
            using (DataTable tb = DB.ExecuteReader("select ip from mvc_ip", null))
                foreach (DataRow r in tb.Rows)
                    list.Add(r[0].ToString().Trim());
            HttpRuntime.Cache.Insert(cachename, list);
        }

        /// <summary>True when the address is on the list; reads the list first when it is not cached.</summary>
        public static bool StartIP(string ip)
        {
            if (HttpRuntime.Cache[cachename] == null)
                IpCachelistSet("");
            HashSet<string> list = HttpRuntime.Cache[cachename] as HashSet<string>;
            return list != null && list.Contains(ip);
        }
    }
}
