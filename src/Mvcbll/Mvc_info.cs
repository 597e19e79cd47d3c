using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>Articles' text and details (mvc_info); e_news places them in issues.</summary>
    public static class Mvc_info
    {
        static SqlParameter P(string name, SqlDbType type, object value)
        {
            SqlParameter p = new SqlParameter(name, type);
            p.Value = value ?? "";
            return p;
        }

        /// <summary>Saves an article's text and details. content2, the phone copy, has no column and is not kept.</summary>
        public static int Update(string jiantitle, string title, string subtitle, string content, string waptitle, string content2, string froms, string fromsurl,
            string author, string reporter, string editer, string auditor, string keywords, int hits, string referurl, int isrefer, int istj, int ispic,
            int showtype, string picsmall, string picsmall2, string picsmall3, int isshow, string tvurl, DateTime edittime, int sortid, int infoid)
        {
            string sql = "update mvc_info set jiantitle=@jiantitle,title=@title,subtitle=@subtitle,[content]=@content,waptitle=@waptitle,froms=@froms,fromsurl=@fromsurl,"
                + "author=@author,reporter=@reporter,editer=@editer,auditor=@auditor,keywords=@keywords,hits=@hits,referurl=@referurl,isrefer=@isrefer,istj=@istj,ispic=@ispic,"
                + "showtype=@showtype,picsmall=@picsmall,picsmall2=@picsmall2,picsmall3=@picsmall3,isshow=@isshow,tvurl=@tvurl,edittime=@edittime,sortid=@sortid where id=@id";
            SqlParameter[] p = {
                P("@jiantitle", SqlDbType.NVarChar, jiantitle), P("@title", SqlDbType.NVarChar, title), P("@subtitle", SqlDbType.NVarChar, subtitle),
                P("@content", SqlDbType.NText, content), P("@waptitle", SqlDbType.NVarChar, waptitle), P("@froms", SqlDbType.NVarChar, froms),
                P("@fromsurl", SqlDbType.VarChar, fromsurl), P("@author", SqlDbType.NVarChar, author), P("@reporter", SqlDbType.NVarChar, reporter),
                P("@editer", SqlDbType.NVarChar, editer), P("@auditor", SqlDbType.NVarChar, auditor), P("@keywords", SqlDbType.NVarChar, keywords),
                P("@hits", SqlDbType.Int, hits), P("@referurl", SqlDbType.VarChar, referurl), P("@isrefer", SqlDbType.Bit, isrefer),
                P("@istj", SqlDbType.Bit, istj), P("@ispic", SqlDbType.Bit, ispic), P("@showtype", SqlDbType.Int, showtype),
                P("@picsmall", SqlDbType.VarChar, picsmall), P("@picsmall2", SqlDbType.VarChar, picsmall2), P("@picsmall3", SqlDbType.VarChar, picsmall3),
                P("@isshow", SqlDbType.Bit, isshow), P("@tvurl", SqlDbType.VarChar, tvurl),
                P("@edittime", SqlDbType.DateTime, edittime == DateTime.MinValue ? DateTime.Now : edittime),
                P("@sortid", SqlDbType.Int, sortid), P("@id", SqlDbType.Int, infoid) };
            return DB.ExecuteNonQuery(sql, p);
        }

        /// <summary>Stores the links to and titles of the articles before and after an article on its page.</summary>
        public static int Update_News_Href(int infoid, string prelink, string nextlink, string pretitle, string nexttitle)
        {
            SqlParameter[] p = {
                P("@prelink", SqlDbType.VarChar, prelink), P("@nextlink", SqlDbType.VarChar, nextlink),
                P("@pretitle", SqlDbType.NVarChar, pretitle), P("@nexttitle", SqlDbType.NVarChar, nexttitle), P("@id", SqlDbType.Int, infoid) };
            return DB.ExecuteNonQuery("update mvc_info set prelink=@prelink,nextlink=@nextlink,pretitle=@pretitle,nexttitle=@nexttitle where id=@id", p);
        }

        /// <summary>
        /// Gives the news site's copy of an article (its mvc_info row newid on the second
        /// database) the article's pictures: the thumbnail, and for the picture display type
        /// (showtype above 0) the first content pictures as its second and third ones.
        /// </summary>
        public static void Makepic(int showtype, string picsmall, int infoid, int newid)
        {
            string[] pics = { picsmall ?? "", "", "" };
            if (showtype > 0)
            {
                using (DataTable tb = DB.ExecuteReader("select picurl from mvc_infopic where infoid=@infoid order by id", new SqlParameter[] { P("@infoid", SqlDbType.Int, infoid) }))
                    for (int i = 0; i < tb.Rows.Count && i < 2; i++)
                        pics[i + 1] = tb.Rows[i][0].ToString();
            }
            SqlParameter[] p = {
                P("@picsmall", SqlDbType.VarChar, pics[0]), P("@picsmall2", SqlDbType.VarChar, pics[1]),
                P("@picsmall3", SqlDbType.VarChar, pics[2]), P("@id", SqlDbType.Int, newid) };
            DBIP.ExecuteNonQuery("update mvc_info set picsmall=@picsmall,picsmall2=@picsmall2,picsmall3=@picsmall3 where id=@id", p);
        }

        /// <summary>Marks an article (by its e_news id) as pushed to the CMS.</summary>
        public static void UpdateIntime(int newsid)
        {
            DB.ExecuteNonQuery("update mvc_info set iscms=1 where id=(select infoid from e_news where id=@id)", new SqlParameter[] { P("@id", SqlDbType.Int, newsid) });
        }

        /// <summary>Deletes article texts that no article uses any more, and page places of articles that are gone.</summary>
        public static void Delnonews()
        {
            DB.ExecuteNonQuery("delete from mvc_info where id not in (select infoid from e_news)", null);
            DB.ExecuteNonQuery("delete from e_newsban where newsid not in (select id from e_news)", null);
        }

        /// <summary>Adds an empty article text, shown, for the article form to save into; its id.</summary>
        public static int Insert()
        {
            DB.ExecuteNonQuery("insert into mvc_info (title,isshow,addtime,edittime) values ('',1,getdate(),getdate())", null);
            return Topid();
        }

        /// <summary>The id of the newest article text.</summary>
        public static int Topid()
        {
            return DB.ExecuteScalar("select max(id) from mvc_info", null);
        }

        /// <summary>
        /// Adds the text of an article brought over from the old system (shown at once): the old
        /// id is kept as its doccode; the fields the old system had and this one lacks (cont4,
        /// meta title and description, def1-3, intro, types, trade, lookvip, link types, order,
        /// tags) are not kept. Returns the rows added.
        /// </summary>
        public static int InsertUpdatedata_xz(string title, string cont2, string cont3, string content, string cont4, string contentshort, string come, string editor,
            string auth, string keywords, string metatitle, string metadesc, string def1, string def2, int intro, int types, int trade, int lookvip,
            string def3, string linktype, string linktypechild, int orderid, string mediaurl, string Litpic, string tags, int goods, DateTime infotime, int hits, int newid)
        {
            if (infotime == DateTime.MinValue) infotime = DateTime.Now;
            string sql = "insert into mvc_info (title,subtitle,jiantitle,[content],froms,editer,author,keywords,tvurl,picsmall,goods,hits,isshow,addtime,edittime,doccode)"
                + " values (@title,@subtitle,@jiantitle,@content,@froms,@editer,@author,@keywords,@tvurl,@picsmall,@goods,@hits,1,@infotime,@infotime,@doccode)";
            SqlParameter[] p = {
                P("@title", SqlDbType.NVarChar, title), P("@subtitle", SqlDbType.NVarChar, cont2), P("@jiantitle", SqlDbType.NVarChar, cont3),
                P("@content", SqlDbType.NText, content), P("@froms", SqlDbType.NVarChar, come), P("@editer", SqlDbType.NVarChar, editor),
                P("@author", SqlDbType.NVarChar, auth), P("@keywords", SqlDbType.NVarChar, keywords), P("@tvurl", SqlDbType.VarChar, mediaurl),
                P("@picsmall", SqlDbType.VarChar, Litpic), P("@goods", SqlDbType.Int, goods), P("@hits", SqlDbType.Int, hits),
                P("@infotime", SqlDbType.DateTime, infotime), P("@doccode", SqlDbType.VarChar, newid.ToString()) };
            return DB.ExecuteNonQuery(sql, p);
        }

        /// <summary>Counts one more reading of an article.</summary>
        public static void Updatehits(int infoid)
        {
            DB.ExecuteNonQuery("update mvc_info set hits=hits+1 where id=@id", new[] { P("@id", SqlDbType.Int, infoid) });
        }

        /// <summary>Counts one more like of an article.</summary>
        public static void Updategood(int infoid)
        {
            DB.ExecuteNonQuery("update mvc_info set goods=goods+1 where id=@id", new[] { P("@id", SqlDbType.Int, infoid) });
        }
    }
}
