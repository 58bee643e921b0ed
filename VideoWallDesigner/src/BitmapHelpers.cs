using System.IO;
using System.Windows.Media.Imaging;

namespace VideoWallDesigner
{
    /// <summary>
    /// Turns a System.Drawing bitmap into a WPF image source.
    /// </summary>
    public static class BitmapHelpers
    {
        /// <summary>
        /// Encoded as PNG so that alpha is kept (the part-preview mask has transparent holes).
        /// </summary>
        public static BitmapImage ToBitmapImage(System.Drawing.Bitmap bitmap)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                stream.Position = 0;
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                // OnLoad reads the whole stream now, so it can be closed on return.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                image.Freeze();
                return image;
            }
        }
    }
}
