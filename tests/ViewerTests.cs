/*
 * Tests the running viewer through the shared ViewerFixture, which starts Program.Main once for
 * the whole collection. Each test's constructor closes and reopens the fixture's volume, so every
 * test begins from the tree as opening builds it. Control access is sent to the window thread
 * through m_Viewer.Run, and private fields and protected handlers are reached by reflection.
 * Expected trees are compared as text built by Shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CNBUILDER.Base;
using CNBUILDER.Base.DockWindow;
using Informant.Viewer.DocWindows;
using Informant.Viewer.SideWindows;
using Informant.Viewer.SideWindows.Controls;
using Informant.Viewer.Examples;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Informant.Viewer.Tests
{
    /// <summary>
    /// The viewer as Program starts it; each test begins on a freshly opened sample volume.
    /// </summary>
    [Collection("Viewer")]
    public class ViewerTests
    {
        ViewerFixture m_Viewer;

        public ViewerTests(ViewerFixture viewer)
        {
            m_Viewer = viewer;
            // Whatever the previous test left open, filtered or renamed in the explorer is
            // replaced by a freshly opened tree.
            m_Viewer.Reopen();
        }

        static ProjectExplorer Explorer
        {
            get { return ProjectExplorer.Instance; }
        }

        /// <summary>
        /// Recursive: a root A with children B and C gives A(B,C), and a node without children adds
        /// no brackets.
        /// </summary>
        static string Shown(TreeNodeCollection nodes)
        {
            return string.Join(",", nodes.Cast<TreeNode>().Select(n => n.Text + (n.Nodes.Count > 0 ? "(" + Shown(n.Nodes) + ")" : "")));
        }

        static void DoubleClick(AbstractNode node)
        {
            // The node is selected first, then TreeView's protected handler is invoked, so a
            // double-click reaches the explorer without real mouse input.
            Explorer.ProjectTree.SelectedNode = node;
            typeof(TreeView).GetMethod("OnNodeMouseDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(Explorer.ProjectTree, new object[] { new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0) });
        }

        static TextBox Text(TxtWindow window)
        {
            return ViewerFixture.Field<TextBox>(window, "txtText");
        }

        [Fact]
        public void OpenVolume_BuildsTheTreeFromTheVolumeAndCloseEmptiesIt()
        {
            m_Viewer.Run(delegate
            {
                Assert.Equal("工程资料(施工记录(开工报告,施工日志,设计变更),质量验收),资料汇总,竣工资料,回收站(旧记录)", Shown(Explorer.ProjectTree.Nodes));
                Assert.IsType<TemplateNode>(ViewerFixture.Node("工程资料/施工记录"));
                Assert.IsType<DocumentNode>(ViewerFixture.Node("工程资料/施工记录/开工报告"));
                Assert.IsType<DocumentNode>(ViewerFixture.Node("资料汇总"));
                Assert.Same(ViewerFixture.Node("回收站"), Explorer.ProjectTree.RecycleNode);
                Assert.True(ViewerFixture.Node("回收站/旧记录").IsInTrash);
                Assert.False(ViewerFixture.Node("工程资料/施工记录/开工报告").IsInTrash);
                // Both image indexes of 设计变更 are 2, 资料汇总 uses 8, and the list holds nine images.
                Assert.Equal(new[] { 2, 2, 8 }, new[] { ViewerFixture.Node("工程资料/施工记录/设计变更").ImageIndex, ViewerFixture.Node("工程资料/施工记录/设计变更").SelectedImageIndex, ViewerFixture.Node("资料汇总").ImageIndex });
                Assert.Equal(9, Explorer.ProjectTree.ImageList.Images.Count);

                // Closing clears the nodes, the bin reference and the current project.
                Assert.True(Explorer.CloseProject());
                Assert.Empty(Explorer.ProjectTree.Nodes);
                Assert.Null(Explorer.ProjectTree.RecycleNode);
                Assert.Null(Explorer.CurrentProject);

                string empty = TestVolume.NewFile();
                // A volume holding only the schema shows a single placeholder node in place of a
                // tree.
                Informant.Viewer.Volume.DataBase.CreateInstance(empty).CreateVolume(SampleVolume.Schema(), delegate { }, delegate { }, delegate { });
                Explorer.OpenProject(empty);
                Assert.IsType<EmptyNode>(Assert.Single(Explorer.ProjectTree.Nodes.Cast<TreeNode>()));
                Assert.Equal("请从模板添加文档！", Explorer.ProjectTree.Nodes[0].Text);
            });
        }

        [Fact]
        public void SearchBar_NarrowsTheTreeToMatchesAndClearRestoresIt()
        {
            m_Viewer.Run(delegate
            {
                ToolStripComboBox text = ViewerFixture.Field<ToolStripComboBox>(Explorer, "cbxSearch");
                ToolStripButton search = ViewerFixture.Field<ToolStripButton>(Explorer, "tbtnSearch");
                string all = Shown(Explorer.ProjectTree.Nodes);
                // Blank text starts no search, leaving both the tree and the mode as they were.
                text.Text = "  ";
                search.PerformClick();
                Assert.Equal(all, Shown(Explorer.ProjectTree.Nodes));
                Assert.False(Explorer.InSearchMode);

                // The text is a literal, brackets and all.
                ViewerFixture.Node("工程资料/施工记录/施工日志").Text = "施工日志(一)";
                // The match keeps its ancestors as the path to it, and every other branch is
                // dropped.
                text.Text = "日志(";
                search.PerformClick();
                Assert.Equal("工程资料(施工记录(施工日志(一)))", Shown(Explorer.ProjectTree.Nodes));
                Assert.True(Explorer.InSearchMode);

                // Clearing restores the full tree, leaves search mode and empties the box.
                ViewerFixture.Field<ToolStripButton>(Explorer, "tbtnClearSearch").PerformClick();
                Assert.Equal(all, Shown(Explorer.ProjectTree.Nodes));
                Assert.False(Explorer.InSearchMode);
                Assert.Equal("", text.Text);

                text.Text = "无此项";
                search.PerformClick();
                // No match shows a single message node in place of the tree.
                Assert.Equal("没有找到任何匹配的项目！", Shown(Explorer.ProjectTree.Nodes));

                // Clearing a search that outlived its volume leaves the tree empty.
                Assert.True(Explorer.CloseProject());
                ViewerFixture.Field<ToolStripButton>(Explorer, "tbtnClearSearch").PerformClick();
                Assert.Empty(Explorer.ProjectTree.Nodes);
                Assert.False(Explorer.InSearchMode);
            });
        }

        [Fact]
        public void UserDocumentsOnly_HidesFoldersWithoutDocumentsAndShowAllRebindsOpenDocuments()
        {
            m_Viewer.Run(delegate
            {
                DoubleClick(ViewerFixture.Node("工程资料/施工记录/开工报告"));
                TxtWindow window = (TxtWindow)ViewerFixture.Node("工程资料/施工记录/开工报告").DocWindow;
                ToolStrip toolBar = ViewerFixture.Field<ToolStrip>(Explorer, "toolBar");

                // This mode drops 竣工资料 and the bin with its 旧记录, and keeps the folders leading to
                // documents.
                toolBar.Items.Cast<ToolStripItem>().Single(i => i.Text == "只显示用户文档").PerformClick();
                Assert.Equal("工程资料(施工记录(开工报告,施工日志,设计变更),质量验收),资料汇总", Shown(Explorer.ProjectTree.Nodes));
                Assert.True(Explorer.InUserDocumentMode);

                toolBar.Items.Cast<ToolStripItem>().Single(i => i.Text == "显示所有文档").PerformClick();
                Assert.False(Explorer.InUserDocumentMode);
                // Showing all rebuilds the nodes: the open window is bound to the new node object
                // in both directions, and that node is selected.
                AbstractNode rebuilt = ViewerFixture.Node("工程资料/施工记录/开工报告");
                Assert.Same(rebuilt, window.TreeNode);
                Assert.Same(window, rebuilt.DocWindow);
                Assert.Same(rebuilt, Explorer.ProjectTree.SelectedNode);
            });
        }

        [Fact]
        public void OpenDocument_OpensTextEditableOnlyForDocumentsOutsideTheTrash()
        {
            m_Viewer.Run(delegate
            {
                DoubleClick(ViewerFixture.Node("工程资料/施工记录/开工报告"));
                DoubleClick(ViewerFixture.Node("工程资料/质量验收"));
                DoubleClick(ViewerFixture.Node("回收站/旧记录"));

                TxtWindow document = (TxtWindow)ViewerFixture.Node("工程资料/施工记录/开工报告").DocWindow;
                Assert.Equal("开工报告", document.TabText);
                Assert.Equal("开工报告\r\n工程于今日开工。", Text(document).Text);
                // Only 开工报告 is editable; 质量验收 and the binned 旧记录 both open read-only.
                Assert.False(Text(document).ReadOnly);
                Assert.True(Text((TxtWindow)ViewerFixture.Node("工程资料/质量验收").DocWindow).ReadOnly);
                Assert.True(Text((TxtWindow)ViewerFixture.Node("回收站/旧记录").DocWindow).ReadOnly);
                Assert.Equal(3, MainForm.Instance.DockPanelContainer.DocumentsCount);

                Assert.False(document.IsChanged);
                // Any edit to the text box sets IsChanged.
                Text(document).AppendText("。");
                Assert.True(document.IsChanged);

                // Opening an open document again activates its window instead of adding a fourth,
                // which the next block checks.
                DoubleClick(ViewerFixture.Node("工程资料/施工记录/开工报告"));
            });
            m_Viewer.Run(delegate
            {
                DocumentWindowBase document = ViewerFixture.Node("工程资料/施工记录/开工报告").DocWindow;
                Assert.Same(document, document.Pane.ActiveContent);
                Assert.Equal(3, MainForm.Instance.DockPanelContainer.DocumentsCount);
            });
        }

        [Fact]
        public void DocumentTabs_ClickSelectsItsNodeAndTheCloseBoxClosesTheActiveDocument()
        {
            m_Viewer.Run(delegate
            {
                AbstractNode first = ViewerFixture.Node("工程资料/施工记录/开工报告");
                DoubleClick(first);
                DoubleClick(ViewerFixture.Node("工程资料/施工记录/施工日志"));
                // The tab strip is the pane's single DockPaneStripBase control.
                Control strip = first.DocWindow.Pane.Controls.OfType<DockPaneStripBase>().Single();

                // x = 5 falls on the first tab, which activates its document and selects its node
                // in the tree.
                ViewerFixture.LeftClick(strip, 5);
                Assert.Same(first.DocWindow, first.DocWindow.Pane.ActiveContent);
                Assert.Same(first, Explorer.ProjectTree.SelectedNode);

                // Two pixels from the right edge is the close box, which closes the active 开工报告,
                // so its node loses its window.
                ViewerFixture.LeftClick(strip, strip.Width - 2);
                Assert.Null(first.DocWindow);
                Assert.Equal(1, MainForm.Instance.DockPanelContainer.DocumentsCount);
            });
        }

        [Fact]
        public void OpenDocument_OfAFolderOpensNothingQuietly()
        {
            // The double-click is posted with BeginInvoke rather than Run, so a modal box could
            // not block this thread.
            AbstractNode folder = m_Viewer.Run(() => ViewerFixture.Node("工程资料/施工记录"));

            // A message box would keep the double-click from returning; it is closed before the
            // assertion, so that it can't hold up the tests that follow.
            bool quiet = MainForm.Instance.BeginInvoke(new Action(() => DoubleClick(folder))).AsyncWaitHandle.WaitOne(5000);
            m_Viewer.Run(() => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => f.Close()));
            Assert.True(quiet);

            // A folder opens no document window.
            Assert.Equal(0, m_Viewer.Run(() => MainForm.Instance.DockPanelContainer.DocumentsCount));
        }

        [Fact]
        public void OpenDocument_OfAnotherTypeOpensNothing()
        {
            AbstractNode node = m_Viewer.Run(() => ViewerFixture.Node("工程资料/施工记录/设计变更"));

            // For a node of another type, Open shows a modal dialog titled 提示; CloseDialog closes
            // it and returns its title and control texts.
            Assert.StartsWith("提示|", m_Viewer.CloseDialog(() => DocumentOpenAgent.Open(node)));

            m_Viewer.Run(delegate
            {
                // No window is bound to the node and none is docked.
                Assert.Null(node.DocWindow);
                Assert.Equal(0, MainForm.Instance.DockPanelContainer.DocumentsCount);
            });
        }
    }
}
