using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace WinVWInsideSdkIF_pelvilia
{
  /// <summary>
  /// Network details of this computer. Everything is read from the local host name and the local
  /// interfaces; nothing is sent on the network.
  /// </summary>
  public static class SollavikNetAPI
  {
    /// <summary>
    /// Gives the host name, and the IPv4 address and MAC address ("aa-bb-cc-dd-ee-ff", as arp
    /// prints it) of the first interface that is up, is not loopback and has an IPv4 address.
    /// ipAddress and macAddress are left as they are when there is no such interface.
    /// </summary>
    public static void getLocalhostNetInfo(ref string computerName, ref string ipAddress, ref string macAddress)
    {
      computerName = Dns.GetHostName();

      foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
      {
        if (nic.OperationalStatus != OperationalStatus.Up ||
            nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
        {
          continue;
        }
        foreach (UnicastIPAddressInformation address in nic.GetIPProperties().UnicastAddresses)
        {
          if (address.Address.AddressFamily == AddressFamily.InterNetwork)
          {
            ipAddress = address.Address.ToString();
            macAddress = string.Join("-", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("x2")));
            return;
          }
        }
      }
    }

    /// <summary>
    /// Brings the stored IP address of every registered server that runs on this computer up to
    /// date with the address of the local interface. Servers on other computers are left alone,
    /// since resolving their names would need a lookup on the network.
    /// </summary>
    public static void resolveServerIP()
    {
      string computerName = string.Empty;
      string ipAddress = string.Empty;
      string macAddress = string.Empty;
      getLocalhostNetInfo(ref computerName, ref ipAddress, ref macAddress);
      if (ipAddress == string.Empty)
      {
        return;
      }

      SMIVW_SERVICE_INFO info = new SMIVW_SERVICE_INFO();
      if (SollavikVWAPI.QueryService(0, ref info) != 0)
      {
        return;
      }
      for (int i = 0; i < (int)SollavikVWAPI.enumConstant.MAX_SERVICE_COUNT; i++)
      {
        SMIVW_SVR_INFO svr = info.vwSvrInfo[i];
        if (!string.IsNullOrEmpty(svr.vwServerName) &&
            string.Equals(svr.ComputerName, computerName, StringComparison.OrdinalIgnoreCase) &&
            svr.IpAddr != ipAddress)
        {
          SollavikVWAPI.resetIpAddress(svr.vwServerName, ipAddress);
        }
      }
    }
  }
}
