using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using GalaSoft.MvvmLight;
using MaterialDesignThemes.Wpf;
using Undefined.DesignerCanvas;
using VideoWallDesigner.Models;
using VWSDK;

namespace VideoWallDesigner.ViewModel
{
    /// <summary>
    /// DataContext of the Deploy tab (singleton). Holds the connected server, its device and its four
    /// wall slots, and turns the canvas into an SDK art shape for Tune and Setup. Tune and Setup run
    /// on worker threads; everything that touches bound lists or the window goes through the
    /// dispatcher.
    /// </summary>
    public class DeployViewModel : ViewModelBase
    {
        /// <summary>
        /// Name shown for a wall slot that holds no shape.
        /// </summary>
        public const string EmptySlot = "Empty Slot";

        private static DeployViewModel instance;

        private SOLLAVIK_DEPLOY_STATE deployState = SOLLAVIK_DEPLOY_STATE.NOT_CREATE;
        private Server activeServer;
        private bool bEnableSelectPort;
        private DORVAREX_Wall selectedWall;
        private DEVICE_STATE deviceState;
        private LICENSE_STATE licenseState;
        private string deviceMsg = string.Empty;
        private string keyMsg = string.Empty;
        private string tipLanguage = "EN";

        /// <summary>
        /// Panel ID -> logical port, kept by deleteArtWall so that the next Tune or Setup maps the
        /// same ports again.
        /// </summary>
        private Dictionary<int, int> savedPortMap = new Dictionary<int, int>();

        /// <summary>
        /// Panel ID -> index of that panel in the current shape's Panels.
        /// </summary>
        public Dictionary<int, int> panelIndexList = new Dictionary<int, int>();

        /// <summary>
        /// Name of the shape that Tune/Setup created, or of the deployed wall chosen on entering Deploy.
        /// </summary>
        public string currentShapeName = string.Empty;

        public ObservableCollection<DORVAREX_Device> DeviceList { get; } = new ObservableCollection<DORVAREX_Device>();

        /// <summary>
        /// One entry per SDK region: the shape's name or "Empty Slot".
        /// </summary>
        public ObservableCollection<DORVAREX_Wall> WallList { get; } = new ObservableCollection<DORVAREX_Wall>();

        private DeployViewModel()
        {
            // The SDK has one handler field; an existing handler is kept in the chain.
            VideoWallAPP.getInstance().Event.videoWallAPPEvent += OnVideoWallEvent;
        }

        public static DeployViewModel GetInstance()
        {
            if (instance == null)
                instance = new DeployViewModel();
            return instance;
        }

        #region 属性
        public SOLLAVIK_DEPLOY_STATE DeployState
        {
            get { return deployState; }
            set { deployState = value; RaisePropertyChanged("DeployState"); }
        }

        /// <summary>
        /// Set by the server CONNECTED event; null means not connected.
        /// </summary>
        public Server ActiveServer
        {
            get { return activeServer; }
            set { activeServer = value; RaisePropertyChanged("ActiveServer"); }
        }

        public bool BEnableSelectPort
        {
            get { return bEnableSelectPort; }
            set { bEnableSelectPort = value; RaisePropertyChanged("BEnableSelectPort"); }
        }

        public DORVAREX_Wall SelectedWall
        {
            get { return selectedWall; }
            set { selectedWall = value; RaisePropertyChanged("SelectedWall"); }
        }

        public DEVICE_STATE DeviceState
        {
            get { return deviceState; }
            set { deviceState = value; RaisePropertyChanged("DeviceState"); RaisePropertyChanged("DeviceTip"); }
        }

        /// <summary>
        /// From the key events; the device reports whether its licence key matches.
        /// </summary>
        public LICENSE_STATE LicenseState
        {
            get { return licenseState; }
            set { licenseState = value; RaisePropertyChanged("LicenseState"); RaisePropertyChanged("DeviceTip"); }
        }

