using Mono.Data.Sqlite;

namespace Informant.vda
{
    /// <summary>
    /// The one connection of a Helper; a transaction begun here is handed back to the Helper's
    /// calls that take one.
    /// </summary>
    public class MYDBConnection
    {
        SqliteConnection m_Connection;

        internal MYDBConnection(string connectionString)
        {
            m_Connection = new SqliteConnection(connectionString);
        }

        internal SqliteConnection Connection
        {
            get { return m_Connection; }
        }

        public void Open()
        {
            m_Connection.Open();
        }

        public void Close()
        {
            m_Connection.Close();
        }

        public MYDBTransaction BeginTransaction()
        {
            return new MYDBTransaction(m_Connection.BeginTransaction());
        }
    }
}
