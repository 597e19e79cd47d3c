using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>PDF text-extraction tasks (e_pdf).</summary>
    public class E_pdfbll
    {
        /// <summary>Adds a task, not yet extracted; returns its id. addman (who added it) has no column and is not kept.</summary>
        public int Insert(int qiid, int editionid, string pname, string pcontent, string pdfpath, string textpath, int addman)
        {
            SqlParameter[] p =
            {
                new SqlParameter("@qiid", SqlDbType.Int), new SqlParameter("@editionid", SqlDbType.Int), new SqlParameter("@pname", SqlDbType.NVarChar, 100),
                new SqlParameter("@pcontent", SqlDbType.NText), new SqlParameter("@pdfpath", SqlDbType.VarChar, 200), new SqlParameter("@textpath", SqlDbType.VarChar, 200)
            };
            p[0].Value = qiid;
            p[1].Value = editionid;
            p[2].Value = pname ?? "";
            p[3].Value = pcontent ?? "";
            p[4].Value = pdfpath ?? "";
            p[5].Value = textpath ?? "";
            return DB.ExecuteScalar("insert into e_pdf (qiid,editionid,pname,pcontent,pdfpath,isextract,textpath,addtime) values (@qiid,@editionid,@pname,@pcontent,@pdfpath,0,@textpath,getdate()); select @@identity", p);
        }

        /// <summary>
        /// Saves what the edit form holds: issue, page, name and PDF. The extracted text and its
        /// file (pcontent, textpath) stay as extraction left them; addman is not kept.
        /// </summary>
        public int Update(int qiid, int editionid, string pname, string pcontent, string pdfpath, string textpath, int addman, int id)
        {
            SqlParameter[] p =
            {
                new SqlParameter("@qiid", SqlDbType.Int), new SqlParameter("@editionid", SqlDbType.Int), new SqlParameter("@pname", SqlDbType.NVarChar, 100),
                new SqlParameter("@pdfpath", SqlDbType.VarChar, 200), new SqlParameter("@id", SqlDbType.Int)
            };
            p[0].Value = qiid;
            p[1].Value = editionid;
            p[2].Value = pname ?? "";
            p[3].Value = pdfpath ?? "";
            p[4].Value = id;
            return DB.ExecuteNonQuery("update e_pdf set qiid=@qiid,editionid=@editionid,pname=@pname,pdfpath=@pdfpath where id=@id", p);
        }

        /// <summary>Deletes a task with the text pieces and pictures taken from it; 1 when it was there.</summary>
        public int Del(int id)
        {
            foreach (string sql in new[] { "delete from e_pdfcon where pdfid=@id", "delete from e_pdfpic where pdfid=@id" })
            {
                SqlParameter[] q = { new SqlParameter("@id", SqlDbType.Int) };
                q[0].Value = id;
                DB.ExecuteNonQuery(sql, q);
            }
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            return DB.ExecuteNonQuery("delete from e_pdf where id=@id", p);
        }

        /// <summary>
        /// Stores the extracted text (as HTML) and the path of its text file, and the plain text
        /// as the page text (pagecontent) of the task's page, which the page search reads.
        /// </summary>
        public void UpdateText(string pcontent, string textpath, int id)
        {
            SqlParameter[] p = { new SqlParameter("@pcontent", SqlDbType.NText), new SqlParameter("@textpath", SqlDbType.VarChar, 200), new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = pcontent ?? "";
            p[1].Value = textpath ?? "";
            p[2].Value = id;
            DB.ExecuteNonQuery("update e_pdf set pcontent=@pcontent,textpath=@textpath where id=@id", p);
            SqlParameter[] q = { new SqlParameter("@text", SqlDbType.NText), new SqlParameter("@id", SqlDbType.Int) };
            q[0].Value = Fun.ClearHTML_ForMobile(pcontent);
            q[1].Value = id;
            DB.ExecuteNonQuery("update e_eachedition set pagecontent=@text where id=(select editionid from e_pdf where id=@id)", q);
        }

        /// <summary>Marks the task extracted (1) or not (0).</summary>
        public void UpdateIsextract(int isextract, int id)
        {
            SqlParameter[] p = { new SqlParameter("@isextract", SqlDbType.Bit), new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = isextract == 1;
            p[1].Value = id;
            DB.ExecuteNonQuery("update e_pdf set isextract=@isextract where id=@id", p);
        }

        /// <summary>Sends the text file to the browser as a download named name.txt.</summary>
        public void Filestream(string file, string name)
        {
            HttpResponse r = HttpContext.Current.Response;
            if (!File.Exists(file))
            {
                r.Write("文件不存在！");
                return;
            }
            r.Clear();
            r.ContentType = "text/plain";
            r.AddHeader("Content-Disposition", "attachment; filename=" + HttpUtility.UrlEncode(name) + ".txt");
            r.TransmitFile(file);
        }
    }
}
