


namespace VWSDK
{
    #region define constant

    /// <summary>
    /// Managed-only copy with no StructLayout attribute; the interop version lives in
    /// WinVWInsideSdkIF_pelvilia and is the one to pass to native code.
    /// </summary>
    public struct PANEL_POSITION
    {
        public int    x;
        public int    y;
        public int    angle;
    };

    /// <summary>
    /// Unlike the interop version, panelModel has no fixed length here, so this type cannot be
    /// marshalled as a flat native struct.
    /// </summary>
    public struct PANEL_PHYSICAL_POSITION
    {
        public string panelModel;
        public int PointType;
        public int PointX;
        public int PointY;
        public int RotateDegree;
        public int RefPointX;
        public int RefPointY;
        public int layer;
    };

    #endregion



}
