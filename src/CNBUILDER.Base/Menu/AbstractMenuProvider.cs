using System.Windows.Forms;

namespace CNBUILDER.Base.Menu
{
    /// <summary>
    /// Builds the main window's menu bar.
    /// </summary>
    public abstract class AbstractMenuProvider
    {
        public abstract void BuildMainMenu(MenuStrip mainMenu);

        public abstract void UpdateCustomizeToolMenu();
    }
}
