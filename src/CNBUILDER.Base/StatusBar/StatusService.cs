/*
 * Drives the status strip's label and progress bar for one long task at a time, all on the main
 * window. Call ProgressBeginTask first, set ProgressValue as work advances, then call
 * ProgressEndTask to hide the bar.
 */
namespace CNBUILDER.Base.StatusBar
{
    /// <summary>
    /// Progress of a long task on the main window's status strip.
    /// </summary>
    public static class StatusService
    {
        public static void ProgressBeginTask(string text, int total)
        {
            MainForm.Instance.StatusLabel.Text = text;
            // Maximum is set before Value is reset. ProgressValue must stay within 0 to total, or
            // the progress bar throws ArgumentOutOfRangeException.
            MainForm.Instance.ProgressBar.Maximum = total;
            MainForm.Instance.ProgressBar.Value = 0;
            MainForm.Instance.ProgressBar.Visible = true;
        }

        public static int ProgressValue
        {
            get { return MainForm.Instance.ProgressBar.Value; }
            set { MainForm.Instance.ProgressBar.Value = value; }
        }

        public static void ProgressEndTask(string text)
        {
            MainForm.Instance.StatusLabel.Text = text;
            MainForm.Instance.ProgressBar.Visible = false;
        }
    }
}
