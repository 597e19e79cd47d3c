/*
 * Code-behind for editing or deleting one mvc_excel record, chosen by the id query string. With
 * action "del" and a nonzero id, Page_Load checks the "haodel" key, deletes through
 * Mvc_excelbll.Del and ends the response after a redirect script. Otherwise Showdata fills the
 * form and copies isdata, isimport, exceltype and exceleg into hidden fields, because the form has
 * no inputs for them. Edit_Click reads those hidden values back, so Update writes them unchanged
 * along with the edited name, file, table name and directory.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web.UI;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public partial class Exceledit : System.Web.UI.Page
    {
        /// <summary>
        /// These public fields are set only inside Showdata, on the first load; on postbacks they
        /// keep their initial values.
        /// </summary>
        public int isdata = 0;
        public int isimport = 0;
        public string upfile;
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
                
                //如果是修改，先取得数据的指定列值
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
                
                // Response.End aborts the request, so nothing below runs after a delete.
                if (action == "del" && id != 0)
                {
                    Mvcbll.Mvc_adminjbbll.Verifi("haodel", "Excelmanage.aspx");
                    Mvcbll.Mvc_excelbll bll1 = new Mvcbll.Mvc_excelbll();
                    int deln = bll1.Del(id);
                    Response.Write("<script>alert('EXCEL数据文件删除成功！');this.location.href='Excelmanage.aspx';</script>");
                    Response.End();
                }


                   // This runs for any first load that is not a delete; with id 0 or an unknown
                   // id, Showdata finds no row and the form stays empty.
                   Literal1.Text = "EXCEL数据表修改";
                    Showdata(id);
               
            }
        }
        protected void Showdata(int id)
        {
            string sql = "select a.excelname,a.tablename,a.excelfile,a.isdata,a.isimport,a.filedir,a.exceltype,a.exceleg from mvc_excel a  where a.id=@id ";
            SqlParameter[] parameters = { new SqlParameter("@id", SqlDbType.Int, 0) };
            parameters[0].Value = id;
            SqlDataReader dr = DB.DataReader(sql, parameters);
            if (dr.Read())
            {
                // id_txt is filled only when the row exists, and Edit_Click takes the id from it.
                id_txt.Value = id.ToString();
                Upsmall1.Picsmall = dr["excelfile"].ToString();
                upfile = dr["excelfile"].ToString();
                excelname_txt.Text = dr["excelname"].ToString();
                tablename_txt.Text = dr["tablename"].ToString();
                // The flags go through Fun.Toint before being stored, so the hidden fields hold
                // its integer form of the column values.
                isdata = Fun.Toint(dr["isdata"].ToString());
                isimport = Fun.Toint(dr["isimport"].ToString());
                isdata_txt.Value = isdata.ToString() ;
                isimport_txt.Value = isimport.ToString();
                filedir_txt.Text = dr["filedir"].ToString();
                int exceltype = Fun.Toint(dr["exceltype"].ToString());
                int exceleg = Fun.Toint(dr["exceleg"].ToString());
                exceltype_txt.Value = exceltype.ToString();
                exceleg_txt.Value = exceleg.ToString();

            }
            dr.Close();
            dr.Dispose();
        }
        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("haoedit");
            int id = Fun.Toint(id_txt.Value);
            string excelname = excelname_txt.Text;
            string excelfile = Upsmall1.Picsmall;
            string tablename = tablename_txt.Text;
            string filedir = filedir_txt.Text;
            // The same case-insensitive "sheet" rule as on the add page; a failing name ends the
            // request before Update.
            if (!tablename.ToLower().Contains("sheet"))
            {
                Response.Write("自定义表名称需要含有Sheet字样！ <a href=\"javascript:history.go(-1);\">返回</a>");
                Response.End();
            }
            int isdata =0;
            int isimport =0;

            // The status and type values come from the hidden fields written by Showdata, so an
            // edit keeps them as they were loaded.
            isdata = Fun.Toint(isdata_txt.Value);
            isimport = Fun.Toint(isimport_txt.Value);
            int exceltype = 1;
            int exceleg = 1;
            exceltype = Fun.Toint(exceltype_txt.Value);
            exceleg = Fun.Toint(exceleg_txt.Value);
            
            Mvcbll.Mvc_excelbll bll1 = new Mvcbll.Mvc_excelbll();
            // The id goes last, after the same field order that Insert uses.
            bll1.Update(excelname, excelfile, tablename, isdata, isimport, filedir, exceltype, exceleg, id);
            Response.Write("<script>alert('EXCEL数据文件修改成功！');this.location.href='Excelmanage.aspx';</script>");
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
