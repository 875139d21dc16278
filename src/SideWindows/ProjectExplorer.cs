/*
 * Shows the open project as a tree in a dockable side window and lets the user narrow it to user
 * documents or to a text search. Opening a project reads its tree-node rows and builds nodes
 * recursively, starting from ParentID 0. Both filters remove nodes from the live tree and set a
 * mode flag; ShowAllDocument then rebuilds the tree from the data source and re-links open
 * document windows to the new nodes. The string overload of OpenProject subscribes to
 * ActiveDocumentChanged, and CloseProject removes that subscription.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using System.Text.RegularExpressions;
using System.IO;
using CNBUILDER.Base.DockWindow;
using CNBUILDER.Base.Menu;
using CNBUILDER.Base.Utilities;
using CNBUILDER.Base.StatusBar;
using CNBUILDER.Base;
using Informant.Viewer.SideWindows.Controls;
using Informant.Viewer.DocWindows;
using Informant.Viewer.Toolbar;
using Informant.Viewer.Volume;
using Informant.Viewer.Volume.Tree;
using CNBUILDER.Base.Config;

namespace Informant.Viewer.SideWindows
{
    public partial class ProjectExplorer : SideWindowBase
    {
        /// <summary>
        /// Cached single instance, filled on first read of Instance.
        /// </summary>
        static ProjectExplorer instance;
        /// <summary>
        /// 项目管理器的单实例对象
        /// </summary>
        new public static ProjectExplorer Instance
        {
            get
            {
                // The lookup runs only while the cache is empty; whatever FindInstance returns is
                // reused, and only a null result leads to constructing a new window.
                if (instance == null)
                {
                    instance = FindInstance<ProjectExplorer>();
                    if (instance == null)
                    {
                        instance = new ProjectExplorer();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// 树控件
        /// </summary>
        public ExTreeView ProjectTree
        {
            get { return tvProject; }
        }

        /// <summary>
        /// 打开项目
        /// </summary>
        public void OpenProject(string strProjectName)
        {
            // Only this overload subscribes to ActiveDocumentChanged; opening through the DataBase
            // overload alone leaves the selection from following the active document.
            DataBase project = DataBase.CreateInstance(strProjectName);
            OpenProject(project);
            MainForm.Instance.DockPanelContainer.ActiveDocumentChanged += new EventHandler(ActiveDocumentChanged);
        }

        void ActiveDocumentChanged(object sender, EventArgs e)
        {
            // The tree selection follows the active document only when the configuration option is
            // on and that document implements ITreeDoc.
            if (OptionService.ApplicationConfigurations.AutoSelectTreeNode
                && MainForm.Instance.DockPanelContainer.ActiveDocument is ITreeDoc)
            {
                tvProject.SelectedNode = (MainForm.Instance.DockPanelContainer.ActiveDocument as ITreeDoc).TreeNode;
            }
        }


        /// <summary>
        /// 组卷管理器的单实例对象
        /// </summary>
        private ProjectExplorer()
        {
            InitializeComponent();
            // Runtime setting that overrides the designer's LabelEdit = true.
            tvProject.LabelEdit = false;

            ToolbarBuilder.BuildProjectExplorerToolbar(toolBar);

            // The constructor is private and reached only through Instance, so a project file
            // passed as the first command-line argument is opened the first time the window is
            // requested.
            if (CommandLineArgs.ParameterList.Count > 0 && File.Exists(CommandLineArgs.ParameterList[0]))
            {
                OpenProject(CommandLineArgs.ParameterList[0]);
            }
        }

        /// <summary>
        /// Set by CreateTree once a build completes and cleared by CloseProject.
        /// </summary>
        DataBase m_CurrentProject;
        public DataBase CurrentProject
        {
            get { return m_CurrentProject; }
        }

        /// <summary>
        /// 打开项目
        /// </summary>
        /// <param name="project">项目</param>
        public void OpenProject(DataBase project)
        {
            // Tree ID 1 is loaded; the success flag from CreateTree is not passed back, so a
            // failure shows only as the status-bar message.
            CreateTree(project, 1);
        }

        /// <summary>
        /// 关闭项目
        /// </summary>
        public bool CloseProject()
        {
            // The tree is cleared only if every document closes; otherwise the project stays
            // loaded and false is returned.
            if (MainForm.Instance.CloseAllDocuments())
            {
                tvProject.Clear();
                m_CurrentProject = null;
                // Removing with a new delegate still matches the one added in OpenProject, because
                // delegate equality compares target and method.
                MainForm.Instance.DockPanelContainer.ActiveDocumentChanged -= new EventHandler(ActiveDocumentChanged);
                return true;
            }
            return false;
        }

        public override void UpdateToolbar(bool updateIcon)
        {
            ToolbarBuilder.UpdateToolbar(this.toolBar, updateIcon);
        }

        private void ProjectExplorer_DockStateChanged(object sender, EventArgs e)
        {
            // Menus are refreshed when the window becomes hidden.
            if (this.DockState == DockState.Hidden)
            {
                MenuService.UpdateMenu(false);
            }
        }
        /// <summary>
        /// 创建TreeView
        /// </summary>
        /// <param name="iTreeID">树的ID</param>
        private bool CreateTree(DataBase project, int iTreeID)
        {
            // The new image list is assigned before the old one is disposed, so the tree never
            // points at a disposed list.
            List<Image> listImages = project.TreeNodeImageDictProvider.GetImages();
            ImageList imgList = new ImageList();
            imgList.Images.AddRange(listImages.ToArray());
            ImageList oldList = tvProject.ImageList;
            tvProject.ImageList = imgList;
            if (oldList != null)
            {
                oldList.Dispose();
            }

            // The row fetch is outside the try, so an exception here propagates instead of
            // producing a false result.
            DataTable dt = project.TreeNodeProvider.GetTreeNodeList(iTreeID, true);
            try
            {
                tvProject.SuspendLayout();
                tvProject.Clear();
                // The progress total is the row count and each created node adds one, so the bar
                // reaches its total only when every row's parent chain leads back to ParentID 0;
                // other rows are never added.
                StatusService.ProgressBeginTask("正在打开工程，请稍候...", dt.Rows.Count);
                CreateTree(tvProject, tvProject.Nodes, dt, 0, true);
                StatusService.ProgressEndTask("工程打开成功！");
                // Assigned only after the whole tree has been built.
                m_CurrentProject = project;
                if (tvProject.Nodes.Count > 0)
                {
                    tvProject.SelectedNode = tvProject.Nodes[0] as AbstractNode;
                }
                // A placeholder node stands in for an empty project.
                if (tvProject.Nodes.Count == 0) 
                {
                    tvProject.Nodes.Add(new EmptyNode("请从模板添加文档！", TreeNodeContextMenuType.ProjectExplorer));
                }
                // A fresh load is unfiltered, so both mode flags are reset.
                InUserDocumentMode = false;
                InSearchMode = false;
                tvProject.Focus();
                return true;
            }
            catch
            {
                // Any exception during the build ends the progress task with a failure message and
                // returns false.
                StatusService.ProgressEndTask("工程打开失败！");
                return false;
            }
            finally
            {
                tvProject.ResumeLayout();
            }
        }

        /// <summary>
        /// These fields are shared across recursion levels. Each row's values are read before the
        /// recursive call, so a read moved after that call would see a deeper row's values.
        /// </summary>
        TreeNodeInfo treeNodeInfo;
        AbstractNode node;

        private void CreateTree(ExTreeView treeView, TreeNodeCollection nodes, DataTable dt, int iParentID, bool useProgress)
        {
            // Example: rows (ID 1, ParentID 0) and (ID 2, ParentID 1). The first call selects row
            // 1 and adds it, then finds row 2 with "ParentID=1" and recurses to place it under row
            // 1.
            DataRow[] rows = dt.Select("ParentID=" + iParentID.ToString());
            foreach (DataRow row in rows)
            {
                treeNodeInfo = Parser.ParseFromDataRow<TreeNodeInfo>(row);
                node = TreeBuilder.CreateNode(treeView, treeNodeInfo, TreeNodeContextMenuType.ProjectExplorer);
                nodes.Add(node);
                // Parent is set only once the node has been added, so the trash flag is copied
                // after Add; root nodes have no AbstractNode parent and keep their own value.
                if (node.Parent is AbstractNode)
                {
                    node.IsInTrash = (node.Parent as AbstractNode).IsInTrash;
                }
                if (useProgress)
                {
                    StatusService.ProgressValue++;
                }
                // Recursion happens only when at least one row names this ID as its parent.
                if (dt.Select("ParentID=" + treeNodeInfo.ID.ToString()).Length > 0)
                {
                    CreateTree(treeView, node.Nodes, dt, treeNodeInfo.ID, useProgress);
                }
            }
        }

        private void tvProject_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Toolbar and menu state depend on the selected node, so both are refreshed on every
            // selection.
            toolBar.Refresh();
            MenuService.UpdateMenu(false);
        }

        private void tvProject_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            // Collapse and expand both refresh the node icon.
            if (e.Node is AbstractNode)
            {
                (e.Node as AbstractNode).SetIcon();
            }

        }

        private void tvProject_AfterExpand(object sender, TreeViewEventArgs e)
        {
            if (e.Node is AbstractNode)
            {
                (e.Node as AbstractNode).SetIcon();
            }

        }

        private void tvProject_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A document or template is opened only by a left double-click on the node that is
            // already selected.
            if (e.Button == MouseButtons.Left)
            {
                if (e.Node is DocumentNode || e.Node is TemplateNode)
                {
                    if (e.Node == tvProject.SelectedNode)
                    {
                        DocumentOpenAgent.Open(e.Node as AbstractNode);
                    }
                }
            }
        }

        bool m_InUserDocumentMode;
        public bool InUserDocumentMode
        {
            get { return m_InUserDocumentMode; }
            set { m_InUserDocumentMode = value; }
        }
        /// <summary>
        /// 只显示所有的用户文档
        /// </summary>
        public bool ShowUserDocumentOnly()
        {
            // While the filter is active, repeated calls do nothing; the method returns true in
            // every case.
            if (!InUserDocumentMode)
            {
                DateTime d1 = DateTime.Now;
                tvProject.SuspendLayout();

                List<AbstractNode> listNodes = new List<AbstractNode>();
                foreach (AbstractNode node in tvProject.Nodes)
                {
                    // Root RecycleNodes are left out of listNodes, so they disappear when the
                    // roots are replaced.
                    if (!(node is RecycleNode)) listNodes.Add(node);
                }

                // Nodes are collected first and removed afterwards, so the collections being
                // enumerated are not changed during the walk.
                List<AbstractNode> removedNodes = new List<AbstractNode>();
                foreach (AbstractNode node in listNodes)
                {
                    GetUserNodes(ref removedNodes, node);
                }
                foreach (AbstractNode node in removedNodes)
                {
                    node.Remove();
                    // Removed roots are also dropped from listNodes so they are not added back
                    // below.
                    if (listNodes.Contains(node))
                        listNodes.Remove(node);
                }

                // The root level is rebuilt from the surviving roots only.
                tvProject.Nodes.Clear();
                tvProject.Nodes.AddRange(listNodes.ToArray());

                tvProject.ExpandAll();
                if (tvProject.Nodes.Count == 0)
                {
                    tvProject.Nodes.Add(new EmptyNode("您还没有添加用户文档！", TreeNodeContextMenuType.ProjectExplorer));
                }
                tvProject.ResumeLayout();

                DateTime d2 = DateTime.Now;
                // Logs how long the filtering took.
                CNBUILDER.Base.Log.LogService.Info((d2 - d1).ToString());

                InUserDocumentMode = true;
            }
            return true;
        }

        private void GetUserNodes(ref List<AbstractNode> removedNodes, AbstractNode node)
        {
            // A subtree with no matching node is removed whole and not descended into. Example:
            // folder A (ObjectID 0) with child B (ObjectID 5) and leaf C (ObjectID 0): A and B
            // stay, C is removed.
            if (!HasUserDocNode(node))
            {
                removedNodes.Add(node);
                return;
            }
            foreach (AbstractNode child in node.Nodes)
            {
                GetUserNodes(ref removedNodes, child);
            }
        }

        private bool HasUserDocNode(AbstractNode node)
        {
            // A node counts as a match when its ObjectID is above zero.
            if (node.TreeNodeInfo.ObjectID > 0)
                return true;

            foreach (AbstractNode child in node.Nodes)
            {
                if (HasUserDocNode(child))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ShowAllDocument()
        {
            // The tree is rebuilt only when a filter is active and a project is open. Otherwise
            // this returns false without touching the tree.
            return (InUserDocumentMode || InSearchMode) && this.CurrentProject != null && ShowAllDocument(this.CurrentProject, 1);
        }

        private bool ShowAllDocument(DataBase project, int iTreeID)
        {
            // Unlike opening a project, this rebuild shows no progress, keeps the image list and
            // leaves CurrentProject unchanged.
            DataTable dt = project.TreeNodeProvider.GetTreeNodeList(iTreeID, true);
            try
            {
                tvProject.SuspendLayout();
                tvProject.Clear();
                CreateTree(tvProject, tvProject.Nodes, dt, 0, false);
                if (tvProject.Nodes.Count > 0)
                {
                    tvProject.SelectedNode = tvProject.Nodes[0] as AbstractNode;
                }
                else
                {
                    tvProject.Nodes.Add(new EmptyNode("请从模板添加文档！", TreeNodeContextMenuType.ProjectExplorer));
                }
                // The rebuild creates new node objects, so open document windows must be pointed
                // at the replacements.
                ReBindOpenDocToTreeNode();
                // Only the user-document flag is cleared here; the search flag is cleared by the
                // clear-search button.
                InUserDocumentMode = false;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                tvProject.ResumeLayout();
            }
        }

        private void ReBindOpenDocToTreeNode()
        {
            if (MainForm.Instance.HasOpenedDocument)
            {
                // Keyed by tree-node ID. Two open documents with the same ID make Add throw, and
                // the caller's catch turns that into a false result.
                Dictionary<int, DocumentWindowBase> listOpenDocs = new Dictionary<int, DocumentWindowBase>();
                foreach (IDockContent doc in MainForm.Instance.DockPanelContainer.Documents)
                {
                    // The cast throws for any open document that is not a DocumentWindowBase.
                    DocumentWindowBase box = (DocumentWindowBase)doc;
                    if (box is ITreeDoc)
                    {
                        ITreeDoc docWindow = box as ITreeDoc;
                        listOpenDocs.Add(docWindow.TreeNode.TreeNodeInfo.ID, box);
                    }
                }
                if (listOpenDocs.Count > 0)
                {
                    foreach (AbstractNode node in tvProject.Nodes)
                    {
                        if (!(node is RecycleNode))
                            ReBindOpenDocToTreeNode(node, listOpenDocs);
                    }
                    // Re-runs the active-document handler so the selection moves to the active
                    // document's new node.
                    ActiveDocumentChanged(this,EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Children are handled before the node itself; each match has its ancestors expanded so
        /// the rebound node is visible.
        /// </summary>
        private void ReBindOpenDocToTreeNode(AbstractNode node, Dictionary<int, DocumentWindowBase> listOpenDocs)
        {
            foreach (AbstractNode child in node.Nodes)
            {
                ReBindOpenDocToTreeNode(child, listOpenDocs);
            }
            if (listOpenDocs.ContainsKey(node.TreeNodeInfo.ID))
            {

                node.DocWindow = listOpenDocs[node.TreeNodeInfo.ID];
                (listOpenDocs[node.TreeNodeInfo.ID] as ITreeDoc).TreeNode = node;
                ExpandParent(node);
            }
        }

        private void ExpandParent(TreeNode node)
        {
            // The recursion reaches the topmost ancestor first, so parents are expanded from the
            // root downward.
            if (node.Parent != null)
            {
                this.ExpandParent(node.Parent);
                node.Parent.Expand();
            }
        }

        bool m_InSearchMode;
        public bool InSearchMode
        {
            get { return m_InSearchMode; }
            set { m_InSearchMode = value; }
        }
        /// <summary>
        /// The history persists across searches and is attached to the combo box on the first
        /// non-blank search.
        /// </summary>
        AutoCompleteStringCollection searchHistory = new AutoCompleteStringCollection();

        private void tbtnSearch_Click(object sender, EventArgs e)
        {
            // Blank or whitespace-only text is ignored; the text itself is stored and searched
            // untrimmed.
            if (cbxSearch.Text.Trim().Length == 0) return;
            cbxSearch.AutoCompleteCustomSource = searchHistory;
            cbxSearch.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            cbxSearch.AutoCompleteSource = AutoCompleteSource.CustomSource;
            searchHistory.Add(cbxSearch.Text);

            List<AbstractNode> removeNodes = new List<AbstractNode>();
            tvProject.SuspendLayout();
            // The search filters the tree as it currently stands, so a second search narrows the
            // earlier results. Root RecycleNodes are removed in every search.
            foreach (AbstractNode node in tvProject.Nodes)
            {
                if (!(node is RecycleNode))
                    FindNode(ref removeNodes, node, cbxSearch.Text);
                else
                    removeNodes.Add(node);
            }
            foreach (AbstractNode node in removeNodes)
            {
                node.Remove();
            }
            tvProject.ExpandAll();
            if (tvProject.Nodes.Count == 0)
            {
                tvProject.Nodes.Add(new EmptyNode("没有找到任何匹配的项目！", TreeNodeContextMenuType.ProjectExplorer));
            }
            InSearchMode = true;
            tvProject.ResumeLayout();
        }

        private void FindNode(ref List<AbstractNode> removeNodes, AbstractNode node, string text)
        {
            // Same pruning as the user-document filter, but matching on text. Example: searching
            // "ab" keeps folder "X" because its child "Abc" matches, and removes sibling "Y" with
            // no matching descendant.
            if (!FindNode(node, text))
            {
                removeNodes.Add(node);
                return;
            }
            foreach (AbstractNode child in node.Nodes)
            {
                FindNode(ref removeNodes, child, text);
            }
        }

        private bool FindNode(AbstractNode node, string text)
        {
            // The search text is matched as a literal, ignoring case, against node text after
            // SBC2DBC.
            if (Regex.IsMatch(Parser.SBC2DBC(node.Text), Regex.Escape(text), RegexOptions.IgnoreCase))
                return true;
            foreach (AbstractNode child in node.Nodes)
            {
                if (FindNode(child, text))
                {
                    return true;
                }
            }
            return false;
        }

        private void tbtnClearSearch_Click(object sender, EventArgs e)
        {
            // The tree is rebuilt only while searching, and the search box is cleared in either
            // case. Without an open project ShowAllDocument does not rebuild, yet the flag is
            // still cleared.
            if (InSearchMode)
            {
                ShowAllDocument();
                InSearchMode = false;
            }
            cbxSearch.Text = "";
        }

        private void cbxSearch_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter runs the same search as the button.
            if (e.KeyCode == Keys.Enter)
            {
                tbtnSearch_Click(sender, EventArgs.Empty);
            }
        }

    }
}
