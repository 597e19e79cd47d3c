/*
 * Loads the first sheet of an uploaded Excel file into a SQL Server table and reports the outcome
 * as JSON. The excel record is looked up by id, taken from the query string and overridden by form
 * field id when both are given. The file path stored in the record is prefixed with Webdirectory
 * when that is set. After the file is found and its extension checked,
 * Mvccom.ExcelToSqlserver.Todata copies Sheet1 into the record's Tablename. The record is then
 * marked with Isdata 1, which ExceltoImport requires before importing.
 */
using System;
using System.Text;
using FeiShareLibrary;
using System.Data.SqlClient;
namespace Obvavo.admin.jquery
{
    public partial class ExceltoSqlserver : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        public int Rec = 0;
        public int Excelid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            string outmsg = "excel格式错误。";

            Mvcbll.Checklogin login = new Mvcbll.Checklogin();
            login.Admincheck();

            int newid2 = 0;
            if (Request.QueryString["id"] != null) newid2 = Fun.Toint(Request.QueryString["id"].ToString());
            // Reading the form second means a posted id wins over one in the query string.
            if (Request.Form["id"] != null) newid2 = Fun.Toint(Request.Form["id"].ToString());
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);


            int issuccess = 1;
            Mvcbll.Mvc_excelbll bll = new Mvcbll.Mvc_excelbll();
            Mvcmode.Mvc_excel model = bll.Mvcexcel(newid2);
            // A record already marked as loaded is not loaded again; the flag makes the page skip
            // Todata.
            if (model.Isdata == 1) issuccess = 0;

            string urlpath = model.Excelfile;
            string path = urlpath;

            // With no Webdirectory set, the stored path is mapped as it is.
            if (!string.IsNullOrEmpty(Fun.Webdirectory))
            {
                path = Fun.Webdirectory  + urlpath;
            }

            string uploadFileExt = "";
            if (System.IO.File.Exists(Server.MapPath(path)))
            {
                // The extension is lower-cased first, so .XLS and .Xlsx pass as well.
                uploadFileExt = System.IO.Path.GetExtension(path).ToLower();

                if (uploadFileExt != ".xls" && uploadFileExt != ".xlsx")
                { issuccess = 0; outmsg = "excel格式错误：非.xls或者.xlsx格式！"; }

                if (issuccess == 1)
                {

                    Mvccom.ExcelToSqlserver excel = new Mvccom.ExcelToSqlserver();
                    //Excel到Sqlserver
                    bool bolef = excel.Todata(Server.MapPath(path), model.Tablename, "Sheet1");
                    if (!bolef)
                    {
                        issuccess = 0;
                        outmsg = "已存在sheet表名称："+model.Tablename+" ！请修改Sheet表名称，再操作。";
                    }else
                    {
                        //修改标记
                        bll.UpdateIsdata(1,model.Id);
                    }


                }


            }
            else
            {
                // A missing file sets its own message, replacing any earlier one.
                issuccess = 0; outmsg = "找不到excel文件！";
            }

            //0错误1正常
            if (issuccess == 0)
            {
                //发生错误
                StringBuilder jsonBuilder2=new StringBuilder();


                jsonBuilder2.Append("{\"classtable\": [ ");
                jsonBuilder2.Append("{ \"upfile\": \"");
                // The error reply echoes the stored path and the detected extension, which stays
                // empty when the file was not found.
                jsonBuilder2.Append(urlpath + " ext:" + uploadFileExt);
                jsonBuilder2.Append("\" }");
                jsonBuilder2.Append(" ],\"msg\":\"入库失败！原因：" + outmsg + "\" ,\"page\":0 ,\"success\":0 }");

                Response.Write(jsonBuilder2.ToString());
                jsonBuilder2 = null;
                // Response.End stops the request here, so the success JSON is written only when
                // every step passed.
                Response.End();
            }

            StringBuilder jsonBuilder=new StringBuilder();


            jsonBuilder.Append("{\"classtable\": [ ");
            jsonBuilder.Append("{ \"upfile\": \"");
            jsonBuilder.Append(urlpath );
            jsonBuilder.Append("\" }");
            jsonBuilder.Append(" ] ,\"msg\":\"入库成功！\" ,\"page\":" + Rec.ToString() + " ,\"success\":1}");

            Response.Write(jsonBuilder.ToString());
            jsonBuilder = null;



            Response.End();
        }



    }
}
