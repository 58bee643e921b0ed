/*
 * Keeps the list of video wall servers known to the local service and handles native video wall
 * events for them. init fills the list from QueryService, registering and initialising a localhost
 * server when none is reported; vwEvtHandler then keeps it current, adding, updating, resyncing or
 * removing the Server named in each event before passing the event on to VideoWallAPP. Separately,
 * findAvailableComputerInLAN pings host numbers 2 to 254 on each IPv4 gateway's network and, for
 * every reply, resolves host name and MAC address on a background thread before handing a
 * PCNetInfo to the caller's delegate.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using WinVWInsideSdkIF_pelvilia;
using System.Threading;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using System.Net.NetworkInformation;

namespace VWSDK
{
    /// <summary>
    /// Get all Video wall servers information which registered in local net,windows .<see ref="ServerList"/>
    /// Register Video wall event handler, all the events process in vwEvtHandler callback function
    /// </summary>
    public class ServerList
    {
        /// <summary>
        /// Server state enum.
        /// </summary>
        public enum SERVER_STATE
        {
            /// <summary>
            /// Implicit values 0 to 5 in this order; Server compares them as ints with the state
            /// from getSvrInfo, so reordering changes which native state counts as connected.
            /// </summary>
            VW_SVR_STATE_UNREGISTERED,
            VW_SVR_STATE_REGISTERED,
            VW_SVR_STATE_OFFLINE,
            VW_SVR_STATE_ONLINE,
            VW_SVR_STATE_DISCONNECTED,
            VW_SVR_STATE_CONNECTED
        }

        /// <summary>
        /// Fills the service info by reference; callers here pass 0 for the handle.
        /// </summary>
        [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int QueryService(long hvwsrv, ref SMIVW_SERVICE_INFO info);

        #region Methods

        /// <summary>
        /// Query available computer in network
        /// </summary>
        /// <param name="enumCompletedEventHandler"> enumeration completed event </param>
        /// <returns>
        /// Return 0 if query successfully, else return error code as follow:
        /// See SMIVW_STATE in VWInside.h
        /// </returns>
        /// <see ref="SMIVW_STATE"/> 
        public int findAvailableComputerInLAN(enumLANComputerComplete enumCompletedEventHandler)
        {
            // A null delegate returns PARAM_ERROR before any ping is sent.
            if (enumCompletedEventHandler == null)
                return (int)STATE_CODE.SMIVW_STATE_PARAM_ERROR;

            // Kept in a field so the lookup threads can reach it; a later call replaces it, and
            // replies still arriving from an earlier scan then go to the new delegate.
            pfnEnumComplete = enumCompletedEventHandler;

            // Each call pings one host number on every gateway network. The method returns success
            // once the pings are sent, so results arrive later on background threads, one delegate
            // call per computer found, with no signal when the sweep ends.
            for(int i = 2; i<255; ++i)
            {
                EnumComputersbyIpIndex(i);
            }
            return (int)STATE_CODE.SMIVW_STATE_SUCCESS;
        }
        /// <summary>
        /// Init local0host videowall server.
        /// All register server and initial server . 
        /// </summary>
        public void init()
        {
            // Appends to the existing list; when nothing is reported and the list was empty,
            // registerLocalhost adds the single entry that index 0 then refers to.
            queryServerList();

            if(_servers.Count == 0)
            {
                if (registerLocalhost() == (int)STATE_CODE.SMIVW_STATE_SUCCESS)
                    _servers[0].init();
            }
            else
            {
                // Servers reported without a name fail Server.init's name check and keep no
                // VideoWall; the codes returned by init are not checked here.
                foreach (Server svr in _servers)
                    svr.init();
            }
        }

        /// <summary>
        /// Return all video wall server in the network
        /// </summary>
        /// <returns></returns>
        public List<Server> getAll()
        {
            // Returns the live list, not a copy, so changes made by the caller change this
            // ServerList.
            return _servers;
        }


        /// <summary>
        /// Search server with specify name
        /// </summary>
        /// <param name="Name"></param>
        /// <returns></returns>
        public Server getServerByName(string Name)
        {
            // First match by case-sensitive string.Equals on the saved name; null when none
            // matches. vwEvtHandler finds the server named in each event this way.
            foreach (Server svr in _servers)
            {
                if (svr.ServerInfo.Name.Equals(Name))
                {
                    return svr;
                }
            }

            return null;
        }

        /// <summary>
        /// Add a server,return 0 if insert successfully,else return error code as follows:
        /// See SMIVW_STATE in VWInside.h
        /// </summary>
        /// <param name="server"></param>
        /// <see ref="SMIVW_STATE"/> 
        public int add(Server server)
        {
            // Contains uses reference equality because Server does not override Equals, so two
            // Server objects for the same machine can both be added.
            if (_servers.Contains(server) == false)
            {
                _servers.Add(server);
                return (int)STATE_CODE.SMIVW_STATE_SUCCESS;
            }
        
            return (int)STATE_CODE.SMIVW_STATE_ALREADY_EXIST;
        }
        /// <summary>
        /// Delete a server,return 0 if remove successfully,else return error code as follows:
        /// </summary>
        /// <param name="server"></param>
        /// <see ref="SMIVW_STATE"/> 
        public int delete(Server server)
        {
            // Also reference-based; only this exact object is removed.
            if (_servers.Contains(server) == true)
            {
                _servers.Remove(server);
                return (int)STATE_CODE.SMIVW_STATE_SUCCESS;
            }

            return (int)STATE_CODE.SMIVW_STATE_NOT_EXIST;
        }
        /// <summary>
        /// Clear servers
        /// </summary>
        public void clear()
        {
            _servers.Clear();
        }

        #endregion
        #region private methods
        //Get the registered server regardless it's disconnected or unregistered
        internal List<ServerInfo> getRegisteredServerList()
        {
            // Builds ServerInfo records only and leaves _servers untouched; vwEvtHandler uses it
            // to look up a server that has just become ready.
            SMIVW_SERVICE_INFO c_serviceInfo = new SMIVW_SERVICE_INFO();
            QueryService(0, ref c_serviceInfo);
            List<ServerInfo> serverList = new List<ServerInfo>();

            for (int i = 0; i < (int)SollavikVWAPI.enumConstant.MAX_SERVICE_COUNT; i++)
            {
                string regName = c_serviceInfo.vwSvrInfo[i].vwServerName;
                string regDesc = c_serviceInfo.vwSvrInfo[i].svrDescription;
                string regComputer = c_serviceInfo.vwSvrInfo[i].ComputerName;
                string regIp = c_serviceInfo.vwSvrInfo[i].IpAddr;
                string regMac = c_serviceInfo.vwSvrInfo[i].MacAddr;

                // A slot is taken only when computer name, IP and MAC are all non-empty; name and
                // description are saved only when a name is present, so unregistered machines come
                // back with no name.
                if ((regComputer != "") && (regIp != "") && (regMac != ""))
                {
                    ServerInfo info = new ServerInfo(regComputer, regIp, regMac);

                    if (regName != "")
                        info.saveRegisterInfo(regName, regDesc);

                    serverList.Add(info);
                }
            }

            return serverList;
        }
        /// <summary>
        /// Same slot filter as getRegisteredServerList, but each accepted slot becomes a Server
        /// appended to _servers, built from the reported values with no local lookup.
        /// </summary>
        private void queryServerList()
        {
            SMIVW_SERVICE_INFO c_serviceInfo = new SMIVW_SERVICE_INFO();
            QueryService(0, ref c_serviceInfo);

            for (int i = 0; i < (int)SollavikVWAPI.enumConstant.MAX_SERVICE_COUNT; i++)
            {
                string regName = c_serviceInfo.vwSvrInfo[i].vwServerName;
                string regDesc = c_serviceInfo.vwSvrInfo[i].svrDescription;
                string regComputer = c_serviceInfo.vwSvrInfo[i].ComputerName;
                string regIp = c_serviceInfo.vwSvrInfo[i].IpAddr;
                string regMac = c_serviceInfo.vwSvrInfo[i].MacAddr;

                if ((regComputer != "") && (regIp != "") && (regMac != ""))
                {
                    Server svr = new Server(regComputer, regIp, regMac);

                    if (regName != "")
                        svr.ServerInfo.saveRegisterInfo(regName, regDesc);

                    _servers.Add(svr);
                }
            }
        }

        /// <summary>
        /// Builds a Server from the local machine's network details and registers it under a fixed
        /// name, description and password; it joins the list only when registration succeeds, and
        /// the native code is returned either way.
        /// </summary>
        private int registerLocalhost()
        {
            Server svr = new Server();

            string name = "localhost";
            string desc = "localhost VW server";
            string ps = "12345678";
            int ret = svr.register(name, desc, ps);

            if (ret == (int)STATE_CODE.SMIVW_STATE_SUCCESS)
            {
                _servers.Add(svr);
            }
            return ret;
        }


        /// <summary>
        /// Get hostname and mac address by ip
        /// </summary>
        /// <param name="obj"> ip address</param>
        private void GetHostNameAndMacAddressByIP(object obj)
        {
            // Runs on a background thread started by PingCompleted, with the replying address as
            // its argument.
            string ipAddress = obj as string;
            PCNetInfo pcInfo= new PCNetInfo();

            pcInfo.ip = ipAddress;
            if (!string.IsNullOrEmpty(ipAddress))
            {
                // get host name
                string hostname = GetHostName(ipAddress);
                // Host name lookup gets one retry; if both attempts fail the computer is skipped
                // and the delegate is not called for it.
                if (string.IsNullOrEmpty(hostname))
                {
                    hostname = GetHostName(ipAddress);
                    if (string.IsNullOrEmpty(hostname))
                        return;
                }

                // Keeps the first DNS label, e.g. host1.example.local becomes host1.
                hostname = hostname.Split('.')[0];

                pcInfo.hostname = hostname;

                // get mac address
                string mac = GetMacAddress(ipAddress, false);
                // MAC lookup is retried once the same way; both attempts use the IPv4 arp path.
                if (string.IsNullOrEmpty(mac))
                {
                    mac = GetMacAddress(ipAddress, false);
                    if (string.IsNullOrEmpty(mac))
                        return;
                }

                pcInfo.macAddress = mac;
                // callback

                lock (lockobj)
                {
                    // The static lock lets only one lookup thread at a time run the delegate, so
                    // callbacks do not overlap though lookups run in parallel; the delegate runs
                    // on that background thread, not the caller's.
                    if (pfnEnumComplete != null)
                    {
                        pfnEnumComplete(pcInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Callback passed to findAvailableComputerInLAN; it receives one PCNetInfo for each
        /// computer whose host name and MAC were both found.
        /// </summary>
        public delegate void enumLANComputerComplete(PCNetInfo PCInfo);

        /// <summary>
        /// Reverse DNS lookup; only SocketException is caught and logged, after which null is
        /// returned. The address string comes from a ping reply, so IPAddress.Parse accepts it.
        /// </summary>
        private string GetHostName(string ipAddress)
        {
            try
            {
                IPHostEntry entry = Dns.GetHostEntry(IPAddress.Parse(ipAddress));

                if (entry != null)
                {
                    return entry.HostName.ToString();
                }
            }
            catch (SocketException ex)
            {
                SollavikVWAPI.SetLog(string.Format("GetHostName throw exception: ipAddress = {0}, errMsg = {1}", ipAddress, ex.Message));
            }

            return null;
        }

        /// <summary>
        /// Reads the neighbour table through an external command and parses its text output;
        /// callers here pass false, so the IPv4 branch is the one in use.
        /// </summary>
        private string GetMacAddress(string ipAddress, bool ipFamilyV6)
        {
            // For IP_ADDRESS_FAMILY_V4
            if (!ipFamilyV6)
            {
                string macAddress = null;

                Process pro = new Process
                {
                    StartInfo =
                        {
                            FileName = "arp",
                            Arguments = "-a " + ipAddress,
                            UseShellExecute = false,
                            RedirectStandardOutput = true,
                            CreateNoWindow = true
                        }
                };
                pro.Start();

                // All output is read before WaitForExit, so a full output pipe cannot stall the
                // child process.
                string strResult = pro.StandardOutput.ReadToEnd();
                pro.WaitForExit();
                pro.Dispose();
                // Splitting the arp text on '-' puts the six MAC bytes across pieces 3 to 8: the
                // last two characters of piece 3, pieces 4 to 7 whole and the first two characters
                // of piece 8, so exactly three dashes are expected before the address. Fewer than
                // 9 pieces gives null.
                string[] tmpArray = strResult.Split('-');

                if (tmpArray.Length >= 9)
                {
                    macAddress = tmpArray[3].Substring(Math.Max(0, tmpArray[3].Length - 2))
                                + "-" + tmpArray[4] + "-" + tmpArray[5] + "-" + tmpArray[6] + "-" + tmpArray[7] + "-" + tmpArray[8].Substring(0, 2);
                    return macAddress;
                }
                else
                    return null;
            }
            // For IP_ADDRESS_FAMILY_V6
            else
            {
                string macAddress = null;

                Process pro = new Process
                {
                    StartInfo =
                        {
                            FileName = "netsh",
                            Arguments = "int ipv6 show neigh",
                            UseShellExecute = false,
                            RedirectStandardOutput = true,
                            CreateNoWindow = true
                        }
                };
                pro.Start();
                StringReader sr = new StringReader(pro.StandardOutput.ReadToEnd());
                pro.WaitForExit();
                pro.Dispose();

                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    // An empty separator array splits on whitespace, and empty fields are dropped.
                    string[] infoSegment = line.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
                    // For a line whose first field is the address, a third field other than
                    // Unreachable makes the second field the result and ends the scan; otherwise
                    // the third field is kept and the scan goes on, so a later matching line can
                    // replace it.
                    if ((infoSegment.Length >= 3) && (infoSegment[0] == ipAddress))
                    {
                        if (infoSegment[2] != "Unreachable")
                        {
                            macAddress = infoSegment[1];
                            break;
                        }

                        macAddress = infoSegment[2];
                    }
                }

                return macAddress;
            }
        }

        /// <summary>
        /// Builds one address per gateway from the gateway's first three octets with index as the
        /// fourth, e.g. gateway a.b.c.1 and index 7 give a.b.c.7. The gateway list is fetched again
        /// for every index, and an exception is logged with the index and stops the remaining
        /// gateways for that index.
        /// </summary>
        private void EnumComputersbyIpIndex(int index)
        {
            try
            {
                List<string> networkAddressList = NetworkGatewayList();

                foreach (string networkAddress in networkAddressList)
                {
                    string[] networkSegment = networkAddress.Split('.');
                    string ipAddress = networkSegment[0] + "." + networkSegment[1] + "." + networkSegment[2] + "." + index.ToString();

                    // A new Ping is created for each address, and its completion is handled by
                    // PingCompleted, which releases it.
                    Ping ping = new Ping();
                    ping.PingCompleted += new PingCompletedEventHandler(PingCompleted);
                    ping.SendAsync(ipAddress, 1000, null);   // timeout: 1s
                }
            }
            catch(Exception ex)
            {
                SollavikVWAPI.SetLog(string.Format("EnumComputersbyIpIndex throw exception: index = {0}, errMsg = {1}\n", index, ex.Message));
            }
        }

        private void PingCompleted(object sender, PingCompletedEventArgs e)
        {
            // Each Ping is used once, so it is released here.
            ((Ping)sender).PingCompleted -= PingCompleted;
            ((Ping)sender).Dispose();

            // A ping that ended in an error has no reply.
            if (e.Reply != null && e.Reply.Status == IPStatus.Success)
            {
                // Uses the address from the reply; the lookup runs on a background thread so DNS
                // and arp waits do not hold up this handler, and background threads do not keep
                // the process alive.
                string ipAddress = e.Reply.Address.ToString();

                Thread thread = new Thread(GetHostNameAndMacAddressByIP);
                thread.IsBackground = true;
                thread.Start(ipAddress);
            }
        }

        /// <summary>
        /// Collects IPv4 gateway addresses of interfaces that are up; with no such gateway the LAN
        /// scan sends no pings.
        /// </summary>
        private static List<string> NetworkGatewayList()
        {
            List<string> gatewayList = new List<string>();

            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();

            foreach (NetworkInterface net in nics)
            {

                if (net.OperationalStatus == OperationalStatus.Up)
                {
                    foreach (GatewayIPAddressInformation address in net.GetIPProperties().GatewayAddresses)
                    {
                        if (address.Address.AddressFamily == AddressFamily.InterNetwork)
                            gatewayList.Add(address.Address.ToString());
                    }
                }
            }

            return gatewayList;
        }

        #endregion

        #region Event Handler
        /// <summary>
        /// Handles native events with the VWEventHandler signature; the event message is read as an
        /// ANSI string and used as the server name. Every case except CHECK_CONNECT goes on to
        /// forward the event number and server name to VideoWallAPP while AppExit is 0, unknown
        /// event numbers included.
        /// </summary>
        private void vwEvtHandler(int handle, ref SMIVW_EVENT Evt)
        {
            string serverName = Marshal.PtrToStringAnsi(Evt.evtMsg);
            int evtNo = Evt.evtNo;
            Server server;
            //server state changed
            switch (evtNo)
            {
                case (int)VideoWallEvtType.MessageId.CONNECTED:
                    {
                        if ((server = getServerByName(serverName)) != null)
                            server.updateServerState();
                        break;
                    }
                // The new state is recorded first, which may send its own app event, then device
                // and key state are polled so offline or connected events follow.
                case (int)VideoWallEvtType.MessageId.DISCONNECT:
                    {
                        if ((server = getServerByName(serverName)) != null)
                        {
                            server.updateServerState();
                            server.checkServerConnect();
                        }
                        break;
                    }
                //new server connected
                case (int)VideoWallEvtType.MessageId.SERVICE_REREADY:
                    {
                        // A server is added only when none with that name is listed: the service
                        // is queried again, the first registered entry with that name is taken,
                        // initialised (its VideoWall built and synced) and then appended.
                        if (getServerByName(serverName) == null)
                        {
                            List<ServerInfo> registerLst = getRegisteredServerList();

                            foreach (ServerInfo svrAttr in registerLst)
                            {
                                if (svrAttr.Name.Equals(serverName))
                                {

                                    string regName = svrAttr.Name;

                                    string regDesc = svrAttr.Description;

                                    string regComputer = svrAttr.ComputerName;

                                    string regIp = svrAttr.IpAddress;

                                    string regMac = svrAttr.MacAddress;

                                    if ((regComputer != "") && (regIp != "") && (regMac != ""))
                                    {
                                        Server svr = new Server(regComputer, regIp, regMac);
                                        if (regName != "")
                                            svr.ServerInfo.saveRegisterInfo(regName, regDesc);
                                        svr.init();
                                        _servers.Add(svr);

                                    }
                                    // Stops at the first name match even when that entry lacked
                                    // computer, IP or MAC and was not added.
                                    break;
                                }
                            }
                        }
                        break;
                    }

                case (int)VideoWallEvtType.MessageId.SERVICE_RESTART:
                    {
                        Server svr = getServerByName(serverName);
                        if (svr != null) 
                            svr.updateServerState();
                        break;
                    }

                case (int)VideoWallEvtType.MessageId.SERVER_UNREGISTERED:
                    {
                        // Removal only; the Server object is not disconnected or unregistered
                        // here.
                        if ((server = getServerByName(serverName)) != null)
                            _servers.Remove(server);
                        break;
                    }

                case (int)VideoWallEvtType.MessageId.CONFIG_CHANGED:
                    {
                        // Only servers that already have a VideoWall from init are resynced;
                        // others are skipped.
                        if ((server = getServerByName(serverName)) != null && server._videoWall != null)
                            server._videoWall.sync();
                        break;
                    }

                case (int)VideoWallEvtType.MessageId.CONFIG_SYNCED:
                    {
                        // Sets the state directly without an event, so a later updateServerState
                        // that finds CONNECTED stays silent.
                        if ((server = getServerByName(serverName)) != null && server._videoWall != null)
                            server.serverState = (int)SERVER_STATE.VW_SVR_STATE_CONNECTED;
                        break;
                    }

                case (int)VideoWallEvtType.MessageId.CHECK_CONNECT:
                    {
                        if ((server = getServerByName(serverName)) != null)
                            server.checkServerConnect();
                        // Returns instead of breaking, so CHECK_CONNECT is never forwarded to
                        // VideoWallAPP.
                        return;
                    }

                default:
                    break;
            }
            if (VideoWallAPP.getInstance().AppExit == 0)
            {
                VideoWallAPP.getInstance().Event.sendEvent(Evt.evtNo, serverName);
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// One list per instance, changed by the public methods, init and the event handler.
        /// </summary>
        private List<Server> _servers;
        /// <summary>
        /// Static, so delegate calls from every ServerList's lookups share one lock.
        /// </summary>
        private static object lockobj = new object();
        /// <summary>
        /// Static and set only by the first ServerList constructed, so the delegate stays bound to
        /// that instance's vwEvtHandler and list; the static reference also keeps the delegate from
        /// being collected.
        /// </summary>
        private static VWEventHandler pfnEventHandler = null;
        /// <summary>
        /// Caller's LAN scan callback; null until findAvailableComputerInLAN stores one.
        /// </summary>
        enumLANComputerComplete pfnEnumComplete ;
        #endregion
        #region Property
        public int Count
        {
            get{ return _servers.Count;}
        }
        #endregion

        #region Constructor

        /// <summary>
        /// ServerList Constructor, create VW Event.
        /// </summary>
        /// <see ref="VW_EVENT"/>
        public ServerList()
        {
            _servers = new List<Server>();

            // Later instances skip this block and get no handler of their own.
            if (pfnEventHandler == null)
            {
                pfnEventHandler = new VWEventHandler(vwEvtHandler);
                SMIVW_EVENT_HANDLER evtHandler = new SMIVW_EVENT_HANDLER(pfnEventHandler);
            }
        }

        /// <summary>
        /// ServerList deconstructor
        /// </summary>
        ~ServerList()
        { 
        }
        #endregion
    }
}
