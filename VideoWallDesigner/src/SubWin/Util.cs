using System;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace VideoWallDesigner.SubWin
{
    /// <summary>
    /// Takes a System.Drawing.Icon and returns an ImageSource.
    /// </summary>
    internal static class Util
    {
        /// <summary>
        /// Int32Rect.Empty takes the whole icon, and empty size options keep its native size.
        /// </summary>
        internal static ImageSource ToImageSource(this System.Drawing.Icon icon)
        {
            return Imaging.CreateBitmapSourceFromHIcon(
                    icon.Handle,
                    System.Windows.Int32Rect.Empty,
                    System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
        }

        /// <summary>
        /// Adds keyboard accellerator prefix to a string unless one already exists
        /// </summary>
        internal static string TryAddKeyboardAccellerator(this string input)
        {
            // Any underscore counts as an existing access key. Otherwise "OK" becomes "_OK",
            // making O the Alt access key.
            if (input.Contains("_")) // deliberately Contains and not IndexOf
                return input;

            return "_" + input;
        }

    }
}
