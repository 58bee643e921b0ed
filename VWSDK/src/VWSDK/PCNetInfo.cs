namespace VWSDK
{
    /// <summary>
    /// Network information of a computer found in the local network
    /// </summary>
    public class PCNetInfo
    {
        /// <summary>
        /// The LAN scan fills these fields. hostname holds only the first DNS label.
        /// </summary>
        public string hostname;
        public string macAddress;
        public string ip;

        public PCNetInfo()
        {
            hostname = string.Empty;
            macAddress = string.Empty;
            ip = string.Empty;
        }
    }
}
