namespace Informant.Viewer.Abstract
{
    /// <summary>
    /// What a drag of a tree node does.
    /// </summary>
    public enum DragDropAction
    {
        None
    }
}
