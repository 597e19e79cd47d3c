/*
 * Reads the single settings row into an E_setting, unpacks the mulattr text into separate
 * switches, and keeps the result in the ASP.NET runtime cache under one key. Sitesetting serves
 * reads from the cache and loads on a miss, and Issetup treats a null result as an uninstalled
 * site. Update_admin writes the row and removes the cached copy, so the following read loads it
 * afresh.
 */
using System;
using System.Data;
using System.Web;
using FeiShareLibrary;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>The site settings, read once from e_setting and kept in the cache.</summary>
    public class E_settingbll
    {
        const string cachename = "sitesetting";

        /// <summary>The settings row, or null when the database cannot be read or holds none.</summary>
        public static E_setting Sitesetting
        {
            get
            {
                // A cached copy is returned as it is. The Insert below sets no expiry, so the copy
                // stays until Update_admin removes it or the runtime evicts it.
                E_setting s = HttpRuntime.Cache[cachename] as E_setting;
                if (s != null) return s;
                try
                {
                    s = Load();
                }
                catch
                {
                    // A failed load is not cached. While the database is unreachable, every read
                    // tries again and returns null, which Issetup reads as not installed.
                    return null;
                }
                if (s != null) HttpRuntime.Cache.Insert(cachename, s);
                return s;
            }
        }

        /// <summary>True while the program is not installed: no database or no settings row.</summary>
        public static bool Issetup
        {
            get { return Sitesetting == null; }
        }

        static E_setting Load()
        {
            // When several rows exist, only the one with the lowest id is used.
            string sql = "select top 1 id,sitename,sitedom,e_type,mwidth,e_style,m_style,logo,logotype,issort,icp,declaration,iscopy,isping,isshen,ismobile,isfee,pwidth,pheight,defaultpage,editor,qualitynum,mulattr from e_setting order by id";
            using (DataTable tb = DB.ExecuteReader(sql, null))
            {
                if (tb.Rows.Count == 0) return null;
                DataRow r = tb.Rows[0];
                E_setting s = new E_setting();
                s.Id = Fun.Toint(r["id"].ToString());
                s.Sitename = r["sitename"].ToString();
                s.Sitedom = r["sitedom"].ToString();
                s.E_type = Fun.Toint(r["e_type"].ToString());
                s.Mwidth = Fun.Toint(r["mwidth"].ToString());
                s.E_style = r["e_style"].ToString().Trim();
                s.M_style = r["m_style"].ToString().Trim();
                s.Logo = r["logo"].ToString();
                s.Logotype = Fun.Toint(r["logotype"].ToString());
                // Flag turns the switch columns into 0 or 1 whether the provider hands back a bit
                // as a bool or as a number.
                s.Issort = Flag(r["issort"]);
                s.Icp = r["icp"].ToString();
                s.Declaration = r["declaration"].ToString();
                s.Iscopy = Flag(r["iscopy"]);
                s.Isping = Flag(r["isping"]);
                s.Isshen = Flag(r["isshen"]);
                s.Ismobile = Flag(r["ismobile"]);
                s.Isfee = Flag(r["isfee"]);
                s.Pwidth = Fun.Toint(r["pwidth"].ToString());
                s.Pheight = Fun.Toint(r["pheight"].ToString());
                s.Defaultpage = r["defaultpage"].ToString();
                s.Editor = r["editor"].ToString();
                s.Qualitynum = Fun.Toint(r["qualitynum"].ToString());
                // mulattr holds "name:value" pairs split by commas, as admin/SiteSetting writes them.
                foreach (string pair in r["mulattr"].ToString().Split(','))
                {
                    // Each pair is split at its colons, so "ispage:1" sets Ispage to 1 and a pair
                    // without a colon is skipped. Names are matched trimmed and lowercased, so "
                    // IsCMS:1" sets Iscms, and names not in the switch are ignored.
                    string[] kv = pair.Split(':');
                    if (kv.Length < 2) continue;
                    int v = Fun.Toint(kv[1]);
                    switch (kv[0].Trim().ToLower())
                    {
                        case "ispage": s.Ispage = v; break;
                        case "ismaster": s.Ismaster = v; break;
                        case "isintime": s.Isintime = v; break;
                        case "iscms": s.Iscms = v; break;
                        case "isuserlogin": s.Isuserlogin = v; break;
                        case "isuserstyle": s.Isuserstyle = v; break;
                        case "iscc": s.IsCC = v; break;
                        case "isnoagent": s.IsNoAgent = v; break;
                        case "isallowip": s.IsAllowIP = v; break;
                        case "isdatesort": s.Isdatesort = v; break;
                        case "isinserrpic": s.IsInserrpic = v; break;
                        case "iskey": s.Iskey = v; break;
                        case "isgray": s.Isgray = v; break;
                        case "ispassdate": s.Ispassdate = v; break;
                    }
                }
                return s;
            }
        }

        static int Flag(object o)
        {
            // A NULL column counts as off.
            if (o == null || o == DBNull.Value) return 0;
            if (o is bool) return (bool)o ? 1 : 0;
            return Fun.Toint(o.ToString());
        }

        /// <summary>Saves the settings row id and drops the cached settings, so the next read has them.</summary>
        public void Update_admin(string sitename, string sitedom, int e_type, int mwidth, string e_style, string m_style, string logo, int logotype, int issort, string icp,
            string declaration, int iscopy, int copytype, int isping, int isshen, int ismobile, int isfee, int pwidth, int pheight, string defaultpage, string editor,
            int qualitynum, string mulattr, int id)
        {
            // Column names double as parameter names, so each name array lines up with its value
            // array by position.
            string[] snames = { "sitename", "sitedom", "e_style", "m_style", "logo", "icp", "declaration", "defaultpage", "editor", "mulattr" };
            object[] svalues = { sitename, sitedom, e_style, m_style, logo, icp, declaration, defaultpage, editor, mulattr };
            string[] inames = { "e_type", "mwidth", "logotype", "issort", "iscopy", "copytype", "isping", "isshen", "ismobile", "isfee", "pwidth", "pheight", "qualitynum", "id" };
            object[] ivalues = { e_type, mwidth, logotype, issort, iscopy, copytype, isping, isshen, ismobile, isfee, pwidth, pheight, qualitynum, id };
            System.Collections.Generic.List<System.Data.SqlClient.SqlParameter> p = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>();
            string set = "";
            for (int i = 0; i < snames.Length; i++)
            {
                // Text goes in as NVarChar, and a null argument is stored as an empty string.
                p.Add(new System.Data.SqlClient.SqlParameter("@" + snames[i], SqlDbType.NVarChar) { Value = svalues[i] ?? "" });
                set += snames[i] + "=@" + snames[i] + ",";
            }
            for (int i = 0; i < inames.Length; i++)
            {
                p.Add(new System.Data.SqlClient.SqlParameter("@" + inames[i], SqlDbType.Int) { Value = ivalues[i] });
                // id gets a parameter but stays out of the SET list; it only picks the row in the
                // WHERE clause. The trailing comma after the last pair is trimmed below, so the
                // list ends in "...,qualitynum=@qualitynum".
                if (inames[i] != "id") set += inames[i] + "=@" + inames[i] + ",";
            }
            DB.ExecuteNonQuery("update e_setting set " + set.TrimEnd(',') + " where id=@id", p.ToArray());
            // Dropping the cache after the write makes the next Sitesetting read reload the new
            // values.
            HttpRuntime.Cache.Remove(cachename);
        }
    }
}
