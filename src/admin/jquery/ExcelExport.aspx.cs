/*
 * Runs one Excel export for a template and issue number and reports the outcome as JSON. The
 * template id comes from form field muban (default 1) and the issue from qiid (default 0).
 * Mvc_excelbll.ToExport produces the export and returns an error message, the save path and an
 * export id. On success, a record of the export is inserted and the JSON carries the path with
 * success 1. On failure, the JSON carries the message with success 0.
 */
using System;
using System.Text;
using FeiShareLibrary;
namespace Obvavo.admin.jquery
{
    public partial class ExcelExport : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        public int Rec = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            string outmsg = "已导出";

            Mvcbll.Checklogin login = new Mvcbll.Checklogin();
            login.Admincheck();

            // Session.Timeout is in minutes, so 99999 keeps this session alive for roughly 69
            // days.
            Session.Timeout = 99999;
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);


            

            int tempid = 1;
            if (Request.Form["muban"] != null) tempid = Fun.Toint(Request.Form["muban"].ToString());
            int qishu = 0;
            if (Request.Form["qiid"] != null) qishu = Fun.Toint(Request.Form["qiid"].ToString());

            int issuccess = 1;

            string savepath = "";
            Mvcbll.Mvc_excelbll bll=new Mvcbll.Mvc_excelbll();
            if (issuccess == 1)
            {
                //导出
                string msg="";
                string exportid = "";
                 bool bolef=bll.ToExport(tempid, qishu, out msg, out savepath,out exportid);
                // When ToExport returns false, its message replaces the default text, and no
                // record is inserted.
                if (!bolef) {
                    issuccess = 0;
                    outmsg = msg;
                } else {
                    
                     string st_savepath = savepath;
                     string st_templetexlspath ="";
                     string st_savecount = Fun.Savedata + "/";
                     int i_success = 0;
                     int i_count = 0;
                     //addmin
                     int addminid = 2;
                     int st_state = 2;

                     // The export is logged with zero success and total counts, state 2, admin id
                     // 2, an empty template path, and the Savedata folder plus a slash as the save
                     // folder.
                     bll.Insert(exportid,st_savepath, st_templetexlspath, i_success, i_count, st_savecount, addminid, st_state);

                

                }
                
                
               
                
            }

           

            //0错误1正常
            if (issuccess == 0) {

                StringBuilder jsonBuilder2 = new StringBuilder();


                jsonBuilder2.Append("{\"classtable\": [ ");
                jsonBuilder2.Append("{ \"path\": \"" );
                jsonBuilder2.Append("" );
                jsonBuilder2.Append("\" }");
                // The error text is put straight into the msg string. Response.End then stops the
                // request, so the success JSON below is reached only when the export worked.
                jsonBuilder2.Append(" ],\"msg\":\"导出失败！错误：" + outmsg + "\" ,\"page\":0 ,\"success\":0 }");

                Response.Write(jsonBuilder2.ToString());
                jsonBuilder2 = null;
                Response.End();
            }

            StringBuilder jsonBuilder = new StringBuilder();


            jsonBuilder.Append("{\"classtable\": [ ");
            jsonBuilder.Append("{ \"path\": \"" + savepath + "\" }");
            // page reports Rec, which this page never assigns, so it is 0.
            jsonBuilder.Append(" ] ,\"msg\":\"导出成功！请至Excel管理下载Excel！\" ,\"page\":" + Rec.ToString() + " ,\"success\":1}");

            Response.Write(jsonBuilder.ToString());
            jsonBuilder = null;



            Response.End();
        }

       
    }
}
