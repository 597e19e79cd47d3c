/*
 * Code-behind for registering an Excel file. Every request calls Verifi and limits the Upsmall1
 * upload control to the xls extension. On the first load, an "edit" action with a nonzero id only
 * swaps the Add button for Edit and writes the action and id into hidden fields. Add_Click insists
 * that the table name contains "sheet" and then inserts the record through Mvc_excelbll with fixed
 * starting status values.
 */
using System;
using System.Linq;
using System.Web.UI;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public partial class Exceladd : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("haosee");
            string Webd = this.Webd();
            Upsmall1.Webd = Webd;
            Upsmall1.Extname = "xls";
            if (!IsPostBack)
            {
                //**客户端验证start
                Add.Attributes.Add("onclick", "return checkform();");
                //**客户端验证end
                
                string action = "";
                if (Request.QueryString["action"] != null)
                {
                    action = Request.QueryString["action"].ToString();

                }
                int id = 0;
                if (Request.QueryString["id"] != null)
                {
                    id = int.Parse(Request.QueryString["id"].ToString());
                }
                string sql = "";
                Literal1.Text = "EXCEL数据文件添加";
                Edit.Visible = false;
                // Both conditions are needed, so a missing or zero id keeps the add layout.
                if (action == "edit" && id != 0)
                {
                    Literal1.Text = "EXCEL数据文件修改";
                    Add.Visible = false;
                    Edit.Visible = true;
                    action_txt.Value = "edit";
                    id_txt.Value = id.ToString();
                    
                }
            }
        }
        protected void Add_Click(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("haoadd");
            string excelname = excelname_txt.Text;
            string excelfile = Upsmall1.Picsmall;
            string tablename = tablename_txt.Text;
            string filedir = filedir_txt.Text;
            // The test ignores case, so "Sheet1" or "SHEET2" pass, while "data" gets the message;
            // Response.End then stops the request before the insert.
            if (!tablename.ToLower().Contains("sheet"))
            {
                Response.Write("自定义表名称需要含有Sheet字样！ <a href=\"javascript:history.go(-1);\">返回</a>");
                Response.End();
            }
            // A new record always starts with isdata and isimport at 0 and exceltype and exceleg
            // at 1; Exceledit later carries these values through its hidden fields.
            int isdata = 0;
            int isimport = 0;            
            int exceltype = 1;
            int exceleg = 1;
            Mvcbll.Mvc_excelbll bll1 = new Mvcbll.Mvc_excelbll();
            bll1.Insert(excelname, excelfile, tablename, isdata, isimport, filedir, exceltype, exceleg);
            // Navigating back to Exceladd.aspx gives a fresh, empty form.
            Response.Write("<script>alert('EXCEL数据表添加成功！');this.location.href='Exceladd.aspx';</script>");
        }
        protected string Webd()
        {

            return FeiShareLibrary.Fun.Webdirectory;
        }        
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }
    }
}
