/*
 * Opens one SQLite project file and hands out the providers that read and write its tables, all
 * sharing a single Helper. CreateInstance is the only way to get an instance, so that Helper is
 * always set. Each provider property creates its provider on first access, gives it the shared
 * Helper and caches it, so later reads return the same object. CreateVolume copies a DataSet into
 * the file inside one transaction: for every row of TableList it runs that table's create
 * statement, bulk-inserts the matching DataTable, and reports progress, success or failure through
 * callbacks.
 */
using System;
using Informant.vda;
using Mono.Data.Sqlite;
using Informant.Viewer.Volume.Tree;
using Informant.Viewer.Volume.Dict;
using System.Data;

namespace Informant.Viewer.Volume
{
    public class DataBase
    {
        string m_ProjectFile;
        ProjectProvider m_ProjectProvider;
        TreeProvider m_TreeProvider;
        TreeNodeProvider m_TreeNodeProvider;
        ProjectInfoDictProvider m_ProjectInfoDictProvider;
        ObjectDataProvider m_ObjectProvider;
        LocalVarDictProvider m_LocalVarDictProvider;
        TreeNodeImageDictProvider m_TreeNodeImageDictProvider;
        FileTypeDictProvider m_FileTypeDictProvider;
        TreeNodeTypeDictProvider m_TreeNodeTypeDictProvider;

        /// <summary>
        /// Shared by every provider below; CreateVolume opens and closes its connection around the
        /// transaction.
        /// </summary>
        Helper m_DB;

        /// <summary>
        /// Private so instances come only from CreateInstance, which always sets m_DB and
        /// m_ProjectFile.
        /// </summary>
        private DataBase()
        {

        }

        public static DataBase CreateInstance(string dbFile)
        {
            // The builder turns the file path into a connection string with it as the data source.
            SqliteConnectionStringBuilder scsb = new SqliteConnectionStringBuilder();
            scsb.DataSource = dbFile;
            DataBase ret = new DataBase();
            ret.m_DB = Helper.CreateInstance(scsb.ConnectionString);
            ret.m_ProjectFile = dbFile;
            return ret;
        }

        public string ProjectFile
        {
            get
            {
                return m_ProjectFile;
            }
        }

        public ProjectProvider ProjectProvider
        {
            get
            {
                if (m_ProjectProvider == null)
                {
                    m_ProjectProvider = new ProjectProvider();
                    m_ProjectProvider.Helper = m_DB;
                }
                return m_ProjectProvider;
            }
        }

        public TreeProvider TreeProvider
        {
            get
            {
                if (m_TreeProvider == null)
                {
                    m_TreeProvider = new TreeProvider();
                    m_TreeProvider.Helper = m_DB;
                }
                return m_TreeProvider;
            }
        }

        public TreeNodeProvider TreeNodeProvider
        {
            get
            {
                if (m_TreeNodeProvider == null)
                {
                    m_TreeNodeProvider = new TreeNodeProvider();
                    // This provider takes the helper through DBHelper rather than a Helper
                    // property.
                    m_TreeNodeProvider.DBHelper = m_DB;
                }
                return m_TreeNodeProvider;
            }
        }

        public ProjectInfoDictProvider ProjectInfoDictProvider
        {
            get
            {
                if (m_ProjectInfoDictProvider == null)
                {
                    m_ProjectInfoDictProvider = new ProjectInfoDictProvider();
                    m_ProjectInfoDictProvider.Helper = m_DB;
                }
                return m_ProjectInfoDictProvider;
            }
        }

        public ObjectDataProvider ObjectProvider
        {
            get
            {
                if (m_ObjectProvider == null)
                {
                    m_ObjectProvider = new ObjectDataProvider();
                    m_ObjectProvider.Helper = m_DB;
                }
                return m_ObjectProvider;
            }
        }

        public LocalVarDictProvider LocalVarDictProvider
        {
            get
            {
                if (m_LocalVarDictProvider == null)
                {
                    m_LocalVarDictProvider = new LocalVarDictProvider();
                    m_LocalVarDictProvider.Helper = m_DB;
                }
                return m_LocalVarDictProvider;
            }
        }

        public TreeNodeImageDictProvider TreeNodeImageDictProvider
        {
            get
            {
                if (m_TreeNodeImageDictProvider == null)
                {
                    m_TreeNodeImageDictProvider = new TreeNodeImageDictProvider();
                    m_TreeNodeImageDictProvider.Helper = m_DB;
                }
                return m_TreeNodeImageDictProvider;
            }
        }

        public FileTypeDictProvider FileTypeDictProvider
        {
            get
            {
                if (m_FileTypeDictProvider == null)
                {
                    m_FileTypeDictProvider = new FileTypeDictProvider();
                    m_FileTypeDictProvider.Helper = m_DB;
                }
                return m_FileTypeDictProvider;
            }
        }

        public TreeNodeTypeDictProvider TreeNodeTypeDictProvider
        {
            get
            {
                if (m_TreeNodeTypeDictProvider == null)
                {
                    m_TreeNodeTypeDictProvider = new TreeNodeTypeDictProvider();
                    m_TreeNodeTypeDictProvider.Helper = m_DB;
                }
                return m_TreeNodeTypeDictProvider;
            }
        }

        public void CreateVolume(DataSet ds, EventHandler onCreating, EventHandler successEvent, EventHandler errorEvent)
        {
            // A transaction needs an open connection; the finally block closes it again whatever
            // happens.
            m_DB.Connection.Open();
            SqliteTransaction trans = m_DB.Connection.BeginTransaction();
            try
            {
                DataTable dtTable = ds.Tables["TableList"];
                foreach (DataRow AddRow in dtTable.Rows)
                {
                    // The Replace is case-sensitive, so only the lowercase word "autoincrement" is
                    // removed from the create statement.
                    string sql = AddRow["sql"].ToString().Replace("autoincrement", "");
                    string tableName = AddRow["tbl_name"].ToString();
                    m_DB.ExecuteSqlWithTransaction(sql, trans);

                    // This select is the command text Helper.Update uses for writing this table's
                    // rows.
                    sql = "select * from " + tableName;

                    DataTable addTable = ds.Tables[tableName];
                    // A listed table with no DataTable of the same name is created but left empty.
                    if (addTable != null)
                    {
                        foreach (DataRow row in addTable.Rows)
                        {
                            // SetAdded marks every row as new so the update issues an INSERT for
                            // each; unchanged rows would be skipped.
                            row.SetAdded();
                        }
                        m_DB.Update(addTable, sql, trans);
                    }
                    // Called once per table; a null callback throws inside the try and so rolls
                    // back everything.
                    onCreating(null, null);
                }

                trans.Commit();
                successEvent(null, null);
            }
            catch
            {
                // Any failure undoes every table created so far, calls errorEvent, and rethrows
                // the original exception.
                trans.Rollback();
                errorEvent(null, null);
                throw;
            }
            finally
            {
                m_DB.Connection.Close();
            }
        }
    }
}
