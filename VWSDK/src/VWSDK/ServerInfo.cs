namespace VWSDK
{
    /// <summary>
    /// Address of a video wall server, plus the name and description it was registered with.
    /// Name stays "" until saveRegisterInfo, which marks the server as not registered.
    /// </summary>
    public class ServerInfo
    {
        private string name = string.Empty;
        private string description = string.Empty;
        private string computerName;
        private string ipAddress;
        private string macAddress;

        public ServerInfo(string ComputerName, string IpAddress, string MacAddress)
        {
            computerName = ComputerName;
            ipAddress = IpAddress;
            macAddress = MacAddress;
        }

        /// <summary>
        /// Keeps the name and description given at registration.
        /// </summary>
        public void saveRegisterInfo(string Name, string Description)
        {
            name = Name;
            description = Description;
        }

        public string Name
        {
            get { return name; }
        }

        public string Description
        {
            get { return description; }
        }

        public string ComputerName
        {
            get { return computerName; }
        }

        public string IpAddress
        {
            get { return ipAddress; }
        }

        public string MacAddress
        {
            get { return macAddress; }
        }
    }
}
