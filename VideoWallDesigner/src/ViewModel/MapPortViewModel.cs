/*
 * Backs the port-mapping window for the selected panel of the current shape on the active server's
 * video wall. refreshPortsInfo rebuilds three lists of 1-based port ids: all logical ports, the
 * ports free for the shape, and the ports already taken. checkCurrentMappedPort shows the panel's
 * current port. The MapPort and unMapPort commands change the mapping through Shape and then
 * refresh. Server, shape name and panel index list are all read from the DeployViewModel singleton
 * at call time.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using System.Collections.Generic;
using VideoWallDesigner.SubWin;
using System.Collections.ObjectModel;
using VWSDK;

namespace VideoWallDesigner.ViewModel {
    class MapPortViewModel : ViewModelBase {
        private MapPort _mapPortWin;

        /// <summary>
        /// Port Ids here are the logical id plus one, so logical port 0 is shown as 1.
        /// </summary>
        private List<Port> AllPorts;
        private ObservableCollection<Port> portlist;
        private ObservableCollection<Port> unavailableportlist;

        private RelayCommand<Port> mapPort;
        private RelayCommand<string> unmapPort;

        public ObservableCollection<Port> Portlist {
            get { return portlist; }
            set {
                portlist = value;
                RaisePropertyChanged("Portlist");
            }
        }

        public ObservableCollection<Port> unAvailablePortlist {
            get { return unavailableportlist; }
            set {
                unavailableportlist = value;
                RaisePropertyChanged("unAvailablePortlist");
            }
        }

        public RelayCommand<Port> MapPort {
            get {
                if (mapPort == null) {
                    mapPort = new RelayCommand<Port>(t => doMapPort(t));
                }
                return mapPort;
            }
        }

        public RelayCommand<string> unMapPort {
            get {
                if (unmapPort == null) {
                    unmapPort = new RelayCommand<string>(t => doUnMapPort(t));
                }
                return unmapPort;
            }
        }

        public MapPortViewModel(MapPort subwin) {
            Portlist = new ObservableCollection<Port>();
            unAvailablePortlist = new ObservableCollection<Port>();
            AllPorts = new List<Port>();
            _mapPortWin = subwin;
        }

        /*
         * 检查当前panel已经映射的物理端口
         */
        public void checkCurrentMappedPort() {
            Shape shape = DeployViewModel.GetInstance().ActiveServer._videoWall.getShapeByName(DeployViewModel.GetInstance().currentShapeName);
            if (shape != null) {
                int port = shape.Panels[currentPanelLogicalIndex()].logicalPortNum;

                // A logicalPortNum of -1 marks an unmapped panel and shows "NULL"; otherwise
                // logical port 2 appears as 3. Nothing is written when no shape matches the name.
                if (port != -1)
                    _mapPortWin.MappedPort.Text = (port + 1).ToString();
                else
                    _mapPortWin.MappedPort.Text = "NULL";
            }
        }

        /*
         * 刷新当前面板的Port信息
         */
        public void refreshPortsInfo() {
            // Clearing all three lists first keeps repeated calls from leaving stale or duplicated
            // ids.
            AllPorts.Clear();
            Portlist.Clear();
            unAvailablePortlist.Clear();

            // 添加"全局可用端口列表"
            List<LogicalPort> allports = DeployViewModel.GetInstance().ActiveServer._videoWall.getDevice().getLogicalPorts();

            foreach (LogicalPort port in allports) {
                // Each add runs through Dispatcher.Invoke, blocking until the UI thread has made
                // it.
                App.Current.Dispatcher.Invoke(() => {
                    AllPorts.Add(new Port() { Id = port.portLogicalID + 1 });
                }
           );
            }

            // 添加"当前面板可用端口列表"
            List<LogicalPort> ports = DeployViewModel.GetInstance().ActiveServer._videoWall.getAvailablePortByShape(DeployViewModel.GetInstance().currentShapeName);
            
            foreach (LogicalPort port in ports) {
                App.Current.Dispatcher.Invoke(() => {
                    Portlist.Add(new Port() { Id = port.portLogicalID + 1 });
                }
           );
            }

            // 添加"已经被占用的端口列表"
            foreach (LogicalPort port in allports) {
                // Occupied ports are the device ports that List.Contains does not find in the
                // shape's available list.
                if (!ports.Contains(port)) {
                    App.Current.Dispatcher.Invoke(() => {
                        unAvailablePortlist.Add(new Port() { Id = port.portLogicalID + 1 });
                    }
               );
                }
            }
        }

        /*
         * 执行对Port的映射行为
         */
        private int doMapPort(Port port) {
            // 拿到当前显示面板的物理端口
            int ret = -1;
            // When no shape matches, -1 is returned without touching the wall; the window closes
            // in every case.
            Shape shape = DeployViewModel.GetInstance().ActiveServer._videoWall.getShapeByName(DeployViewModel.GetInstance().currentShapeName);
            if (shape != null) {
                int originPort = shape.Panels[currentPanelLogicalIndex()].logicalPortNum;

                // An already mapped panel is unmapped first, with the lists and label refreshed on
                // success; the new map is attempted even if that unmap returned non-zero.
                if (originPort != -1) {
                    ret = shape.unMapPort(originPort);
                    if (ret == 0) {
                        _mapPortWin._selectPanel.changeMapInformation(0);
                        refreshPortsInfo();
                        checkCurrentMappedPort();
                    }
                }

                // 然后再执行map操作
                ret = shape.mapPort(currentPanelLogicalIndex(), port.Id - 1);
                // The map call passed port.Id - 1, so choosing 4 maps logical port 3. On success
                // the panel gets the 1-based id, while the unmap paths pass 0.
                if (ret != 0) {
                    // 根据当前语言环境提示
                    MainWindow mw = System.Windows.Application.Current.MainWindow as MainWindow;
                    if (mw.GetUIlanguage() == "EN")
                        CustomMessageBox.Show("Map Port failed!");
                    else
                        CustomMessageBox.Show("打开输出端口失败!");
                }
                else {
                    _mapPortWin._selectPanel.changeMapInformation(port.Id);
                }
            }
            _mapPortWin.Close();
            return ret;
        }

        /*
         * 对映射过的Port执行unMap操作（解除映射）
         */
        private int doUnMapPort(string portString) {
            int ret = -1;
            // portString has the form checkCurrentMappedPort writes: "NULL" returns -1 with no
            // call, and otherwise "3" unmaps logical port 2.
            if (!portString.Equals("NULL")) {
                int port = int.Parse(portString);

                Shape shape = DeployViewModel.GetInstance().ActiveServer._videoWall.getShapeByName(DeployViewModel.GetInstance().currentShapeName);
                if (shape != null) {
                    ret = shape.unMapPort(port - 1);
                    if (ret != 0) {
                        // 根据当前语言环境提示
                        MainWindow mw = System.Windows.Application.Current.MainWindow as MainWindow;
                        if (mw.GetUIlanguage() == "EN")
                            CustomMessageBox.Show("Unmap Port failed!");
                        else
                            CustomMessageBox.Show("关闭输出端口失败!");
                    }
                    else {
                        _mapPortWin._selectPanel.changeMapInformation(0);
                        refreshPortsInfo();
                        checkCurrentMappedPort();
                    }
                }
            }
            return ret;
        }
        /*
         * 取得当前Panel索引
         */
        private int currentPanelLogicalIndex() {
            // This translates the window's selected panel ID through panelIndexList into a logical
            // index. The result is -1 when that list is empty, and callers use it directly as an
            // index into shape.Panels.
            if (DeployViewModel.GetInstance().panelIndexList.Count > 0) {
                int index = _mapPortWin._selectPanel.ID;
                return DeployViewModel.GetInstance().panelIndexList[index];
            }
            else {
                return -1; // 无效panel索引
            }
        }
    }
}
