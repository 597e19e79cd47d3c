/*
 * Copies the FangBao tables into issue, edition and article records in one long admin request.
 * Each FangBao_BigClass row with an id above 845 becomes an issue dated by parsing its name. Its
 * FangBao_SmallClass rows become editions, and each edition's FangBao_News rows become articles
 * linked to that issue and edition. Each new record's id is read from a Topid member right after
 * its Insert, so every insert must be followed at once by that read. The edition's image-map HTML
 * is rewritten and saved after the edition insert, then saved again after each article as that
 * article's area link in it is replaced.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Web.Caching;
using System.Text.RegularExpressions;
using Mvcbll;
using FeiShareLibrary;
namespace Obvavo.admin
{
    public class Update_Olddata : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin userlogin = new Checklogin();
            userlogin.Admincheck();

            Response.Write("正在更新……");
            // Flushing sends the progress text to the browser at once, before the long conversion
            // starts; the session timeout is raised to 99999 minutes so the admin session outlives
            // the run.
            Response.Flush();
            Session.Timeout = 99999;
            string Sql = "select bigclassid,bigclassname from  FangBao_BigClass ";
            int EO_TimeOut = 9999;
            SqlDataReader dr = DBIP.DataReader(Sql, null, EO_TimeOut);
            string bigstr = "";
            int bigclassid = 0;
            int cishu = 0;
            Mvcbll.E_allyearbll allyearbll = new Mvcbll.E_allyearbll();
            Mvcbll.E_allmonthbll allmonthbll = new Mvcbll.E_allmonthbll();
            // The using spans the whole while loop, so this outer reader stays open while all the
            // nested readers and inserts below run.
            using (dr)
            while (dr.Read())
            {
                cishu++;
                bigclassid = Fun.Toint(dr["bigclassid"].ToString());
                // Only rows with bigclassid above 845 are converted; lower ids are read and
                // skipped.
                if (bigclassid > 845)
                {
                    bigstr = dr["bigclassname"].ToString();
                    // The class name must parse as a date; Convert.ToDateTime throws
                    // FormatException otherwise, which ends the request with the rows before it
                    // already converted.
                    DateTime date = Convert.ToDateTime(bigstr);
                    // Both issue date strings come from ToShortDateString, so their format follows
                    // the server's current culture.
                    string issuedate = date.ToShortDateString();
                    string issuedate_short = date.ToShortDateString();
                    int year = date.Year;
                    int month = date.Month;
                    int day = date.Day;
                    int zongban = 0;
                    int orderid = 1;
                    string commend = "";
                    // Creates the issue record; its return value is not used, and the new id is
                    // taken from Topid below. Year and month are passed to their Insert calls once
                    // per converted issue, so a year with several issues is inserted several
                    // times.
                    int Qi = Mvcbll.E_eachqibll.Insert(issuedate, issuedate_short, bigclassid, year, month, day, zongban, date, orderid, commend,"","",0,"","",0,"","");
                    allyearbll.Insert(year);
                    allmonthbll.Insert(year, month);
                    // Topid must be read right after the issue insert; it supplies qiid for every
                    // edition and article link of this issue.
                    int qiid = Mvcbll.E_eachqibll.Topid;

                    int smallclassid = 0;
                    string smallclassname = "";
                    int edorder = 1;
                    string pagename = "";
                    // Editions are matched by the BigClassName text, not by bigclassid, so every
                    // small class carrying this exact name is attached to the issue.
                    string Sql2 = "select SmallClassID,SmallClassName,PicFile,pdffile,banmian,rect from  FangBao_SmallClass where BigClassName=@BigClassName ";
                    SqlParameter[] pids2 = new SqlParameter[]{
                                        new SqlParameter("@BigClassName", SqlDbType.NVarChar)
                                        };
                    pids2[0].Value = bigstr;
                    SqlDataReader dr2 = DBIP.DataReader(Sql2, pids2, EO_TimeOut);
                    using (dr2)
                    while (dr2.Read())
                    {
                        smallclassid = Fun.Toint(dr2["SmallClassID"].ToString());
                        smallclassname = dr2["SmallClassName"].ToString().Trim();
                        pagename = dr2["banmian"].ToString().Trim();

                        int pic = 0;
                        edorder = 1;
                        // Maps the edition name to an order number: the eight 第N版 names and the
                        // eight N版 names give 1 to 8, 中缝 gives 5, and any other name keeps the
                        // default 1.
                        switch (smallclassname)
                        { 
                            case "第一版":
                                edorder = 1;
                                break;
                            case "第二版":
                                edorder = 2;
                                break;
                            case "第三版":
                                edorder = 3;
                                break;
                            case "第四版":
                                edorder = 4;
                                break;
                            case "第五版":
                                edorder = 5;
                                break;
                            case "第六版":
                                edorder = 6;
                                break;
                            case "第七版":
                                edorder = 7;
                                break;
                            case "第八版":
                                edorder = 8;
                                break;
                            case "一版":
                                edorder = 1;
                                break;
                            case "二版":
                                edorder = 2;
                                break;
                            case "三版":
                                edorder = 3;
                                break;
                            case "四版":
                                edorder = 4;
                                break;
                            case "五版":
                                edorder = 5;
                                break;
                            case "六版":
                                edorder = 6;
                                break;
                            case "七版":
                                edorder = 7;
                                break;
                            case "八版":
                                edorder = 8;
                                break;
                            case "中缝":
                                edorder = 5;
                                break;
                            default:
                                break;
                        }
                        // pic takes the order before the Pagepath check below, so it keeps the
                        // real number even when edorder later becomes 999.
                        pic = edorder;

                        string picstr = dr2["PicFile"].ToString();
                        string pic2 = "";
                        if (picstr!="")
                        {
                            // Drops the first character of the stored path, e.g. "/upload/p1.jpg"
                            // becomes "upload/p1.jpg"; pic2 stays empty when PicFile is empty, and
                            // that decides which path the image URL uses after the insert.
                            pic2 = picstr.Substring(1, picstr.Length - 1);
                            picstr = pic2; 
                        }
                        string pdfstr = dr2["pdffile"].ToString();
                        // The PDF path loses its first character the same way.
                        if (pdfstr!="") pdfstr = pdfstr.Substring(1, pdfstr.Length - 1);

                        int zongban2 = 0;
                        string topimg = "";
                        string guide = "";
                        string rectstr=dr2["rect"].ToString().Trim();
                        string maprect="";
                        //取出pagemap地图id,并规范为标准输出
                        Regex expr = new Regex(@"src=""(.*?)""", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                        if (rectstr != "")
                        {
                            Regex expr1 = new Regex(@" name=AutoMap1", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                            // Renames the AutoMap1 map to usemap and gives it that id.
                            rectstr = expr1.Replace(rectstr, @" id=""usemap"" name=""usemap""");
                            Regex expr2 = new Regex(@" useMap=#AutoMap1", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                            // Points the image's useMap at the renamed map and tags the image
                            // editionimg.
                            rectstr = expr2.Replace(rectstr, @" usemap=""#usemap"" id=""editionimg""");

                            Regex expr3 = new Regex(@"target=(.*?) coords=", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                            // Moves each area's unquoted target value into alt and sets
                            // target="_self", e.g. target=Story1 coords= becomes alt="Story1"
                            // target="_self" coords=.
                            rectstr = expr3.Replace(rectstr, @"alt=""$1"" target=""_self"" coords=");

                            Match m1 = expr.Match(rectstr);
                            string mapimgsrc = "";
                            // Only the first src match is used; the loop leaves through break on
                            // its first pass.
                            while (m1.Success)
                            {
                                // A path starting with / loses that slash, and any other path
                                // loses its first six characters, e.g. ../../img/p1.jpg becomes
                                // img/p1.jpg; a path shorter than six characters makes Substring
                                // throw.
                                mapimgsrc = m1.Groups[1].ToString().Trim();
                                //若为固定路径
                                if (Fun.left(mapimgsrc, 1) == "/") maprect = mapimgsrc.Substring(1, mapimgsrc.Length - 1);
                                else maprect = mapimgsrc.Substring(6, mapimgsrc.Length - 6);
                                // The map image path stands in for the page image only when
                                // PicFile gave fewer than three characters.
                                if (picstr.Length < 3)
                                {
                                    picstr = maprect;
                                }
                                break;
                            }
                        }
                        // An empty Pagepath result for this order stores the edition with order
                        // 999.
                        string xml = Mvcbll.E_pageclassbll.Pagepath(edorder);
                        if (xml == "") edorder = 999;

                        // Inserts the edition under the issue; its id, read from Topid next, goes
                        // into the image URL, the page map and every article link.
                        int t = E_eacheditionbll.Insert(qiid, edorder, pic, pagename, picstr, pdfstr, topimg, guide,zongban2 ,"",xml,zongban);
                        int editionid = E_eacheditionbll.Topid;

                        // When the stripped PicFile is longer than three characters the URL is
                        // built from maprect, otherwise from picstr; e.g. Webdirectory "/", path
                        // img/p1.jpg and edition 42 give /img/p1.jpg?edid=42.
                        if (pic2.Length > 3)
                            picstr = Fun.Webdirectory + maprect + "?edid=" + editionid;
                        else picstr = Fun.Webdirectory + picstr + "?edid=" + editionid;

                        // Every src="..." in the map is replaced with the edition image, so the
                        // saved map points at the URL that carries this edition's id.
                        rectstr = expr.Replace(rectstr, @"id=""editionimg"" src=""" + picstr + @"""");

                        // Saves the map once now, so an edition with no articles still has it; it
                        // is saved again after each article below.
                        int upmap = E_eacheditionbll.Update_pagemap(rectstr, editionid); 
                        //新闻数据

                        string title = "";
                        int newid = 0;
                        string content = "";

                        // Articles are selected by the old small class id; smallclassid is an int,
                        // so the query text holds only a number.
                        string Sql3 = "select id,[title],[content],bigclassname,smallclassname,news_smallclassid,come,[user],infotime,hits from FangBao_News where news_SmallClassID=" + smallclassid + " ";
                        SqlDataReader dr3 = DBIP.DataReader(Sql3, null, EO_TimeOut);
                        using (dr3)
                        while (dr3.Read())
                        {
                            newid = Fun.Toint(dr3["id"].ToString());
                            title = dr3["title"].ToString();
                            content = dr3["content"].ToString();
                            // The content is cleaned with Fun.ClearHTML, and the short form is
                            // derived from that cleaned text rather than from the raw column.
                            content = Fun.ClearHTML(content);
                            string contentshort = Fun.ClearHTML_ForMobile(content);
                            string cont2 = "";
                            string cont3 = "";
                            string cont4 = "";
                            int intro = 0;
                            int types = 0;
                            int piclink = 0;
                            int lookvip = 0;
                            string mediaurl = "";
                            int goods = 0;
                            int trade = 0;
                            string linktype = "";
                            string linktypechild = "";
                            string come = dr3["come"].ToString();
                            string editor = "";
                            string auth = dr3["user"].ToString();
                            string keywords = "";
                            string metatitle = "";
                            string metadesc = "";
                            string def1 = "";
                            string def2 = "";
                            string def3 = "";
                            string def4 = "";
                            // infotime and hits keep the old article's time and hit count; the
                            // other fields are left blank or zero.
                            DateTime infotime = Fun.Totime(dr3["infotime"].ToString());
                            int hits = Fun.Toint(dr3["hits"].ToString());
                            string Litpic = "";
                            string tags = "";

                            // Inserts the article with the old news id passed last;
                            // Mvc_info.Topid() then gives the new info id, which E_newsbll.Insert
                            // links to this issue, date and edition.
                            int icc=Mvcbll.Mvc_info.InsertUpdatedata_xz(title, cont2, cont3, content, cont4, contentshort, come, editor, auth, keywords, metatitle, metadesc, def1, def2, intro, types, trade, lookvip, def3, linktype, linktypechild, orderid, mediaurl, Litpic, tags, goods,infotime,hits,newid);
                            int infoid = Mvcbll.Mvc_info.Topid();
                            E_newsbll newsbll = new E_newsbll();
                            t = newsbll.Insert(0, 0, infoid, qiid, date, editionid.ToString());
                            //更新文章URL
                            Sql = " select a.issuedate,a.infoid,b.newsid from e_news as a left join  e_newsban as  b on a.id=b.newsid where b.editionid=@editionid ";
                            SqlParameter[] pids = new SqlParameter[]{
								    	new SqlParameter("@editionid", SqlDbType.Int,0)
									    };
                            pids[0].Value = editionid;
                            // This join is read through FeiShareLibrary.DB, while the FangBao
                            // tables above are read through DBIP.
                            SqlDataReader dr4 = FeiShareLibrary.DB.DataReader(Sql, pids);
                            int newsid4 = 0;
                            int infoid4 = 0;
                            int editionid4 = editionid;
                            string issuedate41 = "";
                            string hr1 = "";
                            string hr2 = "";
                            string hr3 = "";
                            using (dr4)
                            while (dr4.Read())
                            {
                                // hr1 and hr2 are reset for each row because EnewsNext fills them
                                // by reference; hr3 and linktype are not reset here and carry over
                                // between rows.
                                hr1 = "";
                                hr2 = "";
                                issuedate41 =dr4[0].ToString();
                                infoid4 = Fun.Toint(dr4[1].ToString());
                                newsid4 = Fun.Toint(dr4[2].ToString());
                                E_newsbll.EnewsNext(editionid4, newsid4, issuedate41, ref hr1, ref hr2, ref hr3, ref linktype);
                                // Empty link values are stored as "no".
                                if (hr1 == "") hr1 = "no";
                                if (hr2 == "") hr2 = "no";
                                int newss2 = Mvcbll.Mvc_info.Update_News_Href(infoid4, hr1, hr2, hr3, linktype);
                            }

                            dr4.Close();
                            dr4.Dispose();
                            // Topid here is the id of the news record inserted above; it becomes
                            // the area id and the link target in the map.
                            int topnewid = newsbll.Topid;

                            //修改页面图片中连接地址
                            Regex expr4 = new Regex(@"href=""(.*?)""", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                            Match mx1 = expr4.Match(rectstr);
                            string ahref = "";
                            string rectid = "";
                            string ymap2 = "";
                            string ahref2 = "";
                            string ahref3 = "";
                            string[] arr = null;
                            string hyh1 = "";
                            while (mx1.Success)
                            {
                                ahref = mx1.Groups[1].ToString().Trim();
                                arr = ahref.Split('.');
                                if (arr.Length > 1)
                                {
                                    hyh1 = arr[0];
                                    if (Fun.Toint(hyh1) == newid)
                                    {
                                        rectid = topnewid.ToString();
                                        ymap2 = " id=\"area_list_" + rectid + "\"";
                                        // hr2 and hr1 are reused here for the new detail URL and
                                        // its href attribute.
                                        hr2 = Mvcbll.Linknews.detail(topnewid, issuedate, 1, 0);
                                        hr1 = "href=\"" + hr2 + "\"";
                                        ahref2 = "href=\"" + ahref + "\"";
                                        // The old href is replaced by the new link plus
                                        // id="area_list_<newsid>"; string.Replace changes every
                                        // identical href in the map, and break stops after the
                                        // first matching area.
                                        rectstr = rectstr.Replace(ahref2, hr1 + ymap2);
                                        break;
                                    }
                                }
                                mx1 = mx1.NextMatch();
                            }
                            // Saves the map after each article so each replaced href is kept.
                            int upmap2 = E_eacheditionbll.Update_pagemap(rectstr, editionid); 
                        }
                        dr3.Close();
                        dr3.Dispose();
                    }
                    dr2.Close();
                    dr2.Dispose();

                    
                }

            }
            dr.Close();
            dr.Dispose();
            // Reached only if no row threw; any exception stops the request before this message.
            Response.Write("数据升级完成！");
        }
    }
}
