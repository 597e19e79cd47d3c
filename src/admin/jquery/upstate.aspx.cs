/*
 * Sets the pay state of one order and refreshes its user's data, replying "ok". When the order's
 * Status is 1 or 3 and the posted paystate is 0, it replies "have" and changes nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using FeiShareLibrary;
using FeiShareLibrary.Control;
using Mvcbll;
using Mvcmode;
using System.Data.SqlClient;

namespace Obvavo.admin.jquery
{
    public class Upstate : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {

            Checklogin ck = new Checklogin();
            ck.Admincheck();//用户权限检验  
             Mvc_adminjbbll.Verifijquery("haoedit", null);
            int id = 0;
            // A non-numeric id makes int.Parse throw. A missing id leaves 0.
            if (Request.Form["id"] != null) id = int.Parse(Request.Form["id"].ToString());
            int paystate = 0;
            if (Request.Form["paystate"] != null) paystate = Fun.Toint(Request.Form["paystate"].ToString().Trim());


            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);
            

            E_order orderinfo = new E_order();
            E_orderbll bll = new E_orderbll();
            orderinfo = E_orderbll.Getorder(id);
            // Only the combination of Status 1 or 3 with paystate 0 is refused. Any other paystate
            // updates even those orders.
            if ((orderinfo.Status == 1 || orderinfo.Status == 3) && paystate == 0)
            { 
                Response.Write("have");
            }
            else
            {
                //修改数据
                bll.Update_id(id, System.DateTime.Now, paystate, 0);
                // This runs after the order update, so it sees the new pay state.
                bll.UpdateUser(id);//更新订单相关用户的积分余额、是否是会员
                Response.Write("ok");
            }

            Response.End();
        }
    }
}
