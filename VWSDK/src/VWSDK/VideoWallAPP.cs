/*
 * Wraps a native video-wall service in a single process-wide object. initializeAPP builds that
 * object, and its constructor starts the service through P/Invoke, keeps the returned handle and
 * creates the panel type, device and server databases and the event object. Callers then use the
 * getters, or read and write shape template files through the configuration parsers. Before exit
 * they call Destroy, which marks shutdown in appExit and closes the handle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using ContentParser;
using WinVWInsideSdkIF_pelvilia;

namespace VWSDK
{
    public class VideoWallAPP
    {
        private Event _event;
        /// <summary>
        /// Set only by initializeAPP, which clears it again when the service fails to start;
        /// Destroy leaves it set.
        /// </summary>
        private static VideoWallAPP instance;
        private PanelTypeDatabase _panelTypeDatabase;
        private DeviceDatabase _deviceDatabase;
        private ServerList _serverList;

        /// <summary>
        /// Filled by initVWService through ref; Destroy sets it back to zero, which closeService
        /// treats as no open service.
        /// </summary>
        private long hSvrHandle;

        /// <summary>
        /// The constructor treats a return of 0 as a started service.
        /// </summary>
        [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int initVWService(string serviceName, HOST_APPLICATION_TYPE ApplicationType,
            ref Int64 hvwsrv);

        [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CloseVWService(Int64 hvwsrv);

        public Event Event
        {
            get { return _event; }
        }
        internal int AppExit
        {
            get { return appExit; }
        }
        /// <summary>
        /// -1 until the constructor finishes or when the native service did not start, 0 while
        /// running, 1 once Destroy has begun.
        /// </summary>
        private int appExit = -1;

        private VideoWallAPP(PRODUCT_TYPE productType, SUB_TYPE subType)
        {
            // The service starts before the databases and event object are built, and they are
            // built even when it fails; initializeAPP then drops the whole instance.
            int ret = Initialize(productType, subType);
            _panelTypeDatabase = new PanelTypeDatabase();
            _deviceDatabase = new DeviceDatabase();
            _serverList = new ServerList();
            _event = new Event();
            // Stays -1 when the native service did not start.
            if (ret == 0)
                appExit = 0;
        }

        ~VideoWallAPP()
        {
        }

        /// <summary>
        /// 返回Singleton的Video wall实例
        /// </summary>
        /// <returns></returns>
        public static VideoWallAPP getInstance()
        {
            // Returns null until initializeAPP has succeeded; after Destroy it still returns the
            // same instance, now with appExit at 1.
            if (instance != null)
            {
                return instance;
            }
            return null;
        }

        /// <summary>
        /// 初始化Singleton的Video wall实例
        /// </summary>
        /// <returns>Singleton的Video wall实例</returns>
        public static VideoWallAPP initializeAPP(PRODUCT_TYPE productType, SUB_TYPE subType)
        {
            // Later calls return the existing instance and ignore their arguments. When the native
            // service does not start, no instance is kept and null is returned.
            if (instance == null)
            {
                instance = new VideoWallAPP(productType, subType);
                if (instance.appExit != 0)
                    instance = null;
            }
            return instance;
        }

        /// <summary>
        /// 用于释放初始化过程中系统占用的资源，通常在关闭应用程序之前调用
        /// </summary>
        /// <returns></returns>
        public int Destroy()
        {
            // Sleep 1000 ms
            appExit = 1;
            // appExit is set before the pause and the close, so code reading AppExit sees shutdown
            // before the handle goes away.
            Thread.Sleep(1000);
            int result = closeService(hSvrHandle);
            // A second Destroy then reaches closeService with 0 and gets 2 back without calling
            // the native library.
            hSvrHandle = 0;
            return result;
        }

        /// <summary>
        /// 获取Panel Type Database
        /// </summary>
        /// <returns></returns>
        public PanelTypeDatabase getPanelTypeDatabase()
        {
            return _panelTypeDatabase;
        }

        /// <summary>
        /// 获取device配置对象
        /// </summary>
        /// <returns></returns>
        public DeviceDatabase getDeviceDatabase()
        {
            return _deviceDatabase;
        }

        /// <summary>
        /// 重新载入device目录
        /// </summary>
        public void reloadDeviceDatabase()
        {
            _deviceDatabase.reLoad();
        }

        /// <summary>
        /// 获取serverlist
        /// </summary>
        /// <returns></returns>
        public ServerList getServerList()
        {
            // The list is filled lazily; while it stays empty, every call runs init again.
            if (_serverList.getAll().Count == 0)
            {
                _serverList.init();
            }
            return _serverList;
        }

        /// <summary>
        /// 获取 registered server 配置
        /// </summary>
        /// <returns></returns>
        public List<ServerInfo> getRegisteredServerInfo()
        {
            // Unlike getServerList, this does not fill an empty server list first.
            return _serverList.getRegisteredServerList();
        }

        /// <summary>
        /// 添加新的type
        /// </summary>
        /// <param name="Shape"></param>
        public VWSDKError.VW_RETURN addShapeTemplate(string filePath, shapeDescriptor Shape, List<PANEL_INFO> PanelInfo, List<REFERENCE_COORDINATE_INFO> ReferenceCoordinateInfo)
        {
            VWSDKError.VW_RETURN rtnValue = VWSDKError.VW_RETURN.SMIVW_UNKNOWN_ERROR;
            // A missing file gives SMIVW_UNKNOWN_ERROR; the parsers are never asked to create it.
            if (File.Exists(filePath) != true)
            {
               return rtnValue;
            }
            //Add shap cfg
            ShapeCfgParser shapeCfgparser = new ShapeCfgParser(filePath);
            // The shape, panel and reference coordinate parsers each open the same filePath and
            // add their own entries to it.
            shapeCfgparser.AddNewTypeToCfg(Shape, filePath);
            //Add panel cfg
            PanelCfgParser panelCfgParser = new PanelCfgParser(filePath);
            // Empty lists add nothing, and the result is still SMIVW_SUCCESS.
            foreach (PANEL_INFO type in PanelInfo)
            {
                panelCfgParser.AddNewTypeToCfg(ObjectConvert.PanelInfoConvertFromVWSDK2InternalSDK(type), filePath);
            }
            //Add reference coordinate cfg
            ReferenceCoordinateCfgParser refCordCfgParser = new ReferenceCoordinateCfgParser(filePath);
            foreach (REFERENCE_COORDINATE_INFO type in ReferenceCoordinateInfo)
            {
                refCordCfgParser.AddNewTypeToCfg(ObjectConvert.RefCoorInfoConvertFromVWSDK2InternalSDK(type), filePath);
            }
            // Success here means the file existed and every add call returned.
            rtnValue = VWSDKError.VW_RETURN.SMIVW_SUCCESS;
            return rtnValue;
        }

        /// <summary>
        /// 从shape文件中读取相关的type数据
        /// </summary>
        /// <param name="Shape">返回Shape的配置</param>
        /// <param name="PanelInfo">返回指定Shape下关联的Panel配置</param>
        /// <param name="ReferenceCoordinateInfo">返回指定Shape下关联的RC配置</param>
        /// <returns>SMIVW_SUCCESS成功,其他值失败</returns>
        public VWSDKError.VW_RETURN loadShapeTemplate(string filePath, ref shapeDescriptor Shape, ref List<PANEL_INFO> PanelInfo, ref List<REFERENCE_COORDINATE_INFO> ReferenceCoordinateInfo)
        {
            VWSDKError.VW_RETURN rtnValue = VWSDKError.VW_RETURN.SMIVW_UNKNOWN_ERROR;
            if (File.Exists(filePath) != true)
            {
                return rtnValue;
            }
            ShapeCfgParser shapeCfgParser = new ShapeCfgParser(filePath);
            // Versions are checked in the order shape, panel, reference coordinate; the first
            // mismatch returns its own code before any output parameter is touched.
            if (!shapeCfgParser.checkShapeCfgFileVersion(filePath))
            {
                return VWSDKError.VW_RETURN.SMIVW_SHAPE_CONFIGURE_FILE_VERSION_NOT_MATCH;
            }
            shapeCfgParser.parseCfgFile(filePath);
            PanelCfgParser panelCfgParser = new PanelCfgParser(filePath);
            if (!panelCfgParser.checkPanelCfgFileVersion(filePath))
            {
                return VWSDKError.VW_RETURN.SMIVW_PANEL_CONFIGURE_FILE_VERSION_NOT_MATCH;
            }
            panelCfgParser.parseCfgFile(filePath);
            ReferenceCoordinateCfgParser refCoordCfgParser = new ReferenceCoordinateCfgParser(filePath);
            if (!refCoordCfgParser.checkReferenceCoordinateCfgFileVersion(filePath))
            {
                return VWSDKError.VW_RETURN.SMIVW_REFERENCE_COORDINATE_CONFIGURE_FILE_VERSION_NOT_MATCH;
            }
            refCoordCfgParser.parseCfgFile(filePath);
            // Without a shape section nothing is filled, and the result stays SMIVW_UNKNOWN_ERROR
            // even if the other sections exist.
            if (shapeCfgParser.isCfgfileExist)
            {
                // Only the first shape in the file is used.
                foreach (shapeDescriptor shapeType in shapeCfgParser.typeList)
                {
                    Shape = shapeType;
                    break;
                }
                // Reference entries are appended to the caller's list, so a list with 2 entries
                // and a file with 3 ends with 5; PanelInfo, by contrast, is replaced with a new
                // list.
                if (refCoordCfgParser.isCfgfileExist)
                {
                    for (int i = 0; i < refCoordCfgParser.typeList.Count(); i++)
                    {
                        ReferenceCoordinateInfo.Add(ObjectConvert.RefCoorInfoConvertFromInternalSDK2VWSDK(refCoordCfgParser.typeList[i]));
                    }
                    // Success needs the shape section plus at least one of the reference
                    // coordinate or panel sections.
                    rtnValue = VWSDKError.VW_RETURN.SMIVW_SUCCESS;
                }
                if (panelCfgParser.isCfgfileExist)
                {
                    PanelInfo = ObjectConvert.PanelInfoListConvertFromInternalSDK2VWSDK(panelCfgParser.typeList);
                    rtnValue = VWSDKError.VW_RETURN.SMIVW_SUCCESS;
                }
            }
            return rtnValue;
        }

        /// <summary>
        /// Check VWSDK相关的配置文件的版本是否匹配
        /// </summary>
        public static VWSDKError.VW_RETURN checkConfigureFileVersion()
        {
           // Static, so it can run before initializeAPP; the device parser's own result code is
           // passed back unchanged.
           DeviceCfgParser deviceCfgParser = new DeviceCfgParser();
           return deviceCfgParser.checkDeviceConfigFileVersion();
        }

        /// <summary>
        /// Gives other classes in the assembly the native handle, which is zero after Destroy.
        /// </summary>
        internal Int64 getVideoWallClientHandle()
        {
            return hSvrHandle;
        }

        private int Initialize(PRODUCT_TYPE productType, SUB_TYPE subType)
        {
            // Service name, vendor and APP_TYPE are fixed. Only product and sub type come from the
            // caller, cast by value from this SDK's enums to the interface library's enums.
            string serviceName = "smivw";
            HOST_APPLICATION_TYPE App_Type = new HOST_APPLICATION_TYPE();
            App_Type.SetAppType(VENDOR_ID.VENDOR_SOLLAVIK, (WinVWInsideSdkIF_pelvilia.PRODUCT_TYPE)productType,
                      APP_TYPE.APPS, (WinVWInsideSdkIF_pelvilia.SUB_TYPE)subType);
            return initVWService(serviceName, App_Type, ref hSvrHandle);
        }
        private int closeService(Int64 hvwsrv)
        {
            // With a zero handle it returns 2 without calling the native library.
            if (hvwsrv != 0)
                return CloseVWService(hvwsrv);
            else
                return 2;
        }
    }
}
