/*
 * Carries the project record: an id, a name, a database id text and two dates. FromDataRow builds
 * one from a row of the project table; the properties are plain get/set over private fields.
 */
using System;
using System.Data;

namespace Informant.Viewer.Volume
{
    public class ProjectInfo
    {
        private int m_ID;
        private string m_Name;
        private string m_DBID;
        private DateTime m_CreateDate;
        private DateTime m_LastModifyDate;

        /// <summary>
        /// Convert.ToInt32 and Convert.ToDateTime throw on a DBNull ID or date, a DBNull Name
        /// becomes an empty string through ToString, and a missing column throws ArgumentException.
        /// </summary>
        public static ProjectInfo FromDataRow(DataRow row)
        {
            ProjectInfo info = new ProjectInfo();
            info.ID = Convert.ToInt32(row["ID"]);
            info.Name = row["Name"].ToString();
            info.DBID = row["BDID"].ToString();
            info.CreateDate = Convert.ToDateTime(row["CreateDate"]);
            info.LastModifyDate = Convert.ToDateTime(row["LastModifyDate"]);
            return info;
        }

        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string DBID
        {
            get { return m_DBID; }
            set { m_DBID = value; }
        }

        public DateTime CreateDate
        {
            get { return m_CreateDate; }
            set { m_CreateDate = value; }
        }

        public DateTime LastModifyDate
        {
            get { return m_LastModifyDate; }
            set { m_LastModifyDate = value; }
        }
    }
}
