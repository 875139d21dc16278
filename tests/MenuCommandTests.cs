/*
 * Drives the running viewer through a ViewerFixture shared by the "Viewer" collection. The actions
 * run inside m_Viewer.Run, and menu items are found by their command type. Modal dialogs open
 * through CloseDialog, which takes the action that opens the dialog and an optional handler; the
 * string it returns is checked by its prefix.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CNBUILDER.Base;
using Informant.Viewer.Commands;
using Informant.Viewer.DocWindows;
using Informant.Viewer.Examples;
using Informant.Viewer.SideWindows;
using Informant.Viewer.SideWindows.Controls;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Informant.Viewer.Tests
{
    /// <summary>
    /// Each main-menu command, clicked on the menu that Program builds.
    /// </summary>
    [Collection("Viewer")]
    public class MenuCommandTests
    {
        /// <summary>
        /// Shared by every test in the collection, so a test must undo handlers it adds.
        /// </summary>
        ViewerFixture m_Viewer;

        public MenuCommandTests(ViewerFixture viewer)
        {
            m_Viewer = viewer;
            // xUnit builds a new instance for each test, so every test starts from a freshly
            // reopened sample volume.
            m_Viewer.Reopen();
        }

        static ProjectExplorer Explorer
        {
            get { return ProjectExplorer.Instance; }
        }

        static DockPanel Panel
        {
            get { return MainForm.Instance.DockPanelContainer; }
        }

        static TxtWindow OpenText(string path)
        {
            // Takes a slash-separated path of node names.
            AbstractNode node = ViewerFixture.Node(path);
            DocumentOpenAgent.Open(node);
            // Open sets node.DocWindow; the cast throws if the node opens anything but a
            // TxtWindow.
            return (TxtWindow)node.DocWindow;
        }

        /// <summary>
        /// Answers the open-file dialog with file.
        /// </summary>
        static void Choose(Form dialog, string file)
        {
            List<Control> controls = new List<Control>();
            // Walks the growing list, seeding it from the dialog at i = 0 and appending children
            // as it goes.
            for (int i = 0; i < controls.Count || i == 0; i++)
            {
                controls.AddRange((i == 0 ? dialog : controls[i]).Controls.Cast<Control>());
            }
            // The file name goes into the first editable combo box, then the button labelled Open
            // is clicked; Single throws if there is no such button or more than one.
            controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
            controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
        }

        [Fact]
        public void OpenProject_ClosesTheOpenVolumeAndOpensTheChosenFile()
        {
            string other = TestVolume.NewFile();
            SampleVolume.Write(other);
            // A document is opened first so the test can check that opening another volume closes
            // it.
            m_Viewer.Run(() => OpenText("工程资料/施工记录/开工报告"));

            // The menu click shows the file dialog, and the handler answers it with the other
            // file.
            m_Viewer.CloseDialog(() => m_Viewer.MenuItem<OpenProjectCommand>().PerformClick(), dialog => Choose(dialog, other));

            m_Viewer.Run(delegate
            {
                Assert.Equal(other, Explorer.CurrentProject.ProjectFile);
                Assert.Equal(0, Panel.DocumentsCount);
                // The sample tree has four roots, the four unindented lines in the print test
                // below.
                Assert.Equal(4, Explorer.ProjectTree.Nodes.Count);
            });
        }

        [Fact]
        public void OpenProject_StopsWhenADocumentRefusesToClose()
        {
            string other = TestVolume.NewFile();
            SampleVolume.Write(other);
            TxtWindow window = m_Viewer.Run(() => OpenText("工程资料/施工记录/开工报告"));
            // Cancels every close, so the open command must stop and keep the first volume.
            FormClosingEventHandler refuse = (sender, e) => e.Cancel = true;
            m_Viewer.Run(() => window.FormClosing += refuse);

            // Runs the command directly rather than through the menu.
            m_Viewer.CloseDialog(() => OpenProjectCommand.Instance.Run(), dialog => Choose(dialog, other));

            m_Viewer.Run(delegate
            {
                Assert.Equal(m_Viewer.VolumeFile, Explorer.CurrentProject.ProjectFile);
                // Removed so that later tests can close the window.
                window.FormClosing -= refuse;
            });
        }

        [Fact]
        public void CloseProject_IsEnabledWhileAVolumeIsOpen()
        {
            // After closing, both items turn disabled because no volume is open.
            m_Viewer.Click<CloseProjectCommand>();

            m_Viewer.Run(delegate
            {
                Assert.Null(Explorer.CurrentProject);
                Assert.Empty(Explorer.ProjectTree.Nodes);
                Assert.False(m_Viewer.MenuItem<CloseProjectCommand>().Enabled);
                Assert.False(m_Viewer.MenuItem<PrintProjectCommand>().Enabled);
            });
        }

        [Fact]
        public void PrintProject_PrintsTheTreeIndentedByDepthOnAsManyPagesAsItNeeds()
        {
            Assert.StartsWith("Print|", m_Viewer.CloseDialog(() => m_Viewer.MenuItem<PrintProjectCommand>().PerformClick()));
            // Without a printer Mono's page setup dialog shows its own error box; CloseDialog asserts
            // that a dialog opened.
            m_Viewer.CloseDialog(() => m_Viewer.MenuItem<PrinterSetupCommand>().PerformClick());

            m_Viewer.Run(delegate
            {
                // Depth-first order, four spaces per level: a root at 0, a child at 4, a
                // grandchild at 8; the recycle bin's contents are included.
                Assert.Equal(new[] { "工程资料", "    施工记录", "        开工报告", "        施工日志", "        设计变更", "    质量验收", "资料汇总", "竣工资料", "回收站", "    旧记录" }, PrintProjectCommand.Instance.GetLines());

                PrintDocument doc = PrintProjectCommand.Instance.GetPrintDocument();
                // Both methods are protected, so they are called through reflection; OnBeginPrint
                // runs first so printing starts from the first line.
                MethodInfo printPage = typeof(PrintDocument).GetMethod("OnPrintPage", BindingFlags.Instance | BindingFlags.NonPublic);
                typeof(PrintDocument).GetMethod("OnBeginPrint", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(doc, new object[] { new PrintEventArgs() });
                int pages = 0;
                using (Bitmap bmp = new Bitmap(100, 100))
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    // Room for three whole lines a page.
                    Rectangle margins = new Rectangle(0, 0, 100, (int)(Explorer.ProjectTree.Font.GetHeight(g) * 3.5));
                    PrintPageEventArgs e;
                    do
                    {
                        e = new PrintPageEventArgs(g, margins, margins, doc.DefaultPageSettings);
                        printPage.Invoke(doc, new object[] { e });
                        pages++;
                    }
                    while (e.HasMorePages && pages < 10);
                }
                Assert.Equal(4, pages);
            });
        }

        [Fact]
        public void Exit_ClosesTheMainWindow()
        {
            bool closing = false;
            // Records the close and cancels it, so Exit is observed without closing the shared
            // main window.
            FormClosingEventHandler keep = (sender, e) => { closing = true; e.Cancel = true; };
            m_Viewer.Run(() => MainForm.Instance.FormClosing += keep);

            m_Viewer.Click<ExitCommand>();

            // Removed so that the fixture can close the window later.
            m_Viewer.Run(() => MainForm.Instance.FormClosing -= keep);
            Assert.True(closing);
        }

        [Fact]
        public void ExpandAndCollapse_WorkOnTheWholeTreeOrTheSelectedSubtree()
        {
            m_Viewer.Run(delegate
            {
                TreeNode root = Explorer.ProjectTree.Nodes[0];
                Explorer.ProjectTree.SelectedNode = root;
                // With the first root selected, collapse-all leaves that root collapsed.
                m_Viewer.MenuItem<CollapseAllNodeCommand>().PerformClick();
                Assert.False(root.IsExpanded);

                // Expanding the current node expands its subtree, child 0 included, but leaves
                // another root such as Nodes[3] collapsed.
                m_Viewer.MenuItem<ExpandCurrentNodeCommand>().PerformClick();
                Assert.True(root.Nodes[0].IsExpanded);
                Assert.False(Explorer.ProjectTree.Nodes[3].IsExpanded);

                // Collapsing the current node collapses only that node; its children keep their
                // expanded state.
                m_Viewer.MenuItem<CollapseCurrentNodeCommand>().PerformClick();
                Assert.False(root.IsExpanded);
                Assert.True(root.Nodes[0].IsExpanded);

                m_Viewer.MenuItem<ExpandAllCommand>().PerformClick();
                Assert.True(root.IsExpanded);
                Assert.True(Explorer.ProjectTree.Nodes[3].IsExpanded);
            });
        }

        [Fact]
        public void ViewToolbarAndIconSize_ApplyToEveryToolbarThatToolbarBuilderBuilds()
        {
            m_Viewer.Run(delegate
            {
                // Private fields are read by name, so renaming toolBar or toolStrip1 breaks this
                // test.
                ToolStrip explorerBar = ViewerFixture.Field<ToolStrip>(Explorer, "toolBar");
                ToolStrip documentBar = ViewerFixture.Field<ToolStrip>(OpenText("工程资料/施工记录/开工报告"), "toolStrip1");
                m_Viewer.MenuItem<ViewToolbarCommand>().PerformClick();
                Assert.False(explorerBar.Visible || documentBar.Visible);
                Assert.False(m_Viewer.MenuItem<ViewToolbarCommand>().Checked);
                // The search bar is not built by ToolbarBuilder and stays visible.
                Assert.True(ViewerFixture.Field<ToolStrip>(Explorer, "searchBar").Visible);
                m_Viewer.MenuItem<ViewToolbarCommand>().PerformClick();
                Assert.True(explorerBar.Visible && documentBar.Visible);

                m_Viewer.MenuItem<ViewLargeIconCommand>().PerformClick();
                // Large icons set 32×32 on both toolbars, as UpdateToolbar does.
                Assert.Equal(new Size(32, 32), explorerBar.ImageScalingSize);
                Assert.Equal(new Size(32, 32), documentBar.ImageScalingSize);
                Assert.True(m_Viewer.MenuItem<ViewLargeIconCommand>().Checked);
                m_Viewer.MenuItem<ViewSmallIconCommand>().PerformClick();
                Assert.Equal(new Size(16, 16), explorerBar.ImageScalingSize);
                Assert.False(m_Viewer.MenuItem<ViewLargeIconCommand>().Checked);
            });
        }

        [Fact]
        public void ViewStatusbarStartPageAndExplorer_ShowWhatWasHidden()
        {
            m_Viewer.Run(delegate
            {
                m_Viewer.MenuItem<ViewStatusbarCommand>().PerformClick();
                Assert.False(MainForm.Instance.StatusStrip.Visible);
                m_Viewer.MenuItem<ViewStatusbarCommand>().PerformClick();
                Assert.True(MainForm.Instance.StatusStrip.Visible);

                // Clicked twice, yet a single start page remains.
                m_Viewer.MenuItem<ViewStartPageCommand>().PerformClick();
                m_Viewer.MenuItem<ViewStartPageCommand>().PerformClick();
                Assert.IsType<StartPage>(Assert.Single(Panel.Documents));
                Assert.Equal("起始页", ((StartPage)Panel.Documents.First()).TabText);

                DockPaneCaptionBase caption = Explorer.Pane.Controls.OfType<DockPaneCaptionBase>().Single();
                // Width - 2 falls inside the caption's close box, the square of the caption's
                // height at its right end.
                ViewerFixture.LeftClick(caption, caption.Width - 2);
                Assert.True(Explorer.IsHidden);
                Assert.False(m_Viewer.MenuItem<ViewProjectExplorerCommand>().Checked);
                m_Viewer.MenuItem<ViewProjectExplorerCommand>().PerformClick();
                Assert.False(Explorer.IsHidden);
                // Showing the explorer again keeps the volume that was open.
                Assert.NotNull(Explorer.CurrentProject);
            });
        }

        [Fact]
        public void WindowsSwitchAndCloseAll_WorkOnTheOpenDocuments()
        {
            m_Viewer.Run(delegate
            {
                // Disabled until a text document is open.
                Assert.False(m_Viewer.MenuItem<WindowsSwitchCommand>().Enabled);
                TxtWindow first = OpenText("工程资料/施工记录/开工报告");
                TxtWindow second = OpenText("工程资料/施工记录/施工日志");
                // The newly opened window becomes active, and its node is selected.
                Assert.Same(second, second.Pane.ActiveContent);
                Assert.Same(second.TreeNode, Explorer.ProjectTree.SelectedNode);

                // Each click moves to the other document and selects its node.
                m_Viewer.MenuItem<WindowsSwitchCommand>().PerformClick();
                Assert.Same(first, first.Pane.ActiveContent);
                Assert.Same(first.TreeNode, Explorer.ProjectTree.SelectedNode);
                m_Viewer.MenuItem<WindowsSwitchCommand>().PerformClick();
                Assert.Same(second, second.Pane.ActiveContent);

                Assert.True(m_Viewer.MenuItem<WindowsCloseAllCommand>().Enabled);
                m_Viewer.MenuItem<WindowsCloseAllCommand>().PerformClick();
                Assert.False(MainForm.Instance.HasOpenedDocument);
                // Closing clears each window's TreeNode.
                Assert.Null(first.TreeNode);
                Assert.False(m_Viewer.MenuItem<WindowsCloseAllCommand>().Enabled);

                OpenText("工程资料/施工记录/施工日志");
                // One open document is enough to enable both commands.
                Assert.True(m_Viewer.MenuItem<WindowsCloseAllCommand>().Enabled && m_Viewer.MenuItem<WindowsSwitchCommand>().Enabled);
            });
        }

        [Fact]
        public void HelpAbout_ShowsTheAboutBox()
        {
            Assert.StartsWith("关于|", m_Viewer.CloseDialog(() => m_Viewer.MenuItem<HelpAbountCommand>().PerformClick()));
        }
    }
}
