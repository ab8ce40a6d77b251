/*
 * Wraps ADO.NET access to the SQL Server database named by the MyConn connection string. Each
 * method opens a fresh SqlConnection, runs either raw SQL text or a stored procedure with supplied
 * parameters, and closes the connection in a finally block even when the command fails. The
 * GetData overloads and GetDataset return filled results, while the ExecuteQuery overloads run
 * commands for their side effects and discard any rows. Exceptions from opening or executing are
 * not caught here and propagate to the caller, which in the services means an ErrorLogger entry
 * and a null return.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace ElraTor.Helper
{
    public class DBAccess
    {
        /// <summary>
        /// Read once when the class is first used; if MyConn is absent from configuration, the
        /// lookup returns null, .ConnectionString throws, and every DBAccess call fails with a
        /// type-initialization error.
        /// </summary>
        public static string ConString = ConfigurationManager.ConnectionStrings["MyConn"].ConnectionString;

        public static DataTable GetData(string SQLQuery)
        {
            SqlConnection conn = new SqlConnection(ConString);
            SqlCommand cmd = new SqlCommand();

            DataTable dt = new DataTable();

            cmd.Connection = conn;
            // A CommandTimeout of 0 means no limit, so a slow query waits indefinitely instead of
            // failing after the default 30 seconds.
            cmd.CommandTimeout = 0;
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = SQLQuery;

            SqlDataAdapter da = new SqlDataAdapter(cmd);

            if (cmd.Connection.State != ConnectionState.Closed)
                cmd.Connection.Close();

            // Opening the connection explicitly means Fill leaves it open rather than opening and
            // closing it itself, so the finally block is what closes it.
            cmd.Connection.Open();
            try
            {
                da.Fill(dt);
            }
            finally
            {
                cmd.Connection.Close();
            }

            return dt;
        }

        public static DataTable GetData(String storedProc, List<SqlParameter> parameters)
        {
            SqlConnection conn = new SqlConnection(ConString);
            SqlCommand cmd = new SqlCommand();

            DataTable dt = new DataTable();

            cmd.Connection = conn;
            cmd.CommandTimeout = 0;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = storedProc;

            // Each SqlParameter joins this command's collection and stays attached, so passing the
            // same parameter objects to a later call throws ArgumentException; build a new list
            // for each call.
            foreach (SqlParameter p in parameters)
            {
                cmd.Parameters.Add(p);
            }
            SqlDataAdapter da = new SqlDataAdapter(cmd);

            if (cmd.Connection.State != ConnectionState.Closed)
                cmd.Connection.Close();

            cmd.Connection.Open();
            try
            {
                da.Fill(dt);
            }
            finally
            {
                cmd.Connection.Close();
            }
            return dt;
        }
        /// <summary>
        /// Unlike the other members, this is an instance method, so it needs a DBAccess object;
        /// Fill adds one table per result set, named Table, Table1 and so on.
        /// </summary>
        public DataSet GetDataset(String storedProc, List<SqlParameter> parameters)
        {
            SqlConnection conn = new SqlConnection(ConString);
            SqlCommand cmd = new SqlCommand();

            DataSet dt = new DataSet();

            cmd.Connection = conn;
            cmd.CommandTimeout = 0;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = storedProc;

            foreach (SqlParameter p in parameters)
            {
                cmd.Parameters.Add(p);
            }
            SqlDataAdapter da = new SqlDataAdapter(cmd);

            if (cmd.Connection.State != ConnectionState.Closed)
                cmd.Connection.Close();

            cmd.Connection.Open();
            try
            {
                da.Fill(dt);
            }
            finally
            {
                cmd.Connection.Close();
            }
            return dt;
        }
        public static void ExecuteQuery(string SQLQuery)
        {
            SqlConnection conn = new SqlConnection(ConString);
            SqlCommand cmd = new SqlCommand();

            cmd.Connection = conn;
            cmd.CommandTimeout = 0;
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = SQLQuery;

            if (cmd.Connection.State != ConnectionState.Closed)
                cmd.Connection.Close();

            cmd.Connection.Open();
            try
            {
                // ExecuteNonQuery returns an affected-row count, which is discarded here.
                cmd.ExecuteNonQuery();
            }
            finally
            {
                cmd.Connection.Close();
            }
        }

        public static void ExecuteQuery(string StoreProc, List<SqlParameter> Parameters)
        {
            SqlConnection conn = new SqlConnection(ConString);
            SqlCommand cmd = new SqlCommand();

            cmd.Connection = conn;
            cmd.CommandTimeout = 0;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = StoreProc;

            foreach (SqlParameter p in Parameters)
            {
                cmd.Parameters.Add(p);
            }

            if (cmd.Connection.State != ConnectionState.Closed)
                cmd.Connection.Close();

            cmd.Connection.Open();
            try
            {
                cmd.ExecuteNonQuery();
            }
            finally
            {
                cmd.Connection.Close();
            }
        }
    }
}
