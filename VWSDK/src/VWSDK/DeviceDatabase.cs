using ContentParser;

namespace VWSDK
{
    /// <summary>
    /// Device catalogue, read from the device configuration file (VWDevCfg.txt). Each VWall keeps
    /// its own copy, which reLoad does not refresh.
    /// </summary>
    public class DeviceDatabase
    {
        private DeviceCfgParser cfgParser;

        public DeviceDatabase()
        {
            cfgParser = new DeviceCfgParser();
        }

        /// <summary>
        /// Reads the device configuration file again.
        /// </summary>
        public void reLoad()
        {
            cfgParser = new DeviceCfgParser();
        }
    }
}
