/*
 * Base for everything a menu item or toolbar button runs. Caption, image and shortcut are fixed by
 * the constructor. Subclasses override IsEnabled and IsChecked, which MenuService reads on every
 * menu update, and Run.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CNBUILDER.Base.Menu
{
    /// <summary>
    /// What a menu item or a toolbar button runs.
    /// </summary>
    public abstract class AbstractCommand
    {
        string m_Caption;
        Image m_Image;
        Keys m_Shortcut;

        protected AbstractCommand(string caption, Image image, Keys shortcut)
        {
            m_Caption = caption;
            m_Image = image;
            m_Shortcut = shortcut;
        }

        public string Caption
        {
            get { return m_Caption; }
        }

        public Image Image
        {
            get { return m_Image; }
        }

        public Keys Shortcut
        {
            get { return m_Shortcut; }
        }

        /// <summary>
        /// Enabled unless a subclass says otherwise.
        /// </summary>
        public virtual bool IsEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Unchecked unless a subclass says otherwise.
        /// </summary>
        public virtual bool IsChecked
        {
            get { return false; }
        }

        public abstract void Run();
    }
}
