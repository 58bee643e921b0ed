/*
 * Represents one video wall server and forwards its control calls to the native SOLLAVIK_VW_API
 * library. Constructors fill ServerInfo from given values or from
 * SollavikNetAPI.getLocalhostNetInfo; register saves the name and description on success, and init
 * needs that name to build and sync a VideoWall. checkServerConnect and updateServerState poll
 * SollavikVWAPI.getSvrInfo and compare the answer with cached values (serverState, deviceState and
 * deviceMsg, keyState and keyMsg), sending a VideoWallAPP event only when one changes.
 * configDevice, getDevBoadTypeByName and the license check use _videoWall, so init must run first.
 */
using System;
using System.Runtime.InteropServices;
using WinVWInsideSdkIF_pelvilia;

namespace VWSDK
{
    /// <summary>
    /// Server class mapping to VideoWall,VW<see ref="Server"/> object
    /// All the VideoWall control commands are called through this class.
    /// </summary>
    public class Server
    {
        #region Methods
        /// <summary>
        /// Native exports use the cdecl convention; strings use default DllImport marshalling,
        /// while the computer name goes as a UTF-8 byte array from DataConverter.StringToUTF8Bytes.
        /// </summary>
        [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int registerServer(string svrName, byte[] computerName, string ipAddr, string macAddr, string pw, string desc);

        /// <summary>
        /// Takes no IP address or description, unlike registerServer; the server is identified by
        /// name, computer name bytes, MAC address and password.
        /// </summary>
        [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int unRegisterServer(string svrName, byte[] computerName, string macAddr, string  pw);

        /// <summary>
        /// Both connection calls identify the server by its saved name only.
        /// </summary>
        [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int DisConnectServer(string svrName);

        [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int ConnectServer(string svrName);

        /// <summary>
        /// Polls the server in slot 0 by name; a null answer leaves every cached value as it is.
        /// When connected, device and license state are refreshed and each may raise its own event;
        /// any other server state is handled as offline. ServerList's event handler calls this on
        /// DISCONNECT and CHECK_CONNECT events.
        /// </summary>
        internal void checkServerConnect()
        {

            var info = SollavikVWAPI.getSvrInfo(0, ServerInfo.Name);
            if (info != null)
            {
                if (info.state == (int)ServerList.SERVER_STATE.VW_SVR_STATE_CONNECTED)
                {
                    updateDeviceState(info.deviceState);
                    updateKeyState();
                }
                else
                {
                    updateOffLine();
                }
            }

        }

        /// <summary>
        /// Raises an event only when the polled state differs from serverState: CONNECTED if the
        /// new state is VW_SVR_STATE_CONNECTED, DISCONNECT for every other state. serverState
        /// starts at 0 (VW_SVR_STATE_UNREGISTERED), so a first poll answering
        /// VW_SVR_STATE_REGISTERED (1) sends DISCONNECT and stores 1, and a second poll with the
        /// same state sends nothing.
        /// </summary>
        internal void updateServerState()
        {
            SMIVW_SVR_INFO_CS info = SollavikVWAPI.getSvrInfo(0, ServerInfo.Name);

            if (info != null)
            {
                int state = info.state;
                int evtNo = (int)VideoWallEvtType.MessageId.UNKNOWN;

                if (serverState != state)
                {
                    if (state == (int)ServerList.SERVER_STATE.VW_SVR_STATE_CONNECTED)
                        evtNo = (int)VideoWallEvtType.MessageId.CONNECTED;
                    else
                        evtNo = (int)VideoWallEvtType.MessageId.DISCONNECT;
                    VideoWallAPP.getInstance().Event.sendEvent(evtNo);
                    serverState = state;
                }
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Server constructor
        /// </summary>
        public Server()
        {

            string computerName=string.Empty;
           
            string ipaddress=string.Empty;
            
            string macaddress=string.Empty;

            // All three values come from the local machine; ServerList.registerLocalhost builds
            // its server through this constructor.
            SollavikNetAPI.getLocalhostNetInfo(ref computerName, ref ipaddress, ref macaddress);

            serverInfo = new ServerInfo(computerName, ipaddress, macaddress);

        }
        /// <summary>
        /// Server constructor
        /// </summary>
        /// <param name="in_ComputerName"></param>
        /// <param name="in_IpAddress"></param>
        public Server( string in_ComputerName, string in_IpAddress)
        {
            string computerName = string.Empty;

            string ipaddress = string.Empty;

            string macaddress = string.Empty;

            // Only the MAC address is taken from this lookup; computer name and IP come from the
            // arguments, so a server built this way carries the local MAC.
            SollavikNetAPI.getLocalhostNetInfo(ref computerName, ref ipaddress, ref macaddress);

            serverInfo = new ServerInfo(in_ComputerName, in_IpAddress, macaddress);

        }

        /// <summary>
        /// Server constructor
        /// </summary>
        /// <param name="in_ComputerName"></param>
        /// <param name="in_IpAddress"></param>
        /// <param name="MacAddress"></param>
        public Server(string in_ComputerName, string in_IpAddress,string MacAddress)
        {
            // Uses all three values as given with no lookup; ServerList builds servers reported by
            // the service query this way.
            serverInfo = new ServerInfo(in_ComputerName, in_IpAddress, MacAddress);

        }
        /// <summary>
        /// Server deconstructor
        /// </summary>
        ~Server()
        {

        }

        /// <summary>
        /// Register server.
        /// Once it's registered successfully user can use the VideoWall SDK to communicate with remote VW_Server. 
        /// </summary>
        /// <param name="Name">Server Name</param>
        /// <param name="Description">Server description</param>
        /// <param name="Password">Server password</param>
        /// <returns>Return 0 if we register the server successfully,  else returns error code as follow:
        /// See SMIVW_STATE in VWInside.h</returns>
        /// <see ref="SMIVW_STATE"/> 
        public int register(string Name, string Description, string Password)
        {
            // The password and description go to the native call, but only the name and
            // description are kept, and only on SMIVW_STATE_SUCCESS; on failure ServerInfo is
            // unchanged and the native code is returned as is.
            int ret = registerServer(Name,DataConverter.StringToUTF8Bytes(ServerInfo.ComputerName), ServerInfo.IpAddress, ServerInfo.MacAddress, Password, Description);

            if (ret == (int)STATE_CODE.SMIVW_STATE_SUCCESS)
            {
                ServerInfo.saveRegisterInfo(Name, Description);
            }

            return ret;
        }


        /// <summary>
        /// Initialize server after register completed.
        /// It will list the video wall device and modules associated with the registered server.
        /// </summary>
        /// <returns>Return 0 if process successfully,else return error code as follows:
        /// See SMIVW_STATE in VWInside.h</returns>
        /// <see ref="SMIVW_STATE"/> 
        public int init()
        {
            // A server whose name was never saved (not registered here, or reported without a name
            // by the service query) stops here before any VideoWall is built, leaving _videoWall
            // as it was.
            if (ServerInfo.Name == "")
                return (int)STATE_CODE.SMIVW_STATE_SVR_NAME_NULL;


            // Each call replaces _videoWall with a freshly synced one; the state poll that follows
            // may send CONNECTED or DISCONNECT. Neither step changes the value returned.
            initVideoWall(ServerInfo.Name);
            updateServerState();

            return (int)STATE_CODE.SMIVW_STATE_SUCCESS;
        }

        /// <summary>
        /// Connect server.Once the server is connected, we can get device status and configure it by using the VideoWall SDK.
        /// </summary>
        /// <returns>Return 0 if we connect the server successfully,  else return error code as follow:
        /// See SMIVW_STATE in VWInside.h</returns>
        /// <see ref="SMIVW_STATE"/> 
        public int connect()
        {
            // The native result is returned directly; serverState changes only when
            // updateServerState runs, which ServerList's event handler does on CONNECTED and
            // DISCONNECT events.
            return ConnectServer(ServerInfo.Name);
        }

        /// <summary>
        /// Disconnect server
        /// </summary>
        /// <returns>Return 0 if we disconnect server successfully, else return error code as follow:
        /// See SMIVW_STATE in VWInside.h</returns>
        /// <see ref="SMIVW_STATE"/> 
        public int disconnect()
        {
            // As with connect, the cached serverState is not touched here.
            return DisConnectServer(ServerInfo.Name);
        }

        /// <summary>
        /// Unregister server.
        /// </summary>
        /// <param name="Password"></param>
        /// <returns>Return 0 if we unregister server successfully, else return error code as follow:
        /// See SMIVW_STATE in VWInside.h</returns>
        /// <see ref="SMIVW_STATE"/> 
        public int unRegister(string Password)
        {
            // ServerInfo is not cleared and the server stays in any ServerList; ServerList drops
            // it when a SERVER_UNREGISTERED event names it.
            return unRegisterServer(ServerInfo.Name, DataConverter.StringToUTF8Bytes(ServerInfo.ComputerName), ServerInfo.MacAddress, Password);
        }

        /// <summary>
        /// Specify the device's name that we want to configure.
        /// </summary>
        /// <param name="DevName">Device Name</param>
        /// <returns>Return 0 if process successfully, else return error code as follows:
        /// See SMIVW_STATE in VWInside.h</returns>
        /// <see ref="SMIVW_STATE"/> 
        public int configDevice(string DevName)
        {
            // ret stays 0 on both success paths: the device already selected, and a configDevice
            // call returning 0.
            int ret = 0;

            // Only the empty string is rejected here; getDevBoadTypeByName below tests with
            // string.IsNullOrEmpty instead.
            if (DevName != "" )
            {
                // Selecting the device already in use returns 0 without calling into VideoWall.
                if (DevName.Equals(_videoWall.getDevice().Name))
                    return ret;

                // Any nonzero result from VideoWall.configDevice is reported as
                // SMIVW_STATE_SVR_DEVICE_NA, so the underlying code is not passed on.
                if (_videoWall.configDevice(DevName) != 0)
                    ret = (int)STATE_CODE.SMIVW_STATE_SVR_DEVICE_NA;

            }
            else
                ret = (int)STATE_CODE.SMIVW_STATE_SVR_DEVICE_NAME_NULL;

            return ret;
        }

        /// <summary>
        /// boardType is written only on success; on failure it keeps the caller's value and
        /// SMIVW_STATE_OPERATION_FAIL is returned, while a null or empty name gives
        /// SMIVW_STATE_PARAM_ERROR without touching _videoWall.
        /// </summary>
        public int getDevBoadTypeByName(string DevName, ref int boardType)
        {
            int ret = (int)STATE_CODE.SMIVW_STATE_OPERATION_FAIL;

            if (!string.IsNullOrEmpty(DevName))
            {
                int type = 0;
                if (_videoWall.getDevBoardTypeByName(DevName, ref type) == 0)
                {
                    boardType = type;
                    ret = (int)STATE_CODE.SMIVW_STATE_SUCCESS;
                }
            }
            else
            {
                ret = (int)STATE_CODE.SMIVW_STATE_PARAM_ERROR;
            }
            return ret;
        }

        #endregion
        #region private methods

        /// <summary>
        /// intialize video wall
        /// </summary>
        /// <param name="svrName"></param>
        private void initVideoWall(string svrName)
        {
            // The previous VideoWall is dropped and the new one is synced before init polls the
            // server state.
            _videoWall = new VideoWall(svrName);
            _videoWall.sync();
        }

        /// <summary>
        /// Builds a message from the device flag bits in a fixed order, then sends one event when
        /// the state or that message differs from the cached pair. Example: a state with the
        /// DEVICE_NOT_CONNECTED and DEVICE_GROUP_ID_NOT_MATCH bits gives "Not Connected", a
        /// newline, then "Group ID Not Match".
        /// </summary>
        private void updateDeviceState(int state)
        {
            int evtNo = (int)VideoWallEvtType.MessageId.UNKNOWN;

            string toolTipString = string.Empty;

            if ((state & (int)SollavikVWAPI.enumDeviceStateb.DEVICE_NOT_CONNECTED) == (int)SollavikVWAPI.enumDeviceStateb.DEVICE_NOT_CONNECTED)
            {
                toolTipString += "Not Connected";
            }

            if ((state & (int)SollavikVWAPI.enumDeviceStateb.DEVICE_NOT_SUPPORT_USB2) == (int)SollavikVWAPI.enumDeviceStateb.DEVICE_NOT_SUPPORT_USB2)
            {
                // The newline is added only between entries, so the message never starts or ends
                // with one.
                if (toolTipString != string.Empty)
                    toolTipString += "\n";

                toolTipString += "Not Support USB2.0";
            }

            if ((state & (int)SollavikVWAPI.enumDeviceStateb.DEVICE_PARTIAL_CONNECTED) == (int)SollavikVWAPI.enumDeviceStateb.DEVICE_PARTIAL_CONNECTED)
            {
                if (toolTipString != string.Empty)
                    toolTipString += "\n";
                toolTipString += "Partial Connect";
            }

            if ((state & (int)SollavikVWAPI.enumDeviceStateb.DEVICE_BOARD_TYPE_NOT_MATCH) == (int)SollavikVWAPI.enumDeviceStateb.DEVICE_BOARD_TYPE_NOT_MATCH)
            {
                if (toolTipString != string.Empty)
                    toolTipString += "\n";

                toolTipString += "Board Type Not Match";
            }

            if ((state & (int)SollavikVWAPI.enumDeviceStateb.DEVICE_GROUP_ID_NOT_MATCH) == (int)SollavikVWAPI.enumDeviceStateb.DEVICE_GROUP_ID_NOT_MATCH)
            {
                if (toolTipString != string.Empty)
                    toolTipString += "\n";

                toolTipString += "Group ID Not Match";
            }


            if ((deviceState != state) || (deviceMsg.Equals(toolTipString) == false))
            {
                // An exact DEVICE_CONNECTED value gives DEVICE_CONNECTED; the next test holds only
                // when state sets no bit outside enumDeviceState.DEVICE_PARTIAL_CONNECTED; any
                // other value is DEVICE_ERROR. The flag text goes with the event in all three
                // cases.
                if (state == (int)SollavikVWAPI.enumDeviceState.DEVICE_CONNECTED)
                    evtNo = (int)VideoWallEvtType.MessageId.DEVICE_CONNECTED;
                else if ((state | (int)SollavikVWAPI.enumDeviceState.DEVICE_PARTIAL_CONNECTED) == (int)SollavikVWAPI.enumDeviceState.DEVICE_PARTIAL_CONNECTED)
                    evtNo = (int)VideoWallEvtType.MessageId.DEVICE_PARTIAL_CONNECTED;
                else
                    evtNo = (int)VideoWallEvtType.MessageId.DEVICE_ERROR;

                VideoWallAPP.getInstance().Event.sendEvent(evtNo, toolTipString);

                // Cached after sending, so the same reading on the next poll sends nothing.
                deviceState = state;
                deviceMsg = toolTipString;
            }
        }

        /// <summary>
        /// A license result of 0 means no problem bit was set and gives KEY_DETECTED; any set bit
        /// gives KEY_ERROR with the joined messages. keyState starts at 0xff, so the first reading
        /// that differs from it raises an event.
        /// </summary>
        private void updateKeyState()
        {
            int evtNo = (int)VideoWallEvtType.MessageId.UNKNOWN;
            string toolTipString = string.Empty;
            uint state = UpdateLicenseState(ref toolTipString);

            if ((keyState != state) || (keyMsg.Equals(toolTipString) == false))
            {
                if (state == 0)
                    evtNo = (int)VideoWallEvtType.MessageId.KEY_DETECTED;
                else
                    evtNo = (int)VideoWallEvtType.MessageId.KEY_ERROR;

                VideoWallAPP.getInstance().Event.sendEvent(evtNo, toolTipString);
                keyState = state;
                keyMsg = toolTipString;
            }
        }

        /// <summary>
        /// Sends DEVICE_DISCONNECTED and KEY_DISCONNECTED once per offline period by resetting
        /// deviceState and keyState to their starting values -1 and 0xff; later offline polls find
        /// them equal and stay silent. deviceMsg and keyMsg are kept, and the next connected
        /// reading that differs from the reset values raises fresh device and key events.
        /// </summary>
        private void updateOffLine()
        {
            int evtNo = (int)VideoWallEvtType.MessageId.UNKNOWN;

            int _deviceState = -1;

            uint _keyState = 0xff;

            if (deviceState != _deviceState)
            {
                evtNo = (int)VideoWallEvtType.MessageId.DEVICE_DISCONNECTED;
                VideoWallAPP.getInstance().Event.sendEvent(evtNo);
                deviceState = _deviceState;
            }

            if (keyState != _keyState)
            {
                evtNo = (int)VideoWallEvtType.MessageId.KEY_DISCONNECTED;
                VideoWallAPP.getInstance().Event.sendEvent(evtNo);
                keyState = _keyState;
            }
        }
        /// <summary>
        /// Update the license state
        /// </summary>
        /// <param name="toolTipString"> output license error message</param>
        /// <returns>license state value</returns>
        private uint UpdateLicenseState(ref string toolTipString)
        {           
               SMIVW_LICENSE_INFO keyInfo = new SMIVW_LICENSE_INFO();

               SollavikVWAPI.getServerLicenseInfo(ServerInfo.Name, ref keyInfo);

                uint licenseState = 0;

                long pixelAmount = 0;

                int panelAmount = 0;

            // A key whose type is below the application type ends the check here: only
            // KEY_TYPE_NOT_MATCH is set, and the pixel, panel and port checks are skipped.
            if (keyInfo.type < keyInfo.apptype)
            {
                licenseState |= (uint)SollavikVWAPI.enumLicenseStateb.KEY_TYPE_NOT_MATCH;
                if (toolTipString != string.Empty)
                    toolTipString += "\n";
                toolTipString += "Key type not match";
                return licenseState;
            }

                // Totals count every shape's area plus each panel in panelRegionList. Example: one
                // 3840x2160 shape of 4 panels and one region panel whose type is 1920x1080 give
                // 8,294,400 + 2,073,600 = 10,368,000 pixels and 5 panels.
                foreach (Shape shp in _videoWall.getShapeList())
                {
                    pixelAmount += _videoWall.vw.ShapeWidth(shp.shapeID) * _videoWall.vw.ShapeHeight(shp.shapeID);
                    panelAmount += _videoWall.getPanelCount(shp.shapeID);
                }

                foreach(VW_PANEL panel in _videoWall.vw.panelRegionList)
                {
                    int type_inx = panel.typeIndx;
                    // typeIndx indexes vw.panelTypes, so it must be a valid index there or the
                    // lookup throws.
                    int width = _videoWall.vw.panelTypes[type_inx].PanelWidth;
                    int height = _videoWall.vw.panelTypes[type_inx].PanelHeight;
                    int panelPixels = width * height;
                    pixelAmount += panelPixels;
                    panelAmount ++;
                }

                // Limits count as exceeded only when strictly greater; a total equal to Max_pixels
                // or Max_numPanels passes.
                if (pixelAmount > keyInfo.Max_pixels)
                {
                    licenseState |= (uint)SollavikVWAPI.enumLicenseStateb.EXCEEDED_MAX_PIXELS;

                    if (toolTipString != string.Empty)
                        toolTipString += "\n";
                    toolTipString += "Exceed max pixels";
                }

                if (panelAmount > keyInfo.Max_numPanels)
                {
                    licenseState |= (uint)SollavikVWAPI.enumLicenseStateb.EXCEEDED_MAX_PANELS;

                    if (toolTipString != string.Empty)
                        toolTipString += "\n";

                    toolTipString += "Exceed max panel number";
                }

                // Only SOURCE and SOURCE_PLUS ports are checked; the first port whose width times
                // height is above MaxPortResolution sets the bit and ends both loops, so this
                // message appears at most once.
                foreach (var box in _videoWall.vw.device.boxList)
                {
                    bool isBreak = false;
                    foreach (var port in box.portList)
                    {
                        if (port.boardType == (int)SMIVW_BOARD_TYPE_CS.SMIVW_BOARD_SOURCE ||
                            port.boardType == (int)SMIVW_BOARD_TYPE_CS.SMIVW_BOARD_SOURCE_PLUS)
                        {
                            if (port.width * port.height > keyInfo.MaxPortResolution)
                            {
                                licenseState |= (uint)SollavikVWAPI.enumLicenseStateb.EXCEEDED_MAX_PORTRESOLUTION;

                                if (toolTipString != string.Empty)
                                    toolTipString += "\n";
                                toolTipString += "Exceed max port resolution";

                                isBreak = true;
                                break;
                            }
                        }
                    }
                    if (isBreak)
                        break;
                }

                return licenseState;

        }

        #endregion

        #region Fields
        /// <summary>
        /// Set only in the constructors; its name and description are filled later through
        /// saveRegisterInfo.
        /// </summary>
        private ServerInfo serverInfo;
        /// <summary>
        /// Internal so ServerList's handler can mark the server connected on CONFIG_SYNCED without
        /// an event; a later poll reporting CONNECTED then finds no change and stays silent.
        /// </summary>
        internal int serverState;
        /// <summary>
        /// Null until init runs initVideoWall; ServerList checks it for null before syncing.
        /// </summary>
        public VideoWall _videoWall;
        /// <summary>
        /// Starting values that updateOffLine restores; updateKeyState and updateDeviceState send
        /// an event whenever a reading differs from the cached value.
        /// </summary>
        private uint keyState = 0xff;
        private string keyMsg = string.Empty;
        private int deviceState = -1;
        private string deviceMsg = string.Empty;
        #endregion

        #region Property
        public ServerInfo ServerInfo
        {
            get { return serverInfo; }
        }
        #endregion


        #region Property
        public int ServerState
        {
            get { return serverState; }
        }
        #endregion

    }
}
