/*
 * Runs SQL Server commands, and each call creates and opens a new connection. The three-argument
 * overloads forward to the parameterised ones with a null parameter array. Both public paths build
 * their command through PrepareCommand. ExecuteReader leaves its connection open for the caller's
 * reader, while ExecuteNonQuery disposes its connection before returning.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DBUtility
{
    /// <summary>
    /// Data layer: every call opens its own connection; a returned reader closes it when it is closed.
    /// </summary>
    public class DBLayer
    {
        public static SqlDataReader ExecuteReader(string connectionString, CommandType commandType, string commandText)
        {
            // The null array reaches PrepareCommand as null, so no parameters are added.
            return ExecuteReader(connectionString, commandType, commandText, null);
        }

        public static SqlDataReader ExecuteReader(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            SqlConnection cn = new SqlConnection(connectionString);
            try
            {
                cn.Open();
                SqlCommand cmd = PrepareCommand(cn, commandType, commandText, commandParameters);
                // CloseConnection ties the connection to the reader, so the caller must close the
                // reader or the connection stays open.
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                // If opening or executing fails, no reader exists to close the connection, so it
                // is closed here and the original exception is rethrown.
                cn.Close();
                throw;
            }
        }

        public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText)
        {
            return ExecuteNonQuery(connectionString, commandType, commandText, null);
        }

        public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            // The using block disposes the connection whether the command returns or throws.
            using (SqlConnection cn = new SqlConnection(connectionString))
            {
                cn.Open();
                SqlCommand cmd = PrepareCommand(cn, commandType, commandText, commandParameters);
                // Returns the number of rows affected for INSERT, UPDATE and DELETE, and -1 for
                // other statements.
                return cmd.ExecuteNonQuery();
            }
        }

        private static SqlCommand PrepareCommand(SqlConnection cn, CommandType commandType, string commandText, SqlParameter[] commandParameters)
        {
            SqlCommand cmd = new SqlCommand(commandText, cn);
            cmd.CommandType = commandType;
            if (commandParameters != null)
            {
                foreach (SqlParameter p in commandParameters)
                {
                    // A parameter whose Value is null is sent as SQL NULL by setting DBNull.Value
                    // on the caller's own parameter object.
                    if (p.Value == null)
                    {
                        p.Value = DBNull.Value;
                    }
                    // A SqlParameter can belong to only one command's collection, so the same
                    // instance cannot be reused on a second command.
                    cmd.Parameters.Add(p);
                }
            }
            return cmd;
        }
    }
}
