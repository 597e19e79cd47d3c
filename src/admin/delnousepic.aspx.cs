/*
 * Runs three business-layer cleanup calls every time the page loads, postbacks included, in a
 * fixed order: unused info pictures, unused corp attachments, then content ids under invalid
 * categories.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Mvcbll;

namespace Obvavo.admin
{
    public partial class Delnousepic : System.Web.UI.Page
    {
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            //删除垃圾图片
            Mvc_infopicbll.Delpic_nouse();

            //删除咨询附件
            Mvc_corppic corppicb = new Mvc_corppic();
            corppicb.Delpic_nouse();

            //删除无效的分类下栏目内容ID
            Mvc_info.Delnonews();
            
        }
    }
}
