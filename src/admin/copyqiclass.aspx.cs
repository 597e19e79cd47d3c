/*
 * Copies the category rows of one issue to another issue. The source issue id comes from the qi
 * query string and is kept in a hidden field; the target is picked from a dropdown of all issues.
 * On submit the copy runs only when both ids are positive and the target has no categories yet.
 * The rows are duplicated with one INSERT ... SELECT, the target's parent paths are rebuilt, and
 * the popup alerts and closes.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Obvavo.admin
{
    public partial class Copyqiclass : System.Web.UI.Page
    {
        public string qiname = "";

        protected void Page_Load(object sender, EventArgs e)
        {

            int qiid = 0;
            // A non-numeric qi makes int.Parse throw; a missing qi leaves the source id at 0, and
            // the copy button then does nothing.
            if (Request.QueryString["qi"] != null)
                qiid = int.Parse(Request.QueryString["qi"].ToString());
            // Runs on every request, postbacks included, so qiname and the hidden field always
            // follow the current query string.
            qiname = Mvcbll.E_eachqibll.Eachissuedate(qiid);
            qiid_txt.Value = qiid.ToString();
            if (!IsPostBack)
            {
                string tableE = "e_eachqi";
                string sqlc = "";
                // Each label joins totalqi with issuedate in style 111 (yyyy/mm/dd); items are
                // ordered by totalqi.
                sqlc = "select id,(N'第'+cast(totalqi as varchar) +N'期(' + CONVERT(varchar, issuedate, 111)+N')') as qi from " + tableE + " order by totalqi ";
                System.Data.SqlClient.SqlDataReader readerc = FeiShareLibrary.DB.DataReader(sqlc);

                forqiid_txt.DataSource = readerc;
                forqiid_txt.DataValueField = "id";
                forqiid_txt.DataTextField = "qi";
                forqiid_txt.DataBind();
                readerc.Close();
                readerc.Dispose();
                ListItem li = new ListItem("请选择", "");
                // The placeholder has an empty value, which Startcopy_Click treats as no
                // selection.
                forqiid_txt.Items.Insert(0, li);

            }


        }

        protected void Startcopy_Click(object sender, EventArgs e)
        {
            int qiid = FeiShareLibrary.Fun.Toint(qiid_txt.Value);
            int forqiid = 0;
            if (forqiid_txt.SelectedValue != "")
            {
                try
                {
                    forqiid = FeiShareLibrary.Fun.Toint(forqiid_txt.SelectedValue);
                }
                catch { }
            }
            // If either id is 0, because it was unset or unparsable, the click does nothing.
            if (forqiid > 0 && qiid > 0)
            {
                int totalid = 0;
                string sqlstr = "select count(id) from e_qiclass  where  qiid= " + forqiid + " ";
                totalid = FeiShareLibrary.DB.ExecuteScalar(sqlstr);
                // The copy is refused when the target already has categories, so repeated clicks
                // cannot duplicate the rows.
                if (totalid == 0)
                {
                    // parentid, depth and sortid are copied as they are; only qiid is replaced by
                    // the target id.
                    string insql = @"insert into e_qiclass
            (qiid,classname,classen,classdes,parentid,depth,sortid,isrefer,referurl) 
            select " + forqiid + " as hao,classname,classen,classdes,parentid,depth,sortid,isrefer,referurl from e_qiclass where qiid=" + qiid;
                    int count = FeiShareLibrary.DB.ExecuteNonQuery(insql);

                    Mvcbll.E_qiclassbll classb = new Mvcbll.E_qiclassbll();
                    // Parent paths are recomputed for the target issue only after all of its rows
                    // exist.
                    classb.Update_Parentpath(forqiid);

                    Response.Write("<script type=\"text/javascript\">alert('复制成功，请刷新查看!');window.close();</script>");
                    // Response.End stops the page here, so nothing renders after the script.
                    Response.End();
                }
                else
                {
                    Response.Write("<script type=\"text/javascript\">alert('该刊期已有分类，不能复制!');window.close();</script>");
                    Response.End();
                }
            }

        }
    }
}
