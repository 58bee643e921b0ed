namespace VWSDK
{
    /// <summary>
    /// A panel model: its resolution in pixels, its physical size and its four bezels.
    /// </summary>
    public class PanelType
    {
        public string name;
        public int pixelWidth;
        public int pixelHeight;
        public int physicalWidth;
        public int physicalHeight;
        /// <summary>
        /// Bezel widths, indexed by (int)LOCATION.
        /// </summary>
        public int[] edgeArray = new int[4];
    }
}
