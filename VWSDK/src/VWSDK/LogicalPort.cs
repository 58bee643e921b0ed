namespace VWSDK
{
    /// <summary>
    /// One output port as the APP sees it: a port, or one split of a split port.
    /// </summary>
    public class LogicalPort
    {
        /// <summary>
        /// Logical index: box by box, port by port, split by split, from 0.
        /// </summary>
        public int portLogicalID;
        /// <summary>
        /// 0 free, 1 mapped (a disabled port counts as mapped).
        /// </summary>
        public int mapFlag;
        /// <summary>
        /// -1 usable by any shape, else the region that owns the port (VW_PANELREGION_REGION_BASE
        /// and up for panel regions).
        /// </summary>
        public int usableFlag = -1;

        public LogicalPort(int PortLogicalID)
        {
            portLogicalID = PortLogicalID;
        }
    }
}
