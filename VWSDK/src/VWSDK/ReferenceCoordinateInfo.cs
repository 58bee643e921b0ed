namespace VWSDK
{
    /// <summary>
    /// Public copy of WinVWInsideSdkIF_pelvilia.REFERENCE_COORDINATE_INFO: one reference marker
    /// of a shape template.
    /// </summary>
    public class REFERENCE_COORDINATE_INFO
    {
        public int Index;
        public int PointX;
        public int PointY;
        /// <summary>
        /// 0 enabled, -1 disabled.
        /// </summary>
        public int State;
        public string Description;
    }
}
