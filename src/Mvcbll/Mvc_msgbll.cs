/*
 * Lists, stores, updates and deletes guestbook messages in mvc_msg. Insert stores each message
 * with isreply and isshow at 0, and Update sets those two flags. Pagelist counts and pages only
 * messages with isshow=1, so a message appears there only after Update shows it. Pagelist passes
 * the page count to Showpage.morepages to build the pagemsg text. Del removes the message's
 * mvc_msgreply rows before the message itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using FeiShareLibrary;
using Mvccom;
using Mvcmode;

namespace Mvcbll
{
    /// <summary>The guestbook (mvc_msg).</summary>
    public class Mvc_msgbll
    {
        /// <summary>
        /// One page (20 a page, newest first) of the messages the management area set to show;
        /// the page number comes from page, or from the query's pg when page is 0.
        /// </summary>
        public void Pagelist(int page, string pagename, int type, out List<Mvc_msg> list, out int total, out string pagemsg)
        {
            const int pagesize = 20;
            // The query string pg is read only when page is below 1; anything still below 1
            // becomes page 1.
            if (page < 1) page = Fun.Toint(HttpContext.Current.Request.QueryString["pg"]);
            if (page < 1) page = 1;
            // list is created here, so the caller gets a new list even when the page is empty.
            list = new List<Mvc_msg>();
            // total counts only shown messages, matching the isshow=1 filter of the page query.
            total = DB.ExecuteScalar("select count(id) from mvc_msg where isshow=1", null);
            SqlParameter[] p = { new SqlParameter("@first", SqlDbType.Int), new SqlParameter("@last", SqlDbType.Int) };
            // Page 2 covers rows 21 to 40 of the newest-first numbering.
            p[0].Value = (page - 1) * pagesize + 1;
            p[1].Value = page * pagesize;
            using (DataTable tb = DB.ExecuteReader("select * from (select id,contact,email,company,companyurl,fromtxt,tel,des,isreply,addtime,row_number() over (order by id desc) as rownum from mvc_msg where isshow=1) t where rownum between @first and @last order by rownum", p))
            {
                foreach (DataRow r in tb.Rows)
                {
                    Mvc_msg m = new Mvc_msg();
                    m.Id = Fun.Toint(r["id"].ToString());
                    m.Contact = r["contact"].ToString();
                    m.Email = r["email"].ToString();
                    m.Company = r["company"].ToString();
                    m.Companyurl = r["companyurl"].ToString();
                    m.Fromtxt = r["fromtxt"].ToString();
                    m.Tel = r["tel"].ToString();
                    m.Des = r["des"].ToString();
                    // A null isreply reads as false instead of reaching Convert.ToBoolean, which
                    // fails on DBNull.
                    m.Isreply = r["isreply"] != DBNull.Value && Convert.ToBoolean(r["isreply"]);
                    m.Addtime = Fun.Totime(r["addtime"].ToString());
                    list.Add(m);
                }
            }
            // Rounds up: 41 shown messages give 3 pages, 40 give 2, and none gives 0.
            int count = (total + pagesize - 1) / pagesize;
            pagemsg = new Showpage().morepages(pagename, count, total, page, pagesize, "");
        }

        /// <summary>Stores a message, hidden until the management area shows it; 1 when stored.</summary>
        public int Insert(string contact, string email, string cityname, string company, string companyurl, string fromtxt, string tel, string des, string userip, string sessionid, int classid)
        {
            SqlParameter[] p =
            {
                new SqlParameter("@contact", SqlDbType.NVarChar, 50), new SqlParameter("@email", SqlDbType.VarChar, 100),
                new SqlParameter("@cityname", SqlDbType.NVarChar, 50), new SqlParameter("@company", SqlDbType.NVarChar, 100),
                new SqlParameter("@companyurl", SqlDbType.VarChar, 200), new SqlParameter("@fromtxt", SqlDbType.NVarChar, 50),
                new SqlParameter("@tel", SqlDbType.VarChar, 50), new SqlParameter("@des", SqlDbType.NText),
                new SqlParameter("@userip", SqlDbType.VarChar, 50), new SqlParameter("@sessionid", SqlDbType.VarChar, 100)
            };
            // Each text is passed through Fun.left with the same length as its parameter size; des
            // is NText and goes in as given.
            p[0].Value = Fun.left(contact, 50);
            p[1].Value = Fun.left(email, 100);
            p[2].Value = Fun.left(cityname, 50);
            p[3].Value = Fun.left(company, 100);
            p[4].Value = Fun.left(companyurl, 200);
            p[5].Value = Fun.left(fromtxt, 50);
            p[6].Value = Fun.left(tel, 50);
            p[7].Value = des;
            p[8].Value = Fun.left(userip, 50);
            p[9].Value = Fun.left(sessionid, 100);
            return DB.ExecuteNonQuery("insert into mvc_msg (contact,email,cityname,company,companyurl,fromtxt,tel,des,userip,isreply,isshow,sessionid,addtime) values (@contact,@email,@cityname,@company,@companyurl,@fromtxt,@tel,@des,@userip,0,0,@sessionid,getdate())", p);
        }

        /// <summary>Sets whether the message has been answered and whether it is shown.</summary>
        public void Update(int id, int isreply, int isshow)
        {
            SqlParameter[] p = { new SqlParameter("@isreply", SqlDbType.Bit), new SqlParameter("@isshow", SqlDbType.Bit), new SqlParameter("@id", SqlDbType.Int) };
            // Any nonzero int sets its bit, so 2 counts as true just like 1.
            p[0].Value = isreply != 0; p[1].Value = isshow != 0; p[2].Value = id;
            DB.ExecuteNonQuery("update mvc_msg set isreply=@isreply,isshow=@isshow where id=@id", p);
        }

        /// <summary>Deletes a message with its replies.</summary>
        public int Del(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            // Replies go first, matched on msgid, so none is left behind for a deleted message id.
            DB.ExecuteNonQuery("delete from mvc_msgreply where msgid=@id", p);
            // A new array with a new SqlParameter is built for the second command rather than
            // reusing the first one.
            p = new SqlParameter[] { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            // Returns only the count of message rows deleted, not the count of replies.
            return DB.ExecuteNonQuery("delete from mvc_msg where id=@id", p);
        }
    }
}
