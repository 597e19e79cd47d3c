/*
 * Code-behind for a form that adds, edits and deletes entries of the mvc_adminmenu tree, set up
 * from query-string parameters on the first request. action=del with an id deletes that row and
 * returns to Adminmenumanage.aspx, parentid presets the parent and the new depth, and action=edit
 * with an id loads the row into the form. Add_Click and Edit_Click write the form back and then
 * call Mvc_adminmenu.UpdateParentpath for the affected id. The hidden fields depth_txt, action_txt
 * and id_txt carry what the first request learned into those postback handlers.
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
	public class Adminmenuadd : Page
	{

		protected void Page_Load(object sender, EventArgs e)
		{
			 
			Mvc_adminjbbll.Verifi("adminsee",null);
			 
			// On postbacks the hidden fields and view state hold what this block set up.
			if (!IsPostBack)
			{ 
				string action="";
				if (Request.QueryString["action"]!=null)
				{
					action=Request.QueryString["action"].ToString();
				}

				int id=0;
				if (Request.QueryString["id"]!=null)
				{
					// int.Parse throws on a non-numeric id.
					id=int.Parse(Request.QueryString["id"].ToString());
				}

				int parentid=0;
				//删除
				if (action=="del" && id!=0){

					Mvc_adminjbbll.Verifi("ismanage","Adminmenumanage.aspx");
					
                    string strSql1 = "delete from mvc_adminmenu where id=" + id.ToString();

					// Response.End below stops the request before any form setup runs.
					int result1=DB.ExecuteNonQuery(strSql1,null);

					Response.Write("<script>alert('导航删除成功！');this.location.href='Adminmenumanage.aspx';</script>");						 
					Response.End();
				}
			
				string pname="";
				if (Request.QueryString["parentid"]!=null)
				{
					 parentid=int.Parse(Request.QueryString["parentid"].ToString());

					 int depth=0;
					 string strSql="select classname,depth,parentpath from mvc_adminmenu  where id= "+ parentid.ToString() +" ";
					 using ( DataTable dataTable=DB.ExecuteReader(strSql,null))  
					 {
					 
						 if( dataTable != null && dataTable.Rows.Count > 0 ) 
						 {
						 	 
							 foreach (System.Data.DataRow row in dataTable.Rows) 
							 {  
								 pname=row.ItemArray[0].ToString();
								 depth= int.Parse(row.ItemArray[1].ToString());
								 // A new entry sits one level below its parent: a parent at depth
								 // 1 gives depth 2, shown in show_txt and kept in depth_txt for
								 // Add_Click.
								 depth=depth+1;
								 show_txt.Text="("+depth.ToString()+"级分类）";
								 depth_txt.Value=depth.ToString();

								 parentid_txt.Items.Insert(0, new ListItem(pname, parentid.ToString()));
							
							 } 
						 }else{
						 // An unknown parentid falls back to the root item with value "0", and
						 // depth_txt keeps whatever value it already had.
						 parentid_txt.Items.Insert(0, new ListItem("根级分类", "0"));
						 }
					 }

				}else{
					parentid_txt.Items.Insert(0, new ListItem("根级分类", "0"));
				}

				Literal1.Text="分类添加";	
				Edit.Visible=false;
				//修改
				if (action=="edit" && id!=0){
					 Literal1.Text="分类修改";
					 Add.Visible=false;
					 Edit.Visible=true;

					 string strSql="select classname,classen,classdes,sortid,isrefer,referurl from mvc_adminmenu  where id= "+ id.ToString() +" ";
					 using ( DataTable dataTable=DB.ExecuteReader(strSql,null))  
					 {
						 if( dataTable != null && dataTable.Rows.Count > 0 ) 
						 {
							 foreach (System.Data.DataRow row in dataTable.Rows) 
							 {  
								 
								 classname_txt.Text=row.ItemArray[0].ToString();
								 classen_txt.Text=row.ItemArray[1].ToString();
                                 
                                 classdes_txt.Text=row.ItemArray[2].ToString();
								 sortid_txt.Text=row.ItemArray[3].ToString();

								 bool isrefer=false;
								 // A database NULL arrives as DBNull.Value, whose ToString is
								 // empty, so the empty-string test is what maps a missing isrefer
								 // to false.
								 if (row.ItemArray[4]==null || row.ItemArray[4].ToString()==""){ 
									 isrefer=false;
								 }else{ 
									 isrefer = Convert.ToBoolean(row.ItemArray[4]);
								 }
								 isrefer_txt.Checked=isrefer;
								 referurl_txt.Value=row.ItemArray[5].ToString();

							 } 
						 }
					 }
 
					 // Edit_Click reads the id from id_txt and updates only when action_txt is
					 // "edit".
					 action_txt.Value="edit";
					 id_txt.Value=id.ToString();

				}

			}
		}
		
		#region 添加
		/// <summary>
		/// Blank sort order and depth become 0, and the checkbox maps to 1 or 0 through
		/// Convert.ToUInt16.
		/// </summary>
		protected void Add_Click(object sender, EventArgs e)
		{ 
			Mvc_adminjbbll.Verifi("ismanage","Adminmenumanage.aspx");
			
			int parentid = int.Parse( parentid_txt.SelectedValue );
			string classname=Fun.userrep(classname_txt.Text);
			string classen=Fun.userrep(classen_txt.Text);
			string classdes=Fun.haorep(classdes_txt.Text);

			int sortid=0;
			if (sortid_txt.Text!="") sortid = int.Parse(sortid_txt.Text);           
			int depth=0;
			if (depth_txt.Value!="") depth=int.Parse(depth_txt.Value);

			int isrefer=0;
			isrefer = Convert.ToUInt16(isrefer_txt.Checked);
			string referurl=referurl_txt.Value;              


			// The id is chosen here as one above Mvc_adminmenu.Maxid(), not by the database, and
			// the same value goes to UpdateParentpath after the insert.
			int maxid=Mvc_adminmenu.Maxid()+1;
			string strSql="insert into mvc_adminmenu (id,classname,classen,classdes,parentid,depth,sortid,isrefer,referurl) values (" + maxid.ToString() + ",@classname,@classen,@classdes,"+ parentid.ToString() +","+ depth.ToString() +","+ sortid.ToString() +","+ isrefer.ToString() +",@referurl  )";

			SqlParameter[] prams ={new SqlParameter("@classname", SqlDbType.NVarChar),
									  new SqlParameter("@classen", SqlDbType.VarChar),
									  new SqlParameter("@classdes", SqlDbType.NVarChar),
									  new SqlParameter("@referurl", SqlDbType.VarChar)};
			// The ?? "" fallbacks keep every parameter value non-null.
			prams[0].Value=classname ?? "";
			prams[1].Value=classen ?? "";
			prams[2].Value=classdes ?? "";
			prams[3].Value=referurl ?? "";

			int result=DB.ExecuteNonQuery(strSql,prams);

			Mvc_adminmenu Mvc_adminmenung=new Mvc_adminmenu();

			// Runs after the insert because it is given the id of the row just written.
			Mvc_adminmenung.UpdateParentpath(maxid);
			
			strSql=null;
				   
			Response.Write("<script>alert('导航添加成功！');this.location.href='Adminmenumanage.aspx';</script>");
		}
		#endregion

		#region 修改
		/// <summary>
		/// Writes names, description, sort order and redirect settings for the row in id_txt;
		/// parentid and depth are not written, so an edit leaves the entry at its place in the
		/// tree.
		/// </summary>
		protected void Edit_Click(object sender, EventArgs e)
		{
			Mvc_adminjbbll.Verifi("ismanage","Adminmenumanage.aspx");

			int id = int.Parse (id_txt.Value);
			string classname=Fun.userrep(classname_txt.Text);
			string classen=Fun.userrep(classen_txt.Text);
			string classdes=Fun.haorep(classdes_txt.Text);

			int isrefer=0;
			isrefer = Convert.ToUInt16(isrefer_txt.Checked);
			string referurl=referurl_txt.Value;


			string action= action_txt.Value;

			int sortid=0;
			if (sortid_txt.Text!="") sortid = int.Parse(sortid_txt.Text);            
               
			// Any other value in action_txt leaves the row unchanged and writes no alert.
			if (action=="edit"){
				string StrSql="update  mvc_adminmenu set classname=@classname,classen=@classen,classdes=@classdes,sortid="+ sortid.ToString() +",isrefer="+ isrefer.ToString() +",referurl=@referurl where id= " + id.ToString();

				SqlParameter[] prams ={new SqlParameter("@classname", SqlDbType.NVarChar),
										  new SqlParameter("@classen", SqlDbType.VarChar),
										  new SqlParameter("@classdes", SqlDbType.NVarChar),
										  new SqlParameter("@referurl", SqlDbType.VarChar)};
				prams[0].Value=classname ?? "";
				prams[1].Value=classen ?? "";
				prams[2].Value=classdes ?? "";
				prams[3].Value=referurl ?? "";
			   
				int result=DB.ExecuteNonQuery(StrSql,prams);

				Mvc_adminmenu Mvc_adminmenung=new Mvc_adminmenu();
				Mvc_adminmenung.UpdateParentpath(id);

				StrSql=null;
				Response.Write("<script>alert('分类修改成功！');this.location.href='Adminmenumanage.aspx';</script>");
			}

		}
		#endregion


		public new Admin Master
		{
			get { return ((Admin)base.Master); }
		}


		protected Literal Literal1;
		protected DropDownList parentid_txt;
		protected Literal show_txt;

		protected TextBox classname_txt;
		protected RequiredFieldValidator RequiredFieldValidator1;
		protected CheckBox isrefer_txt;
		protected System.Web.UI.HtmlControls.HtmlInputText referurl_txt;
		protected TextBox sortid_txt;
		protected TextBox classen_txt;
		protected TextBox classdes_txt;

		/// <summary>
		/// Written on the first request and read back by the button handlers.
		/// </summary>
		protected HiddenField depth_txt;
		protected HiddenField action_txt;
		protected HiddenField id_txt;

		protected Button Add;
		protected Button Edit;
		protected ValidationSummary ValidationSummary1;
	}
}
