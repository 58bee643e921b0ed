/*
 * Finds machines on the local IPv4 subnet and lets the user register one as a video wall server.
 * addItemtByDoEvents walks host numbers 2 to 254 and sends an asynchronous ping to each address
 * built from the gateway's first three octets. Between sends it pumps the dispatcher so the window
 * stays usable. Each successful reply starts a thread that does reverse DNS, and the short name is
 * then added on the UI thread to pclist and, when it matches Keyword, to NetPClist. Search
 * rebuilds NetPClist from pclist, and Register registers the chosen entry.
 */
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using System.Collections.ObjectModel;
using VideoWallDesigner.SubWin;
using VideoWallDesigner.Models;
using GalaSoft.MvvmLight;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Threading;
using System;
using VWSDK;
using System.Net.Cache;
using System.Collections.Concurrent;
using System.Windows;

namespace VideoWallDesigner.ViewModel {
    public class FindServerModel : ViewModelBase {

        private string pcNameLocalhost;
        private string ipLocalhost;
        private string MacAddr;
        /// <summary>
        /// SvrName and pw are the fixed name and password that doRegister sends for every
        /// registration.
        /// </summary>
        private string SvrName = "vwTestServer";
        private string pw = "REGISTER_PASSWORD";
        private string keyword = string.Empty;

        private findServer _findServerWin;
        /// <summary>
        /// Every host found so far, kept even when it does not match Keyword, so a later search can
        /// filter it without rescanning; it is only added to inside Dispatcher.Invoke.
        /// </summary>
        private List<NetPC> pclist;
        private ObservableCollection<NetPC> netPClist;
        private RelayCommand<NetPC> register;
        private RelayCommand<string> search;

        public FindServerModel(findServer subwin) {
            NetPClist = new ObservableCollection<NetPC>();
            pclist = new List<NetPC>();
            _findServerWin = subwin;
        }

        public ObservableCollection<NetPC> NetPClist {
            get { return netPClist; }
            set {
                netPClist = value;
                RaisePropertyChanged("NetPClist");
            }
        }

        /// <summary>
        /// The DNS thread's UI callback reads this to decide whether a new host is shown; an empty
        /// keyword matches every name, since any string contains the empty string.
        /// </summary>
        public string Keyword {
            get { return keyword; }
            set {
                keyword = value;
                RaisePropertyChanged("Keyword");
            }
        }

        public RelayCommand<NetPC> Register {
            get {
                if (register == null) {
                    register = new RelayCommand<NetPC>(t => doRegister(t));
                }
                return register;
            }
        }

        public RelayCommand<string> Search {
            get {
                if (search == null) {
                    search = new RelayCommand<string>(t => doSearch(t));
                }
                return search;
            }
        }

        /// <summary>
        /// A register return of 0 means success, which refreshes the application's server list and
        /// closes the search window before the message. Messages follow the main window's UI
        /// language: "EN" gets English, anything else gets Chinese.
        /// </summary>
        private void doRegister(NetPC npc) {
            if (npc != null) {
                Server raspi = new Server(npc.Name, npc.Ip);

                String name_srv = SvrName;
                String desp_srv = "localhost VW server";

                int ret = raspi.register(name_srv, desp_srv, pw); //注册Server

                if (ret == 0) {
                    VideoWallAPP.getInstance().getServerList(); //刷新server list
                    _findServerWin.Close();

                    // 根据当前语言环境提示
                    MainWindow mw = System.Windows.Application.Current.MainWindow as MainWindow;
                    if (mw.GetUIlanguage() == "EN")
                        CustomMessageBox.Show("Register server: " + npc.Name + " success!");
                    else
                        CustomMessageBox.Show("注册服务: " + npc.Name + " 成功!");
                }
                else {
                    // 根据当前语言环境提示
                    MainWindow mw = System.Windows.Application.Current.MainWindow as MainWindow;
                    if (mw.GetUIlanguage() == "EN")
                        CustomMessageBox.Show("Register server API failed!");
                    else
                        CustomMessageBox.Show("注册服务 API 失败!");
                }
            }
            else {
                // 根据当前语言环境提示
                MainWindow mw = System.Windows.Application.Current.MainWindow as MainWindow;
                if (mw.GetUIlanguage() == "EN")
                    CustomMessageBox.Show("Invalid server!");
                else
                    CustomMessageBox.Show("无效Server!");
            }
        }

        /// <summary>
        /// This is a case-insensitive substring match, so key "ALL" matches "wall-01", and the
        /// result is always a new list.
        /// </summary>
        private List<NetPC> GetPCByName(string name) {

            return pclist.Where(q => q.Name.ToLower().Contains(name.ToLower())).ToList();

        }


        private void doSearch(string key) {

            List<NetPC> pcs = GetPCByName(key);
            // A fresh collection is assigned first, so the setter's notification makes the view
            // drop the old results; because ToList never returns null, focus always moves on
            // afterwards.
            NetPClist = new ObservableCollection<NetPC>();

            if (pcs != null) {
                pcs.ForEach(arg => {
                    NetPClist.Add(arg);
                });
                _findServerWin.SearchTextbox.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
            }
        }

        /// <summary>
        /// This runs on the UI thread, with a DoEvents after each send so input and rendering,
        /// including closing the window, are handled mid-scan. IsClosed stops further sends, but
        /// replies already in flight still arrive.
        /// </summary>
        public void addItemtByDoEvents() {

            for (int j = 2; j < 255; j++) //从DHCP分配的254个地址,以2开始
            {
                if (_findServerWin.IsClosed)//如果窗口被关闭, 提前退出
                    return;

                EnumComputersbycount(j);
                DoEvents();
            }

        }

