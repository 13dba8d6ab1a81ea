using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Text;

namespace Quaretix.ValleTra.DatabaseLayer
{
    /// <summary>
    /// Runs commands against the shop's SQL Server database. Outside a transaction every call takes
    /// its own pooled connection (a reader closes it when it is closed); between BeginTransaction and
    /// Commit/RollbackTransaction every call runs on the transaction's connection.
    /// </summary>
    public class DBEngine : IDisposable
    {
        /// <summary>
        /// The date that stands for a NULL datetime column.
        /// </summary>
        public static readonly DateTime DATETIME_NULL_VALUE = SqlDateTime.MinValue.Value;

        private string connectionString;
        private SqlConnection transactionConnection;
        private SqlTransaction transaction;

        public DBEngine(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public void BeginTransaction()
        {
            // Until Commit or Rollback, every command uses this connection and transaction.
            transactionConnection = new SqlConnection(connectionString);
            transactionConnection.Open();
            transaction = transactionConnection.BeginTransaction();
        }

        public void CommitTransaction()
        {
            transaction.Commit();
            EndTransaction();
        }

        public void RollbackTransaction()
        {
            transaction.Rollback();
            EndTransaction();
        }

        private void EndTransaction()
        {
            // The fields are cleared so that later calls open their own connections again.
            transaction.Dispose();
            transactionConnection.Dispose();
            transaction = null;
            transactionConnection = null;
        }

        public SqlDataReader ExecuteReader(CommandType commandType, string commandText)
        {
            return ExecuteReader(commandType, commandText, (SqlParameter[])null);
        }

        public SqlDataReader ExecuteReader(CommandType commandType, string commandText, SqlParameter[] parameters)
        {
            SqlCommand command = CreateCommand(commandType, commandText, parameters);
            try
            {
                // Outside a transaction the connection belongs to the reader alone.
                SqlDataReader reader = command.ExecuteReader(transaction == null ? CommandBehavior.CloseConnection : CommandBehavior.Default);
                // A SqlParameter can belong to one command only. Clearing it here lets the caller
                // reuse the array while the reader stays open.
                command.Parameters.Clear();
                return reader;
            }
            catch
            {
                // No reader will close this connection, so it is released here.
                ReleaseCommand(command);
                throw;
            }
        }

        /// <summary>
        /// Runs a stored procedure with positional values: EXEC [name] @p0, @p1, ...
        /// </summary>
        public SqlDataReader ExecuteReader(string procedureName, params object[] values)
        {
            SqlParameter[] parameters;
            // Arguments are evaluated left to right, so PositionalCall fills parameters before the
            // array is passed on.
            return ExecuteReader(CommandType.Text, PositionalCall(procedureName, values, out parameters), parameters);
        }

        public object ExecuteScalar(CommandType commandType, string commandText)
        {
            return ExecuteScalar(commandType, commandText, (SqlParameter[])null);
        }

        public object ExecuteScalar(CommandType commandType, string commandText, SqlParameter[] parameters)
        {
            SqlCommand command = CreateCommand(commandType, commandText, parameters);
            try
            {
                return command.ExecuteScalar();
            }
            finally
            {
                ReleaseCommand(command);
            }
        }

        public object ExecuteScalar(string procedureName, params object[] values)
        {
            SqlParameter[] parameters;
            return ExecuteScalar(CommandType.Text, PositionalCall(procedureName, values, out parameters), parameters);
        }

        public int ExecuteNonQuery(CommandType commandType, string commandText)
        {
            return ExecuteNonQuery(commandType, commandText, (SqlParameter[])null);
        }

        public int ExecuteNonQuery(CommandType commandType, string commandText, params SqlParameter[] parameters)
        {
            SqlCommand command = CreateCommand(commandType, commandText, parameters);
            try
            {
                return command.ExecuteNonQuery();
            }
            finally
            {
                ReleaseCommand(command);
            }
        }

        public int ExecuteNonQuery(string procedureName, params object[] values)
        {
            SqlParameter[] parameters;
            return ExecuteNonQuery(CommandType.Text, PositionalCall(procedureName, values, out parameters), parameters);
        }

        private static string PositionalCall(string procedureName, object[] values, out SqlParameter[] parameters)
        {
            // A single null argument arrives as a null array and runs the procedure with no
            // parameters.
            values = values ?? new object[0];
            parameters = new SqlParameter[values.Length];
            // For example, "proc" with the values 5 and null gives "EXEC [proc] @p0, @p1", with
            // @p0 = 5 and @p1 = DBNull.Value.
            StringBuilder sql = new StringBuilder("EXEC [").Append(procedureName).Append("]");
            for (int i = 0; i < values.Length; i++)
            {
                sql.Append(i == 0 ? " " : ", ").Append("@p").Append(i);
                // A SqlParameter whose Value is null is not sent at all, so null becomes
                // DBNull.Value to pass SQL NULL.
                parameters[i] = new SqlParameter("@p" + i, values[i] ?? DBNull.Value);
            }
            return sql.ToString();
        }

        private SqlCommand CreateCommand(CommandType commandType, string commandText, SqlParameter[] parameters)
        {
            SqlConnection connection = transactionConnection;
            if (connection == null)
            {
                connection = new SqlConnection(connectionString);
                connection.Open();
            }
            // SqlCommand will not run on a connection with an open transaction unless that
            // transaction is set. Outside a transaction the value is null.
            SqlCommand command = new SqlCommand(commandText, connection, transaction);
            command.CommandType = commandType;
            if (parameters != null)
                command.Parameters.AddRange(parameters);
            return command;
        }

        private void ReleaseCommand(SqlCommand command)
        {
            // Parameters are given back so that a caller can use its array again.
            command.Parameters.Clear();
            // The transaction's connection must stay open until Commit or Rollback.
            if (transaction == null)
                command.Connection.Dispose();
            command.Dispose();
        }

        public void Dispose()
        {
            // An unfinished transaction is rolled back, never committed.
            if (transaction != null)
                RollbackTransaction();
        }
    }
}
