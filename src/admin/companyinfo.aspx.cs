/*
 * Edits the company-information record with id 1. The first GET loads its seven fields into text
 * boxes and stores the id in a hidden field. The button handler checks the haoedit permission and
 * writes the boxes back with an update keyed on that hidden id. It then alerts and reloads the
 * page. The hidden id links the load to the save, so the update targets whatever id the field
 * holds at postback.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using FeiShareLibrary;
using Newtonsoft.Json.Linq;

namespace Obvavo.admin
{
    public partial class Companyinfo : System.Web.UI.Page
    {
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                string action = "";
                if (Request.QueryString["action"] != null)
                    action = Request.QueryString["action"].ToString();
                Literal1.Text = "公司信息修改";
                ////编辑
                Showdata(1);
            }
        }
        /// <summary>
        /// Reads one row by id. If no row matches, the text boxes keep their markup values and
        /// id_txt is left unset.
        /// </summary>
        protected void Showdata(int id)
        {
            string sqlstr = " select companyname,simname,address,postcode,tel,fax,email from mvc_companyinfo where id=" + id + " ";
            System.Data.SqlClient.SqlDataReader reader = DB.DataReader(sqlstr);
            if (reader.Read())
            {
                companyname_txt.Text = reader["companyname"].ToString();
                simname_txt.Text = reader["simname"].ToString();
                address_txt.Text = reader["address"].ToString();
                postcode_txt.Text = reader["postcode"].ToString();
                tel_txt.Text = reader["tel"].ToString();
                fax_txt.Text = reader["fax"].ToString();
                email_txt.Text = reader["email"].ToString();
                id_txt.Value = id.ToString();
            }
            // The reader is closed and disposed after the single Read, whether or not a row was
            // found.
            reader.Close();
            reader.Dispose();
        }

        protected void Edit_Click(object sender, EventArgs e)
        {
            //权限判断
            Mvcbll.Mvc_adminjbbll.Verifi("haoedit", null);

            // The id comes from the hidden field filled by Showdata, not from the query string.
            int id = Fun.Toint(id_txt.Value);
            string companyname = companyname_txt.Text;
            string simname = simname_txt.Text;
            string address = address_txt.Text;
            string postcode = postcode_txt.Text;
            string tel = tel_txt.Text;
            string fax = fax_txt.Text;
            string email = email_txt.Text;

            // The text values go in as SQL parameters, while the int id is concatenated into the
            // statement.
            string sqlstr = "update mvc_companyinfo set companyname=@companyname,simname=@simname,address=@address,postcode=@postcode,tel=@tel,fax=@fax,email=@email where id=" + id + " ";
            System.Data.SqlClient.SqlParameter[] sp = {
                new System.Data.SqlClient.SqlParameter("@companyname", companyname),
                new System.Data.SqlClient.SqlParameter("@simname", simname),
                new System.Data.SqlClient.SqlParameter("@address", address),
                new System.Data.SqlClient.SqlParameter("@postcode", postcode),
                new System.Data.SqlClient.SqlParameter("@tel", tel),
                new System.Data.SqlClient.SqlParameter("@fax", fax),
                new System.Data.SqlClient.SqlParameter("@email", email)
            };
            DB.ExecuteNonQuery(sqlstr, sp);
            // Reloading issues a fresh GET, so the boxes are refilled from the database with the
            // values just saved.
            Response.Write("<script>alert('修改成功！');this.location.href='Companyinfo.aspx';</script>");
        }

        /// <summary>
        /// Gives the markup the site's web directory from Fun.Webdirectory.
        /// </summary>
        protected string Webd()
        {
            return Fun.Webdirectory;
        }

    }
}
