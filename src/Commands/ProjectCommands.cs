/*
 * File-menu commands, each a single instance reached through its static Instance. Open and close
 * delegate to ProjectExplorer; open asks for the file before closing the current volume. Printer
 * setup and printing share one PageSettings held by PrintProjectCommand, so settings chosen in
 * setup apply to later prints. Printing copies the explorer tree into indented text lines when a
 * print run begins, then draws them page by page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using CNBUILDER.Base;
using CNBUILDER.Base.Menu;
using Informant.Viewer.SideWindows;

namespace Informant.Viewer.Commands
{
    public class OpenProjectCommand : AbstractCommand
    {
        static OpenProjectCommand instance = new OpenProjectCommand();

        public static OpenProjectCommand Instance
        {
            get { return instance; }
        }

        OpenProjectCommand()
            : base("打开组卷(&O)...", null, Keys.Control | Keys.O)
        {
        }

        /// <summary>
        /// Asks for a volume file and opens it in place of the open one, unless that refuses to
        /// close.
        /// </summary>
        public override void Run()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = "打开组卷";
                dialog.Filter = "组卷文件(*.vol)|*.vol|所有文件(*.*)|*.*";
                // The file is chosen before anything is closed, so cancelling the dialog leaves
                // the open volume untouched.
                if (dialog.ShowDialog(MainForm.Instance) != DialogResult.OK)
                {
                    return;
                }
                // With no open volume, CloseProject is not called. If it returns false, the
                // current volume stays and the chosen file is not opened.
                if (ProjectExplorer.Instance.CurrentProject != null && !ProjectExplorer.Instance.CloseProject())
                {
                    return;
                }
                ProjectExplorer.Instance.OpenProject(dialog.FileName);
            }
        }
    }

    public class CloseProjectCommand : AbstractCommand
    {
        static CloseProjectCommand instance = new CloseProjectCommand();

        public static CloseProjectCommand Instance
        {
            get { return instance; }
        }

        CloseProjectCommand()
            : base("关闭组卷(&C)", null, Keys.None)
        {
        }

        /// <summary>
        /// Disabled while no volume is open.
        /// </summary>
        public override bool IsEnabled
        {
            get { return ProjectExplorer.Instance.CurrentProject != null; }
        }

        public override void Run()
        {
            ProjectExplorer.Instance.CloseProject();
        }
    }

    public class PrinterSetupCommand : AbstractCommand
    {
        static PrinterSetupCommand instance = new PrinterSetupCommand();

        public static PrinterSetupCommand Instance
        {
            get { return instance; }
        }

        PrinterSetupCommand()
            : base("打印设置(&U)...", null, Keys.None)
        {
        }

        public override void Run()
        {
            using (PageSetupDialog dialog = new PageSetupDialog())
            {
                // The dialog edits the shared PageSettings object itself, so margins and paper
                // chosen here reach GetPrintDocument.
                dialog.PageSettings = PrintProjectCommand.Instance.PageSettings;
                dialog.ShowDialog(MainForm.Instance);
            }
        }
    }

    /// <summary>
    /// Prints the open volume's tree as the explorer shows it, a node a line indented by depth.
    /// </summary>
    public class PrintProjectCommand : AbstractCommand
    {
        static PrintProjectCommand instance = new PrintProjectCommand();

        public static PrintProjectCommand Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Created on first read of PageSettings and reused afterwards.
        /// </summary>
        PageSettings m_PageSettings;

        PrintProjectCommand()
            : base("打印组卷(&P)...", null, Keys.Control | Keys.P)
        {
        }

        public PageSettings PageSettings
        {
            get
            {
                if (m_PageSettings == null)
                {
                    m_PageSettings = new PageSettings();
                }
                return m_PageSettings;
            }
        }

        public override bool IsEnabled
        {
            get { return ProjectExplorer.Instance.CurrentProject != null; }
        }

        public override void Run()
        {
            using (PrintDialog dialog = new PrintDialog())
            {
                dialog.Document = GetPrintDocument();
                // The dialog offers neither page ranges nor printing to file; every line is always
                // printed.
                dialog.AllowSomePages = false;
                dialog.AllowPrintToFile = false;
                if (dialog.ShowDialog(MainForm.Instance) == DialogResult.OK)
                {
                    dialog.Document.Print();
                }
            }
        }

        /// <summary>
        /// The lines list and iLine are captured by both handlers. BeginPrint refills and resets
        /// them, so each print run starts at the first line with a fresh copy of the tree. The font
        /// is the tree's font when the document is built.
        /// </summary>
        internal PrintDocument GetPrintDocument()
        {
            PrintDocument doc = new PrintDocument();
            doc.DefaultPageSettings = PageSettings;
            List<string> lines = new List<string>();
            int iLine = 0;
            Font font = ProjectExplorer.Instance.ProjectTree.Font;
            doc.BeginPrint += delegate
            {
                lines = GetLines();
                iLine = 0;
            };
            doc.PrintPage += delegate(object sender, PrintPageEventArgs e)
            {
                Rectangle marg = e.MarginBounds;
                float lineHeight = font.GetHeight(e.Graphics);
                // Math.Max keeps at least one line per page, so iLine advances and printing ends
                // even if the margin height is less than one line. Example: margin height 900 and
                // line height 14.2 give 63 lines per page; 150 lines print as pages of 63, 63 and
                // 24.
                int linesPerPage = Math.Max(1, (int)(marg.Height / lineHeight));
                for (int i = 0; i < linesPerPage && iLine < lines.Count; i++)
                {
                    // Line i of this page is drawn i line heights below the top margin.
                    e.Graphics.DrawString(lines[iLine], font, Brushes.Black, marg.Left, marg.Top + i * lineHeight, new StringFormat());
                    iLine++;
                }
                // Another page is requested until every line has been drawn.
                e.HasMorePages = iLine < lines.Count;
            };
            return doc;
        }

        internal List<string> GetLines()
        {
            List<string> lines = new List<string>();
            AddLines(lines, ProjectExplorer.Instance.ProjectTree.Nodes, 0);
            return lines;
        }

        void AddLines(List<string> lines, TreeNodeCollection nodes, int depth)
        {
            foreach (TreeNode node in nodes)
            {
                // Walks depth-first, parent before children, through every node in the tree's
                // collections, expanded or not. Each depth adds four spaces, so a grandchild of a
                // root node gets eight.
                lines.Add(new string(' ', depth * 4) + node.Text);
                AddLines(lines, node.Nodes, depth + 1);
            }
        }
    }

    public class ExitCommand : AbstractCommand
    {
        static ExitCommand instance = new ExitCommand();

        public static ExitCommand Instance
        {
            get { return instance; }
        }

        ExitCommand()
            : base("退出(&X)", null, Keys.Alt | Keys.F4)
        {
        }

        public override void Run()
        {
            // Close goes through the form's normal closing events, which can cancel it.
            MainForm.Instance.Close();
        }
    }
}
