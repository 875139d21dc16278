/*
 * Reads and writes the projectinfodict table through the Helper that DataBase assigns, with the
 * values in each statement passed through Parser.PrepareParamater.
 */
using System;
using System.Data;
using Informant.vda;

namespace Informant.Viewer.Volume.Dict
{
    public class ProjectInfoDictProvider
    {
        Helper m_DB;

        internal Helper Helper
        {
            get { return m_DB; }
            set { m_DB = value; }
        }

        public ProjectInfo GetProjectInfoByToken(string token)
        {
            // Upper-casing after PrepareParamater makes the match ignore case; the first matching
            // row is returned, or null when none matches.
            string sql = string.Format("select * from projectinfodict where upper(token)='{0}'", Parser.PrepareParamater(token).ToUpper());
            DataTable dt = Helper.DataTable(sql);
            if (dt.Rows.Count > 0)
            {
                return Parser.ParseFromDataRow<ProjectInfo>(dt.Rows[0]);
            }
            return null;
        }

        public DataTable GetProjectInfoDictList()
        {
            string sql = "select * from projectinfodict";
            return Helper.DataTable(sql);
        }
        /// <summary>
        /// 直接insert到数据库
        /// </summary>
        public void InsertProjectInfoDictData(DataTable dtProjectInfoDict)
        {
            // The false condition returns no rows but gives an empty table with the real columns.
            // The given rows are merged into it and written back using this select.
            string sql = "select * from projectinfodict where (1=0)";
            DataTable dt = Helper.DataTable(sql);
            dt.Merge(dtProjectInfoDict);
            Helper.Update(dt, sql);
        }

        public void InsertProjectInfoDictData(string name,string token,string value,bool isuser)
        {
            string sql = null;
            name = Parser.PrepareParamater(name);
            token = Parser.PrepareParamater(token);
            value = Parser.PrepareParamater(value);
            // When isuser is false the column is left out of the insert, so the table's own
            // default applies.
            if (isuser)
            {
                sql = string.Format("insert into projectinfodict(name,token,thevalue,isuser) values('{0}','{1}','{2}',1)"
                    , name,token,value);
            }
            else
            {
                sql = string.Format("insert into projectinfodict(name,token,thevalue) values('{0}','{1}','{2}')"
                    , name, token,value);
            }
            Helper.ExecuteSql(sql);
        }

        /// <summary>
        /// Updates name and value by id and leaves token and isuser unchanged.
        /// </summary>
        public void UpdateProjectInfo(int id, string name,string value)
        {
            name = Parser.PrepareParamater(name);
            value = Parser.PrepareParamater(value);
            string sql = string.Format("update projectinfodict set name='{0}',thevalue='{1}' where id={2}",
                name, value, id);
            Helper.ExecuteSql(sql);
        }

        public void Delete(int id)
        {
            // Only rows with isuser=1 are deleted; any other id is left untouched without error.
            string sql = string.Format("delete from projectinfodict where id={0} and isuser=1", id);
            Helper.ExecuteSql(sql);
        }
    }
}
