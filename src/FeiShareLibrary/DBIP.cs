using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace FeiShareLibrary
{
    /// <summary>
    /// The second database: the news website's database, also the source of old data, named by
    /// appSettings["ConnectionStringIP"].
    /// </summary>
    public static class DBIP
    {
        static string ConnectionString
        {
            get { return ConfigurationManager.AppSettings["ConnectionStringIP"]; }
        }

        public static SqlDataReader DataReader(string sql, SqlParameter[] parms)
        {
            return DataReader(sql, parms, 30);
        }

        public static SqlDataReader DataReader(string sql, SqlParameter[] parms, int timeout)
        {
            SqlConnection conn = new SqlConnection(ConnectionString);
            try
            {
                SqlCommand cmd = new SqlCommand(sql, conn);
                cmd.CommandTimeout = timeout;
                if (parms != null) cmd.Parameters.AddRange(parms);
                conn.Open();
                SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                cmd.Parameters.Clear();
                return dr;
            }
            catch
            {
                conn.Close();
                throw;
            }
        }

        public static int ExecuteScalar(string sql)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                conn.Open();
                object o = cmd.ExecuteScalar();
                return o == null || o == DBNull.Value ? 0 : Convert.ToInt32(o);
            }
        }

        public static int ExecuteNonQuery(string sql, SqlParameter[] parms)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                if (parms != null) cmd.Parameters.AddRange(parms);
                conn.Open();
                int n = cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                return n;
            }
        }
    }
}
