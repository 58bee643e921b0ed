using System.Collections.Generic;
using WinVWInsideSdkIF_pelvilia;

namespace VWSDK
{
    /// <summary>
    /// The device of a video wall and its logical ports, read from the shared VWall model.
    /// </summary>
    public class Device
    {
        private VWall vw;
        private string name = string.Empty;
        private List<LogicalPort> _logicalPorts = new List<LogicalPort>();

        public Device(ref VWall refVWall)
        {
            this.vw = refVWall;
        }

        /// <summary>
        /// Name of the device configuration that matches the device, "" when none.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        public List<LogicalPort> getLogicalPorts()
        {
            return _logicalPorts;
        }

        /// <summary>
        /// Reads the ports again from vw. The LogicalPort objects are kept and updated in place,
        /// so lists taken before a sync hold the same objects as lists taken after it.
        /// </summary>
        internal void sync()
        {
            name = vw.getDeviceCfgName();

            int numPorts = vw.getNumLogicPort();
            if (_logicalPorts.Count > numPorts)
            {
                _logicalPorts.RemoveRange(numPorts, _logicalPorts.Count - numPorts);
            }

            for (int i = 0; i < numPorts; i++)
            {
                if (i == _logicalPorts.Count)
                {
                    _logicalPorts.Add(new LogicalPort(i));
                }
                LogicalPort port = _logicalPorts[i];

                // The map state is this split's bit, or -1 for a disabled port.
                port.mapFlag = (vw.getLogicalPortMapState(i) != 0) ? 1 : 0;

                // Once a split is mapped, the whole port belongs to that region.
                VPORT vport = vw.getVPortInfo(i);
                port.usableFlag = (vport.mapState != 0) ? vport.regionIndex : -1;
            }
        }
    }
}
