/*
 * Creates a recharge card. make_Click fills the number box from E_cardbll.Cardnum and warns when
 * that number already exists. Edit_Click checks the number and fee, then inserts the card through
 * E_cardbll.Insert. On the first GET, action=del with an id asks E_cardbll.Del to remove a card,
 * alerts the outcome and returns to Cardmanage.aspx.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Mvcbll;
using System.Data.SqlClient;
using FeiShareLibrary;
namespace Obvavo.admin
{
    public partial class CardMake : System.Web.UI.Page
    {
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("haosee", null);
            if (!Page.IsPostBack)
            {
                string action = "";
                if (Request.QueryString["action"] != null)
                    action = Request.QueryString["action"].ToString();

                Literal1.Text = "充值卡生成";

                int id = 0;
                if (Request.QueryString["id"] != null)
                    id = int.Parse(Request.QueryString["id"].ToString());

                if (action == "del" && id != 0)
                {
                    Mvc_adminjbbll.Verifi("haodel", "Cardmanage.aspx");
                    E_cardbll card = new E_cardbll();
                    int deln = card.Del(id);
                    // Only a return of 1 counts as deleted; any other value is reported as the
                    // card already being in use.
                    if (deln == 1)
                    {
                        Response.Write("<script>alert('会员卡号删除成功！');this.location.href='Cardmanage.aspx';</script>");
                        Response.End();
                    }
                    else
                    {
                        Response.Write("<script>alert('由于会员卡号已被使用，系统禁止直接删除！');this.location.href='Cardmanage.aspx';</script>");
                        Response.End();
                    }
                }
            }
        }

        protected void Showdata()
        {
            int orderid = 0;
            string sql = " select cardnum,cardfee,orderid from e_card ";
            SqlDataReader dr = DB.DataReader(sql);
            if (dr.Read())
            {
                // Only the first row the reader yields is copied into the boxes.
                cardnum_txt.Text = dr["cardnum"].ToString();
                cardfee_txt.Text = dr["cardfee"].ToString();
                orderid = Fun.Toint(dr["orderid"].ToString());
            }
            dr.Close();
            dr.Dispose();
        }

        protected void make_Click(object sender, EventArgs e)
        {
            // The generated number is shown even when it turns out to be a duplicate; only the red
            // message tells the admin to generate again.
            string cardn = E_cardbll.Cardnum;
            cardnum_txt.Text = cardn;
            E_cardbll card = new E_cardbll();
            if (card.Ishaveadd(cardn))
            {
                make_msg.Text = "<span style=\"color:red\">重复充值卡号，请重新生成。</span>";
            }
        }

        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("haoedit", null);

            string cardnum = cardnum_txt.Text;
            decimal cardfee;
            cardfee = new decimal();
            // jc is a pass flag that starts at 1; each check can drop it to 0, and both checks run
            // so both messages can show at once.
            int jc = 1;
            // The number must be exactly 8 characters long; an empty or 7-character box fails.
            if (cardnum != "" && cardnum.Length == 8)
            {
                jc = 1;
            }
            else
            {
                make_msg.Text = "<span style=\"color:red\">请先生成卡号。</span>";
                jc = 0;
            }
            try
            {
                // Convert.ToDecimal throws on empty or non-numeric text such as "abc"; the catch
                // turns that into a message instead of an error page.
                cardfee = Convert.ToDecimal(cardfee_txt.Text);
            }
            catch
            {
                fee_msg.Text = "<span style=\"color:red\">请输入数字！</span>";
                jc = 0;
            }

            if (jc == 1)
            {
                E_cardbll card = new E_cardbll();
                // The duplicate check runs again at save time, because the box may have been
                // edited or filled some time before.
                if (card.Ishaveadd(cardnum))
                {
                    make_msg.Text = "<span style=\"color:red\">充值卡号与系统已生成卡号重复，请重新生成。</span>";
                    Fun.Alert("没有保存成功，重复卡号，请重新生成！", this.Page);
                }
                else
                {
                    // The card is inserted with 0 as the last argument; Cardmanage shows a card as
                    // unused when its orderid is not above 0.
                    card.Insert(cardnum, cardfee, 0);
                    Response.Write("<script>alert('已保存！' );window.location.href='Cardmanage.aspx';</script>");
                    Response.End();
                }
            }
        }

        protected string Webd()
        {
            return Fun.Webdirectory;
        }
    }
}
