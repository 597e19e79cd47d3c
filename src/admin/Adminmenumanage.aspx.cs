/*
 * Renders the mvc_adminmenu tree as indented list items in the menuli literal on the first
 * request. Menushow reads the children of one parent, ordered by sortid, and after writing each
 * row recurses into that row's children, so every entry is followed directly by its subtree. The
 * recursive calls share two instance fields: htmlBuilder collects the HTML and i counts rows
 * across all levels. Each row links to Adminmenuadd.aspx to edit or delete it.
 */
using Mvcbll;
using System; 
using System.Data.SqlClient; 
using FeiShareLibrary;
using System.Text;
using System.Data;

namespace Obvavo.admin
{
	public class Adminmenumanage : System.Web.UI.Page
	{	
		protected void Page_Load(object sender, EventArgs e)
		{   
			Mvc_adminjbbll.Verifi("adminsee",null);
			
			if (!IsPostBack)
			{
				
				string liststr="";

                Menushow(0, 1);
				liststr= htmlBuilder.ToString();
				menuli.Text=liststr;
				htmlBuilder=null;
				liststr=null;

			}

		}

		protected void Menushow(int parent, int level)
		{
			string strSql="select id,classname,classdes,parentid,depth,parentpath,sortid from mvc_adminmenu where parentid= "+parent.ToString()+"  order by sortid ";
			using ( DataTable dataTable=DB.ExecuteReader(strSql,null))  
			{

			if( dataTable != null && dataTable.Rows.Count > 0 )
			{ 
					 
					// Indentation grows by 60 pixels per level: level 1 is 60px, level 2 is 120px.
					int pleft=level*60;
					string bgc="";

					string levelstr="";
 
					// levelstr names the level a child would have, one above the current one.
					switch(level)
					{
						case 1:
							levelstr="二";
							break;
						case 2:
							levelstr="三";
							break;
						case 3:
							levelstr="四";
							break;
						case 4:
							levelstr="五";
							break;
						case 5:
							levelstr="六";
							break;
						default:
							levelstr="二";
							break;
					}

					int nid=0;
					foreach (System.Data.DataRow row in dataTable.Rows) 
					{
						// i runs across all levels in display order, so rows 1, 3, 5 get the
						// menubg class whatever their depth.
						i++;
						nid=int.Parse(row.ItemArray[0].ToString());
						 
						//依序号作隔行变色
						if (i%2==0 && i>=2){
							bgc="";
						}
						else{
							bgc=" class=\"menubg\" ";
						}
						
						htmlBuilder.Append("<li style=\"padding-left:");  
						htmlBuilder.Append(pleft);
						htmlBuilder.Append("px\" ");
						htmlBuilder.Append(bgc);
						htmlBuilder.Append(" > __|");
						htmlBuilder.Append(level);
						htmlBuilder.Append("| <a href=\"Adminmenuadd.aspx?action=edit&parentid=");  
						htmlBuilder.Append(parent);
						htmlBuilder.Append("&id=");
						htmlBuilder.Append(nid);							
						htmlBuilder.Append("\" >");
						htmlBuilder.Append(row.ItemArray[1].ToString()); 
						htmlBuilder.Append(" [");
						htmlBuilder.Append(nid);
						htmlBuilder.Append("]</a> （<a href=\"Adminmenuadd.aspx?action=del&id=");
						htmlBuilder.Append(nid);
						htmlBuilder.Append("\"><span onclick=\"return confirm('确实要删除此分类吗?');\">删除</span></a>）");

						// Only level 1 rows get the add-child link.
						if (level<2)
						{
							//增加下级
							htmlBuilder.Append("&gt;&gt;  <a class=\"addc\" href=\"Adminmenuadd.aspx?parentid=");
							htmlBuilder.Append(nid);
							htmlBuilder.Append("\">添加");
							htmlBuilder.Append(levelstr); 
							htmlBuilder.Append("级分类</a>");		
						}
			 
						htmlBuilder.Append("</li>");
						Menushow(nid, level+1);
					}  
				}
			}
		}

		public new Admin Master
		{ 
			get { return ((Admin)base.Master); } 
		}
		 

		protected System.Web.UI.WebControls.Literal menuli;  

		/// <summary>
		/// Each request gets a new page instance, so both fields start fresh.
		/// </summary>
		public int i=0;
		public StringBuilder htmlBuilder = new StringBuilder();	 	   
	}
}
