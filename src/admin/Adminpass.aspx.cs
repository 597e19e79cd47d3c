/*
 * Lets the signed-in admin change their own password. The first request shows the username of the
 * account whose id is in Session["Id"]. Edit_Click takes the id from the session again, not from
 * the form, checks the new password value, updates mvc_admin and logs the change through
 * Mvc_logbll.
 */
using Mvcbll;
using System; 
using System.Data.SqlClient; 
using FeiShareLibrary;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Data;

namespace Obvavo.admin
{
	public class Adminpass : Page
	{

		protected void Page_Load(object sender, EventArgs e)
		{

            if (!IsPostBack)
			{ 
				string action="";
				if (Request.QueryString["action"]!=null)
				{
					action=Request.QueryString["action"].ToString();
				}

                Literal1.Text = "密码修改";
                // Session["Id"].ToString() throws when the session has no Id, so this page needs
                // it set.
                int id = Fun.Toint(Session["Id"].ToString());
                Showdata(id);

			}
		}


        /// <summary>
        /// Fills the username box and the hidden id field; nothing is filled when no row matches.
        /// </summary>
        protected void Showdata(int id)
        {
            string strSql="select adminuser,adminpass from mvc_admin where id=@id ";

            SqlParameter[] prams ={new SqlParameter("@id", SqlDbType.Int, 0)};
            prams[0].Value=id;
            using (SqlDataReader dataReader=DB.DataReader(strSql,prams))                
            {              
                
                if (dataReader.Read())          
                {
                    adminuser_txt.Text= dataReader["adminuser"].ToString();
                    id_txt.Value = id.ToString();

                }  
                dataReader.Close();
                dataReader.Dispose();

            }
        }

		 
         /// <summary>
         /// One character or fewer skips both the update and the log yet still writes the success
         /// alert; exactly 32 characters is hashed with Fun.Md5 and stored; any other length writes
         /// an error alert.
         /// </summary>
         protected void Edit_Click(object sender, System.EventArgs e)
			{

				int id = Fun.Toint(Session["Id"].ToString());
                string adminpass =Fun.userrep(adminpass_txt.Text.ToString());

                string editpass="";
				if (adminpass.Length>1){

					if (adminpass.Length!=32)
					{
                        Response.Write("<script>alert('密码输入非法！');this.location.href='Adminpass.aspx';</script>");
						// return rather than Response.End, so the page still renders after the
						// alert script.
						return;
					}
					editpass=Fun.Md5(adminpass);
				}
		
				//具体修改的方法实现	

                if (editpass != "")
                {
                // getdate() is evaluated by SQL Server, so editdate records the database server's
                // clock.
                string strSql="update mvc_admin set adminpass=@adminpass, editdate=getdate() where id=@id";

                SqlParameter[] prams ={new SqlParameter("@adminpass", SqlDbType.VarChar, 50),
										  new SqlParameter("@id", SqlDbType.Int, 0)};
				prams[0].Value= editpass;

				prams[1].Value=id;

				int result=DB.ExecuteNonQuery(strSql,prams);

					/////操作日志部分

                    string siteuserid = Session["Adminuser"].ToString();
					string rwurl=Request.RawUrl;
					// Same /login/ substitution of the logged URL as in the Adminmanage handlers.
					if (rwurl.Contains("/login/"))
					{
						rwurl=Fun.Webdirectory+ Fun.ManageDirectory;
					}

					string rwurrurl="";
					if (Request.UrlReferrer!=null)
					{
						rwurrurl=Request.UrlReferrer.ToString();
					}
				
					string logip=Fun.GetIP();

                    
                    string logText = "密码修改";
					Mvc_logbll.Insert(1,1,siteuserid,rwurl,rwurrurl,logText,logip);

                }

                Response.Write("<script>alert('修改成功！');this.location.href='Adminpass.aspx';</script>");	  	
				
 
				Response.End();
			}


		#region web网址获取
		protected string Webd()
		{
			string webdir=Fun.Webdirectory; //获取路径
			return webdir;
		}
		#endregion

		#region 验证密码强度
		/// <summary>
		/// A point each for a digit, a lowercase letter, an uppercase letter and a symbol; all four
		/// plus a length of 6 to 15 are needed, so "Pass1!" passes and "password" fails.
		/// </summary>
		protected bool Isregpass(string pass)
		{
			bool result =true;
			int nWeight =0;
			string tmpPassword;
			
			tmpPassword=pass;
			string Reg="[*0-9]";
			if (System.Text.RegularExpressions.Regex.IsMatch(tmpPassword,Reg))
			{
				//模式中包含数字时nWeight值在原有基础上加1 
				nWeight++;
			}
			Reg="[*a-z]";
			if (System.Text.RegularExpressions.Regex.IsMatch(tmpPassword,Reg))
			{
				//模式中包含小写字母时nWeight值在原有基础上加1 
				nWeight++;
			}
			Reg="[A-Z]";
			if (System.Text.RegularExpressions.Regex.IsMatch(tmpPassword,Reg))
			{
				//模式中包含大写字母时nWeight值在原有基础上加1 
				nWeight++;
			}
			Reg="[\\W_!@#$%^&`~()-+=.]";
			if (System.Text.RegularExpressions.Regex.IsMatch(tmpPassword,Reg))
			{
				//模式中包含特殊字符时nWeight值在原有基础上加1 
				nWeight++;
			}
			
			if(nWeight < 4)
			{
				//如果模式匹配返回值nWeight小于4则密码强度不够
				result=false;
			}
			
			//最后检查长度
			if(tmpPassword.Length < 6 || tmpPassword.Length > 15)
			{
				result=false;
			}

			return result;
		}
		#endregion   

		public new Admin Master
		{
			get { return ((Admin)base.Master); }
		}
	 
		 
	         

	protected System.Web.UI.WebControls.Literal Literal1;

	protected System.Web.UI.WebControls.TextBox adminuser_txt;
	protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
	
	protected System.Web.UI.WebControls.TextBox adminpass_txt;
	protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
	protected System.Web.UI.WebControls.CustomValidator CustomValidator2;
	protected System.Web.UI.WebControls.TextBox adminpassI_txt;
	protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
	protected System.Web.UI.WebControls.CustomValidator Customvalidator4;

	/// <summary>
	/// Filled by Showdata; Edit_Click reads the id from the session instead.
	/// </summary>
	protected System.Web.UI.WebControls.HiddenField id_txt;

	protected Button Add;
	protected ValidationSummary ValidationSummary1;
	}
}
