/*
 * Code-behind for a page that lists mvc_admin accounts in GridView1 and uses one shared form both
 * to add an account and to edit a selected one. Every request, Page_Load calls
 * Mvc_adminjbbll.Verifi with adminsee and rebinds the grid through GridView1ToSource, which also
 * resets the form to add mode. Grid events and button clicks fire after Page_Load, so they
 * override that state or bind again. haoedit loads a row into the form and leaves its id in
 * Edit.CommandArgument for Edit_Click. Successful adds, deletes and edits write a log entry
 * through Mvc_logbll and end the response with an alert script that reloads the page.
 */
using System;
using System.Data;
using System.Web.UI; 
using System.Data.SqlClient; 
using FeiShareLibrary;
using System.Web.UI.WebControls;
using Mvcbll;

namespace Obvavo.admin
{
	public class Adminmanage : Page
	{
		
		protected void Page_Load(object sender, EventArgs e)
		{  
			
			Mvc_adminjbbll.Verifi("adminsee",null);
			
			
			// Returning false from an onclick handler cancels the postback, so val_num, given the
			// page-number box's client id, decides in the browser whether Submithao_Click runs.
			Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");

			// Binding here on every request, postbacks included, means the paging, edit and
			// page-jump handlers, which run later, bind a second time with their new state.
			GridView1ToSource();
	
		}
 
		#region 绑定数据到GridView1
		/// <summary>
		/// Loads every mvc_admin row into a DataSet and lets GridView1 page it in memory, then
		/// refreshes the status line and puts the form back into add mode; on the first request
		/// only, it also fills the level dropdown and clears the text boxes.
		/// </summary>
		private void GridView1ToSource()
		{
			string strpermClass="";//分类权限条件
			string strSearch=" ";//搜索栏中的搜索条件
			string strSql="select id,adminuser,adminname,adminpass,jbid,inputdate,editdate,lasttime from mvc_admin where 1=1 order by id   ";

			strSql=strSql+strpermClass+strSearch;//具有相关条件特性的不为空
			
			DataSet dataSet = DB.ExecuteDataset(strSql,null);
			GridView1.DataSource = dataSet;
			GridView1.DataBind();
			//显示状态信息
			int nRecords = dataSet.Tables[0].Rows.Count;
			// Called after DataBind because GridView1.PageCount is known only once the grid has
			// been bound.
			ShowPageStatus(nRecords);
			Add.Visible=true;
			Edit.Visible = false;
			Label1.Visible=true;
			Label2.Visible=false;
			CustomValidatoredit.Enabled=false;

			if (!IsPostBack)
			{
                //所属管理级别
                strSql="select id,jbname from mvc_adminjb  ";
				// DataBind copies the rows into list items before the reader is disposed, and view
				// state keeps those items on postbacks, which is why this runs only on the first
				// request.
				using (SqlDataReader dr=DB.DataReader(strSql, null))
				{
				
					jbid_txt.DataSource = dr;
					jbid_txt.DataValueField = "id";
					jbid_txt.DataTextField = "jbname";
					jbid_txt.DataBind(); 
					// The placeholder has an empty value, which Add_Click turns into "0" and
					// refuses.
					jbid_txt.Items.Insert(0, new ListItem("请选择", ""));
				 
					
				}
			 
				adminuser_txt.Text="";
				adminname_txt.Text="";
				adminpass_txt.Text="";
				adminpassI_txt.Text="";
			}

		}
		#endregion

		#region 计算显示状态信息
		/// <summary>
		/// Example: 23 rows with a page size of 10 give PageCount 3, and the zero-based PageIndex 0
		/// is shown as page 1.
		/// </summary>
		private void ShowPageStatus(int nRecords)
		{			 
			Message.Text = "共有<b><FONT color= #ff0000> " + nRecords.ToString() + " </FONT></b>笔数据记录。总共有<b><FONT color= #ff0000> " + GridView1.PageCount.ToString() + " </FONT></b>页，目前是第<b><FONT color= #ff0000> " + (GridView1.PageIndex+1).ToString() + " </FONT></b>页。";
		}
		#endregion
				 
