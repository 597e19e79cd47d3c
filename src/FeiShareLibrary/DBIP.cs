/*
 * Sends SQL to the second database named by appSettings["ConnectionStringIP"], reusing DB's
 * Reader, NonQuery and Scalar so it behaves as DB does: each call opens its own connection, a
 * reader closes its connection when it is closed, and a scalar comes back as an int with 0 for no
 * value.
 */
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
            // 30 seconds, the same timeout as DB.DataReader uses.
            return DB.Reader(ConnectionString, sql, parms, 30);
        }

        public static SqlDataReader DataReader(string sql, SqlParameter[] parms, int timeout)
        {
            return DB.Reader(ConnectionString, sql, parms, timeout);
        }

        public static int ExecuteScalar(string sql)
        {
            return DB.Scalar(ConnectionString, sql, null);
        }

        public static int ExecuteNonQuery(string sql, SqlParameter[] parms)
        {
            return DB.NonQuery(ConnectionString, sql, parms, 30);
        }
    }
}
