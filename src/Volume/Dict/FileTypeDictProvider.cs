/*
 * Looks up the filetypedict table through the Helper that DataBase assigns.
 */
using System;
using Informant.vda;

namespace Informant.Viewer.Volume.Dict
{
    public class FileTypeDictProvider
    {
        Helper m_DB;

        internal Helper Helper
        {
            get { return m_DB; }
            set { m_DB = value; }
        }

        internal FileTypeDictProvider()
        {

        }

        public FileTypeDictInfo GetFileType(int id)
        {
            string sql = string.Format("select * from filetypedict where id={0}", id);
            System.Data.DataTable data = Helper.DataTable(sql);
            // Returns the first matching row, or null when the id has no row.
            if (data.Rows.Count > 0)
            {
                return Parser.ParseFromDataRow<FileTypeDictInfo>(data.Rows[0]);
            }
            return null;
        }

        public int GetFileTypeIDByExtension(string extension)
        {
            // The match ignores case, since both sides are upper-cased, and single quotes are
            // doubled. The method returns 0 when no row matches or the id cannot be parsed.
            string sql = string.Format("select id from filetypedict where upper(extension)='{0}'", extension.ToUpper().Replace("'", "''"));
            int id = 0;
            object obj = Helper.ExecuteScalar(sql);
            if (obj != null)
            {
                Int32.TryParse(obj.ToString(), out id);
            }
            return id;
        }
    }
}