		#region 翻页
		protected void haopage(object sender, System.Web.UI.WebControls.GridViewPageEventArgs e)
		{
 
			// Page_Load has already bound the old page; binding again after setting the index
			// makes the grid and the status line show the new one.
			GridView1.PageIndex = e.NewPageIndex;			 
			GridView1ToSource();					
		}
		#endregion
		
		#region 编辑
		/// <summary>
		/// Switches the form to edit mode and fills it from the database row behind the clicked
		/// grid row's data key, not from the grid cells.
		/// </summary>
		protected void haoedit(object sender, System.Web.UI.WebControls.GridViewEditEventArgs e)
		{
			Mvc_adminjbbll.Verifi("adminsee",null);
		
			Add.Visible=false;
			Edit.Visible=true;
			Label1.Visible=false;
			Label2.Visible=true;
			// With these four validators off, an edit can be posted with the password fields
			// blank; Edit_Click then keeps the stored password.
			RequiredFieldValidator4.Enabled=false;
			CustomValidator2.Enabled=false;
			RequiredFieldValidator5.Enabled=false;
			Customvalidator4.Enabled=false;
			CustomValidatoredit.Enabled=true;
			//取得当前行数据的id数据键值
			int id = (int)GridView1.DataKeys[e.NewEditIndex].Value;
			//然后在用sql来取得这个id的实际数据	
			string jbid="";
			string adminuser,adminname,adminpass;
			string strSql="select jbid,adminuser,adminname,adminpass from mvc_admin where id=@id ";
			
			SqlParameter[] prams ={new SqlParameter("@id", SqlDbType.Int, 0)};
			prams[0].Value=id;
			using ( DataTable dataTable=DB.ExecuteReader(strSql,prams))  
			{
				foreach (System.Data.DataRow row in dataTable.Rows) 
				{  
					jbid=row.ItemArray[0].ToString();
					adminuser=row.ItemArray[1].ToString();
					adminname=row.ItemArray[2].ToString();
					adminpass=row.ItemArray[3].ToString();
				
					//填充数据 
					adminuser_txt.Text=adminuser;
                    adminname_txt.Text =adminname;
					
					adminpass_txt.Text=adminpass;
					// Button.CommandArgument is kept in view state, which carries the row id to
					// Edit_Click on the next postback.
					Edit.CommandArgument=id.ToString();

					if (jbid!="0")
					{
						try{
							// Assigning a value that is not among the dropdown items throws, so a
							// level id missing from the list falls into the catch branch instead
							// of failing the page.
							jbid_txt.SelectedValue=jbid;	 
						}catch{
							jbid_txt.SelectedValue=null;
						}
					}	

                   
				}
			}	

		}
		#endregion  
		
