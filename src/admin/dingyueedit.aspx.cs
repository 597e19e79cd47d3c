/*
 * Edits one subscription record from e_reader. The first GET remembers the referring page. With
 * action=del and an id, it checks haodel, deletes the record and redirects; otherwise it loads the
 * email, add time and four flag columns into the form. Edit_Click checks haoedit and writes the
 * email and flags back through E_readerbll.Update, using the id kept in a hidden field. It then
 * returns to the remembered referrer, falling back to Dingyuemanage.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
using Mvcbll;

namespace Obvavo.admin
{
    public partial class Dingyueedit : System.Web.UI.Page
    {
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }

        /// <summary>
        /// 赋与模块类型变量
        /// </summary>
        public int typeid = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            string webd = Webd();
            // typeid is refreshed from E_settingbll.Sitesetting.E_type on every request, postbacks
            // included.
            typeid = E_settingbll.Sitesetting.E_type;
            if (!IsPostBack)
            {
                // Returning false from the client-side checkform cancels the Add button's
                // postback.
                Add.Attributes.Add("onclick", "return checkform();");
                string referer = "Dingyuemanage.aspx";
                // The referrer is captured only on the first GET; on a postback it would be this
                // page itself, so the hidden field keeps the original.
                if (Request.UrlReferrer != null)
                    referer = Request.UrlReferrer.ToString();
                fromrefer.Value = referer;

                string action = "";
                if (Request.QueryString["action"] != null)
                    action = Request.QueryString["action"].ToString();
                int id = 0;
                if (Request.QueryString["id"] != null)
                    id = int.Parse(Request.QueryString["id"].ToString());

                //删除
                if (action == "del" && id != 0)    //删除部分
                {
                    //权限判断
                    Mvc_adminjbbll.Verifi("haodel", "Dingyuemanage.aspx");

                    E_readerbll readerb = new E_readerbll();
                    int del_tcount = readerb.Del(id);

                    Response.Write("<script>alert('订阅删除成功！');this.location.href='Dingyuemanage.aspx';</script>");
                    Response.End();
                }

                Literal1.Text = "订阅修改";
                ////编辑
                Showdata(id);
            }
        }
        /// <summary>
        /// Loads the row with this id. If no row matches, the form stays empty and id_txt is left
        /// unset.
        /// </summary>
        protected void Showdata(int id)
        {
            string sqlstr = "select id,chenname,[email],issend,isvalid,isding,isdui,addtime from e_reader where id=" + id ;
            System.Data.SqlClient.SqlDataReader reader = DB.DataReader(sqlstr);
            if (reader.Read())
            {
                id_txt.Value = id.ToString();

                // Each flag column maps to a checkbox: a database null shows as unchecked, and any
                // other value goes through Convert.ToBoolean. The same pattern repeats for
                // isvalid, issend and isdui.
                bool _isding = false;
                if (reader["isding"] is DBNull)//判断字段为null
                    _isding = false;
                else
                {
                    _isding = System.Convert.ToBoolean(reader["isding"]);
                }
                isding_txt.Checked = _isding;

                bool _isvalid = false;
                if (reader["isvalid"] is DBNull)//判断字段为null
                    _isvalid = false;
                else
                {
                    _isvalid = System.Convert.ToBoolean(reader["isvalid"]);
                }
                isvalid_txt.Checked = _isvalid;

                bool _issend = false;
                if (reader["issend"] is DBNull)//判断字段为null
                    _issend = false;
                else
                {
                    _issend = System.Convert.ToBoolean(reader["issend"]);
                }
                issend_txt.Checked = _issend;

                bool _isdui = false;
                if (reader["isdui"] is DBNull)//判断字段为null
                    _isdui = false;
                else
                {
                    _isdui = System.Convert.ToBoolean(reader["isdui"]);
                }
                isdui_txt.Checked = _isdui;

                email_txt.Text = reader["email"].ToString();
                addtime_txt.Text = reader["addtime"].ToString(); 
            }
            // The reader is closed and disposed after the single Read, whether or not a row was
            // found.
            reader.Close();
            reader.Dispose();
        }
        /// <summary>
        /// 修改数据
        /// </summary>
        protected void Edit_Click(object sender, EventArgs e)
        {
            //权限判断
            Mvc_adminjbbll.Verifi("haoedit");

            // The id comes from the hidden field filled by Showdata.
            int id = Fun.Toint(id_txt.Value);
            // chenname is passed as an empty string; the form has no field for it.
            string chenname = "";
            string email = email_txt.Text; 
            // The starting values are overwritten at once: each flag becomes 1 when its box is
            // checked and 0 otherwise.
            int isding = 1;
            isding = System.Convert.ToUInt16(isding_txt.Checked);
            int issend = 0;
            issend = System.Convert.ToUInt16(issend_txt.Checked);
            int isdui = 0;
            isdui = System.Convert.ToUInt16(isdui_txt.Checked);
            int isvalid = 1;
            isvalid = System.Convert.ToUInt16(isvalid_txt.Checked);

            E_readerbll readerb = new E_readerbll();
            int tcount = readerb.Update(chenname, email, issend, isvalid, isding, isdui, id);

            string referer = fromrefer.Value;
            if (referer == "")
                referer = "Dingyuemanage.aspx";

            // The referrer is encoded with JavaScriptStringEncode before it goes into the quoted
            // script string.
            Response.Write("<script>alert('订阅修改成功！');this.location.href='" + HttpUtility.JavaScriptStringEncode(referer) + "';</script>");
        }

        protected string Webd()
        {
            return Fun.Webdirectory;
        }
    }
}
