/*
 * Builds the explorer's and the text windows' toolbars from ToolbarCommand objects, each holding a
 * caption, an enabled test and an action. AddButton puts the command in the button's Tag and runs
 * it on Click. UpdateToolbar later finds the commands through Tag to set each button's Enabled,
 * and takes visibility and icon size from OptionService.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CNBUILDER.Base.Config;
using CNBUILDER.Base.Menu;
using Informant.Viewer.DocWindows;
using Informant.Viewer.SideWindows;

namespace Informant.Viewer.Toolbar
{
    /// <summary>
    /// Builds and updates the windows' toolbars; each button runs a command.
    /// </summary>
    public static class ToolbarBuilder
    {
        public static void BuildProjectExplorerToolbar(ToolStrip toolBar)
        {
            // The test runs on every UpdateToolbar, not now, so both buttons follow whether the
            // explorer currently holds a project.
            Func<bool> projectOpen = delegate { return ProjectExplorer.Instance.CurrentProject != null; };
            AddButton(toolBar, new ToolbarCommand("只显示用户文档", projectOpen, delegate { ProjectExplorer.Instance.ShowUserDocumentOnly(); }));
            AddButton(toolBar, new ToolbarCommand("显示所有文档", projectOpen, delegate { ProjectExplorer.Instance.ShowAllDocument(); }));
        }

        public static void BuildTxtWindowStandradToolbar(ToolStrip toolStrip, TxtWindow win)
        {
            // Bound to this window's Print, so each text window needs a toolbar of its own; the
            // button is always enabled.
            AddButton(toolStrip, new ToolbarCommand("打印", delegate { return true; }, win.Print));
        }

        static void AddButton(ToolStrip toolStrip, AbstractCommand command)
        {
            ToolStripButton button = new ToolStripButton(command.Caption, command.Image);
            button.DisplayStyle = ToolStripItemDisplayStyle.Text;
            // UpdateToolbar depends on this Tag to find the command.
            button.Tag = command;
            button.Click += delegate { command.Run(); };
            toolStrip.Items.Add(button);
        }

        /// <summary>
        /// Applies the toolbar-shown option, the icon size when updateIcon, and the buttons'
        /// Enabled.
        /// </summary>
        public static void UpdateToolbar(ToolStrip toolStrip, bool updateIcon)
        {
            toolStrip.Visible = OptionService.ApplicationConfigurations.ShowToolbar;
            if (updateIcon)
            {
                // LargeIcon gives 32×32, otherwise 16×16; with updateIcon false the last scaling
                // size stays.
                int size = OptionService.ApplicationConfigurations.LargeIcon ? 32 : 16;
                toolStrip.ImageScalingSize = new Size(size, size);
            }
            foreach (ToolStripItem item in toolStrip.Items)
            {
                // Items without a command in Tag keep their current Enabled.
                if (item.Tag is AbstractCommand)
                {
                    item.Enabled = (item.Tag as AbstractCommand).IsEnabled;
                }
            }
        }

        class ToolbarCommand : AbstractCommand
        {
            Func<bool> m_IsEnabled;
            Action m_Run;

            public ToolbarCommand(string caption, Func<bool> isEnabled, Action run)
                : base(caption, null, Keys.None)
            {
                m_IsEnabled = isEnabled;
                m_Run = run;
            }

            public override bool IsEnabled
            {
                // Calls the test on every read, so the result is never cached.
                get { return m_IsEnabled(); }
            }

            public override void Run()
            {
                m_Run();
            }
        }
    }
}
