/*
 * Holds a destination window's size, name, description and a format value, with the VWall passed
 * to the constructor. setFormat only stores the format; mapSource and unMapSource return 0 and
 * change no state.
 */
using WinVWInsideSdkIF_pelvilia;
using System.Drawing.Imaging;


namespace VWSDK
{
    /// <summary>
    /// Destination window
    /// </summary>
    public class DestWindow
    {
        public int width; 
        public int height;
        public string name = string.Empty;
        public string description = string.Empty;
        private int format;
        private VWall vw;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="refVWall"></param>
        public DestWindow(ref VWall refVWall)
        {
            // Keeps the reference passed in; the ref parameter is only read, so the caller's
            // variable is not changed.
            vw = refVWall;
        }

        /// <summary>
        /// Deconstructor
        /// </summary>
        ~DestWindow()
        {
        }

        public void setFormat(int Format)
        {
            format = Format;
        }

        public int mapSource()
        {
            return 0;
        }

        public int unMapSource()
        {
            return 0;
        }
    }

}