        /// <summary>
        /// Tooltip of the device list: device and key state with the SDK's message, in the UI language.
        /// </summary>
        public string DeviceTip
        {
            get
            {
                string device, key;
                if (tipLanguage == "EN")
                {
                    device = deviceState == DEVICE_STATE.Connect ? "Device connected" : deviceState == DEVICE_STATE.Disconnect ? "Device disconnected" : deviceState == DEVICE_STATE.Error ? "Device error" : "Device offline";
                    key = licenseState == LICENSE_STATE.Match ? "Key matched" : licenseState == LICENSE_STATE.NotMatch ? "Key not matched" : "Key offline";
                }
                else
                {
                    device = deviceState == DEVICE_STATE.Connect ? "设备已连接" : deviceState == DEVICE_STATE.Disconnect ? "设备已断开" : deviceState == DEVICE_STATE.Error ? "设备错误" : "设备离线";
                    key = licenseState == LICENSE_STATE.Match ? "密钥匹配" : licenseState == LICENSE_STATE.NotMatch ? "密钥不匹配" : "密钥离线";
                }
                if (deviceMsg != string.Empty) device += "\n" + deviceMsg;
                if (keyMsg != string.Empty) key += "\n" + keyMsg;
                return device + "\n" + key;
            }
        }
        #endregion

        #region SDK事件
        /// <summary>
        /// SDK events arrive on SDK threads. The server name is in evtMsg for server events (the SDK
        /// also sends them once with an empty message, which matches no server and is skipped).
        /// </summary>
        private void OnVideoWallEvent(object sender, VWEvent e)
        {
            switch (e.evtNo)
            {
                case Event.Notification.SMIVW_EVENT_SERVER_CONNECT:
                    {
                        Server server = VideoWallAPP.getInstance().getServerList().getServerByName(e.evtMsg);
                        if (server == null) break;
                        ActiveServer = server;
                        refreshDeviceList();
                        RestoreWallList();
                        setServerIcon(PackIconKind.ServerNetwork);
                        break;
                    }
                // An unregistered server sends no DISCONNECT afterwards (disconnect() then finds no
                // server), so unregistering also ends the connection here.
                case Event.Notification.SMIVW_EVENT_SERVER_DISCONNECT:
                case Event.Notification.SMIVW_EVENT_SERVER_UNREGISTER:
                    {
                        if (ActiveServer == null || !ActiveServer.ServerInfo.Name.Equals(e.evtMsg)) break;
                        ActiveServer = null;
                        DeployState = SOLLAVIK_DEPLOY_STATE.NOT_CREATE;
                        deviceMsg = keyMsg = string.Empty;
                        DeviceState = DEVICE_STATE.OFFLINE;
                        LicenseState = LICENSE_STATE.OFFLINE;
                        refreshDeviceList();
                        RestoreWallList();
                        setServerIcon(PackIconKind.ServerNetworkOff);
                        break;
                    }
                case Event.Notification.SMIVW_EVENT_DEVICE_OFFLINE:
                    deviceMsg = e.evtMsg;
                    DeviceState = DEVICE_STATE.Disconnect;
                    break;
                case Event.Notification.SMIVW_EVENT_DEVICE_NORMAL:
                    deviceMsg = e.evtMsg;
                    DeviceState = DEVICE_STATE.Connect;
                    break;
                case Event.Notification.SMIVW_EVENT_DEVICE_ERROR:
                case (int)VideoWallEvtType.MessageId.DEVICE_PARTIAL_CONNECTED:
                    deviceMsg = e.evtMsg;
                    DeviceState = DEVICE_STATE.Error;
                    break;
                case Event.Notification.SMIVW_EVENT_KEY_OFFLINE:
                    keyMsg = e.evtMsg;
                    LicenseState = LICENSE_STATE.OFFLINE;
                    break;
                case Event.Notification.SMIVW_EVENT_KEY_MATCH:
                    keyMsg = e.evtMsg;
                    LicenseState = LICENSE_STATE.Match;
                    break;
                case Event.Notification.SMIVW_EVENT_KEY_NOT_MATCH:
                    keyMsg = e.evtMsg;
                    LicenseState = LICENSE_STATE.NotMatch;
                    break;
            }
        }

