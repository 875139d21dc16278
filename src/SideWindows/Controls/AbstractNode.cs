using System.Windows.Forms;
using CNBUILDER.Base.DockWindow;
using Informant.Viewer.Menu;
using Informant.Viewer.Volume.Tree;

namespace Informant.Viewer.SideWindows.Controls
{
    /// <summary>
    /// Which context menu a tree node gets.
    /// </summary>
    public enum TreeNodeContextMenuType
    {
        ProjectExplorer
    }

    /// <summary>
    /// A node of the explorer's tree, built from one treenode row.
    /// </summary>
    public abstract class AbstractNode : TreeNode
    {
        TreeNodeInfo m_TreeNodeInfo;
        DocumentWindowBase m_DocWindow;
        bool m_IsInTrash;

        protected AbstractNode(TreeNodeInfo info, TreeNodeContextMenuType type)
        {
            m_TreeNodeInfo = info;
            Text = info.NodeName;
            if (type == TreeNodeContextMenuType.ProjectExplorer)
            {
                ContextMenuStrip = MenuBuilder.BuildProjectTreeContextMenu(this);
            }
            SetIcon();
        }

        public TreeNodeInfo TreeNodeInfo
        {
            get { return m_TreeNodeInfo; }
        }

        /// <summary>
        /// The open document window of this node, or null.
        /// </summary>
        public DocumentWindowBase DocWindow
        {
            get { return m_DocWindow; }
            set { m_DocWindow = value; }
        }

        public bool IsInTrash
        {
            get { return m_IsInTrash; }
            set { m_IsInTrash = value; }
        }

        /// <summary>
        /// ImageID is the 1-based id of the node's row in treenodeimagedict.
        /// </summary>
        public void SetIcon()
        {
            ImageIndex = m_TreeNodeInfo.ImageID - 1;
            SelectedImageIndex = ImageIndex;
        }
    }

    public class DocumentNode : AbstractNode
    {
        public DocumentNode(TreeNodeInfo info, TreeNodeContextMenuType type)
            : base(info, type)
        {
        }
    }

    public class TemplateNode : AbstractNode
    {
        public TemplateNode(TreeNodeInfo info, TreeNodeContextMenuType type)
            : base(info, type)
        {
        }
    }

    /// <summary>
    /// The recycle bin; it is in the trash itself, so its subtree inherits the flag.
    /// </summary>
    public class RecycleNode : AbstractNode
    {
        public RecycleNode(TreeNodeInfo info, TreeNodeContextMenuType type)
            : base(info, type)
        {
            IsInTrash = true;
        }
    }

    /// <summary>
    /// A placeholder line with an empty TreeNodeInfo.
    /// </summary>
    public class EmptyNode : AbstractNode
    {
        public EmptyNode(string text, TreeNodeContextMenuType type)
            : base(new TreeNodeInfo(), type)
        {
            Text = text;
        }
    }
}
