/*
 * Imports the data of one uploaded Excel record and reports the outcome as JSON. The record comes
 * from Mvcexcel using the id in form field id. Its sheet must already be loaded into a table
 * (Isdata 1, as ExceltoSqlserver sets), and it must not already be marked imported (Isimport 1).
 * ToImportData then does the work and fills errcode. False means the import stopped; true with
 * text means some records were not imported; true with an empty errcode marks the record as
 * imported. Each outcome writes its own JSON and ends the request.
 */
using System;
using System.Text;
using FeiShareLibrary;
using System.Data.SqlClient;
using Mvcbll;
namespace Obvavo.admin.jquery
{
    public partial class ExceltoImport : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        public int Rec = 0;
        public int Excelid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            string outmsg = "已导入";

            Mvcbll.Checklogin login = new Mvcbll.Checklogin();
            login.Admincheck();

            int newid2 = 0;
            if (Request.Form["id"] != null) newid2 = Fun.Toint(Request.Form["id"].ToString());
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);


            int issuccess = 1;



            Mvcbll.Mvc_excelbll bll = new Mvcbll.Mvc_excelbll();
            Mvcmode.Mvc_excel model = bll.Mvcexcel(newid2);
            // A record whose Excel data has not been loaded into a table is refused, as is one
            // already imported. Either check sets the flag, and outmsg keeps its default text.
            if (model.Isdata == 0){
               issuccess = 0;
            }
            if (model.Isimport == 1)
            {
                issuccess = 0;
            }


            // tablename is read before the import so every reply, success or failure, can name the
            // table.
            string tablename = model.Tablename;
            

            if (issuccess == 1)
            {
                string errcode = "";
                bool bolef = bll.ToImportData(model, out errcode);
                if (!bolef)
                {
                    issuccess = 0;
                    // When the import stops, the reply names the table and the error from
                    // ToImportData.
                    outmsg = "导入中断！ 表名：" + tablename + " 错误：" + errcode;
                }
                else
                {
                    // A partial import answers with success 0 and leaves Isimport unset, so the
                    // same record passes the checks above if sent again.
                    if (errcode != "")
                    {
                        StringBuilder jsonBuilder2 = new StringBuilder();


                        jsonBuilder2.Append("{\"classtable\": [ ");
                        jsonBuilder2.Append("{ \"tablename\": \"" + tablename + "\" }");
                        jsonBuilder2.Append(" ],\"msg\":\"部分导入成功！未导入刊期总期数记录：" + errcode + "\" ,\"page\":0 ,\"success\":0 }");

                        Response.Write(jsonBuilder2.ToString());
                        jsonBuilder2 = null;
                        // Ending here stops the partial-import reply from being followed by the
                        // success JSON.
                        Response.End();
                    }
                    else
                    {
                        //修改标记
                        bll.UpdateIsimport(1,model.Id);
                    }
                }




            }

            //0错误1正常
            if (issuccess == 0)
            {

                StringBuilder jsonBuilder2 = new StringBuilder();


                jsonBuilder2.Append("{\"classtable\": [ ");
                jsonBuilder2.Append("{ \"tablename\": \"" + tablename + "\" }");
                jsonBuilder2.Append(" ],\"msg\":\"导入失败！原因：" + outmsg + "\" ,\"page\":0 ,\"success\":0 }");

                Response.Write(jsonBuilder2.ToString());
                jsonBuilder2 = null;
                // Ending here keeps the success JSON below from also being written.
                Response.End();
            }

            StringBuilder jsonBuilder = new StringBuilder();


            jsonBuilder.Append("{\"classtable\": [ ");
            jsonBuilder.Append("{ \"tablename\": \"" + tablename + "\" }");
            
            // page reports Rec, which this page never assigns, so it is 0.
            jsonBuilder.Append(" ] ,\"msg\":\"导入成功！请至内容管理检查数据是否完整！\" ,\"page\":" + Rec.ToString() + " ,\"success\":1}");

            Response.Write(jsonBuilder.ToString());
            jsonBuilder = null;



            Response.End();
        }
    }
}
