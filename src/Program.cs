using System;
using System.Windows.Forms;
using CNBUILDER.Base;
using CNBUILDER.Base.Utilities;
using Informant.Viewer.Commands;
using Informant.Viewer.Menu;
using Informant.Viewer.SideWindows;

namespace Informant.Viewer
{
    public static class Program
    {
        /// <summary>
        /// Starts the viewer; the first argument names a volume to open.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            CommandLineArgs.ParameterList.AddRange(args);
            MainForm mainForm = MainForm.Instance;
            ProjectExplorer.Instance.Show(mainForm.DockPanelContainer);
            // The menu comes after the explorer: its commands read ProjectExplorer.Instance.
            new MenuBuilder().BuildMainMenu(mainForm.MainMenuStrip);
            new ViewStartPageCommand().Run();
            Application.Run(mainForm);
        }
    }
}
