using System.Windows.Forms;

namespace Informant.Viewer.SideWindows.Controls
{
    /// <summary>
    /// The explorer's tree, which knows its recycle bin node.
    /// </summary>
    public class ExTreeView : TreeView
    {
        RecycleNode m_RecycleNode;

        public RecycleNode RecycleNode
        {
            get { return m_RecycleNode; }
            set { m_RecycleNode = value; }
        }

        /// <summary>
        /// Empties the tree and forgets the recycle node.
        /// </summary>
        public void Clear()
        {
            Nodes.Clear();
            m_RecycleNode = null;
        }
    }
}
