/*
 * Gives the project record from the project table, loaded on the first read of ProjectInfo and
 * cached afterwards; Helper must be set before that first read.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Informant.vda;

namespace Informant.Viewer.Volume
{
    public class ProjectProvider
    {
        private ProjectInfo m_ProjectInfo;
        private Helper m_DB;

        internal ProjectProvider() { }

        public ProjectInfo ProjectInfo
        {
            get
            {
                // Loaded once, so later changes to the table are not seen by this instance.
                if (m_ProjectInfo == null)
                {
                    m_ProjectInfo = GetProjectInfo();
                }
                return m_ProjectInfo;
            }
        }

        private int GetProjectID()
        {
            string sql = "select id from project";
            object obj = Helper.ExecuteScalar(sql);
            return Convert.ToInt32(obj);
        }

        private ProjectInfo GetProjectInfo()
        {
            DataTable dt = Helper.DataTable("select * from project");
            // Only the first row is used; an empty table makes Rows[0] throw.
            return Informant.Viewer.Volume.ProjectInfo.FromDataRow(dt.Rows[0]);
        }

        internal Helper Helper
        {
            get { return m_DB; }
            set { m_DB = value; }
        }
    }
}
