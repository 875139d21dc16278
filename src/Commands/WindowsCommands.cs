/*
 * Window-menu commands, each a single instance: one closes every document, the other cycles the
 * active document. Both are enabled only while a document is open; the switch command's arithmetic
 * depends on that.
 */
using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using CNBUILDER.Base;
using CNBUILDER.Base.Menu;

namespace Informant.Viewer.Commands
{
    public class WindowsCloseAllCommand : AbstractCommand
    {
        static WindowsCloseAllCommand instance = new WindowsCloseAllCommand();

        public static WindowsCloseAllCommand Instance
        {
            get { return instance; }
        }

        WindowsCloseAllCommand()
            : base("关闭所有窗口(&A)", null, Keys.None)
        {
        }

        public override bool IsEnabled
        {
            get { return MainForm.Instance.HasOpenedDocument; }
        }

        public override void Run()
        {
            // Documents that refuse to close stay open; CloseAllDocuments' false result is not
            // used here.
            MainForm.Instance.CloseAllDocuments();
        }
    }

    /// <summary>
    /// Activates the next open document after the active one, wrapping round.
    /// </summary>
    public class WindowsSwitchCommand : AbstractCommand
    {
        static WindowsSwitchCommand instance = new WindowsSwitchCommand();

        public static WindowsSwitchCommand Instance
        {
            get { return instance; }
        }

        WindowsSwitchCommand()
            : base("切换窗口(&W)", null, Keys.Control | Keys.Tab)
        {
        }

        public override bool IsEnabled
        {
            get { return MainForm.Instance.HasOpenedDocument; }
        }

        public override void Run()
        {
            DockPanel panel = MainForm.Instance.DockPanelContainer;
            IDockContent[] docs = panel.DocumentsToArray();
            // IndexOf returns -1 when the pane's active content is not in the array. The next step
            // then activates the first document, since (-1 + 1) % n is 0.
            int index = Array.IndexOf(docs, panel.ActiveDocumentPane.ActiveContent);
            // The modulo wraps round: with 3 documents and the third active, (2 + 1) % 3 is 0, the
            // first. IsEnabled keeps the array non-empty, so the divisor is never zero.
            docs[(index + 1) % docs.Length].DockHandler.Activate();
        }
    }
}
