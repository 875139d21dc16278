/*
 * Wraps a Mono.Data.Sqlite connection. Instances come only from CreateInstance, which builds the
 * connection without opening it. Every public call goes through Execute, which picks the
 * connection, opens it if needed and binds the values. It then hands the command to a delegate
 * that turns it into a DataTable, a scalar, an affected-row count or an adapter update.
 */
using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace Informant.vda
{
    /// <summary>
    /// Runs SQL on one volume file over a single connection. A call without a transaction opens
    /// the connection when it is closed and closes it again when done; a call with one runs inside
    /// it, on the transaction's own connection. Values given to a call bind, in order, to the
    /// SQL's ? parameters.
    /// </summary>
    public class Helper
    {
        SqliteConnection m_Connection;

        /// <summary>
        /// Private, so m_Connection is always set by CreateInstance.
        /// </summary>
        private Helper()
        {
        }

        public static Helper CreateInstance(string connectionString)
        {
            Helper ret = new Helper();
            ret.m_Connection = new SqliteConnection(connectionString);
            return ret;
        }

        public SqliteConnection Connection
        {
            get { return m_Connection; }
        }

        #region 执行
        private T Execute<T>(string sql, SqliteTransaction trans, Func<SqliteCommand, T> action, params object[] values)
        {
            SqliteConnection conn = trans == null ? m_Connection : trans.Connection;
            // A connection the caller already opened is neither opened nor closed here, so a
            // caller can open it once around many calls; with a transaction the connection is left
            // as it is.
            bool opened = trans == null && conn.State == ConnectionState.Closed;
            if (opened)
            {
                conn.Open();
            }
            try
            {
                using (SqliteCommand command = new SqliteCommand(sql, conn))
                {
                    if (trans != null)
                    {
                        // Binds the command to trans so its statement runs inside that
                        // transaction.
                        command.Transaction = trans;
                    }
                    foreach (object value in values)
                    {
                        // Unnamed parameters bind by position: values (5, "a") for "where id=? and
                        // name=?" give id=5 and name='a'.
                        command.Parameters.Add(new SqliteParameter { Value = value });
                    }
                    // The delegate runs before finally, so a table is filled or rows are counted
                    // while the connection is still open.
                    return action(command);
                }
            }
            finally
            {
                if (opened)
                {
                    conn.Close();
                }
            }
        }

        public DataTable DataTable(string sql)
        {
            return DataTable(sql, null);
        }

        public DataTable DataTable(string sql, SqliteTransaction trans)
        {
            return Execute(sql, trans, delegate(SqliteCommand command)
            {
                DataTable table = new DataTable();
                using (SqliteDataAdapter adapter = new SqliteDataAdapter(command))
                {
                    // Fill adds one row per result row; with no rows the table keeps its columns
                    // and is empty.
                    adapter.Fill(table);
                }
                return table;
            });
        }

        public object ExecuteScalar(string sql)
        {
            return ExecuteScalar(sql, null);
        }

        public object ExecuteScalar(string sql, SqliteTransaction trans, params object[] values)
        {
            return Execute(sql, trans, delegate(SqliteCommand command)
            {
                // Gives the first column of the first row, or null when the query returns no rows.
                return command.ExecuteScalar();
            }, values);
        }

        public int ExecuteSql(string sql, params object[] values)
        {
            return ExecuteSqlWithTransaction(sql, null, values);
        }

        public int ExecuteSqlWithTransaction(string sql, SqliteTransaction trans, params object[] values)
        {
            return Execute(sql, trans, delegate(SqliteCommand command)
            {
                // Gives the number of rows the statement changed.
                return command.ExecuteNonQuery();
            }, values);
        }

        /// <summary>
        /// These overloads pass no values, so sql must contain no ? parameters.
        /// </summary>
        public int Update(DataTable table, string sql)
        {
            return Update(table, sql, null);
        }

        /// <summary>
        /// Writes the table's added, changed and deleted rows through commands built over sql.
        /// </summary>
        public int Update(DataTable table, string sql, SqliteTransaction trans)
        {
            return Execute(sql, trans, delegate(SqliteCommand command)
            {
                using (SqliteDataAdapter adapter = new SqliteDataAdapter(command))
                using (SqliteCommandBuilder builder = new SqliteCommandBuilder(adapter))
                {
                    return adapter.Update(table);
                }
            });
        }
        #endregion
    }
}
