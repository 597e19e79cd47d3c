/*
 * Lists the rows of the mvc_adminjb table in a paged GridView and lets the user load one row into
 * a form of flag checkboxes and a TreeView of menu entries, then insert, update or delete a row.
 * Page_Load rebinds the grid on every request but builds the menu tree from mvc_adminmenu only on
 * the first request, so the tree and its check marks survive postbacks. haoedit fills the form and
 * keeps the row id in Edit.CommandArgument for Edit_Click to read back. Add_Click and Edit_Click
 * turn the checked tree nodes into a comma-separated menus string, and haoedit turns that string
 * back into check marks through MenuSelect. Each write handler calls VersionLimit.FreeLimit and
 * Verifi with "issafe" before its SQL, logs the action, then replies with a script that alerts and
 * reloads the page.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
using Mvcbll;
using Mvcmode;
using System.Security.Cryptography;
using Mvccom;

namespace Obvavo.admin
{
    //绑定管理员角色资料和设置
    public partial class Adminjbmanage : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            //验证管理员是否已经登录
            Mvc_adminjbbll.Verifi("adminsee", null);

            // A false return from the client function val_num cancels the button's postback, so
            // the page number in gopage is checked in the browser before Submithao_Click runs.
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            // Binding runs on every request, including postbacks, before any event handler.
            // Because it resets the form to add mode, haoedit must switch the form back to edit
            // mode after this call.
            GridView1ToSource();//绑定数据源

            if (!IsPostBack)
            {
                // Checkboxes are shown on every node type, so both top-level entries and nested
                // entries can be marked.
                TreeView1.ShowCheckBoxes = TreeNodeTypes.All;
                // Menu appends nodes without clearing the tree, so calling it on a postback would
                // add a second copy. On postbacks the tree comes back from view state with the
                // user's check marks.
                Menu(0, null);
            }

        }
        //绑定数据
        private void GridView1ToSource()
        {

            // The where clause starts with 1=1, so a condition in s1 can begin with " and". With
            // both strings left as they are, the query lists the whole table ordered by id.
            string s1 = "";//查询条件
            string s2 = " ";//排序条件            
            string strWhere = "select id,jbname,haosee,haoadd,haoedit,haomove,haodel,adminsee,adminadd,adminedit,admindel,ismanage,issafe,islogsee,islogdel from mvc_adminjb where 1=1 " + s1 + " order by id " + s2 + "";
            DataSet ds = FeiShareLibrary.DB.ExecuteDataset(strWhere, null);
            GridView1.DataSource = ds;
            GridView1.DataBind();
            // The query returns every row and the GridView does its own paging, so this is the
            // total across all pages, not the count on the current page.
            int nRecords = ds.Tables[0].Rows.Count;//获取记录总数
            ShowPageStatus(nRecords);
            // Every rebind puts the form back into add mode: the Add button and its label are
            // shown, and the Edit ones are hidden.
            Add.Visible = true;//显示增加按扭
            Edit.Visible = false;//隐藏修改按扭
            Label1.Visible = true;//显示增加标签
            Label2.Visible = false;//隐藏修改标签

        }
        //显示绑定状态 
        private void ShowPageStatus(int nRecords)
        {

            // PageIndex is zero-based, so 1 is added for display; PageIndex 0 is shown as page 1
            // of GridView1.PageCount.
            Message.Text = "共有<b><FONT color= #ff0000> " + nRecords.ToString() + " </FONT></b>笔数据记录。总共有<b><FONT color= #ff0000> " + GridView1.PageCount.ToString() + " </FONT></b>页，目前是第<b><FONT color= #ff0000> " + (GridView1.PageIndex + 1).ToString() + " </FONT></b>页。";

        }

        //页码查看
        protected void haopage(object sender, GridViewPageEventArgs e)
        {
            
            // The new index is zero-based and is set before rebinding, so the data and the status
            // text both reflect the chosen page.
            GridView1.PageIndex = e.NewPageIndex;
            GridView1ToSource();
        }

        //修改
        protected void haoedit(object sender, GridViewEditEventArgs e)
        {
            //验证管理员是否已经登录
            Mvc_adminjbbll.Verifi("adminsee", null);
            // Page_Load has already rebound the grid and chosen add mode by this point, so edit
            // mode is set here.
            Add.Visible = false;
            Edit.Visible = true;
            Label1.Visible = false;
            Label2.Visible = true;
            // NewEditIndex is the row's position on the current page, and DataKeys holds the keys
            // for that page, so this gives the table id of the clicked row. The cast needs the key
            // to be a boxed int.
            int aid = (int)GridView1.DataKeys[e.NewEditIndex].Value;
            string strValue;
            bool Sales_haosee,Sales_haoadd,Sales_haoedit,Sales_haomove,Sales_haodel;
            bool Sales_adminsee,Sales_adminadd,Sales_adminedit,Sales_admindel,Sales_ismanage ,Sales_issafe, Sales_islogsee, Sales_islogdel;
            Sales_haosee = false; Sales_haoadd = false; Sales_haoedit = false; Sales_haomove = false; Sales_haodel = false;
            Sales_adminsee = false; Sales_adminadd = false; Sales_adminedit = false; Sales_admindel = false; Sales_ismanage = false; Sales_issafe = false; Sales_islogsee = false;
            Sales_islogdel = false;
            //绑定修改的资料
            string sql;
            sql = "select jbname,haosee,haoadd,haoedit,haomove,haodel,adminsee,adminadd,adminedit,admindel,ismanage,issafe,islogsee,islogdel,menus " +
                " from mvc_adminjb where id=@id ";
            // The id is passed as a typed Int parameter rather than placed into the SQL text.
            SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@id", SqlDbType.Int, 0)};            
            parameters[0].Value = aid;
            DataTable dt = FeiShareLibrary.DB.ExecuteReader(sql, parameters);
            using (dt)
            {
                // If no row matches, the loop does not run. The form then keeps whatever it showed
                // before, and Edit.CommandArgument is not updated.
                foreach (DataRow dr in dt.Rows)
                {
                    strValue = dr.ItemArray[0].ToString();//角色名称
                    jbname_txt.Text = strValue;

                    // A database NULL comes back as DBNull, whose ToString is empty, so it maps to
                    // false. Any other value goes through Convert.ToBoolean. The same test is
                    // repeated for each flag column.
                    if (dr.ItemArray[1] == null || dr.ItemArray[1].ToString() == "") Sales_haosee = false; else Sales_haosee = Convert.ToBoolean(dr.ItemArray[1]);//查看
                    if (dr.ItemArray[2] == null || dr.ItemArray[2].ToString() == "") Sales_haoadd = false; else Sales_haoadd = Convert.ToBoolean(dr.ItemArray[2]);//增加
                    if (dr.ItemArray[3] == null || dr.ItemArray[3].ToString() == "") Sales_haoedit = false; else Sales_haoedit = Convert.ToBoolean(dr.ItemArray[3]);//修改
                    if (dr.ItemArray[4] == null || dr.ItemArray[4].ToString() == "") Sales_haomove = false; else Sales_haomove = Convert.ToBoolean(dr.ItemArray[4]);//转移
                    if (dr.ItemArray[5] == null || dr.ItemArray[5].ToString() == "") Sales_haodel = false; else Sales_haodel = Convert.ToBoolean(dr.ItemArray[5]);//删除
                    if (dr.ItemArray[6] == null || dr.ItemArray[6].ToString() == "") Sales_adminsee = false; else Sales_adminsee = Convert.ToBoolean(dr.ItemArray[6]);//查看
                    if (dr.ItemArray[7] == null || dr.ItemArray[7].ToString() == "") Sales_adminadd = false; else Sales_adminadd = Convert.ToBoolean(dr.ItemArray[7]);//增加
                    if (dr.ItemArray[8] == null || dr.ItemArray[8].ToString() == "") Sales_adminedit = false; else Sales_adminedit = Convert.ToBoolean(dr.ItemArray[8]);//修改
                    if (dr.ItemArray[9] == null || dr.ItemArray[9].ToString() == "") Sales_admindel = false; else Sales_admindel = Convert.ToBoolean(dr.ItemArray[9]);//删除
                    if (dr.ItemArray[10] == null || dr.ItemArray[10].ToString() == "") Sales_ismanage = false; else Sales_ismanage = Convert.ToBoolean(dr.ItemArray[10]);//是管理员
                    if (dr.ItemArray[11] == null || dr.ItemArray[11].ToString() == "") Sales_issafe = false; else Sales_issafe = Convert.ToBoolean(dr.ItemArray[11]);//是安全设置
                    if (dr.ItemArray[12] == null || dr.ItemArray[12].ToString() == "") Sales_islogsee = false; else Sales_islogsee = Convert.ToBoolean(dr.ItemArray[12]);//查看日志
                    if (dr.ItemArray[13] == null || dr.ItemArray[13].ToString() == "") Sales_islogdel = false; else Sales_islogdel = Convert.ToBoolean(dr.ItemArray[13]);//删除日志
                    haosee_txt.Checked = Sales_haosee;
                    haoadd_txt.Checked = Sales_haoadd;
                    haoedit_txt.Checked = Sales_haoedit;
                    haomove_txt.Checked = Sales_haomove;
                    haodel_txt.Checked = Sales_haodel;
                    adminsee_txt.Checked = Sales_adminsee;
                    adminadd_txt.Checked = Sales_adminadd;
                    adminedit_txt.Checked = Sales_adminedit;
                    admindel_txt.Checked = Sales_admindel;
                    ismanage_txt.Checked = Sales_ismanage;
                    issafe_txt.Checked = Sales_issafe;
                    islogsee_txt.Checked = Sales_islogsee;
                    islogdel_txt.Checked = Sales_islogdel;

                    // Commas are added around both the stored list and each node value so that
                    // Contains matches whole ids only. With menus "3,12", xms is ",3,12,". Node 1
                    // tests ",1," and is not found, although a bare "1" is a substring of "12".
                    string somenus = dr.ItemArray[14].ToString();//菜单子集    
                    string sms="";
                    string xms = "," + somenus + ",";
                    foreach (TreeNode rr in TreeView1.Nodes)
                    {
                        sms = "," + rr.Value + ",";
                        // Nodes that are not found are explicitly unchecked. This clears marks
                        // left from a row edited earlier, since the tree keeps its state across
                        // postbacks.
                        if (xms.Contains(sms))
                        {
                            rr.Checked = true;                            
                        }
                        else
                        {
                            rr.Checked = false;                            
                        }
                        // The same comma-wrapped string is passed down so every descendant of this
                        // top-level node is marked by the same rule.
                        MenuSelect(xms,rr); 
                    }

                    // Edit_Click reads this id back on its postback. CommandArgument travels in
                    // view state, so it names the row most recently loaded into the form.
                    Edit.CommandArgument = aid.ToString();//传参
                }
            }
            
        }
        /// <summary>
        /// The row to delete comes from DataKeys on the current page at e.RowIndex. FreeLimit and
        /// Verifi run before the delete statement.
        /// </summary>
        protected void Haodel(object sender, GridViewDeleteEventArgs e)//删除
        {
            //限制免费版本
            Mvcbll.VersionLimit.FreeLimit("Adminjbmanage.aspx", "当前版本不支持角色权限管理!", "4");

            //验证管理员是否已经登录
            Mvc_adminjbbll.Verifi("issafe", null);

            string strWhere;
            //删除资料
            strWhere = "delete from mvc_adminjb where id=@id ";
            SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@id", SqlDbType.Int, 0)};
            parameters[0].Value = (int)GridView1.DataKeys[e.RowIndex].Value;
            int intResult = FeiShareLibrary.DB.ExecuteNonQuery(strWhere, parameters);

            // Session["Adminuser"] must be set; ToString on a missing entry would throw before the
            // log row is written.
            string logadminname = Session["Adminuser"].ToString();
            string visitpath = Request.RawUrl;
            // When the requested URL contains "/login/", the logged path is replaced by
            // Webdirectory plus ManageDirectory.
            if (visitpath.Contains("/login/")) visitpath = Fun.Webdirectory + Fun.ManageDirectory;
            string visitformpath = "";
            if (Request.UrlReferrer != null) visitformpath = Request.UrlReferrer.ToString();
            string visitip = FeiShareLibrary.Fun.GetIP();
            string logcontent = "管理角色删除";
            Mvcbll.Mvc_logbll.Insert(1, 1, logadminname, visitpath, visitformpath, logcontent, visitip);

            // The script is written ahead of the page's normal output. The alert shows, then the
            // browser loads Adminjbmanage.aspx with a fresh GET, which rebuilds the grid and the
            // tree.
            Response.Write("<script>alert('管理角色删除成功！');this.location.href='Adminjbmanage.aspx';</script>");
        }

        //增加
        protected void Add_Click(object sender, EventArgs e)
        {
            //限制免费版本
            Mvcbll.VersionLimit.FreeLimit("Adminjbmanage.aspx", "当前版本不支持级别权限管理!", "4");

            //验证管理员是否已经登录
            Mvc_adminjbbll.Verifi("issafe", null);
            
            // The name is passed through Fun.userrep and later sent as an NVarChar parameter.
            string jbname = Fun.userrep(jbname_txt.Text);

            int haosee, haoadd, haoedit, haomove, haodel;//好门店
            int adminsee, adminadd, adminedit, admindel, ismanage;//管理
            int issafe;//安全
            int islogsee, islogdel;//日志
            haosee = 0; haoadd = 0; haoedit = 0; haomove = 0; haodel = 0;
            adminsee = 0; adminadd = 0; adminedit = 0; admindel = 0; ismanage = 0;
            issafe = 0;
            islogsee = 0; islogdel = 0;

            // Convert.ToUInt16 on a bool gives 1 for true and 0 for false, so every flag spliced
            // into the SQL below is a single digit.
            haosee = Convert.ToUInt16(haosee_txt.Checked);//查看
            haoadd = Convert.ToUInt16(haoadd_txt.Checked);//增加
            haoedit = Convert.ToUInt16(haoedit_txt.Checked);//修改
            haomove = Convert.ToUInt16(haomove_txt.Checked);//转移
            haodel = Convert.ToUInt16(haodel_txt.Checked);//删除
            adminsee = Convert.ToUInt16(adminsee_txt.Checked);//查看
            adminadd = Convert.ToUInt16(adminadd_txt.Checked);//增加
            adminedit = Convert.ToUInt16(adminedit_txt.Checked);//修改
            admindel = Convert.ToUInt16(admindel_txt.Checked);//删除
            ismanage = Convert.ToUInt16(ismanage_txt.Checked);//是管理员
            issafe = Convert.ToUInt16(issafe_txt.Checked);//是安全设置
            islogsee = Convert.ToUInt16(islogsee_txt.Checked);//查看日志
            islogdel = Convert.ToUInt16(islogdel_txt.Checked);//删除日志

            string menus = string.Empty;//菜单子集
            // CheckedNodes gathers checked nodes from every level of the tree, not only the top
            // level.
            TreeNodeCollection checkedNodes = TreeView1.CheckedNodes;//选中的节点
            foreach (TreeNode rr in checkedNodes)
            {
                // If nodes 3 and 12 are checked, the loop builds "3,12,", and the trim below
                // leaves "3,12". This matches the format haoedit splits on.
                menus = menus + rr.Value + ",";//累加选中的节点的值                
            }
            // With nothing checked, menus stays empty. The length check prevents Substring(0, -1),
            // which would throw, so an empty string is stored instead.
            if(menus.Length>0)menus=menus.Substring(0,menus.Length-1);//去除最后逗号

            string strWhere;
            //增加资料
            strWhere = "insert into mvc_adminjb (jbname,haosee,haoadd,haoedit,haomove,haodel,adminsee,adminadd,adminedit,admindel,ismanage,issafe,islogsee,islogdel,menus) values (@jbname," + haosee.ToString() + "," + haoadd.ToString() + "," + haoedit.ToString() + "," + haomove.ToString() + "," + haodel.ToString() + "," + adminsee.ToString() + "," + adminadd.ToString() + "," + adminedit.ToString() + "," + admindel.ToString() + "," + ismanage.ToString() + "," + issafe.ToString() + "," + islogsee.ToString() + "," + islogdel.ToString() + ",@menus)";
            SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@jbname", SqlDbType.NVarChar), new SqlParameter("@menus", SqlDbType.VarChar) };
            parameters[0].Value = jbname;
            parameters[1].Value = menus;
            int intResult = FeiShareLibrary.DB.ExecuteNonQuery(strWhere, parameters);

            string logadminname = Session["Adminuser"].ToString();
            string visitpath = Request.RawUrl;
            if (visitpath.Contains("/login/")) visitpath = Fun.Webdirectory + Fun.ManageDirectory;
            string visitformpath = "";
            if (Request.UrlReferrer != null) visitformpath = Request.UrlReferrer.ToString();
            string visitip = FeiShareLibrary.Fun.GetIP();
            string logcontent = "管理角色添加";
            Mvcbll.Mvc_logbll.Insert(1, 1, logadminname, visitpath, visitformpath, logcontent, visitip);

            Response.Write("<script>alert('管理角色添加成功！');this.location.href='Adminjbmanage.aspx';</script>");
        }
        //修改
        protected void Edit_Click(object sender, EventArgs e)
        {
            //限制免费版本
            Mvcbll.VersionLimit.FreeLimit("Adminjbmanage.aspx", "当前版本不支持级别权限管理!", "4");

            //验证管理员是否已经登录
            Mvc_adminjbbll.Verifi("issafe", null);
            
            // The update reads the same controls as Add_Click, so the form must have been filled
            // by haoedit first for the values to belong to the intended row.
            string jbname = Fun.userrep(jbname_txt.Text);
            int haosee, haoadd, haoedit, haomove, haodel;//好门店
            int adminsee, adminadd, adminedit, admindel, ismanage ;//管理
            int issafe;//安全
            int islogsee, islogdel;//日志
            haosee = 0; haoadd = 0; haoedit = 0; haomove = 0; haodel = 0;
            adminsee = 0; adminadd = 0; adminedit = 0; admindel = 0; ismanage = 0; 
            issafe = 0;
            islogsee = 0; islogdel = 0;

            haosee = Convert.ToUInt16(haosee_txt.Checked);//查看
            haoadd = Convert.ToUInt16(haoadd_txt.Checked);//增加
            haoedit = Convert.ToUInt16(haoedit_txt.Checked);//修改
            haomove = Convert.ToUInt16(haomove_txt.Checked);//转移
            haodel = Convert.ToUInt16(haodel_txt.Checked);//删除
            adminsee = Convert.ToUInt16(adminsee_txt.Checked);//查看
            adminadd = Convert.ToUInt16(adminadd_txt.Checked);//增加
            adminedit = Convert.ToUInt16(adminedit_txt.Checked);//修改
            admindel = Convert.ToUInt16(admindel_txt.Checked);//删除
            ismanage = Convert.ToUInt16(ismanage_txt.Checked);//是管理员
            issafe = Convert.ToUInt16(issafe_txt.Checked);//是安全设置
            islogsee = Convert.ToUInt16(islogsee_txt.Checked);//查看日志
            islogdel = Convert.ToUInt16(islogdel_txt.Checked);//删除日志

            string menus = string.Empty;//菜单子集
            TreeNodeCollection checkedNodes = TreeView1.CheckedNodes;//选中的节点
            foreach (TreeNode rr in checkedNodes)
            {
                menus = menus + rr.Value + ",";//累加选中的节点的值
            }
            // The same trailing-comma trim as in Add_Click, with the same guard against an empty
            // selection.
            if (menus.Length > 0) menus = menus.Substring(0, menus.Length - 1);//去除最后逗号
            
            string strWhere;
            //修改资料
            strWhere = "update mvc_adminjb set jbname=@jbname,haosee=" + haosee.ToString() + ",haoadd=" + haoadd.ToString() + ",haoedit=" + haoedit.ToString() + ",haomove=" + haomove.ToString() + ",haodel=" + haodel.ToString() + ",adminsee=" + adminsee.ToString() + ",adminadd=" + adminadd.ToString() + ",adminedit=" + adminedit.ToString() + ",admindel=" + admindel.ToString() + ",ismanage=" + ismanage.ToString() + ",issafe=" + issafe.ToString() + ",islogsee=" + islogsee.ToString() + ",islogdel=" + islogdel.ToString() + ",menus=@menus where id=@id";
            SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@jbname", SqlDbType.NVarChar), new SqlParameter("@menus", SqlDbType.VarChar), new SqlParameter("@id", SqlDbType.Int, 0) };
            parameters[0].Value = jbname;
            parameters[1].Value = menus;
            // The target id is the value haoedit stored in Edit.CommandArgument, so the update
            // applies to the row last loaded into the form.
            parameters[2].Value = Fun.Toint(Edit.CommandArgument);
            int intResult = FeiShareLibrary.DB.ExecuteNonQuery(strWhere, parameters);

            string logadminname = Session["Adminuser"].ToString();
            string visitpath = Request.RawUrl;
            if (visitpath.Contains("/login/")) visitpath = Fun.Webdirectory + Fun.ManageDirectory;
            string visitformpath = "";
            if (Request.UrlReferrer != null) visitformpath = Request.UrlReferrer.ToString();
            string visitip = FeiShareLibrary.Fun.GetIP();
            string logcontent = "管理角色修改";
            Mvcbll.Mvc_logbll.Insert(1, 1, logadminname, visitpath, visitformpath, logcontent, visitip);

            Response.Write("<script>alert('管理角色修改成功！');this.location.href='Adminjbmanage.aspx';</script>");
        }

        //跳转页码
        protected void Submithao_Click(object sender, EventArgs e)
        {
            // The attribute is set again because this handler may run without the earlier
            // Page_Load setting having been rendered yet.
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            string tiaoHao = "";
            tiaoHao = gopage.Text.ToString();
            // An empty box replies with an alert and a script that sends the browser back one
            // history entry, without rebinding.
            if (tiaoHao.Length > 0)
            {
                // Text that does not parse gives 0 through Fun.Toint, and it or a negative number
                // just rebinds the current page; a number above the page count is only set on
                // PageIndex, and GridView handles the range.
                int tiaoZhuan = Fun.Toint(tiaoHao);
                if (tiaoZhuan <= 0)
                {
                    GridView1ToSource();
                }
                else
                {
                    // The box takes a one-based page number. Entering 3 sets PageIndex 2, which is
                    // the third page.
                    GridView1.PageIndex = tiaoZhuan - 1;
                    GridView1ToSource();
                }
            }
            else
            {
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
            }
        }

        //父节点子节点选中
        protected void MenuSelect(string somenus, TreeNode rr)
        {
            // Walks every descendant depth-first. A node is checked exactly when its ",id,"
            // appears in somenus, so callers must pass the list already wrapped in commas.
            string sms = "";
            foreach (TreeNode rr1 in rr.ChildNodes)
            {                
                sms = "," + rr1.Value + ",";
                if (somenus.Contains(sms))
                {
                    rr1.Checked = true;                    
                }
                else
                {
                    rr1.Checked = false;                    
                }
                MenuSelect(somenus, rr1);                
            }
        }
        //获取菜单结构
        //parentid:父ID
        protected void Menu(int parentid, TreeNode rr)//rr父节点
        {
            // Each call loads the direct children of one parent, ordered by sortid; parentid 0
            // gives the top level. parentid is an int, so only digits enter the SQL text.
            string str = "select id,classname,classdes,parentid,depth,parentpath,sortid from mvc_adminmenu where parentid=" + parentid.ToString() + " order by sortid ";
            using (DataTable dt = FeiShareLibrary.DB.ExecuteReader(str, null))
            {
                // A parent with no child rows returns here, which ends the recursion. The walk
                // stops at ids that no row names as its parentid.
                if (dt != null && dt.Rows.Count > 0)
                {
                    int i = 0;
                    int strId = 0;
                    foreach (DataRow dr in dt.Rows)
                    {
                        i = i + 1;
                        strId = int.Parse(dr.ItemArray[0].ToString());
                        //创建节点
                        TreeNode rr1 = new TreeNode();
                        rr1.Text = dr.ItemArray[1].ToString();
                        rr1.Value = strId.ToString();
                        // Expand makes a click on the node text toggle its children instead of
                        // raising a select postback. Expanded set to true shows the whole tree
                        // open.
                        rr1.SelectAction = TreeNodeSelectAction.Expand;
                        rr1.Expanded = true;
                        //添加节点
                        if (rr == null)
                        {
                            // Top-level rows go straight into the TreeView. Deeper rows are
                            // attached under the node created by the caller.
                            TreeView1.Nodes.Add(rr1);
                        }
                        else
                        {
                            rr.ChildNodes.Add(rr1);
                        }

                        //确定节点的层级
                        if (parentid == 0)
                        {
                            // The icon depends only on level: top-level nodes get the open-folder
                            // image, and every deeper node gets the leaf image, even one that has
                            // children.
                            rr1.ImageUrl = Fun.Webdirectory + Fun.ManageDirectory + "/images/tree/folderopen.gif";
                        }
                        else
                        {
                            rr1.ImageUrl = Fun.Webdirectory + Fun.ManageDirectory + "/images/tree/leaf.gif";
                        }
                        
                        //递归循环
                        Menu(strId, rr1);

                    }
                }
            }
        }
        /// <summary>
        /// Hides Page.Master with a typed version. The cast throws if the page's master is not an
        /// Admin.
        /// </summary>
        public new Admin Master
        {
            get { return (Admin)base.Master; }//获取模板引用
        }
    }

}
