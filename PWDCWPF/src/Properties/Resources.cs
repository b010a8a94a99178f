using System.Drawing;

namespace PWDCWPF.Properties
{
    /// <summary>
    /// The add-in's images. The image files are not in the repository: each is a blank placeholder
    /// of the size of a menu image.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap Download
        {
            get { return new Bitmap(16, 16); }
        }

        internal static Bitmap Upload
        {
            get { return new Bitmap(16, 16); }
        }
    }
}
