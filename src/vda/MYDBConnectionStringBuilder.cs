using Mono.Data.Sqlite;

namespace Informant.vda
{
    /// <summary>
    /// Builds the connection string of a volume file; wraps Mono's sealed builder.
    /// </summary>
    public class MYDBConnectionStringBuilder
    {
        SqliteConnectionStringBuilder m_Builder = new SqliteConnectionStringBuilder();

        public string DataSource
        {
            get { return m_Builder.DataSource; }
            set { m_Builder.DataSource = value; }
        }

        public string ConnectionString
        {
            get { return m_Builder.ConnectionString; }
        }
    }
}
