/*
 * View-menu commands. Unlike the other command files, each has a public constructor and no shared
 * instance. Toolbar visibility and icon size live in OptionService's options; the status strip and
 * explorer states are read from the controls themselves. The small and large icon commands share
 * the one LargeIcon flag, so exactly one shows checked. After changing it they call
 * UpdateMenu(true) so open windows rebuild their toolbar icons.
 */
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using CNBUILDER.Base;
using CNBUILDER.Base.Config;
using CNBUILDER.Base.Menu;
using Informant.Viewer.DocWindows;
using Informant.Viewer.SideWindows;

namespace Informant.Viewer.Commands
{
    /// <summary>
    /// Shows or hides the toolbars that ToolbarBuilder builds.
    /// </summary>
    public class ViewToolbarCommand : AbstractCommand
    {
        public ViewToolbarCommand()
            : base("工具栏(&T)", null, Keys.None)
        {
        }

        public override bool IsChecked
        {
            // Checked mirrors the ShowToolbar option.
            get { return OptionService.ApplicationConfigurations.ShowToolbar; }
        }

        public override void Run()
        {
            // Only the option flips; nothing here calls MenuService, so the checked mark changes
            // on the next menu update.
            OptionService.ApplicationConfigurations.ShowToolbar = !OptionService.ApplicationConfigurations.ShowToolbar;
        }
    }

    public class ViewStatusbarCommand : AbstractCommand
    {
        public ViewStatusbarCommand()
            : base("状态栏(&S)", null, Keys.None)
        {
        }

        public override bool IsChecked
        {
            // Checked mirrors the status strip's own Visible property, not a stored option.
            get { return MainForm.Instance.StatusStrip.Visible; }
        }

        public override void Run()
        {
            MainForm.Instance.StatusStrip.Visible = !MainForm.Instance.StatusStrip.Visible;
        }
    }

    /// <summary>
    /// Opens the start page, or activates it when it is open.
    /// </summary>
    public class ViewStartPageCommand : AbstractCommand
    {
        public ViewStartPageCommand()
            : base("起始页(&P)", null, Keys.None)
        {
        }

        public override void Run()
        {
            // Only documents are searched; the first StartPage found is activated and no second
            // one is created.
            foreach (IDockContent doc in MainForm.Instance.DockPanelContainer.Documents)
            {
                if (doc is StartPage)
                {
                    (doc as StartPage).Activate();
                    return;
                }
            }
            // Reached only when no StartPage is open; a new one is docked in the main window's
            // panel.
            new StartPage().Show(MainForm.Instance.DockPanelContainer);
        }
    }

    /// <summary>
    /// Shows the explorer again after it was closed; closing only hides it.
    /// </summary>
    public class ViewProjectExplorerCommand : AbstractCommand
    {
        public ViewProjectExplorerCommand()
            : base("组卷管理器(&M)", null, Keys.None)
        {
        }

        public override bool IsChecked
        {
            // Checked while the explorer is not hidden in the dock panel.
            get { return !ProjectExplorer.Instance.IsHidden; }
        }

        public override void Run()
        {
            // Showing it in the main window's dock panel brings it back after it was hidden.
            ProjectExplorer.Instance.Show(MainForm.Instance.DockPanelContainer);
        }
    }

    public class ViewSmallIconCommand : AbstractCommand
    {
        public ViewSmallIconCommand()
            : base("小图标(&S)", null, Keys.None)
        {
        }

        public override bool IsChecked
        {
            // Checked whenever large icons are off, the opposite of the large-icon command.
            get { return !OptionService.ApplicationConfigurations.LargeIcon; }
        }

        public override void Run()
        {
            // Setting the flag instead of toggling it keeps this command and the large-icon
            // command mutually exclusive.
            OptionService.ApplicationConfigurations.LargeIcon = false;
            // True asks every window to rebuild its toolbar icons at the new size, besides
            // refreshing the check marks.
            MenuService.UpdateMenu(true);
        }
    }

    public class ViewLargeIconCommand : AbstractCommand
    {
        public ViewLargeIconCommand()
            : base("大图标(&L)", null, Keys.None)
        {
        }

        public override bool IsChecked
        {
            get { return OptionService.ApplicationConfigurations.LargeIcon; }
        }

        public override void Run()
        {
            // Sets the shared flag and rebuilds the icons, like the small-icon command.
            OptionService.ApplicationConfigurations.LargeIcon = true;
            MenuService.UpdateMenu(true);
        }
    }
}
