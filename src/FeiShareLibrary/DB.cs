using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace FeiShareLibrary
{
    /// <summary>
    /// Access to the main database named by appSettings["ConnectionString"].
    /// </summary>
    public static class DB
    {
        public static string ConnectionString
        {
            get { return ConfigurationManager.AppSettings["ConnectionString"]; }
        }

        static SqlCommand Command(SqlConnection conn, string sql, SqlParameter[] parms)
        {
            SqlCommand cmd = new SqlCommand(sql, conn);
            if (parms != null)
            {
                foreach (SqlParameter p in parms)
                {
                    if (p.Value == null) p.Value = DBNull.Value;
                    cmd.Parameters.Add(p);
                }
            }
            return cmd;
        }

        /// <summary>The rows of the query as a table.</summary>
        public static DataTable ExecuteReader(string sql, SqlParameter[] parms)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = Command(conn, sql, parms))
            {
                DataTable tb = new DataTable();
                conn.Open();
                using (SqlDataReader dr = cmd.ExecuteReader())
                    tb.Load(dr);
                cmd.Parameters.Clear();
                return tb;
            }
        }

        public static DataSet ExecuteDataset(string sql, object parms)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = Command(conn, sql, parms as SqlParameter[]))
            using (SqlDataAdapter da = new SqlDataAdapter(cmd))
            {
                DataSet ds = new DataSet();
                da.Fill(ds);
                cmd.Parameters.Clear();
                return ds;
            }
        }

        /// <summary>An open reader; closing it closes its connection.</summary>
        public static SqlDataReader DataReader(string sql, SqlParameter[] parms)
        {
            SqlConnection conn = new SqlConnection(ConnectionString);
            try
            {
                SqlCommand cmd = Command(conn, sql, parms);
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

        public static int ExecuteNonQuery(string sql, SqlParameter[] parms)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = Command(conn, sql, parms))
            {
                conn.Open();
                int n = cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                return n;
            }
        }

        /// <summary>The first column of the first row as an int; 0 when there is none or it is NULL.</summary>
        public static int ExecuteScalar(string sql, SqlParameter[] parms)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = Command(conn, sql, parms))
            {
                conn.Open();
                object o = cmd.ExecuteScalar();
                cmd.Parameters.Clear();
                if (o == null || o == DBNull.Value) return 0;
                return Convert.ToInt32(o);
            }
        }
    }
}