        /// <summary>
        /// MainWindow reads the icon kind as the connection state (Server_MouseDown / Server_MouseDoubleClick).
        /// </summary>
        private void setServerIcon(PackIconKind kind)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                MainWindow mw = Application.Current.MainWindow as MainWindow;
                if (mw == null) return;
                mw.ServerIcon.Kind = kind;
                if (kind == PackIconKind.ServerNetworkOff) mw.ServerIcon.ToolTip = null;
            }));
        }
        #endregion

        #region 列表
        private void refreshDeviceList()
        {
            List<DORVAREX_Device> devices = new List<DORVAREX_Device>();
            if (ActiveServer != null)
            {
                Device device = ActiveServer._videoWall.getDevice();
                if (!string.IsNullOrEmpty(device.Name))
                {
                    int boardType = 0;
                    ActiveServer.getDevBoadTypeByName(device.Name, ref boardType);
                    devices.Add(new DORVAREX_Device() { BoardType = (DORVAREX_Device.SOLLAVIK_BORAD_TYPE)boardType, PortAmount = device.getLogicalPorts().Count });
                }
            }
            Application.Current.Dispatcher.Invoke(() =>
            {
                DeviceList.Clear();
                foreach (DORVAREX_Device device in devices) DeviceList.Add(device);
            });
        }

        /// <summary>
        /// Rebuilds the four wall slots from the server and selects the current shape, else the first
        /// empty slot, else the first wall. May be called from worker threads.
        /// </summary>
        public void RestoreWallList()
        {
            List<DORVAREX_Wall> walls = new List<DORVAREX_Wall>();
            if (ActiveServer != null)
            {
                List<Shape> shapes = ActiveServer._videoWall.getShapeList();
                for (int i = 0; i < (int)VWALL_LIMIT.MAX_VWALL_NUMBER; i++)
                {
                    Shape shape = shapes.Find(s => s.shapeID == i);
                    walls.Add(new DORVAREX_Wall() { Name = shape != null ? shape.Name : EmptySlot });
                }
            }
            DORVAREX_Wall selected = walls.Find(w => w.Name.Equals(currentShapeName));
            if (selected == null) selected = walls.Find(w => w.Name.Equals(EmptySlot));
            if (selected == null && walls.Count > 0) selected = walls[0];

            Application.Current.Dispatcher.Invoke(() =>
            {
                WallList.Clear();
                foreach (DORVAREX_Wall wall in walls) WallList.Add(wall);
                SelectedWall = selected;
            });
        }
        #endregion

        #region 部署状态
        /// <summary>
        /// On entering the Deploy tab: refreshes the device and wall lists. When the selected wall is a
        /// deployed one, MainWindow then goes to SETUP on it, so it becomes the current shape.
        /// </summary>
        public void InitState()
        {
            if (ActiveServer == null) return;
            refreshDeviceList();
            RestoreWallList();
            if (SelectedWall != null && !SelectedWall.Name.Equals(EmptySlot) && !SelectedWall.Name.Equals(currentShapeName))
            {
                currentShapeName = SelectedWall.Name;
                buildPanelIndexList(currentShapeName);
            }
        }

        /// <summary>
        /// Tune is temporary: leaving Deploy or closing removes the tune shape and the tune image.
        /// A Setup shape stays deployed.
        /// </summary>
        public void ExitTuneMode()
        {
            if (DeployState != SOLLAVIK_DEPLOY_STATE.TUNE || ActiveServer == null) return;
            destroyArtWall(currentShapeName);
            DeployState = SOLLAVIK_DEPLOY_STATE.NOT_CREATE;
            RestoreWallList();
            (Application.Current.MainWindow as MainWindow).removeTuneBackground();
        }

        /// <summary>
        /// Shows on each panel the port it is mapped to in the current shape (1-based, 0 = none).
        /// </summary>
        public void RefreshPanelPortState(List<ICanvasItem> panelList)
        {
            Shape shape = null;
            if (ActiveServer != null && DeployState != SOLLAVIK_DEPLOY_STATE.NOT_CREATE)
                shape = ActiveServer._videoWall.getShapeByName(currentShapeName);

            foreach (ICanvasItem item in panelList)
            {
                if (item.GetType().Equals(typeof(VWPanel)))
                {
                    VWPanel panel = (VWPanel)item;
                    int port = -1;
                    if (shape != null && panelIndexList.ContainsKey(panel.ID))
                        port = shape.Panels[panelIndexList[panel.ID]].logicalPortNum;
                    panel.changeMapInformation(port + 1);
                }
            }
        }

        /// <summary>
        /// Leaves name as it is when no shape has it, else appends "(n)" with the first free n.
        /// </summary>
        public void GenerateNonDuplicateShapeName(int index, ref string name, List<Shape> shapeList)
        {
            string newName = index == 0 ? name : name + "(" + index + ")";
            if (shapeList.Exists(s => s.Name.Equals(newName)))
                GenerateNonDuplicateShapeName(index + 1, ref name, shapeList);
            else
                name = newName;
        }

        /// <summary>
        /// Frees the selected wall slot before a new shape is created: a deployed wall there is
        /// removed. 0 = ok.
        /// </summary>
        public int ClearDeploySlot()
        {
            if (SelectedWall == null || SelectedWall.Name.Equals(EmptySlot))
                return 0;
            return removeShape(SelectedWall.Name);
        }
        #endregion

        #region Tune / Setup
        /// <summary>
        /// Deploys the canvas as an art shape fed by an 8K picture input and shows the tune picture on
        /// the wall; the panels' ports can then be mapped. 0 = ok.
        /// </summary>
        public int Tune(string shapeName, List<ICanvasItem> panelList, int canvasWidth, int canvasHeight)
        {
            int ret = createArtWall(shapeName, panelList, canvasWidth, canvasHeight, true);
            if (ret == 0)
                ret = ActiveServer._videoWall.sendInputImage(shapeName, tuneImagePath());
            if (ret == 0)
                DeployState = SOLLAVIK_DEPLOY_STATE.TUNE;
            return ret;
        }

        /// <summary>
        /// Deploys the canvas as the final art shape, fed by the desktop view and sized to the panel
        /// layout. 0 = ok.
        /// </summary>
        public int Setup(string shapeName, List<ICanvasItem> panelList, int canvasWidth, int canvasHeight)
        {
            int ret = createArtWall(shapeName, panelList, canvasWidth, canvasHeight, false);
            if (ret == 0)
                DeployState = SOLLAVIK_DEPLOY_STATE.SETUP;
            return ret;
        }

        /// <summary>
        /// Exit: removes the shape and forgets its port mapping.
        /// </summary>
        public void destroyArtWall(string shapeName)
        {
            removeShape(shapeName);
            savedPortMap.Clear();
            panelIndexList.Clear();
            currentShapeName = string.Empty;
            BEnableSelectPort = false;
        }

        /// <summary>
        /// Switch between Tune and Setup: removes the shape but keeps its port mapping for the next one.
        /// </summary>
        public void deleteArtWall(string shapeName)
        {
            Shape shape = ActiveServer._videoWall.getShapeByName(shapeName);
            savedPortMap.Clear();
            if (shape != null)
            {
                foreach (KeyValuePair<int, int> pair in panelIndexList)
                {
                    if (pair.Value < shape.Panels.Count && shape.Panels[pair.Value].logicalPortNum != -1)
                        savedPortMap[pair.Key] = shape.Panels[pair.Value].logicalPortNum;
                }
            }
            removeShape(shapeName);
        }

        /// <summary>
        /// One panel type per VWPanel ("ArtWallType:" + ID, as save() names them) and one position
        /// (centre in mm, angle, layer) per panel, in layer order. isTune: picture input sized by the
        /// canvas (isDeployFlag true), else desktop view input sized to the layout.
        /// </summary>
        private int createArtWall(string shapeName, List<ICanvasItem> panelList, int canvasWidth, int canvasHeight, bool isTune)
        {
            List<PanelType> typeList = new List<PanelType>();
            List<PANEL_PHYSICAL_POSITION> positionList = new List<PANEL_PHYSICAL_POSITION>();
            Dictionary<int, int> indexList = new Dictionary<int, int>();

            foreach (ICanvasItem item in panelList)
            {
                if (!item.GetType().Equals(typeof(VWPanel)))
                    continue;
                VWPanel panel = (VWPanel)item;
                string model = "ArtWallType:" + panel.ID.ToString();

                PanelType type = new PanelType();
                type.name = model;
                type.pixelWidth = panel.Horizontal;
                type.pixelHeight = panel.Vertical;
                type.physicalWidth = (int)panel.Width;
                type.physicalHeight = (int)panel.Height;
                type.edgeArray[(int)LOCATION.LOCATION_LEFT] = (int)panel.BorderThickness.Left;
                type.edgeArray[(int)LOCATION.LOCATION_TOP] = (int)panel.BorderThickness.Top;
                type.edgeArray[(int)LOCATION.LOCATION_RIGHT] = (int)panel.BorderThickness.Right;
                type.edgeArray[(int)LOCATION.LOCATION_BOTTOM] = (int)panel.BorderThickness.Bottom;
                typeList.Add(type);

                PANEL_PHYSICAL_POSITION position = new PANEL_PHYSICAL_POSITION();
                position.panelModel = model;
                position.PointType = 0;
                position.PointX = (int)(panel.Left + panel.Width / 2);
                position.PointY = (int)(panel.Top + panel.Height / 2);
                position.RotateDegree = (int)panel.Angle;
                position.RefPointX = 0;
                position.RefPointY = 0;
                position.layer = panelList.IndexOf(item);
                indexList[panel.ID] = positionList.Count;
                positionList.Add(position);
            }

            int ret = ActiveServer._videoWall.createShape(shapeName, shapeName, 0, 0, 0, false,
                canvasWidth, canvasHeight, typeList, positionList, null, isTune);
            if (ret == 0)
            {
                currentShapeName = shapeName;
                panelIndexList = indexList;
                Shape shape = ActiveServer._videoWall.getShapeByName(shapeName);
                foreach (KeyValuePair<int, int> pair in savedPortMap)
                {
                    if (panelIndexList.ContainsKey(pair.Key))
                        shape.mapPort(panelIndexList[pair.Key], pair.Value);
                }
                savedPortMap.Clear();
                ret = shape.start();
                BEnableSelectPort = true;
            }
            RestoreWallList();
            return ret;
        }

        /// <summary>
        /// Stops the shape, frees its ports and deletes it.
        /// </summary>
        private int removeShape(string shapeName)
        {
            Shape shape = ActiveServer._videoWall.getShapeByName(shapeName);
            if (shape == null)
                return 0;
            shape.stop();
            shape.unMapAllPort();
            return ActiveServer._videoWall.deleteShape(shapeName);
        }

        /// <summary>
        /// Panel ID -> index for a deployed shape that this designer created (panel models
        /// "ArtWallType:" + ID).
        /// </summary>
        private void buildPanelIndexList(string shapeName)
        {
            panelIndexList.Clear();
            Shape shape = ActiveServer._videoWall.getShapeByName(shapeName);
            if (shape == null)
                return;
            foreach (Panel panel in shape.Panels)
            {
                int id;
                if (panel.panelModel.StartsWith("ArtWallType:")
                    && int.TryParse(panel.panelModel.Substring("ArtWallType:".Length), out id))
                    panelIndexList[id] = panel.panelIndex;
            }
        }

        /// <summary>
        /// sendInputImage takes a file, so the designer's TuneBackground.jpg resource is written to
        /// the temp folder.
        /// </summary>
        private string tuneImagePath()
        {
            string path = Path.Combine(Path.GetTempPath(), "TuneBackground.jpg");
            using (Stream image = Application.GetResourceStream(new Uri("pack://application:,,,/Resources/Images/TuneBackground.jpg", UriKind.Absolute)).Stream)
            using (FileStream file = File.Create(path))
            {
                image.CopyTo(file);
            }
            return path;
        }
        #endregion

        /// <summary>
        /// Switches the tooltips to "EN" or "CN".
        /// </summary>
        public void toggleTipLanguage(string language)
        {
            tipLanguage = language;
            RaisePropertyChanged("DeviceTip");
        }
    }
}
