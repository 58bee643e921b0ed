namespace VWSDK
{
    /// <summary>
    /// Public copy of WinVWInsideSdkIF_pelvilia.PANEL_INFO, with the same fields and types;
    /// ObjectConvert copies it field by field both ways. A class, so a failed lookup gives null.
    /// </summary>
    public class PANEL_INFO
    {
        public string panelModel;
        public int PanelWidth;
        public int PanelHeight;
        public int PhysicalWidth;
        public int PhysicalHeight;
        /// <summary>
        /// DPI of the panel.
        /// </summary>
        public double PanelSize;
        public int PanelBezelTop;
        public int PanelBezelBottom;
        public int PanelBezelLeft;
        public int PanelBezelRight;
    }
}
