using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CNBUILDER.Base;
using CNBUILDER.Base.Menu;
using Informant.Viewer.Examples;
using Informant.Viewer.SideWindows;
using Informant.Viewer.SideWindows.Controls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Informant.Viewer.Tests
{
    /// <summary>
    /// Runs the viewer through Program.Main on its own thread, with the sample volume named on
    /// the command line; tests act on its window thread.
    /// </summary>
    public class ViewerFixture
    {
        public readonly string VolumeFile = TestVolume.NewFile();
        Form m_Window;

        public ViewerFixture()
        {
            SampleVolume.Write(VolumeFile);
            Thread thread = new Thread(delegate () { Program.Main(new[] { VolumeFile }); });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            // The explorer and the start page are open forms too, and come first.
            while (m_Window == null || !m_Window.Visible)
            {
                Thread.Sleep(50);
                m_Window = Enumerable.Range(0, Application.OpenForms.Count).Select(i => Application.OpenForms[i]).OfType<MainForm>().FirstOrDefault();
            }
            // Startup is over once the window's message loop first runs idle.
            ManualResetEvent idle = new ManualResetEvent(false);
            Run(() => Application.Idle += delegate { idle.Set(); });
            idle.WaitOne();
        }

        public T Run<T>(Func<T> action)
        {
            return (T)m_Window.Invoke(action);
        }

        public void Run(Action action)
        {
            m_Window.Invoke(action);
        }

        /// <summary>
        /// Starts action, which opens a modal dialog, and closes the dialog, or lets answer do
        /// it; returns the dialog's title and its controls' texts.
        /// </summary>
        public string CloseDialog(Action action, Action<Form> answer = null)
        {
            IAsyncResult running = m_Window.BeginInvoke(action);
            Form dialog = null;
            for (int i = 0; i < 200 && dialog == null; i++)
            {
                Thread.Sleep(50);
                dialog = Run(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal));
            }
            Assert.NotNull(dialog);
            string text = Run(() => dialog.Text + "|" + string.Join("|", dialog.Controls.Cast<Control>().Select(c => c.Text)));
            Run(() => (answer ?? (f => f.Close()))(dialog));
            m_Window.EndInvoke(running);
            return text;
        }

        /// <summary>
        /// Clicks the main menu's item of the command type T.
        /// </summary>
        public void Click<T>() where T : AbstractCommand
        {
            Run(() => MenuItem<T>().PerformClick());
        }

        public ToolStripMenuItem MenuItem<T>()
        {
            return MainForm.Instance.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>()).Single(i => i.Tag is T);
        }

        /// <summary>
        /// Opens a fresh sample volume in place of the open one.
        /// </summary>
        public void Reopen()
        {
            Run(delegate
            {
                Assert.True(ProjectExplorer.Instance.CloseProject());
                ProjectExplorer.Instance.OpenProject(VolumeFile);
            });
        }

        /// <summary>
        /// The explorer's node at a path of node names joined by '/'.
        /// </summary>
        public static AbstractNode Node(string path)
        {
            TreeNodeCollection nodes = ProjectExplorer.Instance.ProjectTree.Nodes;
            TreeNode node = null;
            foreach (string name in path.Split('/'))
            {
                node = nodes.Cast<TreeNode>().Single(n => n.Text == name);
                nodes = node.Nodes;
            }
            return (AbstractNode)node;
        }

        /// <summary>
        /// A left click at x, half-way down control, through its mouse-down and mouse-up handlers.
        /// </summary>
        public static void LeftClick(Control control, int x)
        {
            // The pane strip hit-tests where the pointer is.
            Cursor.Position = control.PointToScreen(new Point(x, control.Height / 2));
            foreach (string handler in new[] { "OnMouseDown", "OnMouseUp" })
            {
                control.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, control.Height / 2, 0) });
            }
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }
    }

    [CollectionDefinition("Viewer")]
    public class ViewerCollection : ICollectionFixture<ViewerFixture>
    {
    }
}
