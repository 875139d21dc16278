/*
 * Shows a white document page with a large title and a link that runs the open-project command.
 * The title copies MainForm.Instance's caption once, at construction, so it does not follow later
 * caption changes.
 */
using System.Drawing;
using System.Windows.Forms;
using CNBUILDER.Base;
using CNBUILDER.Base.DockWindow;
using Informant.Viewer.Commands;

namespace Informant.Viewer.DocWindows
{
    /// <summary>
    /// The start page: the program's name and a link that opens a volume.
    /// </summary>
    public class StartPage : DocumentWindowBase
    {
        private Label lblTitle;
        private LinkLabel lnkOpen;

        public StartPage()
        {
            InitializeComponent();
        }

        private void lnkOpen_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Runs the same shared command instance as the File menu.
            OpenProjectCommand.Instance.Run();
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.lnkOpen = new LinkLabel();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new Font(this.Font.FontFamily, 18F);
            this.lblTitle.Location = new Point(40, 40);
            this.lblTitle.Text = MainForm.Instance.Text;
            // 
            // lnkOpen
            // 
            this.lnkOpen.AutoSize = true;
            this.lnkOpen.Location = new Point(44, 100);
            this.lnkOpen.Text = "打开组卷...";
            this.lnkOpen.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkOpen_LinkClicked);
            // 
            // StartPage
            // 
            this.BackColor = Color.White;
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lnkOpen);
            this.Text = "起始页";
            this.TabText = "起始页";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
