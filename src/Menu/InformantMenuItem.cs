/*
 * Turns an AbstractCommand into a menu item whose caption, image and shortcut come from the
 * command. The command is kept in Tag and read back on every click, so replacing Tag breaks the
 * click.
 */
using System;
using System.Windows.Forms;
using CNBUILDER.Base.Menu;

namespace Informant.Viewer.Menu
{
    /// <summary>
    /// A menu item that runs its command, then updates the menus.
    /// </summary>
    public class InformantMenuItem : ToolStripMenuItem
    {
        public InformantMenuItem(AbstractCommand command)
            : base(command.Caption, command.Image)
        {
            Tag = command;
            ShortcutKeys = command.Shortcut;
        }

        public static ToolStripSeparator Separator
        {
            // A new separator on each read, so each one can be added to a single menu.
            get { return new ToolStripSeparator(); }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            (Tag as AbstractCommand).Run();
            // Runs after the command, so the menu state reflects what the command changed.
            MenuService.UpdateMenu(false);
        }
    }
}
