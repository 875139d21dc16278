/*
 * Reads and writes the localvardict table through the Helper that DataBase assigns, building each
 * SQL statement as text.
 */
using System;
using Informant.vda;
using System.Data;
using Informant.Viewer.Volume.Tree;

namespace Informant.Viewer.Volume.Dict
{
    public class LocalVarDictProvider
    {
        Helper m_DB;

        internal Helper Helper
        {
            get { return m_DB; }
            set { m_DB = value; }
        }

        public DataTable GetLocalVarDictList()
        {
            string sql = "select * from localvardict";
            return Helper.DataTable(sql);
        }

        public LocalVarDictInfo GetLocalVarDictInfoByVar(string var)
        {
            // Matches the variable case-insensitively and returns the first row, or null when none
            // matches.
            string sql = "select * from localvardict where upper(var)='" + var.ToUpper().Replace("'", "''") + "'";
            DataTable dt = Helper.DataTable(sql);
            if (dt.Rows.Count > 0)
            {
                return Parser.ParseFromDataRow<LocalVarDictInfo>(dt.Rows[0]);
            }
            return null;
        }

        public void InsertLocalVarDictData(string name,string var,string value)
        {
            // Each value goes through Parser.PrepareParamater before it is placed in single quotes
            // in the statement.
            string sql = string.Format("insert into localvardict(name,var,thevalue) values('{0}','{1}','{2}')", Parser.PrepareParamater(name),Parser.PrepareParamater(var),Parser.PrepareParamater(value));
            Helper.ExecuteSql(sql);
        }

        public void UpdateProjectOptions(int id,string value)
        {
            // Changes only thevalue of the row with this id; its name and var stay as they are.
            string sql = string.Format("update localvardict set thevalue='{0}' where id={1}",Parser.PrepareParamater(value),id);
            Helper.ExecuteSql(sql);
        }
    }
}
