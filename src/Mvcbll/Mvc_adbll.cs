using System;
using System.Data;
using System.Data.SqlClient;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>Advertisements (mvc_ad), each in an ad position (typeid, mvc_adtype).</summary>
    public class Mvc_adbll
    {
        public void Insert(string adtitle, string adfile, string adlink, int adwidth, int adheight, string addes, int typeid)
        {
            DB.ExecuteNonQuery("insert into mvc_ad (typeid,adtitle,adlink,adfile,adwidth,adheight,addes,addtime,hits) values "
                + "(@typeid,@adtitle,@adlink,@adfile,@adwidth,@adheight,@addes,getdate(),0)", Parms(adtitle, adfile, adlink, adwidth, adheight, addes, typeid, 0));
        }

        public void Update(string adtitle, string adfile, string adlink, int adwidth, int adheight, string addes, int typeid, int id)
        {
            DB.ExecuteNonQuery("update mvc_ad set typeid=@typeid,adtitle=@adtitle,adlink=@adlink,adfile=@adfile,adwidth=@adwidth,adheight=@adheight,addes=@addes where id=@id",
                Parms(adtitle, adfile, adlink, adwidth, adheight, addes, typeid, id));
        }

        static SqlParameter[] Parms(string adtitle, string adfile, string adlink, int adwidth, int adheight, string addes, int typeid, int id)
        {
            SqlParameter[] p = {
                new SqlParameter("@adtitle", SqlDbType.NVarChar), new SqlParameter("@adfile", SqlDbType.VarChar), new SqlParameter("@adlink", SqlDbType.VarChar),
                new SqlParameter("@adwidth", SqlDbType.Int), new SqlParameter("@adheight", SqlDbType.Int), new SqlParameter("@addes", SqlDbType.NVarChar),
                new SqlParameter("@typeid", SqlDbType.Int), new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = adtitle ?? ""; p[1].Value = adfile ?? ""; p[2].Value = adlink ?? ""; p[3].Value = adwidth; p[4].Value = adheight; p[5].Value = addes ?? "";
            p[6].Value = typeid; p[7].Value = id;
            return p;
        }

        public int Del(int id)
        {
            SqlParameter[] p = { new SqlParameter("@id", SqlDbType.Int) };
            p[0].Value = id;
            return DB.ExecuteNonQuery("delete from mvc_ad where id=@id", p);
        }
    }
}
