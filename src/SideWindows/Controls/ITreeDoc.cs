namespace Informant.Viewer.SideWindows.Controls
{
    /// <summary>
    /// A document window bound to a tree node.
    /// </summary>
    public interface ITreeDoc
    {
        AbstractNode TreeNode { get; set; }
    }
}
