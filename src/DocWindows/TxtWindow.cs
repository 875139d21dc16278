/*
 * Shows a tree node's stored bytes as text in a docked window, lets the user edit them, and prints
 * them page by page. OpenDocument decodes the bytes with Encoding.Default and builds the window,
 * which links itself to the node and builds its toolbar. SetWindowProperty then either makes the
 * text read-only or starts change tracking, and the window is shown in the main dock panel. Print
 * takes a fresh PrintDocument from GetPrintDocument, which resets the line cursor iLine.
 * PrintPageEvent then advances iLine across successive pages. Closing the window clears the node's
 * link back to it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Informant.Viewer.SideWindows.Controls;
using CNBUILDER.Base;
using WeifenLuo.WinFormsUI.Docking;
using CNBUILDER.Base.DockWindow;
using Informant.Viewer.Toolbar;

namespace Informant.Viewer.DocWindows
{
    public class TxtWindow : DocumentWindowBase, ITreeDoc
    {
        private int iCurPage = 1;
        AbstractNode m_TreeNode = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txtText;
        private System.Windows.Forms.ToolStrip toolStrip1;

        public AbstractNode TreeNode
        {
            get { return m_TreeNode; }
            set { m_TreeNode = value; }
        }

        /// <summary>
        /// Private, so callers go through the node constructor, which chains here so the controls
        /// exist before the toolbar and icon are set up.
        /// </summary>
        TxtWindow()
        {
            InitializeComponent();
        }

        public TxtWindow(AbstractNode treeNode)
            : this()
        {
            m_TreeNode = treeNode;
            // Back-reference from the node to this window, cleared again in TxtWindow_FormClosed.
            treeNode.DocWindow = this;
            ToolbarBuilder.BuildTxtWindowStandradToolbar(this.toolStrip1, this);
            // The window icon is copied from the node's image in its tree's ImageList; any failure
            // is swallowed and the default icon stays.
            try
            {
                using (Bitmap bmp = new Bitmap(TreeNode.TreeView.ImageList.Images[TreeNode.ImageIndex]))
                {
                    this.Icon = Icon.FromHandle(bmp.GetHicon());
                }
            }
            catch { }
        }

        /// <summary>
        /// Index of the next TextBox line to print; it lives across PrintPageEvent calls so each
        /// page continues where the previous one stopped.
        /// </summary>
        int iLine = 0;

        public void Print()
        {
            PrintDialog pDia = new PrintDialog();
            pDia.Document = GetPrintDocument();
            // The dialog offers no page range, so printing always runs from the first line to the
            // last.
            pDia.AllowSomePages = false;
            pDia.AllowPrintToFile = false;
            if (pDia.ShowDialog() == DialogResult.OK)
            {
                pDia.Document.Print();
            }
        }

        private System.Drawing.Printing.PrintDocument GetPrintDocument()
        {
            iCurPage = 1;
            iLine = 0;
            System.Drawing.Printing.PrintDocument doc = new System.Drawing.Printing.PrintDocument();
            doc.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(PrintPageEvent);
            return doc;

        }

        private void PrintPageEvent(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {

            string sLine = null;
            float linesPerPage;
            int i;
            Rectangle marg = e.MarginBounds;
            // Whole rows only, and at least one, so no row runs past the bottom margin: 10.4
            // lines per page prints 10 rows.
            linesPerPage = Math.Max(1, (int)(marg.Height / this.txtText.Font.GetHeight(e.Graphics)));
            // Print each line of the file     
            for (i = 0; i < linesPerPage; i++)
            {
                // On the last page the loop keeps running past the final line but draws nothing
                // more.
                if (iLine < this.txtText.Lines.Length)
                {
                    sLine = this.txtText.Lines[iLine];
                    // Row i sits i font heights below the top margin: with a 100 top margin and a
                    // 20 line height, row 3 is drawn at 160.
                    e.Graphics.DrawString(sLine, this.txtText.Font, Brushes.Black, e.MarginBounds.Left, e.MarginBounds.Top + i * this.txtText.Font.GetHeight(e.Graphics), new StringFormat());
                    iLine = iLine + 1;
                }
            }
            iCurPage = iCurPage + 1;
            // HasMorePages starts false on each page, so printing stops once every line is drawn:
            // 25 lines at 10 per page gives 3 pages.
            if (iLine < this.txtText.Lines.Length)
            {
                e.HasMorePages = true;    // Print more pages     
            }
        }

        public override void UpdateToolbar(bool updateIcon)
        {
            ToolbarBuilder.UpdateToolbar(this.toolStrip1, updateIcon);
        }


        private void SetWindowProperty()
        {
            // Template nodes and nodes in the trash are read-only; the white back colour replaces
            // the read-only grey.
            if (TreeNode is TemplateNode || this.TreeNode.IsInTrash)
            {
                this.txtText.ReadOnly = true;
                this.txtText.BackColor = Color.White;
            }
            else
            {
                // Attached only after OpenDocument has loaded the text, so the loaded text itself
                // does not mark the window as changed.
                this.txtText.TextChanged += new EventHandler(txtText_TextChanged);
            }
        }

        private void txtText_TextChanged(object sender, EventArgs e)
        {
            this.IsChanged = true;
            // Passes false so the toolbar is refreshed without updating its icons.
            this.UpdateToolbar(false);
        }

        public static bool OpenDocument(AbstractNode treeNode, byte[] data)
        {
            // With no data no window is created and the caller gets false.
            if (data == null)
            {
                return false;
            }
            TxtWindow win = new TxtWindow(treeNode);
            win.Text = treeNode.Text;
            win.TabText = treeNode.Text;
            win.txtText.Text = Encoding.Default.GetString(data);
            win.SetWindowProperty();
            win.Show(MainForm.Instance.DockPanelContainer);
            win.txtText.SelectionLength = 0;
            return true;
        }

        private void TxtWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Drops the node's link so it no longer refers to the closed window.
            this.TreeNode.DocWindow = null;
            m_TreeNode = null;
            System.GC.Collect();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.txtText = new System.Windows.Forms.TextBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.SuspendLayout();
            // 
            // txtText
            // 
            this.txtText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtText.Location = new System.Drawing.Point(0, 25);
            this.txtText.Multiline = true;
            this.txtText.Name = "txtText";
            this.txtText.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtText.Size = new System.Drawing.Size(292, 248);
            this.txtText.TabIndex = 0;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(292, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // TxtWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.toolStrip1);
            this.Name = "TxtWindow";
            this.TabText = "文本文件";
            this.Text = "文本文件";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TxtWindow_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
