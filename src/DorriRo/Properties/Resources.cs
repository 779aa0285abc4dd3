using System.Drawing;

namespace DorriRo.Properties
{
    /// <summary>
    /// The progress icons. The artwork is missing: each is a blank placeholder image.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap ajax_loader { get; } = new Bitmap(32, 32);
        internal static Bitmap OK_green { get; } = new Bitmap(32, 32);
        internal static Bitmap No_red { get; } = new Bitmap(32, 32);
    }
}
