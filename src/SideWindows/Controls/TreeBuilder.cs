using Informant.Viewer.Volume.Tree;

namespace Informant.Viewer.SideWindows.Controls
{
    public static class TreeBuilder
    {
        /// <summary>
        /// Type 4 makes the recycle bin, 3 (document) and 5 (summary) a document node, any other
        /// type a template node.
        /// </summary>
        public static AbstractNode CreateNode(ExTreeView treeView, TreeNodeInfo info, TreeNodeContextMenuType type)
        {
            switch (info.TreeNodeTypeID)
            {
                case 4:
                    treeView.RecycleNode = new RecycleNode(info, type);
                    return treeView.RecycleNode;
                case 3:
                case 5:
                    return new DocumentNode(info, type);
                default:
                    return new TemplateNode(info, type);
            }
        }
    }
}
