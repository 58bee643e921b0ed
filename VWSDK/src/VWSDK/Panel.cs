namespace VWSDK
{
    /// <summary>
    /// One panel of a shape and the logical port it is mapped to.
    /// </summary>
    public class Panel
    {
        public int panelIndex;
        public string panelModel;
        /// <summary>
        /// -1 while the panel is not mapped to a port.
        /// </summary>
        public int logicalPortNum = -1;
        /// <summary>
        /// True when the panel is turned 90 degrees.
        /// </summary>
        public bool panelRotation;

        public Panel(int PanelIndex, string PanelModel)
        {
            panelIndex = PanelIndex;
            panelModel = PanelModel;
        }
    }
}
