using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// The news site's copy of an article (mvc_news placing mvc_info in a category, on the
    /// second database), kept up to date when articles are shown there at once (Isintime).
    /// </summary>
    public class Mvc_newsbll
    {
        static SqlParameter P(string name, SqlDbType type, object value)
        {
            SqlParameter p = new SqlParameter(name, type);
            p.Value = value ?? "";
            return p;
        }

        /// <summary>Saves the copy's text and details into the news site's mvc_info row newid.</summary>
        public int Update_mvcinfo(string subtitle, string title, string jiantitle, string content, string froms, string fromsurl, string author, string reporter,
            string editer, string auditor, string keywords, string description, string referurl, int isrefer, int showtype, string picsmall, string picsmall2,
            string picsmall3, int istv, string tvurl, DateTime edittime, int newid)
        {
            string sql = "update mvc_info set subtitle=@subtitle,title=@title,jiantitle=@jiantitle,[content]=@content,froms=@froms,fromsurl=@fromsurl,author=@author,"
                + "reporter=@reporter,editer=@editer,auditor=@auditor,keywords=@keywords,description=@description,referurl=@referurl,isrefer=@isrefer,showtype=@showtype,"
                + "picsmall=@picsmall,picsmall2=@picsmall2,picsmall3=@picsmall3,istv=@istv,tvurl=@tvurl,edittime=@edittime where id=@id";
            SqlParameter[] p = {
                P("@subtitle", SqlDbType.NVarChar, subtitle), P("@title", SqlDbType.NVarChar, title), P("@jiantitle", SqlDbType.NVarChar, jiantitle),
                P("@content", SqlDbType.NText, content), P("@froms", SqlDbType.NVarChar, froms), P("@fromsurl", SqlDbType.VarChar, fromsurl),
                P("@author", SqlDbType.NVarChar, author), P("@reporter", SqlDbType.NVarChar, reporter), P("@editer", SqlDbType.NVarChar, editer),
                P("@auditor", SqlDbType.NVarChar, auditor), P("@keywords", SqlDbType.NVarChar, keywords), P("@description", SqlDbType.NVarChar, description),
                P("@referurl", SqlDbType.VarChar, referurl), P("@isrefer", SqlDbType.Bit, isrefer), P("@showtype", SqlDbType.Int, showtype),
                P("@picsmall", SqlDbType.VarChar, picsmall), P("@picsmall2", SqlDbType.VarChar, picsmall2), P("@picsmall3", SqlDbType.VarChar, picsmall3),
                P("@istv", SqlDbType.Bit, istv), P("@tvurl", SqlDbType.VarChar, tvurl),
                P("@edittime", SqlDbType.DateTime, edittime == DateTime.MinValue ? DateTime.Now : edittime), P("@id", SqlDbType.Int, newid) };
            return DBIP.ExecuteNonQuery(sql, p);
        }

        /// <summary>Files the copy (news row innewsid, text row newid) under the category.</summary>
        public int Update(int classid, int newid, int innewsid)
        {
            SqlParameter[] p = { P("@classid", SqlDbType.Int, classid), P("@infoid", SqlDbType.Int, newid), P("@id", SqlDbType.Int, innewsid) };
            return DBIP.ExecuteNonQuery("update mvc_news set classid=@classid,infoid=@infoid where id=@id", p);
        }

        /// <summary>The copy's address on the news site: {class path}/{yyyyMMdd}/{newsid}.html below the web directory.</summary>
        public string detail(string classpath, string time, int newsid, int type, int type2)
        {
            return Fun.Webdirectory + (classpath == "" ? "" : classpath + "/") + Fun.Totime(time).ToString("yyyyMMdd") + "/" + newsid + ".html";
        }

        /// <summary>Stores the copy's address in its text row.</summary>
        public void Update_Info(string linkurl, int newid)
        {
            SqlParameter[] p = { P("@linkurl", SqlDbType.VarChar, linkurl), P("@id", SqlDbType.Int, newid) };
            DBIP.ExecuteNonQuery("update mvc_info set linkurl=@linkurl where id=@id", p);
        }
    }
}
