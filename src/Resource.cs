using System.Drawing;

namespace Informant.Viewer
{
    /// <summary>
    /// The program's images; each is a blank placeholder.
    /// </summary>
    internal static class Resource
    {
        internal static Image Search
        {
            get { return new Bitmap(16, 16); }
        }

        internal static Image Clear
        {
            get { return new Bitmap(16, 16); }
        }
    }
}
