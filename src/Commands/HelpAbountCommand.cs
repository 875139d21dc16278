/*
 * The About command shows the main window's title and the assembly's version in a message box. A
 * single instance is created with the class.
 */
using System.Reflection;
using System.Windows.Forms;
using CNBUILDER.Base;
using CNBUILDER.Base.Menu;

namespace Informant.Viewer.Commands
{
    public class HelpAbountCommand : AbstractCommand
    {
        static HelpAbountCommand instance = new HelpAbountCommand();

        public static HelpAbountCommand Instance
        {
            get { return instance; }
        }

        HelpAbountCommand()
            : base("关于(&A)...", null, Keys.None)
        {
        }

        public override void Run()
        {
            // GetExecutingAssembly is the assembly containing this command, so the version shown
            // is that assembly's.
            MessageBox.Show(MainForm.Instance, MainForm.Instance.Text + "\r\n版本 " + Assembly.GetExecutingAssembly().GetName().Version, "关于", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
