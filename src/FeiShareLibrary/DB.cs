/*
 * Runs SQL against the database named by appSettings["ConnectionString"], opening a new
 * SqlConnection for every call. Each query method goes through Command, which attaches the
 * parameters with null values turned into DBNull, and then through Reader, NonQuery or Scalar
 * (which DBIP reuses with its own connection string) or the table and dataset loaders. Readers
 * come back open with CommandBehavior.CloseConnection, so the caller must close them to free the
 * connection; the other methods close their connection before returning. Paging builds a
 * row_number() query and reads one slice of it.
 */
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

        /// <summary>
        /// A parameter whose Value is null is set to DBNull.Value on the caller's own object,
        /// because a null Value would leave the parameter unsupplied.
        /// </summary>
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
                // Clearing frees the SqlParameter objects to be added to another command, since a
                // parameter can belong to only one collection at a time.
                cmd.Parameters.Clear();
                return tb;
            }
        }

        /// <summary>
        /// parms is cast with as, so anything that is not a SqlParameter[] runs the query without
        /// parameters.
        /// </summary>
        public static DataSet ExecuteDataset(string sql, object parms)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = Command(conn, sql, parms as SqlParameter[]))
            using (SqlDataAdapter da = new SqlDataAdapter(cmd))
            {
                DataSet ds = new DataSet();
                // Fill opens and closes the connection itself, which is why there is no Open here.
                da.Fill(ds);
                cmd.Parameters.Clear();
                return ds;
            }
        }

        public static SqlDataReader DataReader(string sql)
        {
            return DataReader(sql, null);
        }

        /// <summary>An open reader for a long statement, with its timeout in seconds.</summary>
        public static SqlDataReader DataReader(string sql, SqlParameter[] parms, int timeout)
        {
            return Reader(ConnectionString, sql, parms, timeout);
        }

        public static DataTable ExecuteReader(string sql)
        {
            return ExecuteReader(sql, null);
        }

        public static int ExecuteNonQuery(string sql)
        {
            return ExecuteNonQuery(sql, null);
        }

        public static int ExecuteNonQuery(string sql, SqlParameter[] parms, int timeout)
        {
            return NonQuery(ConnectionString, sql, parms, timeout);
        }

        public static int ExecuteScalar(string sql)
        {
            return ExecuteScalar(sql, null);
        }

        /// <summary>
        /// One page of rows: fields of table (a table or a join) matching where, numbered in the
        /// order of orderfield, descending when sort is 1; page counts from 1.
        /// </summary>
        public static SqlDataReader mfpagedr(string table, string fields, string key, int pagesize, int page, int sort, string where, string orderfield)
        {
            // An empty orderfield falls back to key as the ordering column.
            return Page(table, fields, string.IsNullOrEmpty(orderfield) ? key : orderfield, pagesize, page, sort, where);
        }

        public static SqlDataReader bigpagedr(string table, string fields, string orderfield, int pagesize, int page, int sort, string where)
        {
            return Page(table, fields, orderfield, pagesize, page, sort, where);
        }

        static SqlDataReader Page(string table, string fields, string orderfield, int pagesize, int page, int sort, string where)
        {
            // A page below 1 reads the first page, and an empty or blank where becomes 1=1 so the
            // statement stays valid.
            if (page < 1) page = 1;
            if (string.IsNullOrEmpty(where) || where.Trim() == "") where = "1=1";
            string sql = "select * from (select " + fields + ",row_number() over (order by " + orderfield + (sort == 1 ? " desc" : " asc")
                + ") as rownum from " + table + " where " + where + ") pagetable where rownum between @first and @last order by rownum";
            SqlParameter[] p = { new SqlParameter("@first", SqlDbType.Int), new SqlParameter("@last", SqlDbType.Int) };
            // Row numbers start at 1: pagesize 20 and page 3 give rows 41 to 60.
            p[0].Value = (page - 1) * pagesize + 1;
            p[1].Value = page * pagesize;
            return DataReader(sql, p);
        }

        /// <summary>An open reader; closing it closes its connection.</summary>
        public static SqlDataReader DataReader(string sql, SqlParameter[] parms)
        {
            // 30 seconds matches SqlCommand's default timeout.
            return Reader(ConnectionString, sql, parms, 30);
        }

        public static int ExecuteNonQuery(string sql, SqlParameter[] parms)
        {
            return NonQuery(ConnectionString, sql, parms, 30);
        }

        /// <summary>The first column of the first row as an int; 0 when there is none or it is NULL.</summary>
        public static int ExecuteScalar(string sql, SqlParameter[] parms)
        {
            return Scalar(ConnectionString, sql, parms);
        }

        /// <summary>An open reader on the database of connection; closing it closes its connection.</summary>
        internal static SqlDataReader Reader(string connection, string sql, SqlParameter[] parms, int timeout)
        {
            // The connection is not in a using block because the returned reader owns it.
            SqlConnection conn = new SqlConnection(connection);
            try
            {
                SqlCommand cmd = Command(conn, sql, parms);
                cmd.CommandTimeout = timeout;
                conn.Open();
                // With CloseConnection, closing the reader also closes the connection.
                SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                cmd.Parameters.Clear();
                return dr;
            }
            catch
            {
                // On any failure before the reader is returned, the connection is closed here and
                // the exception rethrown unchanged.
                conn.Close();
                throw;
            }
        }

        internal static int NonQuery(string connection, string sql, SqlParameter[] parms, int timeout)
        {
            using (SqlConnection conn = new SqlConnection(connection))
            using (SqlCommand cmd = Command(conn, sql, parms))
            {
                cmd.CommandTimeout = timeout;
                conn.Open();
                // The rows affected by the statement.
                int n = cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                return n;
            }
        }

        internal static int Scalar(string connection, string sql, SqlParameter[] parms)
        {
            using (SqlConnection conn = new SqlConnection(connection))
            using (SqlCommand cmd = Command(conn, sql, parms))
            {
                conn.Open();
                object o = cmd.ExecuteScalar();
                cmd.Parameters.Clear();
                // No row gives null and a NULL value gives DBNull; both become 0, while a value
                // too large for int makes Convert.ToInt32 throw.
                if (o == null || o == DBNull.Value) return 0;
                return Convert.ToInt32(o);
            }
        }
    }
}
