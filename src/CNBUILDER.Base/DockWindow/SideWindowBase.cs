using WeifenLuo.WinFormsUI.Docking;

namespace CNBUILDER.Base.DockWindow
{
    /// <summary>
    /// A tool window docked beside the documents.
    /// </summary>
    public class SideWindowBase : DockContent
    {
        /// <summary>
        /// The open T among the dock panel's contents, or null.
        /// </summary>
        public static T FindInstance<T>() where T : SideWindowBase
        {
            foreach (IDockContent content in MainForm.Instance.DockPanelContainer.Contents)
            {
                if (content is T)
                {
                    return (T)content;
                }
            }
            return null;
        }

        public virtual void UpdateToolbar(bool updateIcon)
        {
        }
    }
}