        /// <summary>
        /// Background priority is below input and render, so all such pending work runs before
        /// ExitFrames ends the nested frame and PushFrame returns.
        /// </summary>
        public void DoEvents() {
            DispatcherFrame f = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrames), f);
            Dispatcher.PushFrame(f);
        }

        public object ExitFrames(object f) {
            ((DispatcherFrame)f).Continue = false;
            return null;
        }

        /// <summary>
        /// Later matches overwrite earlier ones, so this returns the IPv4 gateway of the last
        /// operational interface that has one, or null if none has one.
        /// </summary>
        public static string NetworkGateway() {
            string ip = null;

            foreach (NetworkInterface f in NetworkInterface.GetAllNetworkInterfaces()) {
                if (f.OperationalStatus == OperationalStatus.Up) {
                    foreach (GatewayIPAddressInformation d in f.GetIPProperties().GatewayAddresses) {
                        if (d.Address.AddressFamily == AddressFamily.InterNetwork) {
                            ip = d.Address.ToString();
                        }
                    }
                }
            }

            return ip;
        }

        public static List<string> NetworkGatewayList() {
            List<string> iplist = new List<string>();
            foreach (NetworkInterface f in NetworkInterface.GetAllNetworkInterfaces()) {
                if (f.OperationalStatus == OperationalStatus.Up) {
                    foreach (GatewayIPAddressInformation d in f.GetIPProperties().GatewayAddresses) {
                        if (d.Address.AddressFamily == AddressFamily.InterNetwork) {
                            iplist.Add( d.Address.ToString());
                        }
                    }
                }
            }

            return iplist; // 查找到的所有网关IP列表
        }

        public void EnumComputersbycount(int i) {
            try {
                string ip = NetworkGateway();
                string[] sip = ip.Split('.');
                string subip = sip[0] + "." + sip[1] + "." + sip[2] + "." + i.ToString();
                Ping myPing = new Ping();
                myPing.PingCompleted += new PingCompletedEventHandler(_myPing_PingCompleted);
                myPing.SendAsync(subip, 1000, null);
            }
            catch {
                
            }
        }
        /// <summary>
        /// This probes host number i on each IPv4 gateway's subnet; an exception skips the
        /// remaining gateways.
        /// </summary>
        public void EnumComputersbycount2(int i) {
            try {
                List<string> gatewaylist = NetworkGatewayList();
                foreach (string t in gatewaylist) {
                    string[] sip = t.Split('.');
                    string subip = sip[0] + "." + sip[1] + "." + sip[2] + "." + i.ToString();
                    Ping myPing = new Ping();
                    myPing.PingCompleted += new PingCompletedEventHandler(_myPing_PingCompleted);
                    myPing.SendAsync(subip, 1000, null);
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Pings for hosts 2 through 255 go out in one burst without yielding to the dispatcher.
        /// </summary>
        public void EnumComputers() {
            try {
                string ip = NetworkGateway();
                string[] sip = ip.Split('.');
                for (int i = 2; i <= 255; i++) //从DHCP分配的254个地址,以2开始
                {
                    string subip = sip[0] + "." + sip[1] + "." + sip[2] + "." + i.ToString();
                    Ping myPing = new Ping();
                    myPing.PingCompleted += new PingCompletedEventHandler(_myPing_PingCompleted);
                    myPing.SendAsync(subip, 1000, null);
                }
            }
            catch {
                return;
            }
        }
        /// <summary>
        /// Reverse DNS runs on its own thread so the lookup does not block the ping completion
        /// callback. A ping that ended in an error has no reply. Each Ping is disposed once done.
        /// </summary>
        private void _myPing_PingCompleted(object sender, PingCompletedEventArgs e) {
            // The null-conditional chain leaves ip null when there is no reply; the thread is
            // started only on success, when ip is set.
            string ip = e.Reply?.Address?.ToString();
            if (e.Reply?.Status == IPStatus.Success) {
                System.Threading.Thread thread = new System.Threading.Thread(ThreadGetHostNameByIP);
                thread.Start(ip);
            }
            ((Ping)sender).Dispose();
        }

        /// <summary>
        /// The host name is resolved with one retry, only the first DNS label is kept
        /// ("wall-01.lan" becomes "wall-01"), and the host is dropped if both lookups return null.
        /// </summary>
        private void ThreadGetHostNameByIP(object obj) {
            string ip = obj as string;
            if (!string.IsNullOrEmpty(ip)) {
                string hostName = GetHostName(ip);
                string name = string.Empty;
                if (hostName != null)
                    name = hostName.Split('.')[0];
                else {
                    hostName = GetHostName(ip);
                    if (hostName != null)
                        name = hostName.Split('.')[0];
                    else {
                        return;
                    }
                }

                // Invoke blocks this worker until the UI thread has made the adds; separate NetPC
                // objects go into pclist and NetPClist.
                App.Current.Dispatcher.Invoke(() => {

                    pclist.Add(new NetPC() { Name = name, Ip = ip, Icon = "\x3A" });

                    if (name.ToLower().Contains(Keyword.ToLower())) {
                        NetPClist.Add(new NetPC() { Name = name, Ip = ip, Icon = "\x3A" });
                    }
                }
                );

            }
        }

        /// <summary>
        /// Only SocketException becomes null; input that IPAddress.Parse rejects still throws.
        /// </summary>
        public static string GetHostName(string ipAddress) {
            try {
                IPAddress myIP = IPAddress.Parse(ipAddress);
                IPHostEntry GetIPHost = Dns.GetHostEntry(myIP);
                if (GetIPHost != null)
                    return GetIPHost.HostName.ToString();
            }
            catch (System.Net.Sockets.SocketException) {   // No such host is known!! Exception                
            }
            return null;
        }
        
    }
}
