using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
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
        #region Windows Form Designer generated code
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectExplorer));
            this.toolBar = new System.Windows.Forms.ToolStrip();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.tvProject = new Informant.Viewer.SideWindows.Controls.ExTreeView();
            this.searchBar = new System.Windows.Forms.ToolStrip();
            this.cbxSearch = new System.Windows.Forms.ToolStripComboBox();
            this.tbtnSearch = new System.Windows.Forms.ToolStripButton();
            this.tbtnClearSearch = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.searchBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // ToolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.None;
            this.toolBar.Location = new System.Drawing.Point(3, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(109, 25);
            this.toolBar.TabIndex = 2;
            this.toolBar.Text = "toolStrip1";
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.tvProject);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(261, 375);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new System.Drawing.Size(261, 425);
            this.toolStripContainer1.TabIndex = 4;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolBar);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.searchBar);
            // 
            // tvProject
            // 
            this.tvProject.AllowDrop = true;
            this.tvProject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvProject.HideSelection = false;
            this.tvProject.LabelEdit = true;
            this.tvProject.Location = new System.Drawing.Point(0, 0);
            this.tvProject.Name = "tvProject";
            this.tvProject.PathSeparator = "\\";
            this.tvProject.RecycleNode = null;
            this.tvProject.SelectedNode = null;
            this.tvProject.Size = new System.Drawing.Size(261, 375);
            this.tvProject.TabIndex = 2;
            this.tvProject.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvProject_NodeMouseDoubleClick);
            this.tvProject.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.tvProject_AfterCollapse);
            this.tvProject.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvProject_AfterSelect);
            this.tvProject.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.tvProject_AfterExpand);
            // 
            // searchBar
            // 
            this.searchBar.Dock = System.Windows.Forms.DockStyle.None;
            this.searchBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cbxSearch,
            this.tbtnSearch,
            this.tbtnClearSearch});
            this.searchBar.Location = new System.Drawing.Point(3, 25);
            this.searchBar.Name = "searchBar";
            this.searchBar.Size = new System.Drawing.Size(208, 25);
            this.searchBar.TabIndex = 4;
            this.searchBar.Text = "toolStrip2";
            // 
            // cbxSearch
            // 
            this.cbxSearch.Name = "cbxSearch";
            this.cbxSearch.Size = new System.Drawing.Size(150, 25);
            this.cbxSearch.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cbxSearch_KeyUp);
            // 
            // tbtnSearch
            // 
            this.tbtnSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnSearch.Image = global::Informant.Viewer.Resource.Search;
            this.tbtnSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtnSearch.Name = "tbtnSearch";
            this.tbtnSearch.Size = new System.Drawing.Size(23, 22);
            this.tbtnSearch.Text = "查找";
            this.tbtnSearch.Click += new System.EventHandler(this.tbtnSearch_Click);
            // 
            // tbtnClearSearch
            // 
            this.tbtnClearSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnClearSearch.Image = global::Informant.Viewer.Resource.Clear;
            this.tbtnClearSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtnClearSearch.Name = "tbtnClearSearch";
            this.tbtnClearSearch.Size = new System.Drawing.Size(23, 22);
            this.tbtnClearSearch.Text = "清除查找结果";
            this.tbtnClearSearch.Click += new System.EventHandler(this.tbtnClearSearch_Click);
            // 
            // ProjectExplorer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.ClientSize = new System.Drawing.Size(261, 425);
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "ProjectExplorer";
            this.Text = "组卷管理器";
            this.TabText = "组卷管理器";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockLeft;
            this.HideOnClose = true;
            this.DockStateChanged += new System.EventHandler(this.ProjectExplorer_DockStateChanged);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.searchBar.ResumeLayout(false);
            this.searchBar.PerformLayout();
            this.ResumeLayout(false);

        } 
        #endregion

        ExTreeView tvProject;
        private ToolStrip toolBar;
        private ToolStripContainer toolStripContainer1;
        private ToolStrip searchBar;
        private ToolStripComboBox cbxSearch;
        private ToolStripButton tbtnSearch;
        private ToolStripButton tbtnClearSearch;
    }
}
