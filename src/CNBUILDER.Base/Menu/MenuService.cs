/*
 * Refreshes the main menu from the commands stored in each item's Tag, walking every submenu
 * recursively. It then asks each document and side window in the dock panel to update its toolbar,
 * passing on whether icons should be rebuilt.
 */
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using CNBUILDER.Base.DockWindow;

namespace CNBUILDER.Base.Menu
{
    public static class MenuService
    {
        /// <summary>
        /// Sets every menu item's Enabled and Checked from its command and updates the toolbars of
        /// the open windows.
        /// </summary>
        public static void UpdateMenu(bool updateIcon)
        {
            // MainMenuStrip stays null until a menu strip is assigned, so the walk is skipped then
            // and only the toolbars are updated.
            if (MainForm.Instance.MainMenuStrip != null)
            {
                UpdateItems(MainForm.Instance.MainMenuStrip.Items);
            }
            foreach (IDockContent content in MainForm.Instance.DockPanelContainer.Contents)
            {
                if (content is DocumentWindowBase)
                {
                    (content as DocumentWindowBase).UpdateToolbar(updateIcon);
                }
                else if (content is SideWindowBase)
                {
                    (content as SideWindowBase).UpdateToolbar(updateIcon);
                }
            }
        }

        static void UpdateItems(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                // Separators and other non-menu items have no command or submenu and are skipped.
                if (menuItem == null)
                {
                    continue;
                }
                // Items whose Tag holds no command keep their state, but their submenus are still
                // walked.
                AbstractCommand command = menuItem.Tag as AbstractCommand;
                if (command != null)
                {
                    menuItem.Enabled = command.IsEnabled;
                    menuItem.Checked = command.IsChecked;
                }
                UpdateItems(menuItem.DropDownItems);
            }
        }
    }
}