		#region 删除
		/// <summary>
		/// The row is read before the delete because its username is needed for the log text
		/// written afterwards.
		/// </summary>
		protected void Haodel(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
		{ 
			VersionLimit.FreeLimit("Adminmanage.aspx", "当前版本不支持管理员管理!","5");
			
			Mvc_adminjbbll.Verifi("ismanage",null);
			
			int id = (int)GridView1.DataKeys[e.RowIndex].Value;

			string adminuser="",adminname,adminpass;
			string strSql1="select jbid,adminuser,adminname,adminpass from mvc_admin where id=@id ";
			SqlParameter[] prams1 ={new SqlParameter("@id", SqlDbType.Int, 0)};
			prams1[0].Value=id;
			using ( DataTable dataTable=DB.ExecuteReader(strSql1,prams1))  
			{
				foreach (System.Data.DataRow row in dataTable.Rows) 
				{  
					adminuser=row.ItemArray[1].ToString();
					adminname=row.ItemArray[2].ToString();
					adminpass=row.ItemArray[3].ToString();
					//填充数据 
					adminuser_txt.Text=adminuser;
					adminname_txt.Text=adminname;
					adminpass_txt.Text=adminpass;
				}
			}

			string strSql="delete from mvc_admin where id=@id";//定义sql语句
			SqlParameter[] prams ={ 
				new SqlParameter("@id", SqlDbType.Int, 0)};
			prams[0].Value= (int)GridView1.DataKeys[e.RowIndex].Value;
			
			int result= DB.ExecuteNonQuery(strSql,prams);
			// The alert is only buffered here; the log entry below is still written before
			// Response.End stops the page.
			Response.Write("<script>alert('管理员删除成功！');this.location.href='Adminmanage.aspx';</script>");	 


			string siteuserid=Session["Adminuser"].ToString();
			string rwurl=Request.RawUrl;
			// A raw URL under /login/ is logged as the manage directory path instead.
			if (rwurl.Contains("/login/"))
			{
				rwurl=Fun.Webdirectory+ Fun.ManageDirectory;
			}

			string rwurrurl="";
			// UrlReferrer is null when the request has no Referer header, and the log then gets an
			// empty string.
			if (Request.UrlReferrer!=null)
			{
				rwurrurl=Request.UrlReferrer.ToString();
			}

			string logip=Fun.GetIP();

			string msgtxt=adminuser;
			string logText="管理员："+msgtxt+" 被删除！";
			Mvc_logbll.Insert(1,1,siteuserid,rwurl,rwurrurl,logText,logip);

			 
			Response.End();
		}
		#endregion

		#region  添加按钮
		/// <summary>
		/// Each failed check writes an alert that reloads the page and calls Response.End, so
		/// nothing after it runs.
		/// </summary>
		protected void Add_Click(object sender, System.EventArgs e)
		{ 
			VersionLimit.FreeLimit("Adminmanage.aspx", "你没有添加管理员权限!","5");
			
			Mvc_adminjbbll.Verifi("ismanage",null);
			 
			string adminuser=Fun.userrep(adminuser_txt.Text);
			if(adminuser==""){
				Response.Write("<script>alert('用户名不能为空！');this.location.href='Adminmanage.aspx';</script>");
				Response.End();
			}
			string adminname=Fun.haorep(adminname_txt.Text);

			string adminpass=Fun.userrep(adminpass_txt.Text.ToString());

			// Only a posted value of exactly 32 characters is accepted, and it is run through
			// Fun.Md5 before storing; a 31-character value is rejected.
			if (adminpass.Length!=32)
			{
				Response.Write("<script>alert('密码输入非法！');this.location.href='Adminmanage.aspx';</script>");
				Response.End();
			}

			adminpass=Fun.Md5(adminpass);

			string jbid=jbid_txt.SelectedItem.Value;
			if (jbid==""){
				jbid="0";
			}
			if (jbid!="0") //判断是否选择了管理级别
			{   
				
				//创建管理员对象
				Mvc_admin adminInfo=new Mvc_admin();							
				adminInfo.Insert(adminuser,adminname,adminpass,Fun.Toint(jbid));	 

				Response.Write("<script>alert('管理员添加成功！');this.location.href='Adminmanage.aspx';</script>");
				/////操作日志部分

				string siteuserid=Session["Adminuser"].ToString();
				string rwurl=Request.RawUrl;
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

				string msgtxt=adminuser;
				string logText="管理员："+msgtxt+" 添加成功！";
				Mvc_logbll.Insert(1,1,siteuserid,rwurl,rwurrurl,logText,logip);

				Response.End();
			}
			else
			{             
				
				Response.Write("<script>alert('请选择管理级别！');this.location.href='Adminmanage.aspx';</script>");
				Response.End();
			}

		}

		#endregion

		#region 修改按钮
		/// <summary>
		/// An empty or one-character password field calls Update_nopass and leaves the stored
		/// password alone; a longer one must be exactly 32 characters and is stored through Fun.Md5
		/// via Update. Unlike Add_Click, a level of "0" is saved as given.
		/// </summary>
		protected void Edit_Click(object sender, System.EventArgs e)
		{
			{
				Mvc_adminjbbll.Verifi("ismanage",null);
				 

				string adminuser=Fun.userrep(adminuser_txt.Text);
				if(adminuser==""){

					Response.Write("<script>alert('用户名不能为空！');this.location.href='Adminmanage.aspx';</script>");
					Response.End();
				}
				
				string adminname=Fun.haorep(adminname_txt.Text);
	 
				
				string adminpass=Fun.userrep(adminpass_txt.Text.ToString());

				string editpass="";
				if (adminpass.Length>1){

				if (adminpass.Length!=32)
				{
					Response.Write("<script>alert('密码输入非法！');this.location.href='Adminmanage.aspx';</script>");
					Response.End();
				}
				editpass=Fun.Md5(adminpass);
				}
				
				string jbid=jbid_txt.SelectedItem.Value;
				if (jbid==""){
					jbid="0";
				}

				//创建管理员对象
				Mvc_admin adminInfo=new Mvc_admin();		
				if (editpass!=""){			
					adminInfo.Update(adminuser,adminname,editpass,Fun.Toint(jbid),Fun.Toint(Edit.CommandArgument));	  
				}else{
					adminInfo.Update_nopass(adminuser,adminname,Fun.Toint(jbid),Fun.Toint(Edit.CommandArgument));	  
				}

				Response.Write("<script>alert('资料修改成功！');this.location.href='Adminmanage.aspx';</script>");


				/////操作日志部分

				string siteuserid=Session["Adminuser"].ToString();
				string rwurl=Request.RawUrl;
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

				string msgtxt=adminuser;
				string logText="管理员："+msgtxt+" 资料被修改！";
				Mvc_logbll.Insert(1,1,siteuserid,rwurl,rwurrurl,logText,logip);

 
				
			}
			Response.End();
		}
		#endregion

		#region 页码检查
		/// <summary>
		/// An empty box writes an alert and sends the browser back; a value of 0 or less rebinds
		/// the current page; any other value n selects index n - 1, so "3" shows the third page.
		/// </summary>
		protected void Submithao_Click(object sender, EventArgs e)
		{
			Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");		 
			string yema="";
			yema=gopage.Text.ToString();
			if (yema.Length>0)//假如页码大于0
			{
				int nPageIndex = Fun.Toint(yema);

				if (nPageIndex<=0)
					GridView1ToSource();
				else
				{
					GridView1.PageIndex = nPageIndex - 1;
					GridView1ToSource();
				}
			}
			else
			{
				Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
				Response.End();
			}
		}
		#endregion

		#region 验证用户名输入长度
		/// <summary>
		/// The text after # is a pattern comment under IgnorePatternWhitespace, so the pattern is
		/// only the lookahead, and IsMatch is true once pass holds six characters in a row without
		/// a line break.
		/// </summary>
		protected bool Isregaddpass(string pass)
		{
			// Test expression
			
			System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("(?=.{6,15}) #至少6个字符，最多12个字符" +
                "\r\n                         ",System.Text.RegularExpressions.RegexOptions.Multiline |System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace);
		 
	 
			return r.IsMatch(pass);
		}

		/// <summary>
		/// Scores a point each for a digit, a lowercase letter, an uppercase letter and a symbol or
		/// underscore; true only with all four points and a length from 6 to 15. "Abc12!" scores 4
		/// at length 6 and passes; "abc123" scores 2 and fails.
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
 
		/// <summary>
		/// The cast throws if the page runs under a master that is not an Admin.
		/// </summary>
		public new Admin Master
		{
			get { return ((Admin)base.Master); }
		}

		protected GridView GridView1;
		protected Label Message;
		//翻页部分
		protected TextBox gopage;
		protected Button Submithao;
		protected System.Web.UI.HtmlControls.HtmlGenericControl Label1;
		protected System.Web.UI.HtmlControls.HtmlGenericControl Label2;


		//添加部分
		protected System.Web.UI.WebControls.TextBox adminuser_txt;
		protected RequiredFieldValidator RequiredFieldValidator2;
		protected System.Web.UI.WebControls.TextBox adminname_txt;
		
		protected RequiredFieldValidator RequiredFieldValidator1;
		protected TextBox adminpass_txt;
		protected RequiredFieldValidator RequiredFieldValidator4;
		protected CustomValidator CustomValidator2;
		/// <summary>
		/// Enabled only by haoedit; GridView1ToSource turns it off again on each bind.
		/// </summary>
		protected CustomValidator CustomValidatoredit;
		protected TextBox adminpassI_txt;
		protected RequiredFieldValidator RequiredFieldValidator5;
		protected CustomValidator Customvalidator4;
		protected DropDownList jbid_txt;
		protected Button Add;
		protected Button Edit;
		protected ValidationSummary ValidationSummary1;
	}
}
