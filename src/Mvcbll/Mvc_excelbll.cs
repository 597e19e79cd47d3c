using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using FeiShareLibrary;
using Mvcmode;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Mvcbll
{
    /// <summary>
    /// Excel files (mvc_excel) and the article layout they share: one row an article, with the
    /// columns totalqi (the number), numberid (its page), maintitle, subtitle, author,
    /// content, bkfilename (the original's code) and bak (a remark).
    /// </summary>
    public class Mvc_excelbll
    {
        static readonly string[] columns = { "totalqi", "numberid", "maintitle", "subtitle", "author", "content", "bkfilename", "bak" };

        static SqlParameter P(string name, SqlDbType type, object value)
        {
            SqlParameter p = new SqlParameter(name, type);
            p.Value = value ?? "";
            return p;
        }

        static SqlParameter[] Fields(string excelname, string excelfile, string tablename, int isdata, int isimport, string filedir, int exceltype, int exceleg)
        {
            return new SqlParameter[] {
                P("@excelname", SqlDbType.NVarChar, excelname), P("@excelfile", SqlDbType.VarChar, excelfile), P("@tablename", SqlDbType.VarChar, tablename),
                P("@isdata", SqlDbType.TinyInt, isdata), P("@isimport", SqlDbType.TinyInt, isimport), P("@filedir", SqlDbType.VarChar, filedir),
                P("@exceltype", SqlDbType.TinyInt, exceltype), P("@exceleg", SqlDbType.TinyInt, exceleg) };
        }

        public void Insert(string excelname, string excelfile, string tablename, int isdata, int isimport, string filedir, int exceltype, int exceleg)
        {
            DB.ExecuteNonQuery("insert into mvc_excel (excelname,excelfile,tablename,isdata,isimport,filedir,exceltype,exceleg,addtime)"
                + " values (@excelname,@excelfile,@tablename,@isdata,@isimport,@filedir,@exceltype,@exceleg,getdate())",
                Fields(excelname, excelfile, tablename, isdata, isimport, filedir, exceltype, exceleg));
        }

        public void Update(string excelname, string excelfile, string tablename, int isdata, int isimport, string filedir, int exceltype, int exceleg, int id)
        {
            List<SqlParameter> p = new List<SqlParameter>(Fields(excelname, excelfile, tablename, isdata, isimport, filedir, exceltype, exceleg));
            p.Add(P("@id", SqlDbType.Int, id));
            DB.ExecuteNonQuery("update mvc_excel set excelname=@excelname,excelfile=@excelfile,tablename=@tablename,isdata=@isdata,isimport=@isimport,"
                + "filedir=@filedir,exceltype=@exceltype,exceleg=@exceleg where id=@id", p.ToArray());
        }

        /// <summary>Deletes the record and its file; the table read from it stays.</summary>
        public int Del(int id)
        {
            Mvc_excel m = Mvcexcel(id);
            if (m.Excelfile != "")
            {
                string path = HttpContext.Current.Server.MapPath(Fun.Webdirectory + m.Excelfile);
                if (File.Exists(path)) File.Delete(path);
            }
            return DB.ExecuteNonQuery("delete from mvc_excel where id=@id", new SqlParameter[] { P("@id", SqlDbType.Int, id) });
        }

        /// <summary>The record; an empty one (Id 0) when there is none.</summary>
        public Mvc_excel Mvcexcel(int id)
        {
            Mvc_excel m = new Mvc_excel { Excelname = "", Excelfile = "", Tablename = "", Filedir = "" };
            using (DataTable tb = DB.ExecuteReader("select id,excelname,excelfile,tablename,isdata,isimport,filedir,exceltype,exceleg,addtime from mvc_excel where id=@id",
                new SqlParameter[] { P("@id", SqlDbType.Int, id) }))
            {
                if (tb.Rows.Count == 0) return m;
                DataRow r = tb.Rows[0];
                m.Id = Fun.Toint(r["id"].ToString());
                m.Excelname = r["excelname"].ToString();
                m.Excelfile = r["excelfile"].ToString();
                m.Tablename = r["tablename"].ToString();
                m.Isdata = Fun.Toint(r["isdata"].ToString());
                m.Isimport = Fun.Toint(r["isimport"].ToString());
                m.Filedir = r["filedir"].ToString();
                m.Exceltype = Fun.Toint(r["exceltype"].ToString());
                m.Exceleg = Fun.Toint(r["exceleg"].ToString());
                m.Addtime = Fun.Totime(r["addtime"].ToString());
            }
            return m;
        }

        public void UpdateIsdata(int isdata, int id)
        {
            DB.ExecuteNonQuery("update mvc_excel set isdata=@v where id=@id", new SqlParameter[] { P("@v", SqlDbType.TinyInt, isdata), P("@id", SqlDbType.Int, id) });
        }

        public void UpdateIsimport(int isimport, int id)
        {
            DB.ExecuteNonQuery("update mvc_excel set isimport=@v where id=@id", new SqlParameter[] { P("@v", SqlDbType.TinyInt, isimport), P("@id", SqlDbType.Int, id) });
        }

        static string Col(DataRow r, string name)
        {
            return r.Table.Columns.Contains(name) ? r[name].ToString().Trim() : "";
        }

        /// <summary>
        /// Adds the rows of the record's table as shown articles of the issues their totalqi
        /// names, on the page numberid when the issue has it. errcode lists, comma separated, the
        /// issue numbers that no issue has (their rows are left out). False, with the error in
        /// errcode, when the table cannot be read.
        /// </summary>
        public bool ToImportData(Mvc_excel model, out string errcode)
        {
            errcode = "";
            DataTable tb;
            try
            {
                tb = DB.ExecuteReader("select * from [" + model.Tablename.Replace("]", "]]") + "]", null);
            }
            catch (Exception ex)
            {
                errcode = ex.Message;
                return false;
            }
            E_newsbll newsbll = new E_newsbll();
            foreach (DataRow r in tb.Rows)
            {
                string totalqi = Col(r, "totalqi");
                DataTable qi = DB.ExecuteReader("select id,issuedate from e_eachqi where totalqi=@totalqi", new SqlParameter[] { P("@totalqi", SqlDbType.Int, Fun.Toint(totalqi)) });
                if (qi.Rows.Count == 0)
                {
                    if (("," + errcode + ",").IndexOf("," + totalqi + ",") < 0) errcode += (errcode == "" ? "" : ",") + totalqi;
                    continue;
                }
                int qiid = Fun.Toint(qi.Rows[0]["id"].ToString());
                DateTime issuedate = Fun.Totime(qi.Rows[0]["issuedate"].ToString());
                int editionid = DB.ExecuteScalar("select min(id) from e_eachedition where qiid=@qiid and numberid=@numberid",
                    new SqlParameter[] { P("@qiid", SqlDbType.Int, qiid), P("@numberid", SqlDbType.Int, Fun.Toint(Col(r, "numberid"))) });
                DB.ExecuteNonQuery("insert into mvc_info (title,subtitle,author,[content],doccode,bak,isshow,addtime,edittime) values (@title,@subtitle,@author,@content,@doccode,@bak,1,getdate(),getdate())",
                    new SqlParameter[] { P("@title", SqlDbType.NVarChar, Col(r, "maintitle")), P("@subtitle", SqlDbType.NVarChar, Col(r, "subtitle")),
                        P("@author", SqlDbType.NVarChar, Col(r, "author")), P("@content", SqlDbType.NText, Col(r, "content")),
                        P("@doccode", SqlDbType.VarChar, Col(r, "bkfilename")), P("@bak", SqlDbType.NVarChar, Col(r, "bak")) });
                newsbll.Insert(0, 0, Mvc_info.Topid(), qiid, issuedate, editionid.ToString());
            }
            return true;
        }

        /// <summary>
        /// Writes the articles of an issue in the import layout (template 1, the only one) to
        /// Savedata/excel/qi{totalqi}_{time}.xlsx: savepath is that address below the web
        /// directory, exportid the file's name. False, with the reason in msg, for another
        /// template or an issue that does not exist.
        /// </summary>
        public bool ToExport(int tempid, int qiid, out string msg, out string savepath, out string exportid)
        {
            msg = savepath = exportid = "";
            if (tempid != 1)
            {
                msg = "导出模板不存在";
                return false;
            }
            if (DB.ExecuteScalar("select count(id) from e_eachqi where id=@id", new SqlParameter[] { P("@id", SqlDbType.Int, qiid) }) == 0)
            {
                msg = "刊期不存在";
                return false;
            }
            int totalqi = DB.ExecuteScalar("select totalqi from e_eachqi where id=@id", new SqlParameter[] { P("@id", SqlDbType.Int, qiid) });
            string sql = "select b.title,b.subtitle,b.author,b.[content],b.doccode,b.bak,(select min(d.numberid) from e_newsban c inner join e_eachedition d on c.editionid=d.id where c.newsid=a.id) as numberid"
                + " from e_news a inner join mvc_info b on a.infoid=b.id where a.qiid=@qiid order by a.id";
            XSSFWorkbook book = new XSSFWorkbook();
            ISheet sheet = book.CreateSheet("Sheet1");
            IRow head = sheet.CreateRow(0);
            for (int c = 0; c < columns.Length; c++)
                head.CreateCell(c).SetCellValue(columns[c]);
            using (DataTable tb = DB.ExecuteReader(sql, new SqlParameter[] { P("@qiid", SqlDbType.Int, qiid) }))
                for (int i = 0; i < tb.Rows.Count; i++)
                {
                    DataRow r = tb.Rows[i];
                    string[] v = { totalqi.ToString(), Fun.Toint(r["numberid"].ToString()).ToString(), r["title"].ToString(), r["subtitle"].ToString(),
                        r["author"].ToString(), r["content"].ToString(), r["doccode"].ToString(), r["bak"].ToString() };
                    IRow row = sheet.CreateRow(i + 1);
                    for (int c = 0; c < v.Length; c++)
                        row.CreateCell(c).SetCellValue(v[c]);
                }
            exportid = "qi" + totalqi + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
            savepath = Fun.Savedata + "/excel/" + exportid + ".xlsx";
            string real = HttpContext.Current.Server.MapPath(Fun.Webdirectory + savepath);
            Directory.CreateDirectory(Path.GetDirectoryName(real));
            using (FileStream fs = File.Create(real))
                book.Write(fs);
            return true;
        }
    }
}
