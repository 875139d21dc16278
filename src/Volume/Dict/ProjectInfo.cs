/*
 * Plain holder for one projectinfodict row. ProjectInfoDictProvider builds it from a row.
 */
namespace Informant.Viewer.Volume.Dict
{
    /// <summary>
    /// 对应数据库表字典
    /// </summary>
    public class ProjectInfo
    {
        public ProjectInfo()
        {

        }
        int m_ID;           //字典编号

        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }
        string m_Name;      //数据项名称

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        string m_Token;     //数据项引用名称

        public string Token
        {
            get { return m_Token; }
            set { m_Token = value; }
        }
        string m_TheValue;  //数据项值

        public string TheValue
        {
            get { return m_TheValue; }
            set { m_TheValue = value; }
        }
        /// <summary>
        /// ProjectInfoDictProvider.Delete only removes rows whose isuser is 1.
        /// </summary>
        bool m_IsUser;      //用户可修改

        public bool IsUser
        {
            get { return m_IsUser; }
            set { m_IsUser = value; }
        }
    }
}
