/*
 * Four commands act on the explorer's tree: two expand or collapse the whole tree, two act on the
 * selected node. The selected-node commands are disabled when no node is selected, because their
 * Run uses SelectedNode without a null check.
 */
using System.Windows.Forms;
using CNBUILDER.Base.Menu;
using Informant.Viewer.SideWindows;

namespace Informant.Viewer.Commands
{
    public class ExpandAllCommand : AbstractCommand
    {
        static ExpandAllCommand instance = new ExpandAllCommand();

        public static ExpandAllCommand Instance
        {
            get { return instance; }
        }

        ExpandAllCommand()
            : base("全部展开(&E)", null, Keys.None)
        {
        }

        public override void Run()
        {
            // Expands every node at every depth.
            ProjectExplorer.Instance.ProjectTree.ExpandAll();
        }
    }

    /// <summary>
    /// Expands the selected node's whole subtree.
    /// </summary>
    public class ExpandCurrentNodeCommand : AbstractCommand
    {
        static ExpandCurrentNodeCommand instance = new ExpandCurrentNodeCommand();

        public static ExpandCurrentNodeCommand Instance
        {
            get { return instance; }
        }

        ExpandCurrentNodeCommand()
            : base("展开当前节点(&N)", null, Keys.None)
        {
        }

        /// <summary>
        /// Run relies on this check: with no selected node, SelectedNode is null.
        /// </summary>
        public override bool IsEnabled
        {
            get { return ProjectExplorer.Instance.ProjectTree.SelectedNode != null; }
        }

        public override void Run()
        {
            // TreeNode.ExpandAll expands the node and all of its descendants, not just one level.
            ProjectExplorer.Instance.ProjectTree.SelectedNode.ExpandAll();
        }
    }

    public class CollapseAllNodeCommand : AbstractCommand
    {
        static CollapseAllNodeCommand instance = new CollapseAllNodeCommand();

        public static CollapseAllNodeCommand Instance
        {
            get { return instance; }
        }

        CollapseAllNodeCommand()
            : base("全部折叠(&A)", null, Keys.None)
        {
        }

        public override void Run()
        {
            // Collapses every node in the tree.
            ProjectExplorer.Instance.ProjectTree.CollapseAll();
        }
    }

    public class CollapseCurrentNodeCommand : AbstractCommand
    {
        static CollapseCurrentNodeCommand instance = new CollapseCurrentNodeCommand();

        public static CollapseCurrentNodeCommand Instance
        {
            get { return instance; }
        }

        CollapseCurrentNodeCommand()
            : base("折叠当前节点(&O)", null, Keys.None)
        {
        }

        /// <summary>
        /// Same guard as for expanding: Run uses SelectedNode directly.
        /// </summary>
        public override bool IsEnabled
        {
            get { return ProjectExplorer.Instance.ProjectTree.SelectedNode != null; }
        }

        public override void Run()
        {
            // Collapses the selected node.
            ProjectExplorer.Instance.ProjectTree.SelectedNode.Collapse();
        }
    }
}
