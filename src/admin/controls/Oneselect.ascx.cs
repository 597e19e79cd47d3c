using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using FeiShareLibrary;

namespace Obvavo.admin.controls
{
    /// <summary>
    /// A list of the rows of a name table (TableValue, e.g. e_moban) of the current site type:
    /// classen as the value, classname as the text. Type tells the lists of one page apart
    /// (1 the computer template, 2 the phone template).
    /// </summary>
    public class Oneselect : System.Web.UI.UserControl
    {
        protected DropDownList select_txt;

        public string TableValue { get; set; }

        public int Type { get; set; }

        public string SelectedValue
        {
            get { Fill(); return select_txt.SelectedValue; }
            set { Fill(); select_txt.SelectedValue = value; }
        }

        void Fill()
        {
            if (select_txt.Items.Count > 0 || string.IsNullOrEmpty(TableValue)) return;
            SqlParameter[] p = { new SqlParameter("@typeid", SqlDbType.Int) };
            p[0].Value = Mvcbll.E_settingbll.Sitesetting.E_type;
            using (DataTable tb = DB.ExecuteReader("select classen,classname from [" + TableValue.Replace("]", "") + "] where typeid=@typeid order by sortid", p))
                foreach (DataRow r in tb.Rows)
                    select_txt.Items.Add(new ListItem(r["classname"].ToString(), r["classen"].ToString().Trim()));
            select_txt.Items.Insert(0, new ListItem("请选择", ""));
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Fill();
        }
    }
}
