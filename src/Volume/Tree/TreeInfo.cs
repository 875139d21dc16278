/*
 * A plain pair of a tree's id and name, set either through the two-argument constructor or through
 * the properties after the empty one.
 */
namespace Informant.Viewer.Volume.Tree
{
    /// <summary>
    /// 树的信息。
    /// </summary>
    public class TreeInfo
    {
        public TreeInfo()
        { }
        public TreeInfo(int id, string name)
        {
            this.m_ID = id;
            this.m_Name = name;
        }

        private int m_ID;
        public int ID
        {
            get { return this.m_ID; }
            set { this.m_ID = value; }
        }
        private string m_Name;
        public string Name
        {
            get { return this.m_Name; }
            set { this.m_Name = value; }
        }
    }
}
