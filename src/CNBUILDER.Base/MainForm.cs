/*
 * Holds the main window as a single instance, created on first use, with a menu strip, a status
 * strip and a dock panel filling the rest. Other services reach the dock panel, status label and
 * progress bar through its properties. Each change of the active document calls
 * MenuService.UpdateMenu, so menu states follow the document in front.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using CNBUILDER.Base.Menu;
using Informant.Viewer.Stubs;

namespace CNBUILDER.Base
{
    /// <summary>
    /// The main window: a menu strip, a status strip and the dock panel that holds the explorer
    /// and the documents.
    /// </summary>
    public class MainForm : Form
    {
        static MainForm instance;

        public static MainForm Instance
        {
            get
            {
                // The instance is created on first access. The constructor is private, so this
                // getter is the only way to obtain a MainForm.
                if (instance == null)
                {
                    instance = new MainForm();
                }
                return instance;
            }
        }

        private MenuStrip menuStrip;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel statusLabel;
        private ToolStripProgressBar progressBar;
        private DockPanel dockPanel;

        MainForm()
        {
            InitializeComponent();
        }

        public DockPanel DockPanelContainer
        {
            get { return dockPanel; }
        }

        internal StatusStrip StatusStrip
        {
            get { return statusStrip; }
        }

        internal ToolStripStatusLabel StatusLabel
        {
            get { return statusLabel; }
        }

        internal ToolStripProgressBar ProgressBar
        {
            get { return progressBar; }
        }

        public bool HasOpenedDocument
        {
            get { return dockPanel.DocumentsCount > 0; }
        }

        /// <summary>
        /// Closes every document; a document that refuses to close stays, and false is returned.
        /// </summary>
        public bool CloseAllDocuments()
        {
            // DocumentsToArray takes a copy first, because closing a document removes it from the
            // panel's collection while the loop runs.
            foreach (IDockContent doc in dockPanel.DocumentsToArray())
            {
                doc.DockHandler.Close();
            }
            // The count is read after every close attempt. A document that cancels its closing
            // keeps it above zero, so the result is false.
            return !HasOpenedDocument;
        }

        private void dockPanel_ActiveDocumentChanged(object sender, EventArgs e)
        {
            // Passing false refreshes only the Enabled and Checked states and toolbars; toolbar
            // icons are not rebuilt.
            MenuService.UpdateMenu(false);
        }

        private void InitializeComponent()
        {
            this.menuStrip = new MenuStrip();
            this.statusStrip = new StatusStrip();
            this.statusLabel = new ToolStripStatusLabel();
            this.progressBar = new ToolStripProgressBar();
            this.dockPanel = new DockPanel();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusLabel.Spring = true;
            this.statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.progressBar.Visible = false;
            this.statusStrip.Items.AddRange(new ToolStripItem[] { this.statusLabel, this.progressBar });
            // 
            // dockPanel
            // 
            this.dockPanel.Dock = DockStyle.Fill;
            // Under Mono's Windows Forms the MDI document styles leave documents invisible.
            this.dockPanel.DocumentStyle = DocumentStyle.DockingWindow;
            this.dockPanel.Theme = new PlainDockTheme();
            this.dockPanel.ActiveDocumentChanged += new EventHandler(this.dockPanel_ActiveDocumentChanged);
            // 
            // MainForm
            // 
            this.ClientSize = new Size(900, 600);
            this.Controls.Add(this.dockPanel);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
