/*
 * Code-behind for a paged list of Excel records. Page_Load calls Verifi, wires the client
 * page-number check and runs DataToSource(0) on every request, so a Go postback binds the list
 * again with the typed page. DataToSource pages 18 rows at a time through DB.bigpagedr, takes the
 * total from "tl" or a count query, and builds the page links with Mvccom.Showpage. imgshow builds
 * each row's status cell from exceltype, isdata and isimport, and edit emits an edit link only for
 * type 1.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web.UI;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public partial class Excelmanage : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Mvc_adminjbbll.Verifi("haosee");
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            DataToSource(0);
        }
        private void DataToSource(int inp)//inp:页码值
        {
            // pg defaults to 1; a positive inp from the Go button overrides the query value.
            int pg = 1;
            string keyword = "";
            int totalnum = 0;
            if (Request.QueryString["pg"] != null)
            {
                // short.Parse limits pg to the Int16 range; larger values raise OverflowException.
                pg = short.Parse(Request.QueryString["pg"].ToString());
            }
            if (inp > 0)
            {
                pg = inp;
            }
            // A nonzero "tl" value supplies the total, so the count query is skipped.
            if (Request.QueryString["tl"] != null)
            {
                totalnum = int.Parse(Request.QueryString["tl"].ToString());

            }

            string table = " mvc_excel as a left join mvc_exceltype as b  on a.typeid=b.id ";
            // This reassignment is what reaches both queries, so the listing and the count read
            // mvc_excel alone, without a type join.
            table = " mvc_excel as a   ";
            string fields = "a.id,a.excelname,a.excelfile,a.tablename,a.isdata,a.isimport,a.exceltype,a.addtime";
            string unkey = "a.id";
            int pagesize = 18;
            // strwherestring inlines the keyword for bigpagedr, and strwhere uses @keyword for the
            // count query; both stay " 1=1 " while keyword is empty.
            string strwherestring = " 1=1 ";
            string strwhere = strwherestring;
            if (keyword != null && keyword != "")
            {
                strwherestring += " and a.excelname like N'%" + keyword + "%' ";
                strwhere += " and a.excelname like '%' + @keyword + '%' ";
            }

            SqlDataReader dr = FeiShareLibrary.DB.bigpagedr(table, fields, unkey, pagesize, pg, 1, strwherestring);
            try
            {
                Repeater1.DataSource = dr;
                Repeater1.DataBind();
            }
            catch
            {
                noms.Text = "<tr><td colspan=\"5\" style=\"text-align:center;\">数据源没有记录!</td></tr>";
            }
            dr.Close();
            dr.Dispose();

            //----下面开始生成分页码
            int pagenum = 0;
            int allnum = 0;
            if (totalnum != 0)
            {
                allnum = int.Parse(totalnum.ToString());
            }
            else
            {
                string sql = "";
                sql = "select count(" + unkey + ") from " + table + " where " + strwhere;

                SqlParameter[] parameters = {
				new SqlParameter("@keyword", SqlDbType.VarChar,50)
                                                };
                parameters[0].Value = keyword;




                allnum = DB.ExecuteScalar(sql, parameters);
            }
            // allnum / pagesize plus one for any remainder: 19 rows gives 1 + 1 = 2 pages, and 18
            // rows gives 1.
            pagenum = Math.Abs(allnum / pagesize * -1) + ((allnum % pagesize == 0) ? 0 : 1);
            string pgurl = "";
            Mvccom.Showpage shpg = new Mvccom.Showpage();
            Message.Text = shpg.morepages("Excelmanage.aspx", pagenum, allnum, pg, pagesize, pgurl);
            //------生成分页码结束

        }

        protected void Submithao_Click(object sender, EventArgs e)
        {
            Submithao.Attributes.Add("onclick", "return val_num(" + gopage.ClientID.ToString() + ")");
            string pn = "";
            pn = gopage.Text.ToString();
            // An empty box gives an alert and goes back a page; otherwise the typed number is
            // converted and passed as inp.
            if (pn.Length > 0)
            {
                int pnum = FeiShareLibrary.Fun.Toint(pn);
                this.DataToSource(pnum);
            }
            else
            {
                Response.Write("<script>alert('对不起，页码不对！');window.history.go(-1);</script>");
            }
        }
        protected string leftmore(string str, int len)
        {
            return FeiShareLibrary.Fun.leftmore(str, len);
        }
       
        /// <summary>
        /// For exceltype 1, the cell shows an "uploaded" note with a download link when a file name
        /// is stored, followed by green or red labels for isdata and isimport, where only a value
        /// of exactly 1 counts as done. Any other type shows just an export download link, and
        /// nothing at all when there is no file.
        /// </summary>
        protected string imgshow(object excelfile, object isdata, object isimport, object exceltype, object excelname)
        {
            string img = "";
            int exceltype2 = Fun.Toint(exceltype.ToString());
            if (exceltype2 == 1)
            {
                if (excelfile.ToString() != "")
                {
                    img = "文件已上传!";
                    // The link is the site web directory followed by the stored relative file
                    // path.
                    string picurl = FeiShareLibrary.Fun.Webdirectory + (excelfile != null ? excelfile.ToString() : null);
                    
                    img +=" <a href =\""+picurl + "\" title =\"右键另存为\" target =\"_blank\" style =\"color: #2970D8;\">下载</a>";
                }

                if (Fun.Toint(isdata.ToString()) == 1)
                {
                    img += " <span style=\"color:green\">已入库</span>";
                }
                else
                {
                    img += " <span style=\"color:red\">未入库</span>";
                }

                if (Fun.Toint(isimport.ToString()) == 1)
                {
                    img += " <span style=\"color:green\">已导入</span>";
                }
                else
                {
                    img += " <span style=\"color:red\">未导入</span>";
                }

            }
            else
            {               
                if (excelfile.ToString() != "")
                {
                    
                    string picurl = FeiShareLibrary.Fun.Webdirectory + (excelfile != null ? excelfile.ToString() : null);
                    img += " <a href =\"" + picurl + "\" title =\"右键另存为\" target =\"_blank\" style =\"color: #2970D8;\">导出Excel下载</a>";
                }
            }
            return img;
        }
        /// <summary>
        /// Returns an edit link to Exceledit.aspx only for exceltype 1; every other type gets an
        /// empty string, so those rows cannot be opened for editing from the list.
        /// </summary>
        protected string edit(object id,object exceltype)
        {
            string img = "";
            int exceltype2 = Fun.Toint(exceltype.ToString());
            if (exceltype2 == 1)
            {
                 img = "<a href =\"Exceledit.aspx?id="+id.ToString()+"\">修改</a>";        
            }
            return img;
        }
               
        /// <summary>
        /// Hides Page.Master with a typed view; the direct cast throws InvalidCastException if the
        /// page's master is not Admin.
        /// </summary>
        public new Admin Master//声明一个属性
        {
            get { return (Admin)base.Master; }
        }
    }
}
