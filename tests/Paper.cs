using System;

namespace Tests
{
    /// <summary>
    /// A shown issue put straight into the database, as the management pages publish one: two
    /// pages, two articles on the first (the first in two parts, split by a page break) and one on
    /// the second, all in one section. Titles end with the tag, so each test's issue is its own.
    /// </summary>
    public class Paper
    {
        public readonly DateTime Date;
        public readonly string Tag, Path;
        public readonly int Id, Page1, Page2, Class;
        public readonly int[] News = new int[3];

        public Paper(string date, string tag)
        {
            Date = DateTime.Parse(date);
            Tag = tag;
            Path = "/content/" + Date.ToString("yyyy-MM") + "/" + Date.ToString("dd");
            Site.Sql("insert into e_eachqi (totalqi,nowyear,nowmonth,nowday,issuedate,isshow,qiname) values (" + Date.DayOfYear + "," + Date.Year + "," + Date.Month + "," + Date.Day + ",'" + date + "',1,N'刊" + tag + "')");
            Id = Site.Scalar("select max(id) from e_eachqi");
            Page1 = Edition(1, "要闻" + tag);
            Page2 = Edition(2, "体育" + tag);
            Site.Sql("insert into e_class (classname,classen,parentid,depth,parentpath) values (N'栏目" + tag + "','c" + tag + "',0,0,'0')");
            Class = Site.Scalar("select max(id) from e_class");
            News[0] = Article("头条" + tag, "<p>上半" + tag + "</p><!-- pagebreak --><p>下半" + tag + "</p>", Page1, 5);
            News[1] = Article("二条" + tag, "<p>二条正文" + tag + "</p>", Page1, 9);
            News[2] = Article("球赛" + tag, "<p>球赛正文" + tag + "</p>", Page2, 1);
        }

        int Edition(int number, string title)
        {
            Site.Sql("insert into e_eachedition (qiid,numberid,pagetitle,pagepic,pagepdf) values (" + Id + "," + number + ",N'" + title + "','Savedata/p" + number + ".jpg','Savedata/p" + number + ".pdf')");
            return Site.Scalar("select max(id) from e_eachedition");
        }

        int Article(string title, string content, int page, int hits)
        {
            Site.Sql("insert into mvc_info (title,[content],author,hits,isshow) values (N'" + title + "',N'" + content + "',N'记者" + Tag + "'," + hits + ",1)");
            int info = Site.Scalar("select max(id) from mvc_info");
            Site.Sql("insert into e_news (infoid,classid,qiid,issuedate) values (" + info + "," + Class + "," + Id + ",'" + Date.ToString("yyyy-MM-dd") + "')");
            int id = Site.Scalar("select max(id) from e_news");
            Site.Sql("insert into e_newsban (newsid,editionid) values (" + id + "," + page + ")");
            return id;
        }

        /// <summary>The address of a page (edition) of the issue.</summary>
        public string PageUrl(int page, string name) { return Path + "/edition" + page + "_" + name + ".html"; }
    }
}
