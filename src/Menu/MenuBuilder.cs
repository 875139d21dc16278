/*
 * Builds the viewer's main menu and sets the main form's title when constructed, so
 * MainForm.Instance must exist before a MenuBuilder is made. BuildMainMenu adds five top-level
 * menus in a fixed order, and each entry wraps a command object in an InformantMenuItem. The view
 * commands are created new on every build, while the other entries reuse each command's shared
 * Instance. The window menu doubles as the MDI window list. UpdateCustomizeToolMenu raises the
 * private UpdateCustomizeTool handler when one is attached.
 */
using System;
using System.Windows.Forms;
using Informant.Viewer.Commands;
using CNBUILDER.Base.Menu;
using CNBUILDER.Base;
using Informant.Viewer.SideWindows;
using Informant.Viewer.SideWindows.Controls;

namespace Informant.Viewer.Menu
{
    public class MenuBuilder : AbstractMenuProvider
    {
        public MenuBuilder()
        {
            MainForm.Instance.Text = "铭洋组卷浏览器.net";
        }

        /// <summary>
        /// The call order here is the left-to-right order of the top-level menus.
        /// </summary>
        public override void BuildMainMenu(MenuStrip mainMenu)
        {
            BuildProjectMenu(mainMenu);
            BuildProjectTreeMenu(mainMenu);
            BuildViewMenu(mainMenu);
            BuildWindowsMenu(mainMenu);
            BuildHelpMenu(mainMenu);
        }

        public override void UpdateCustomizeToolMenu()
        {
            // Skipped when nothing is attached; otherwise raised with a null sender and empty
            // args.
            if (UpdateCustomizeTool != null)
            {
                UpdateCustomizeTool(null, EventArgs.Empty);
            }
        }

        private EventHandler UpdateCustomizeTool;

        #region 右键菜单
        public static ContextMenuStrip BuildProjectTreeContextMenu(object contextObj)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            return menu;
        }
        #endregion

        #region 主菜单

        void BuildProjectMenu(MenuStrip mainMenu)
        {
            ToolStripMenuItem projectMenu = new ToolStripMenuItem();
            // The "&P" marks P as the Alt-key mnemonic, and the other top-level menus follow the
            // same pattern.
            projectMenu.Text = "组卷(&P)";
            projectMenu.DropDownItems.Add(new InformantMenuItem(OpenProjectCommand.Instance));
            projectMenu.DropDownItems.Add(new InformantMenuItem(CloseProjectCommand.Instance));
            projectMenu.DropDownItems.Add(InformantMenuItem.Separator);
            projectMenu.DropDownItems.Add(InformantMenuItem.Separator);
            projectMenu.DropDownItems.Add(new InformantMenuItem(PrinterSetupCommand.Instance));
            projectMenu.DropDownItems.Add(new InformantMenuItem(PrintProjectCommand.Instance));
            projectMenu.DropDownItems.Add(InformantMenuItem.Separator);
            projectMenu.DropDownItems.Add(new InformantMenuItem(ExitCommand.Instance));
            mainMenu.Items.Add(projectMenu);
            return;
        }

        void BuildProjectTreeMenu(MenuStrip mainMenu)
        {
            ToolStripMenuItem projectTreeMenu = new ToolStripMenuItem();
            projectTreeMenu.Text = "组卷树(&T)";
            projectTreeMenu.DropDownItems.Add(new InformantMenuItem(ExpandAllCommand.Instance));
            projectTreeMenu.DropDownItems.Add(new InformantMenuItem(ExpandCurrentNodeCommand.Instance));
            projectTreeMenu.DropDownItems.Add(new InformantMenuItem(CollapseAllNodeCommand.Instance));
            projectTreeMenu.DropDownItems.Add(new InformantMenuItem(CollapseCurrentNodeCommand.Instance));
            mainMenu.Items.Add(projectTreeMenu);
            return;
        }

        void BuildViewMenu(MenuStrip mainMenu)
        {
            ToolStripMenuItem viewMenu = new ToolStripMenuItem();
            viewMenu.Text = "显示(&V)";
            // These commands are new objects on each build rather than shared Instance singletons.
            viewMenu.DropDownItems.Add(new InformantMenuItem(new ViewToolbarCommand()));
            viewMenu.DropDownItems.Add(new InformantMenuItem(new ViewStatusbarCommand()));
            viewMenu.DropDownItems.Add(InformantMenuItem.Separator);
            viewMenu.DropDownItems.Add(new InformantMenuItem(new ViewStartPageCommand()));
            viewMenu.DropDownItems.Add(new InformantMenuItem(new ViewProjectExplorerCommand()));
            viewMenu.DropDownItems.Add(InformantMenuItem.Separator);
            viewMenu.DropDownItems.Add(new InformantMenuItem(new ViewSmallIconCommand()));
            viewMenu.DropDownItems.Add(new InformantMenuItem(new ViewLargeIconCommand()));
            mainMenu.Items.Add(viewMenu);
            return;
        }

        void BuildWindowsMenu(MenuStrip mainMenu)
        {
            ToolStripMenuItem windowsMenu = new ToolStripMenuItem();
            windowsMenu.Text = "窗口(&W)";
            windowsMenu.DropDownItems.Add(new InformantMenuItem(WindowsCloseAllCommand.Instance));
            windowsMenu.DropDownItems.Add(new InformantMenuItem(WindowsSwitchCommand.Instance));
            mainMenu.Items.Add(windowsMenu);
            // WinForms appends the open MDI child windows to this menu automatically.
            mainMenu.MdiWindowListItem = windowsMenu;
            return;
        }

        void BuildHelpMenu(MenuStrip mainMenu)
        {
            ToolStripMenuItem helpMenu = new ToolStripMenuItem();
            helpMenu.Text = "帮助(&H)";
            helpMenu.DropDownItems.Add(new InformantMenuItem(HelpAbountCommand.Instance));
            mainMenu.Items.Add(helpMenu);
            return;
        }

        #endregion
    }
}
