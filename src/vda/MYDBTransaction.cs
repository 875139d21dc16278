using Mono.Data.Sqlite;

namespace Informant.vda
{
    /// <summary>
    /// A transaction on a Helper's connection.
    /// </summary>
    public class MYDBTransaction
    {
        SqliteTransaction m_Transaction;

        internal MYDBTransaction(SqliteTransaction transaction)
        {
            m_Transaction = transaction;
        }

        internal SqliteTransaction Transaction
        {
            get { return m_Transaction; }
        }

        public void Commit()
        {
            m_Transaction.Commit();
        }

        public void Rollback()
        {
            m_Transaction.Rollback();
        }
    }
}
