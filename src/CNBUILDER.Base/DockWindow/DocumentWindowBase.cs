using WeifenLuo.WinFormsUI.Docking;

namespace CNBUILDER.Base.DockWindow
{
    /// <summary>
    /// A document window of the dock panel.
    /// </summary>
    public class DocumentWindowBase : DockContent
    {
        bool m_IsChanged;

        public bool IsChanged
        {
            get { return m_IsChanged; }
            set { m_IsChanged = value; }
        }

        public virtual void UpdateToolbar(bool updateIcon)
        {
        }
    }
}
