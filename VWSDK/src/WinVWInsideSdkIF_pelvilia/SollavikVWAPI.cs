/*
 * Wraps the native video-wall library in a static partial class. The DllImport declarations expose
 * server, wall, input, overlay, preview, panel-region and database calls, and the managed helpers
 * translate VWall, VDEVICE and panel objects into the flat structs those calls take, and back.
 * Writes are built as a run of item calls on one entry point, AddVWConfigItemsDB or
 * AddDeviceItemsToSvr, each picked by an item code and an index; reads go back through
 * GetVWConfigItemsDB in the same order. The server uploads switch enableSync or enableSync2 off
 * first and back on before each of their returns. writeConfigData and readConfigData share the
 * record order of header, views, ports, panel types and shapes; callers choose a server, file or
 * database target and, for server and file targets, wrap that run in open and close items.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Linq;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Collections.Generic;

namespace WinVWInsideSdkIF_pelvilia
{
  public partial class SollavikVWAPI
  {
    /// <summary>
    /// Every import uses the C calling convention and returns an Int32 status, and most helpers
    /// below treat 0 as success and hand any other value back unchanged. initVWService returns the
    /// service handle through hvwsrv, and QueryService and CloseVWService take that handle.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 initVWService(string serviceName, HOST_APPLICATION_TYPE ApplicationType, ref Int64 hvwsrv);

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 CloseVWService(Int64 hvwsrv);

    /// <summary>
    /// QueryService fills one SMIVW_SERVICE_INFO snapshot with server slots, walls, inputs and
    /// overlays. getSvrInfo, getClientID and getVWInfoList each ask for a fresh snapshot instead of
    /// keeping one between calls.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 QueryService(Int64 hvwsrv, ref SMIVW_SERVICE_INFO info);

    /// <summary>
    /// getVWServerDevCfgByName calls this and reads the first portNums entries of the returned
    /// vport array, regrouping them into boxes.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 QueryServerDeviceConfig(string svrName, ref SMIVW_SVR_DEVICE_CFG devCfg);

    /// <summary>
    /// getServerPanelTypesDB builds the struct from zeroed unmanaged memory before this call, so
    /// its fixed arrays already exist when the library writes into them.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 GetServerPanelTypeList(string svrName, ref SOLLAVIK_SVR_PANELTYPES_CFG pPanelTypesCfg);

    /// <summary>
    /// getPreviewPanelData writes a line here when the region id in a preview buffer does not match
    /// its dictionary, just before it returns -2.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 SetLog(string logstr);

    /// <summary>
    /// The library keeps a function pointer to this delegate. The caller must hold a managed
    /// reference to it until unRegisterEvtHandler runs, or the garbage collector may reclaim it
    /// while native code can still call it.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 RegisterEvtHandler([MarshalAs(UnmanagedType.FunctionPtr)]VWEventHandler handler);

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 unRegisterEvtHandler();

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 ResetServerProcess(string svrName, Int32 operation);

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 resetMacAddress(string svrName, string macAddr);

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 resetIpAddress(string svrName, string ipAddr);

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 unRegisterServer(string srverName, string computerName, string macAddr, string pw);

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 getServerLicenseInfo(string svrName, ref SMIVW_LICENSE_INFO licInfo);

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 setServerNetIP(string svrName, string ipAddr, int ConnectState);

    /// <summary>
    /// enableSync2 addresses the server by computer name and MAC address, and setVWServerCfg uses
    /// it for its bracket. enableSync, below, addresses it by server name and brackets the device
    /// and panel-type uploads.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 enableSync2(string pcName, string macAddr, bool flag);

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 enableSync(string svrName, bool flag);

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 saveVWServerCfg(Int64 hvwsrv);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 delVWServerCfg(string svrName);

    //VW control command
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 createVW(string serverName, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeConst = 128)]byte[] vwName, string description);

    /// <summary>
    /// Wall names travel as byte arrays marked with a 128-byte size. The helpers in this class
    /// build them from strings with DataConverter.StringToUTF8Bytes.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 configVW(string serverName, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeConst = 128)]byte[] vwName, string cfgFileName, ref VW_CONFIG_INFO cfgInfo);

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 syncVWCfg(string svrName, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeConst = 128)]byte[] vwName, Int32 syncType);

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 deleteVW(string serverName, string VWName, string password);

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    private extern static Int32 GetVWInfoState(string serverName, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeConst = 128)]byte[] VWName, ref SHAPE_INFO_STATE infoState);

    /// <summary>
    /// QueryVWHandle and OpenVW return a wall handle through their ref argument. That Int64 is what
    /// CloseVW, PlayVW, StopVW, PauseVW and the wall preview calls take.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 QueryVWHandle(string svrName, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeConst = 128)]byte[] vwName, ref Int64 vw);

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 OpenVW(string svrName, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeConst = 128)]byte[] vwName, ref Int64 hvw);

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 CloseVW(Int64 vw);

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 PlayVW(Int64 vw);

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 StopVW(Int64 vw);

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 PauseVW(Int64 vw);

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 SetVWSyncStatus(Int64 vw,SyncStatus RegionSyncSts);

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 UpdatePanelPortMap(Int64 vw, VW_PANEL_PORT_MAP panelMap);

    //VW power
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 PowerOn(Int32 vw, Int32 onOff);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 AudioOn(Int32 vw, Int32 onOff);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 AutoStart(Int32 vw);

    /// <summary>
    /// CheckVWRegionUsable and AllocVWRegionSpace address a region by its index on the named
    /// server, not by a wall handle.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 CheckVWRegionUsable(string svrName, Int32 regionIndex);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 AllocVWRegionSpace(string svrName, Int32 regionID, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeConst = 128)]byte[] vwName, string description);

    //config shape
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 ConfigVWShape(string svrName, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeConst = 128)]byte[] vwName, SMIVW_OWNER owner);

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 CreateVWShape(string svrName, byte[] vwName, ref Int64 vw);

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 DestoryVWShape(string svrName, byte[] vwName);

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 UnConfigVWShape(string svrName, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeConst = 128)]byte[] vwName);

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 UpdateVWShapeName(string svrName, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeConst = 128)]byte[] vwName, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeConst = 128)]byte[] vwNewName);

    //VW control command
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 StartRegion(Int64 vw);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 StopRegion(Int64 vw);

    //config input
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 ConfigInput(string svrName, string Inputname, string description, INPUT_TYPE InputType, SMIVW_OWNER owner, VW_INPUT_PARAM InputParam, ref Int32 InputIndex);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 CreateInput(string svrName, string InputName);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 DestoryInput(string svrName, string InputName);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 DeleteInput(string svrName, string name);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 UpdateInputConfig(string svrName, string InputName);
    /// <summary>
    /// getServerInputCfg does not call GetServerVWInputCount. It takes input names from the
    /// QueryService snapshot and calls GetServerVWInputItems once for each name.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 GetServerVWInputCount(string svrName, ref Int32 inputCount);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 GetServerVWInputItems(string svrName, string inputName, ref INPUT_TYPE type, ref SMIVW_OWNER owner, ref VW_INPUT_PARAM InputParam);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 mapVWToInput(string svrName, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeConst = 128)]byte[] vwName, string InputName, OFFSET offsetInput, bool forceP2P);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 unmapVWToInput(string svrName, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeConst = 128)]byte[] vwName, string InputName);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 changeVWOffsetInput(string svrName, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeConst = 128)]byte[] vwName, string InputName, OFFSET offsetInput);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 updateVWPanelInfo(string svrName, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeConst = 128)]byte[] vwName, string InputName, Int32 paneIndex, PANEL_POSITION PanelPos, OFFSET PanelSizeOffset);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 unmapVWFromAllInput(string svrName, byte[] vwName);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 unmapInputFromAllVW(string svrName, string InputName);
    /// <summary>
    /// mapPanelToInput places the input with an OFFSET. mapPanelToInputEx takes a source and a
    /// destination RECTANGLE instead.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 mapPanelToInput(string svrName, string InputName, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeConst = 128)]byte[] vwName, Int32 panelIndex, OFFSET OffsetInput, bool forceP2P);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 mapPanelToInputEx(string svrName, string InputName, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeConst = 128)]byte[] vwName, Int32 panelIndex, RECTANGLE srcRect, RECTANGLE dstRect, bool forceP2P);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 unmapPanelToInput(string svrName, string InputName, VW_PANEL panel);

    //Overlay command
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 CreateOverlayOnRegion(Int64 vw, string overlayName, string description, OVERLAY_CONTENT_PARAM overlayParam);
    /// <summary>
    /// CreateOverlayContent returns the new overlay's index through overlayIndex. The later overlay
    /// calls on the server address the overlay by name.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 CreateOverlayContent(string svrName, string overlayName, string description, OVERLAY_CONTENT_PARAM overlayParam, ref Int32 overlayIndex);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 DestoryOverlayContent(string svrName, string overlayName);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 updateOverlayParameter(string svrName, string overlayName, OVERLAY_CONTENT_PARAM overlayParam);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 startOverlay(string svrName, string overlayName);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 stopOverlay(string svrName, string overlayName);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 setOverlayContentData(string svrName, string overlayName, byte[] pOverlayData, Int32 overlayDataLen);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 mapOverlayToVW(Int64 vw, OVERLAY_MAPPING mapParam);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 unmapOverlayToVW(Int64 vw);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 updateVWOverlayMap(Int64 vw, OVERLAY_MAPPING mapParam);
    /// <summary>
    /// getServerOverlayContentCfg calls this once for each overlay name in the server's
    /// QueryService snapshot and skips names for which it fails.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 GetServerOverlayItems(string svrName, string overlayName, ref OVERLAY_CONTENT_PARAM overlayParam);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 GetVWOverlayMapInfo(string svrName, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeConst = 128)] byte[] vwName, ref OVERLAY_MAPPING overlayMap);

    //VW preview image
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 startGetVWPreviewImage(Int64 vw, PreviewSettings param);
    /// <summary>
    /// The start and stop calls work per wall handle or per panel-region panel index. The read
    /// calls below take the same wall handle or the same panel index.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 stopGetVWPreviewImage(Int64 vw);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 startPanelRegionPreview(string svrName, Int32 panelIndex, PreviewSettings param);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 stopPanelRegionPreview(string svrName, Int32 panelIndex);
    /// <summary>
    /// Fills pBufferData with the region id and panel count as two Int32 values, then one
    /// PanelDataHeader and its payload for each panel. getPreviewRectangleData and
    /// getPreviewPanelData parse it in that layout.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 getVWPreviewImage(Int64 vw, byte[] pBufferData, Int32 bufferSize);
    /// <summary>
    /// Uses the same layout for one panel of the panel region. getPanelRegionPreviewData rejects
    /// any answer whose panel count is not 1.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 getPanelRegionPreviewImage(string svrName, Int32 panelIndex, byte[] pPreviewBufAddr, Int32 previewBufSize);

    //set input data source
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 SetInputSourceData(string svrName, string InputName, byte[] pInputData, Int32 InputDataLen);

    //Panel region
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 AddPanelToPanelRegion(string svrName,IntPtr panel,SMIVW_OWNER owner,ref Int32 panelID);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 RemovePanelFromPanelRegion(string svrName, Int32 panelIndex);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 QueryPanelCountInPanelRegion(string svrName,ref Int32 panelCount);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 MapPanelRegionPanelToInput(string svrName, Int32 panelIndex, string InputName, OFFSET offset,bool forceP2P);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 UnmapPanelRegionPanelFromInput(string svrName, Int32 panelIndex, string InputName);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 UnmapAllPanelInPanelRegionFromInput(string svrName, string InputName);

    //panel type
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 GetPanelModelCountDB(ref Int32 count);
    /// <summary>
    /// GetPanelModelListDB and GetDeviceNameListDB pass a string array by reference. None of the
    /// helpers in this class call them; they look types and devices up one name at a time.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 GetPanelModelListDB(ref string[] modelList);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 GetPanelModelDB(Int32 index, ref SMIVW_NAME_STR model);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 SavePanelDB();
    /// <summary>
    /// addPanelInfoDB multiplies the size and the bezels by 1000 before calling AddPanelTypeDB.
    /// getPanelInfoDB reads through GetPanelTypeDB and divides them back.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 AddPanelTypeDB(ref PANEL_TYPE pPanelType);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 DeletePanelTypeDB(string model);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 GetPanelTypeDB(string model, ref PANEL_TYPE pPanelType);
    /// <summary>
    /// EDID is marked [Out], so the marshaller copies the native bytes back into the caller's array
    /// after the call. EdidLen is passed by reference alongside it.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 GetPanelEDID(string svrName, Int32 boxIndex, Int32 panelPortIndex, [Out] byte[] EDID, ref Int32 EdidLen);

    //device
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 GetDeviceCountDB(ref Int32 count);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 GetDeviceNameListDB(ref string[] deviceNameList);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 GetDeviceNameDB(Int32 index, ref SMIVW_NAME_STR devName);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 SaveDeviceDB();
    /// <summary>
    /// addBoxListDB and getDeviceDB drive AddDeviceItemsDB and GetDeviceItemsDB with an item code.
    /// They also set vBoxIndex and vPortIndex in the passed structs to pick the box and the port.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 AddDeviceItemsDB(Int32 item, Int32 index, ref VW_DEVICE pDevice, ref VW_VBOX pVBox, ref VW_VPORT pVPort);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 DeleteDeviceDB(string devName);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 GetDeviceItemsDB(string devName, Int32 item, Int32 index, ref VW_DEVICE pDevice, ref VW_VBOX pVBox, ref VW_VPORT pVPort);

    //VW configure
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 GetVWConfigCountDB(ref Int32 count);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 GetVWConfigListDB(String[] vwConfigList);
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 GetVWConfigNameDB(Int32 index, ref SMIVW_NAME_STR cfgName);
    /// <summary>
    /// Single write entry point for wall configuration. item picks the record kind and index its
    /// position. The caller fills the struct that belongs to the item and passes the others along.
    /// pPanel points to an unmanaged block that holds a VW_PANEL.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 AddVWConfigItemsDB(Int32 targetType, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeConst = 128)]byte[] file, ref VW_CONFIG_INFO pCfg, Int32 item, Int32 index, ref VW_VIEW pView, ref VW_VPORT VPort, ref PANEL_TYPE pPnaelType, IntPtr pPanel);

    /// <summary>
    /// Add device boxlist and ports item to server
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 AddDeviceItemsToSvr(string svrName, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeConst = 128)]byte[] devCfgName, Int32 index, Int32 items, ref VW_VPORT VPort);

    /// <summary>
    /// ConfigDevice calls this last, after the port upload has finished and sync has been switched
    /// back on.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 ConfigVWDevice(string svrName, Int32 InitDisplayType, FONT_INFO font);

    /// <summary>
    /// setVWServerPanelTypesCfg first calls this with items 4 and the type count as index. It then
    /// calls it with item 6 once per type, using the type's list position as index.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 AddPanelTypeItemsToSvr(string svrName, Int32 items, Int32 index, ref PANEL_TYPE PanelType);

    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 SaveVWConfigDB();
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 DeleteVWConfigDB(string configName);
    /// <summary>
    /// Read counterpart of AddVWConfigItemsDB, taking the file or computer name as a plain string.
    /// readConfigData, getVWServerCfg and createVWCfgFile call it in the order the writers use.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 GetVWConfigItemsDB(Int32 srcType, string file, ref VW_CONFIG_INFO pCfg, Int32 item, Int32 index, ref VW_VIEW pView, ref VW_VPORT pVPort, ref PANEL_TYPE pPanelType, IntPtr pShape);

    /// <summary>
    /// getServerPanelRegionCfg passes an unmanaged block sized for VW_PANEL. It marshals the block
    /// back only when this call returns 0.
    /// </summary>
    [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl)]
    public extern static Int32 GetVWServerPanelRegionItems(string svrName, Int32 index, IntPtr panel);

    /// <summary>
    /// Shows a modal message box: type 0 as an error, 1 as a warning, and any other value with no
    /// icon. InitVWService reports its failure through type 0.
    /// </summary>
    public static void SOLLAVIKMessageBox(string msg, Int32 type = 0)
    {
      if (type == 0)
      {
        MessageBox.Show(msg, "VideoCard Error:", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
      }
      else if (type == 1)
      {
        MessageBox.Show(msg, "VideoCard Warning:", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
      }
      else
      {
        MessageBox.Show(msg, "VideoCard:", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
      }
    }

    /// <summary>
    /// Returns 1, not the native status, when initVWService fails; the native code appears only in
    /// the message text. On success hvwsrv holds the handle. For any service name other than
    /// "VWCard", the server IP is resolved through SollavikNetAPI before 0 is returned.
    /// </summary>
    public static Int32 InitVWService(string serviceName, HOST_APPLICATION_TYPE ApplicationType, ref Int64 hvwsrv)
    {
      Int32 err = SollavikVWAPI.initVWService(serviceName, ApplicationType, ref hvwsrv);
      if (err != 0)
      {
        SOLLAVIKMessageBox("Cannot initialize VW Service: '" + serviceName + "' (" + err.ToString() + ").", 0);
        return 1;
      }
      else
      {
        if (serviceName != "VWCard")
        {
          SollavikNetAPI.resolveServerIP();
        }
      }
      return 0;
    }

    /// <summary>
    /// Uploads a device's boxes and ports to a server, then applies the display type and font. Sync
    /// stays off for the whole upload and is switched back on before each return. One item-4 call
    /// carries the total port count, then one item-5 call goes out per port. Example: boxes with 2
    /// and 3 ports give a portCnt of 5 and item-5 indexes 0 to 4.
    /// </summary>
    public static Int32 ConfigDevice(string svrName, VDEVICE dev, Int32 InitdisplayType, FONT_INFO font)
    {
      //first disable setting config to server;
      enableSync(svrName, false);

      // Count total ports of servers
      Int32 portCnt = 0;
      for (int i = 0; i < dev.boxList.Count; i++)
      {
        for (int y = 0; y < dev.boxList[i].portList.Count; y++)
        {
          portCnt += 1;
        }
      }
      //Add device boxlist and ports item to server
      VW_VPORT vport = new VW_VPORT(); ;
      // The first call announces the upload. portCnt goes in the index argument with item 4, and
      // an empty VW_VPORT fills the ref slot.
      Int32 error = AddDeviceItemsToSvr(svrName, DataConverter.StringToUTF8Bytes(dev.devName), portCnt, 4, ref vport);
      // If the first call fails, sync is switched back on and the native code is returned before
      // any port is sent.
      if (error != 0)
      {
        enableSync(svrName, true);
        return error;
      }

      // Init Boxlist
      int totalPort = 0;
      for (int i = 0; i < dev.boxList.Count; i++)
      {
        for (int y = 0; y < dev.boxList[i].portList.Count; y++)
        {
          VW_VPORT v_port = new VW_VPORT();
          // Each port gets a fresh 256-byte EDID buffer. The Array.Copy below throws if the source
          // port's EDID has fewer than 256 bytes.
          v_port.EDID = new byte[256];

          v_port.groupID = dev.boxList[i].groupID;
          v_port.boardType = dev.boxList[i].boardType;
          // Box comes from the port's own boxIndex, while Port is its position within this box's
          // list. So the ports of every box are numbered from 0.
          v_port.Box = dev.boxList[i].portList[y].boxIndex;
          v_port.Port = y;
          v_port.HTotal = dev.boxList[i].portList[y].HTotal;
          v_port.hor = dev.boxList[i].portList[y].width;
          v_port.horizontal_sync_start = dev.boxList[i].portList[y].horizontal_sync_start;
          v_port.horizontal_sync_width = dev.boxList[i].portList[y].horizontal_sync_width;
          v_port.horizontal_sync_polarity = dev.boxList[i].portList[y].horizontal_sync_polarity;
          v_port.VTotal = dev.boxList[i].portList[y].VTotal;
          v_port.ver = dev.boxList[i].portList[y].height;
          v_port.vertical_sync_start = dev.boxList[i].portList[y].vertical_sync_start;
          v_port.vertical_sync_height = dev.boxList[i].portList[y].vertical_sync_height;
          v_port.vertical_sync_polarity = dev.boxList[i].portList[y].vertical_sync_polarity;

          v_port.pixelClock = dev.boxList[i].portList[y].pixelClock;
          v_port.refreshRate = dev.boxList[i].portList[y].refreshRate;
          v_port.horizontal_frequency = dev.boxList[i].portList[y].horizontal_frequency;
          v_port.clock_phase_polarity = dev.boxList[i].portList[y].clock_phase_polarity;

          v_port.splitCol = dev.boxList[i].portList[y].splitCols;
          v_port.splitRow = dev.boxList[i].portList[y].splitRows;
          v_port.state = dev.boxList[i].portList[y].state;
          System.Array.Copy(dev.boxList[i].portList[y].EDID, v_port.EDID, 256);

          // totalPort, not y, is the item index, so indexes keep counting across boxes. If the
          // first box has two ports, the first port of the second box is sent with index 2.
          error = AddDeviceItemsToSvr(svrName, DataConverter.StringToUTF8Bytes(dev.devName), totalPort, 5, ref v_port);
          // A failed port call stops the loop: the remaining ports are not sent, sync is switched
          // back on and the native code is returned.
          if (error != 0)
          {
            enableSync(svrName, true);
            return error;
          }
          totalPort++;
        }
      }

      // Sync is restored before ConfigVWDevice, so that call runs with sync on, and its status
      // becomes the method's result.
      enableSync(svrName, true);
      //when finish setting device config,enable setting config to server;

      return ConfigVWDevice(svrName, InitdisplayType, font);
    }

    /// <summary>
    /// Saving a wall to the server is bracketed: sync is switched off, item 9 opens the transfer,
    /// the layout is written, item 10 commits it under vwName, and sync is switched back on, on
    /// the early returns too.
    /// </summary>
    public static Int32 setVWServerCfg(string pcName, string macAddr, string vwName, VWall vWall)
    {//wall config
      VW_CONFIG_INFO config_info = new VW_CONFIG_INFO();
      VW_VIEW view = new VW_VIEW();
      VW_VPORT vport = new VW_VPORT();
      PANEL_TYPE panel_type = new PANEL_TYPE();
      IntPtr panel_ptr;
      VW_PANEL panel = new VW_PANEL();

      // AddVWConfigItemsDB takes the panel as a pointer, so a default VW_PANEL is marshalled into
      // an unmanaged block first. Each exit path below frees the block.
      panel_ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(VW_PANEL)));
      Marshal.StructureToPtr(panel, panel_ptr, true);

      enableSync2(pcName, macAddr, false);//disable sync
      //check if error occurs
      Int32 error = AddVWConfigItemsDB(VW_INFO.ITEM_TARGET_TYPE_SVR, null, ref config_info, VW_INFO.ITEM_VW_CFG_FILE_OPEN, 0, ref view, ref vport, ref panel_type, panel_ptr);
      // The open item goes out with the server target and a null file name. writeConfigData,
      // below, also gets a null file name and sends it as 128 zero bytes.
      if (0 != error)
      {
        Marshal.FreeHGlobal(panel_ptr);
        enableSync2(pcName, macAddr, true);
        return error;
      }

      //set config flow, refer to write cfg
      error = writeConfigData(VW_INFO.ITEM_TARGET_TYPE_SVR, null, vWall);
      if (error != 0)
      {
        Marshal.FreeHGlobal(panel_ptr);
        enableSync2(pcName, macAddr, true);
        return error;
      }

      //step 3. Save screenwall config
      config_info.cfgName = macAddr;
      config_info.devName = pcName;
      // The close item carries the MAC address in cfgName, the computer name in devName, and the
      // wall name as UTF-8 bytes in the file slot. Its status is returned after cleanup, whether
      // or not it is zero.
      error = AddVWConfigItemsDB(VW_INFO.ITEM_TARGET_TYPE_SVR, DataConverter.StringToUTF8Bytes(vwName), ref config_info, VW_INFO.ITEM_VW_CFG_FILE_CLOSE, 0, ref view, ref vport, ref panel_type, panel_ptr);

      Marshal.FreeHGlobal(panel_ptr);
      enableSync2(pcName, macAddr, true);
      return error;
    }
    /// <summary>
    /// Get videowall config from SMIVW service by computer name(when connect to SMIVW Service) or other value.
    /// </summary>
    /// <param name="computerName"></param>
    /// <param name="macAddr"></param>
    /// <param name="wall"></param>
    /// <returns></returns>
    public static Int32 getVWServerCfg(string computerName,string macAddr, VWall wall)
    {
      VW_CONFIG_INFO config_info = new VW_CONFIG_INFO();
      VW_VIEW view = new VW_VIEW();
      VW_VPORT vport = new VW_VPORT();
      PANEL_TYPE panel_type = new PANEL_TYPE();
      IntPtr panel_ptr;

      panel_ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(VW_PANEL)));
      // The open item carries the MAC address in cfgName and the computer name as its file
      // argument. The read and close steps then pass a null file name.
      config_info.cfgName = macAddr;

      // Step 1. Get background info
      Int32 error = GetVWConfigItemsDB(VW_INFO.ITEM_TARGET_TYPE_SVR, computerName, ref config_info, VW_INFO.ITEM_VW_CFG_FILE_OPEN,0, ref view, ref vport, ref panel_type, panel_ptr);
      if (error != 0)
      {
        Marshal.FreeHGlobal(panel_ptr);
        return error;
      }

      // Step 2. Get videowall config flow
      error = readConfigData(VW_INFO.ITEM_TARGET_TYPE_SVR, null, wall);
      // If readConfigData fails, the wall may already hold part of what was read, and the close
      // item is not sent.
      if (error != 0)
      {
        Marshal.FreeHGlobal(panel_ptr);
        return error;
      }

      // Step 3. Finish reading videowall config
      error = GetVWConfigItemsDB(VW_INFO.ITEM_TARGET_TYPE_SVR, null, ref config_info, VW_INFO.ITEM_VW_CFG_FILE_CLOSE, 0, ref view, ref vport, ref panel_type, panel_ptr);
      if (error != 0)
      {
        Marshal.FreeHGlobal(panel_ptr);
        return error;
      }

      Marshal.FreeHGlobal(panel_ptr);
      return 0;
    }
    /// <summary>
    /// Uploads the wall's panel types with sync off: one item-4 call with the type count, then one
    /// item-6 call per type, all reusing a single PANEL_TYPE. Bezels go out unscaled, and DPI is
    /// the pixel diagonal divided by PanelSize, truncated. Example: 3840x2160 at size 65 gives
    /// 4405.8 / 65 = 67.8, stored as 67.
    /// </summary>
    public static Int32 setVWServerPanelTypesCfg(string svrName, VWall wall)
    {
      //disable setting config to server before config panel type info
      enableSync(svrName, false);
      PANEL_TYPE panelInfo = new PANEL_TYPE { model = new byte[VW_CONST.VW_MAX_NAME_LENGTH] };
      Int32 error = AddPanelTypeItemsToSvr(svrName, 4, wall.panelTypes.Count, ref panelInfo);
      if (error != 0) {
        //when finish settning config  to server,enable setting config to server
        enableSync(svrName, true);
        return error;
      }
      for (int i = 0; i < wall.panelTypes.Count; ++i)
      {
        panelInfo.width = wall.panelTypes[i].PanelWidth;
        panelInfo.height = wall.panelTypes[i].PanelHeight;
        panelInfo.DPI = (int)(Math.Sqrt(Math.Pow(wall.panelTypes[i].PanelHeight, 2) +
            Math.Pow(wall.panelTypes[i].PanelWidth, 2)) / wall.panelTypes[i].PanelSize);
        panelInfo.edge.left = wall.panelTypes[i].PanelBezelLeft;
        panelInfo.edge.right = wall.panelTypes[i].PanelBezelRight;
        panelInfo.edge.top = wall.panelTypes[i].PanelBezelTop;
        panelInfo.edge.bottom = wall.panelTypes[i].PanelBezelBottom;

        byte[] model = Encoding.UTF8.GetBytes(wall.panelTypes[i].panelModel);
        // model.Length must fit in panelInfo.model. The buffer is reused between types, so it is
        // cleared first; otherwise a shorter name would keep the tail of the previous one.
        Array.Clear(panelInfo.model, 0, panelInfo.model.Length);
        Array.Copy(model, panelInfo.model, model.Length);
        // If either physical dimension is zero, both fall back to the pixel size. A type with a
        // physical width but a physical height of 0 still reports its pixel width and height.
        if (wall.panelTypes[i].PhysicalWidth != 0 && wall.panelTypes[i].PhysicalHeight != 0)
        {
          panelInfo.physicalWidth = wall.panelTypes[i].PhysicalWidth;
          panelInfo.physicalHeight = wall.panelTypes[i].PhysicalHeight;
        }
        else
        {
          panelInfo.physicalWidth = wall.panelTypes[i].PanelWidth;
          panelInfo.physicalHeight = wall.panelTypes[i].PanelHeight;
        }

        // Types are sent under their list position, from 0. A failure stops the loop, restores
        // sync and returns the native code.
        error = AddPanelTypeItemsToSvr(svrName, 6, i, ref panelInfo);
        if (error != 0)
        {
          //when finish settning config  to server,enable setting config to server
          enableSync(svrName, true);
          return error;
        }
      }
      //Done,enable setting config to server
      enableSync(svrName, true);
      return 0;
    }

    /// <summary>
    /// refer to: ConfigDevice()
    /// </summary>
    public static Int32 setVWServerDeviceCfg(string svrName, VDEVICE dev)
    {
      // Same upload as ConfigDevice: sync off, an item-4 call with the port total, then an item-5
      // call per port with a running index. It returns 0 after switching sync back on and does not
      // call ConfigVWDevice.
      SollavikVWAPI.enableSync(svrName, false);
      // Count total ports of servers
      Int32 portCnt = 0;
      for (int i = 0; i < dev.boxList.Count; i++)
      {
        for (int y = 0; y < dev.boxList[i].portList.Count; y++)
        {
          portCnt += 1;
        }
      }
      //Add device boxlist and ports item to server
      VW_VPORT vport = new VW_VPORT(); ;
      Int32 error = SollavikVWAPI.AddDeviceItemsToSvr(svrName, DataConverter.StringToUTF8Bytes(dev.devName), portCnt, 4, ref vport);
      if (error != 0)
      {
        SollavikVWAPI.enableSync(svrName, true);
        return error;
      }

      // Init Boxlist
      int totalPort = 0;
      for (int i = 0; i < dev.boxList.Count; i++)
      {
        for (int y = 0; y < dev.boxList[i].portList.Count; y++)
        {
          VW_VPORT v_port = new VW_VPORT();
          v_port.EDID = new byte[256];

          v_port.groupID = dev.boxList[i].groupID;
          v_port.boardType = dev.boxList[i].boardType;
          v_port.Box = dev.boxList[i].portList[y].boxIndex;
          // As in ConfigDevice, Port is the position within the box, and the EDID copy needs at
          // least 256 source bytes.
          v_port.Port = y;
          v_port.HTotal = dev.boxList[i].portList[y].HTotal;
          v_port.hor = dev.boxList[i].portList[y].width;
          v_port.horizontal_sync_start = dev.boxList[i].portList[y].horizontal_sync_start;
          v_port.horizontal_sync_width = dev.boxList[i].portList[y].horizontal_sync_width;
          v_port.horizontal_sync_polarity = dev.boxList[i].portList[y].horizontal_sync_polarity;
          v_port.VTotal = dev.boxList[i].portList[y].VTotal;
          v_port.ver = dev.boxList[i].portList[y].height;
          v_port.vertical_sync_start = dev.boxList[i].portList[y].vertical_sync_start;
          v_port.vertical_sync_height = dev.boxList[i].portList[y].vertical_sync_height;
          v_port.vertical_sync_polarity = dev.boxList[i].portList[y].vertical_sync_polarity;

          v_port.pixelClock = dev.boxList[i].portList[y].pixelClock;
          v_port.refreshRate = dev.boxList[i].portList[y].refreshRate;
          v_port.horizontal_frequency = dev.boxList[i].portList[y].horizontal_frequency;
          v_port.clock_phase_polarity = dev.boxList[i].portList[y].clock_phase_polarity;

          v_port.splitCol = dev.boxList[i].portList[y].splitCols;
          v_port.splitRow = dev.boxList[i].portList[y].splitRows;
          v_port.state = dev.boxList[i].portList[y].state;
          System.Array.Copy(dev.boxList[i].portList[y].EDID, v_port.EDID, 256);

          // totalPort runs across all boxes, so port records are indexed 0 to portCnt - 1 in box
          // order.
          error = SollavikVWAPI.AddDeviceItemsToSvr(svrName, DataConverter.StringToUTF8Bytes(dev.devName), totalPort, 5, ref v_port);
          if (error != 0)
          {
            SollavikVWAPI.enableSync(svrName, true);
            return error;
          }
          totalPort++;
        }
      }
      //when finish settning config  to server,enable setting config to server
      SollavikVWAPI.enableSync(svrName, true);

      return 0;
    }

    /// <summary>
    /// Takes a QueryService snapshot and builds the managed view of the first server slot whose
    /// name equals svrName, with that server's walls, inputs and overlays. It returns null when
    /// none of the MAX_SERVICE_COUNT slots matches.
    /// </summary>
    public static SMIVW_SVR_INFO_CS getSvrInfo(Int64 hSvr, string svrName)
    {
      SMIVW_SERVICE_INFO info = new SMIVW_SERVICE_INFO();
      SollavikVWAPI.QueryService(hSvr, ref info);

      SMIVW_SVR_INFO_CS svrDetail = new SMIVW_SVR_INFO_CS();
      List<SMIVW_INFO_CS> vwList = new List<SMIVW_INFO_CS>();
      List<SMIVW_INPUT_INFO> inputList = new List<SMIVW_INPUT_INFO>();
      List<SMIVW_OVERLAY_INFO> overlayList = new List<SMIVW_OVERLAY_INFO>();

      for (int i = 0; i < (int)enumConstant.MAX_SERVICE_COUNT; i++)
      {
        if (info.vwSvrInfo[i].vwServerName == svrName)
        {
          svrDetail.ServerName = svrName;
          svrDetail.ComputerName = info.vwSvrInfo[i].ComputerName;
          svrDetail.MacAddr = info.vwSvrInfo[i].MacAddr;
          svrDetail.IpAddr = info.vwSvrInfo[i].IpAddr;
          svrDetail.CfgName = info.vwSvrInfo[i].vwCfgName;
          svrDetail.devCfgName = info.vwSvrInfo[i].vwDevcfgName;
          // svrSelected comes from the snapshot as a whole, not from the matched server slot.
          svrDetail.svrSelected = info.svrSelected;
          svrDetail.vwSelected = info.vwSvrInfo[i].vwSelected;
          svrDetail.state = info.vwSvrInfo[i].state;
          svrDetail.deviceState = info.vwSvrInfo[i].deviceState;
          svrDetail.InitialFlag = info.vwSvrInfo[i].InitialFlag;
          svrDetail.VWServerDisplayPerformance = info.vwSvrInfo[i].VWServerDisplayPerformance;
          svrDetail.Description = info.vwSvrInfo[i].svrDescription;
          // The password is never copied from the snapshot; this field always holds the same mask.
          svrDetail.Password = "********";

          for (int j = 0; j < info.numVW; j++)
          {
            // Only walls of this server with a non-empty name are kept. The loop stops at numVW,
            // not at the end of the array.
            if ((svrName == info.vwInfo[j].vwServerName) && (info.vwInfo[j].vwName[0] != 0))
            {
              SMIVW_INFO_CS vwInfo = new SMIVW_INFO_CS();
              vwInfo.vwServerName = info.vwInfo[j].vwServerName;
              int len = 0;
              // Finds the first NUL within VW_MAX_NAME_LENGTH bytes. The bytes 'W', '1', 0 stop
              // len at 2 and give "W1". A name with no NUL uses all VW_MAX_NAME_LENGTH bytes.
              for (len = 0; len < VW_CONST.VW_MAX_NAME_LENGTH; len++)
              {
                if (info.vwInfo[j].vwName[len] == 0)
                  break;
              }
              vwInfo.vwName = Encoding.UTF8.GetString(info.vwInfo[j].vwName, 0, len);
              vwInfo.regionIndex = info.vwInfo[j].regionIndex;
              vwInfo.state = info.vwInfo[j].state;
              vwInfo.runState = info.vwInfo[j].runState;
              vwInfo.vwDescription = info.vwInfo[j].vwDescription;
              vwInfo.hVW = info.vwInfo[j].hVW;
              vwList.Add(vwInfo);
            }

          }
          svrDetail.vwInfo = vwList;

          for (int x = 0; x < info.numInput; x++)
          {
            // Inputs with an empty name are skipped, and the overlay loop below skips empty
            // overlay names the same way.
            if (svrName == info.vwInputInfo[x].svrName && info.vwInputInfo[x].name != "")
            {
              SMIVW_INPUT_INFO inputInfo = new SMIVW_INPUT_INFO();
              inputInfo.name = info.vwInputInfo[x].name;
              inputInfo.description = info.vwInputInfo[x].description;
              inputInfo.svrName = info.vwInputInfo[x].svrName;
              inputInfo.inputIndex = info.vwInputInfo[x].inputIndex;
              inputInfo.state = info.vwInputInfo[x].state;

              inputList.Add(inputInfo);
            }


          }
          svrDetail.vwInputInfo = inputList;

          for (int x = 0; x < info.numOverlay; x++)
          {
            if (svrName == info.vwOverlayInfo[x].svrName && info.vwOverlayInfo[x].overlayname != "")
            {
              SMIVW_OVERLAY_INFO overlayInfo = new SMIVW_OVERLAY_INFO();
              overlayInfo.overlayname = info.vwOverlayInfo[x].overlayname;
              overlayInfo.svrName = info.vwOverlayInfo[x].svrName;
              overlayInfo.overlaydescription = info.vwOverlayInfo[x].overlaydescription;
              overlayInfo.overlayIndex = info.vwOverlayInfo[x].overlayIndex;
              overlayInfo.state = info.vwOverlayInfo[x].state;

              overlayList.Add(overlayInfo);
            }
          }
          svrDetail.vwOverlayInfo = overlayList;

          //if svr_name found stop looking for next one
          return svrDetail;
        }

      }
      return null;
    }
    /// <summary>
    /// hSvr: The handle id that is successfully returned after the "InitVWService" function is called
    /// </summary>
    /// <param name="hSvr"></param>
    /// <returns></returns>
    public static string getClientID(Int64 hSvr)
    {
      // Returns clientid from a fresh QueryService snapshot, formatted with ToString.
      SMIVW_SERVICE_INFO info = new SMIVW_SERVICE_INFO();
      SollavikVWAPI.QueryService(hSvr, ref info);
      return info.clientid.ToString();
    }

    /// <summary>
    /// Returns null when QueryService fails. A null svrName keeps the walls of every server; any
    /// other value keeps exact name matches only. Unlike getSvrInfo, walls with an empty name are
    /// kept, with vwName set to string.Empty.
    /// </summary>
    public static List<SMIVW_INFO_CS> getVWInfoList(Int64 hSvr, string svrName)
    {
      SMIVW_SERVICE_INFO info = new SMIVW_SERVICE_INFO();
      if (SollavikVWAPI.QueryService(hSvr, ref info) != 0)
      {
        return null;
      }

      List<SMIVW_INFO_CS> vwInfoList = new List<SMIVW_INFO_CS>();
      for (int i = 0; i < info.numVW; i++)
      {
        if (svrName == null || svrName == info.vwInfo[i].vwServerName)
        {
          SMIVW_INFO_CS vw = new SMIVW_INFO_CS();
          vw.vwServerName = info.vwInfo[i].vwServerName;
          // A zero first byte gives an empty name instead of decoding the buffer.
          if (info.vwInfo[i].vwName[0] != 0)
          {
            // As in getSvrInfo, the name ends at the first NUL.
            vw.vwName = Encoding.UTF8.GetString(info.vwInfo[i].vwName).Split('\0')[0];
          }
          else
          {
            vw.vwName = string.Empty;
          }
          vw.regionIndex = info.vwInfo[i].regionIndex;
          vw.state = info.vwInfo[i].state;
          vw.runState = info.vwInfo[i].runState;
          vw.vwDescription = info.vwInfo[i].vwDescription;
          vw.hVW = info.vwInfo[i].hVW;

          vwInfoList.Add(vw);
        }
      }
      return vwInfoList;
    }
    public static VW_CONFIG_INFO createConfigInfo(VWall vw)
    {
      return (new VW_CONFIG_INFO());
    }
    #region VW preview image
    /// <summary>
    /// Reads a wall preview that must hold exactly one panel and reports where that panel's payload
    /// starts and how long it is; the data stays in DataBuf. The payload starts after two Int32
    /// values and one PanelDataHeader, so previewDataoffset is 8 plus the header size. Returns -1
    /// for any panel count other than 1 and -2 when the header claims more bytes than the whole
    /// buffer.
    /// </summary>
    public static int getPreviewRectangleData(Int64 vw, byte[] DataBuf, Int32 DataBufMaxSize, ref Int32 previewDataoffset, ref Int32 previewDataLen)
    {
      // DataBufMaxSize must not exceed DataBuf.Length, or Array.Clear throws before the native
      // call is made.
      Array.Clear(DataBuf, 0, DataBufMaxSize);
      int err = getVWPreviewImage(vw, DataBuf, DataBufMaxSize);
      if (err != 0)
      {
        return err;
      }
      int offset = 0;
      Int32 region = BitConverter.ToInt32(DataBuf, offset);
      offset += Marshal.SizeOf(typeof(Int32));

      Int32 panelCount = BitConverter.ToInt32(DataBuf, offset);
      offset += Marshal.SizeOf(typeof(Int32));
      if (panelCount != 1)
      {
        return -1;
      }
      // The header is parsed from DataBuf at offset, directly after the region id and the panel
      // count.
      PanelDataHeader header = (PanelDataHeader)DataConverter.ParseBytesToStruct(DataBuf, offset, typeof(PanelDataHeader));
      offset += Marshal.SizeOf(typeof(PanelDataHeader));
      if (header.datalen > DataBufMaxSize)
      {
        return -2;
      }
      previewDataoffset = offset;
      previewDataLen = header.datalen;
      return 0;//no errors
    }
    /// <summary>
    /// Copies each panel's payload from one wall preview into the matching PanelPreviewInfo,
    /// growing its buffer when needed and setting RefreshFlag. The first entry's panel_region must
    /// equal the region id at the head of the buffer. The dictionary must not be empty, as First()
    /// throws on an empty sequence. Returns -1 for a null dictionary, -2 for a region mismatch,
    /// otherwise the native error or 0.
    /// </summary>
    public static int getPreviewPanelData(Int64 vw, byte[] DataBuf, Int32 DataBufSize, Dictionary<Int32, PanelPreviewInfo> panelPreviewList)
    {
      if (panelPreviewList == null)
      {
        return -1;
      }
      Array.Clear(DataBuf, 0, DataBufSize);
      int err = getVWPreviewImage(vw, DataBuf, DataBufSize);
      if (err != 0)
      {
        return err;
      }
      int offset = 0;
      Int32 region = BitConverter.ToInt32(DataBuf, offset);
      offset += Marshal.SizeOf(typeof(Int32));
      if (region != panelPreviewList.First().Value.panel_region)
      {
        WinVWInsideSdkIF_pelvilia.SollavikVWAPI.SetLog(string.Format("[SDK Log]:getPreviewPanelData error(region id not match)--region(server) = {0}, region(SDK) = {1} ", region, panelPreviewList.First().Value.panel_region));
        return -2;
      }
      Int32 panelCount = BitConverter.ToInt32(DataBuf, offset);
      offset += Marshal.SizeOf(typeof(Int32));
      // Panels are read in buffer order. panelCount comes from the buffer and is not compared with
      // the size of the dictionary.
      for (int j = 0; j < panelCount; j++)
      {
        PanelDataHeader header = (PanelDataHeader)DataConverter.ParseBytesToStruct(DataBuf, offset, typeof(PanelDataHeader));
        offset += Marshal.SizeOf(typeof(PanelDataHeader));

        // Finds the entry by walking the dictionary and comparing keys, and returns null when the
        // panel index is absent.
        PanelPreviewInfo pdata = ((Func<Dictionary<Int32, PanelPreviewInfo>, Int32, PanelPreviewInfo>)((map, panelIndex) =>
        {
          foreach (var pan in map)
          {
            if (pan.Key == panelIndex)
            {
              return pan.Value;
            }
          }
          return null;
        }))(panelPreviewList, header.panelIndex);

        // A panel index that is not in the dictionary is skipped past as well.
        if (pdata != null)
        {
          // The old payload is cleared and panel_data_realSize reset before the new bytes are
          // copied in.
          Array.Clear(pdata.panelPreviewBuffer, 0, pdata.preview_buffer_size);
          pdata.panel_data_realSize = 0;
          if (header.datalen > pdata.preview_buffer_size)//if panel preview data size larger than pre-allot buffer size, re-allocate new buffer size.
          {
            pdata.reAllocBufferSize(header.datalen);
          }
          Array.Copy(DataBuf, offset, pdata.panelPreviewBuffer, 0, header.datalen);
          pdata.panel_data_realSize = header.datalen;
          pdata.RefreshFlag = true;
        }
        // The offset moves past the payload whether or not the panel was found, so the next header
        // is read at the right place. With a header of size H and a datalen of 1000, the next
        // header starts H + 1000 bytes after this one.
        offset += header.datalen;
      }
      return 0;//no errors
    }
    /// <summary>
    /// [2021/5/8]
    /// Get preview data of single display panel in panel region.
    /// </summary>
    /// <param name="svrName">[in]The server name of SOLLAVIK VW API</param>
    /// <param name="panelIndex">[in]The display panel index that added in SOLLAVIK VW API</param>
    /// <param name="DataBuf">[in/out]Data buffer for per panel(uncompress)</param>
    /// <param name="DataBufSize">[in]Size of Data buffer in bytes</param>
    /// <param name="pnlPreviewInfo">[in]The PanelPreviewInfo that associated with [panelIndex] argument.</param>
    /// <returns>ERROR_SUCCESS-On Success; other value-On fail.</returns>
    public static int getPanelRegionPreviewData(string svrName, Int32 panelIndex, byte[] DataBuf, Int32 DataBufSize, PanelPreviewInfo pnlPreviewInfo)
    {
      // A null or empty server name, a null buffer or a null preview info returns -1 before
      // anything is cleared.
      if (string.IsNullOrEmpty(svrName) || (DataBuf == null) || (pnlPreviewInfo == null))
      {
        return -1;
      }
      // Both buffers are cleared and realSize reset before the native call, so a failed call
      // leaves pnlPreviewInfo empty.
      Array.Clear(DataBuf, 0, DataBufSize);
      Array.Clear(pnlPreviewInfo.panelPreviewBuffer, 0, pnlPreviewInfo.preview_buffer_size);
      pnlPreviewInfo.panel_data_realSize = 0;

      int err = getPanelRegionPreviewImage(svrName, panelIndex, DataBuf, DataBufSize);
      if (err != 0)
      {
        return err;
      }
      int offset = 0;
      //Parse pnale region info from device buffer
      Int32 region = BitConverter.ToInt32(DataBuf, offset);
      offset += Marshal.SizeOf(typeof(Int32));
      // The region id in the buffer must match the one recorded in pnlPreviewInfo. A mismatch
      // returns -2 and leaves its buffer cleared.
      if (region != pnlPreviewInfo.panel_region)
      {
        return -2;
      }
      Int32 panelCount = BitConverter.ToInt32(DataBuf, offset);
      offset += Marshal.SizeOf(typeof(Int32));
      if (panelCount != 1) //must be one and only one panel
      {
        return -3;
      }
      //parse preview data and copy into buffer
        PanelDataHeader header = (PanelDataHeader)DataConverter.ParseBytesToStruct(DataBuf, offset, typeof(PanelDataHeader));
        offset += Marshal.SizeOf(typeof(PanelDataHeader));
        if (header.datalen > pnlPreviewInfo.preview_buffer_size)//if panel preview data size larger than pre-allot buffer size, re-allocate new buffer size.
        {
          pnlPreviewInfo.reAllocBufferSize(header.datalen);
        }
        Array.Copy(DataBuf, offset, pnlPreviewInfo.panelPreviewBuffer, 0, header.datalen);
        pnlPreviewInfo.panel_data_realSize = header.datalen;
        offset += header.datalen;

      return 0;//no errors
    }
    #endregion

    #region database
    /// <summary>
    /// Looks up a panel model and returns null when GetPanelTypeDB fails. Stored values are in
    /// thousandths: a DPI of 55500 gives a PanelSize of 55.5, and a bezel of 2500 gives 2, because
    /// the int cast drops the fraction.
    /// </summary>
    public static PANEL_INFO getPanelInfoDB(string panelModel)
    {
      PANEL_INFO info = new PANEL_INFO();
      PANEL_TYPE pnl = new PANEL_TYPE();
      if (SollavikVWAPI.GetPanelTypeDB(panelModel, ref pnl) != 0)
      {
        return null;
      }
      // Regex.Unescape turns escape sequences in the stored bytes into characters, and the name is
      // cut at the first NUL. The decoded text must contain a NUL, since Remove(-1) throws.
      string model = Regex.Unescape(Encoding.UTF8.GetString(pnl.model));
      int index = model.IndexOf("\0");
      model = model.Remove(index);
      info.panelModel = model;
      info.PanelWidth = pnl.width;
      info.PanelHeight = pnl.height;
      info.PhysicalWidth = pnl.physicalWidth;
      info.PhysicalHeight = pnl.physicalHeight;
      info.PanelSize = (double)pnl.DPI / 1000;
      info.PanelBezelTop = (int)((double)pnl.edge.top / 1000);
      info.PanelBezelBottom = (int)((double)pnl.edge.bottom / 1000);
      info.PanelBezelLeft = (int)((double)pnl.edge.left / 1000);
      info.PanelBezelRight = (int)((double)pnl.edge.right / 1000);

      return info;
    }
    /// <summary>
    /// Stores a panel type in the database scaled by 1000: a PanelSize of 55.5 becomes DPI 55500
    /// and a bezel of 3 becomes 3000. getPanelInfoDB divides the values back.
    /// </summary>
    public static Int32 addPanelInfoDB(string panelModel, PANEL_INFO panel)
    {
      PANEL_TYPE pnl = new PANEL_TYPE { model = new byte[VW_CONST.VW_MAX_NAME_LENGTH] };
      byte[] model = Encoding.UTF8.GetBytes(panelModel);
      // The UTF-8 model name must fit in VW_MAX_NAME_LENGTH bytes, or Array.Copy throws. A shorter
      // name keeps zero padding after it.
      Array.Copy(model, pnl.model, model.Length);
      pnl.height = panel.PanelHeight;
      pnl.width = panel.PanelWidth;
      if (panel.PhysicalWidth != 0 && panel.PhysicalHeight != 0)
      {
        pnl.physicalWidth = panel.PhysicalWidth;
        pnl.physicalHeight = panel.PhysicalHeight;
      }
      else
      {
        pnl.physicalWidth = panel.PanelWidth;
        pnl.physicalHeight = panel.PanelHeight;
      }
      pnl.DPI = (int)(panel.PanelSize * 1000);
      pnl.edge.left = panel.PanelBezelLeft * 1000;
      pnl.edge.right = panel.PanelBezelRight * 1000;
      pnl.edge.top = panel.PanelBezelTop * 1000;
      pnl.edge.bottom = panel.PanelBezelBottom * 1000;
      return AddPanelTypeDB(ref pnl);
    }
    public static Int32 syncPanelTypeDB(string svrName)
    {
      return 0;
    }
    /// <summary>
    /// Rebuilds a VDEVICE from the database in three levels: the device item gives numBox, each box
    /// item gives numVPort, and each port item fills one VPORT. Any failed lookup returns null and
    /// drops what was read. The port's EDID is left as VPORT creates it, and mapState starts at 0.
    /// </summary>
    public static VDEVICE getDeviceDB(string devName)
    {
      VDEVICE device = new VDEVICE();
      List<VBOX> boxList = new List<VBOX>();

      VW_DEVICE vw_device = new VW_DEVICE();
      VW_VBOX vw_vbox = new VW_VBOX();
      VW_VPORT vw_vport = new VW_VPORT();
      Int32 index = 0;

      // A failed device lookup returns null before any box is requested.
      if (SollavikVWAPI.GetDeviceItemsDB(devName, VW_INFO.ITEM_DEVICE_INFO, index, ref vw_device, ref vw_vbox, ref vw_vport) != 0)
      {
        return null;
      }
      Int32 numBox = vw_device.numBox;

      for (int i = 0; i < numBox; i++)
      {
        List<VPORT> portList = new List<VPORT>();
        // The box is selected both through vBoxIndex in the device struct and through the index
        // argument. Ports below are selected the same way, with vPortIndex.
        vw_device.vBoxIndex = i;
        index = i;
        if (SollavikVWAPI.GetDeviceItemsDB(devName, VW_INFO.ITEM_DEVICE_BOX_INFO, index, ref vw_device, ref vw_vbox, ref vw_vport) != 0)
        {
          return null;
        }
        Int32 numPort = vw_vbox.numVPort;

        for (int j = 0; j < numPort; j++)
        {
          vw_vbox.vPortIndex = j;
          index = j;
          if (SollavikVWAPI.GetDeviceItemsDB(devName, VW_INFO.ITEM_DEVICE_PORT_INFO, index, ref vw_device, ref vw_vbox, ref vw_vport) != 0)
          {
            return null;
          }

          VPORT port = new VPORT();
          //----------------------------------------------------
          port.HTotal = vw_vport.HTotal;
          port.width = vw_vport.hor;
          port.horizontal_sync_start = vw_vport.horizontal_sync_start;
          port.horizontal_sync_width = vw_vport.horizontal_sync_width;
          port.horizontal_sync_polarity = vw_vport.horizontal_sync_polarity;
          port.VTotal = vw_vport.VTotal;
          port.height = vw_vport.ver;
          port.vertical_sync_start = vw_vport.vertical_sync_start;
          port.vertical_sync_height = vw_vport.vertical_sync_height;
          port.vertical_sync_polarity = vw_vport.vertical_sync_polarity;

          port.refreshRate = vw_vport.refreshRate;
          port.pixelClock = vw_vport.pixelClock;
          port.horizontal_frequency = vw_vport.horizontal_frequency;
          port.clock_phase_polarity = vw_vport.clock_phase_polarity;
          //----------------------------------------------------
          port.splitCols = vw_vport.splitCol;
          port.splitRows = vw_vport.splitRow;
          port.mapState = 0;
          port.state = vw_vport.state;
          portList.Add(port);
          //port.EDID store in server if need read data from server.
        }
        //Save one VW_BOX item into boxList
        VBOX vbox = new VBOX();
        vbox.portList = portList;
        vbox.activeIndex = 0;
        boxList.Add(vbox);
      }
      device.boxList = boxList;

      device.devName = devName;
      return device;
    }
    /// <summary>
    /// Writes a box list to the database in three passes: a device item with the box count, one box
    /// item per box with its port count, then one port item per port. index stays 0 in every call,
    /// so only vBoxIndex and vPortIndex in the structs pick the box and the port.
    /// </summary>
    public static Int32 addBoxListDB(string devName, List<VBOX> boxList)
    {
      VW_DEVICE vw_device = new VW_DEVICE();
      vw_device.devName = devName;
      vw_device.numBox = boxList.Count;
      VW_VBOX vw_box = new VW_VBOX();
      VW_VPORT vw_port = new VW_VPORT();
      Int32 index = 0;
      Int32 error = SollavikVWAPI.AddDeviceItemsDB(VW_INFO.ITEM_DEVICE_INFO, index, ref vw_device, ref vw_box, ref vw_port);
      if (error != 0)
      {
        return error;
      }

      for (int i = 0; i < boxList.Count; i++)
      {
        vw_device.vBoxIndex = i;
        vw_box.numVPort = boxList[i].portList.Count;
        // Every box item reuses one VW_VBOX and changes only numVPort; a failure returns the
        // native code at once.
        error = SollavikVWAPI.AddDeviceItemsDB(VW_INFO.ITEM_DEVICE_BOX_INFO, index, ref vw_device, ref vw_box, ref vw_port);
        if (error != 0)
        {
          return error;
        }
      }

      for (int i = 0; i < boxList.Count; i++)
      {
        vw_device.vBoxIndex = i;
        for (int j = 0; j < boxList[i].portList.Count; j++)
        {
          vw_box.vPortIndex = j;
          // Box and Port are the list positions i and j here. ConfigDevice takes Box from the
          // port's boxIndex instead.
          vw_port.Box = i;
          vw_port.Port = j;
          vw_port.HTotal = boxList[i].portList[j].HTotal;
          vw_port.hor = boxList[i].portList[j].width;
          vw_port.horizontal_sync_start = boxList[i].portList[j].horizontal_sync_start;
          vw_port.horizontal_sync_width = boxList[i].portList[j].horizontal_sync_width;
          vw_port.horizontal_sync_polarity = boxList[i].portList[j].horizontal_sync_polarity;
          vw_port.VTotal = boxList[i].portList[j].VTotal;
          vw_port.ver = boxList[i].portList[j].height;
          vw_port.vertical_sync_start = boxList[i].portList[j].vertical_sync_start;
          vw_port.vertical_sync_height = boxList[i].portList[j].vertical_sync_height;
          vw_port.vertical_sync_polarity = boxList[i].portList[j].vertical_sync_polarity;
          vw_port.refreshRate = boxList[i].portList[j].refreshRate;
          vw_port.pixelClock = boxList[i].portList[j].pixelClock;
          vw_port.horizontal_frequency = boxList[i].portList[j].horizontal_frequency;
          vw_port.clock_phase_polarity = boxList[i].portList[j].clock_phase_polarity;
          vw_port.splitRow = boxList[i].portList[j].splitRows;
          vw_port.splitCol = boxList[i].portList[j].splitCols;
          vw_port.state = boxList[i].portList[j].state;
          // EDID is sent as a fresh 256-byte zeroed array; the port's own EDID bytes are not
          // copied in this method.
          vw_port.EDID = new byte[256];
          //------------------------
          error = SollavikVWAPI.AddDeviceItemsDB(VW_INFO.ITEM_DEVICE_PORT_INFO, index, ref vw_device, ref vw_box, ref vw_port);
          if (error != 0)
          {
            return error;
          }
        }
      }
      // error is 0 here when every call succeeded. An empty list sends only the device item.
      return error;
    }
    public static Int32 syncBoxListDB(string svrName)
    {
      return 0;
    }
    #endregion
    /// <summary>
    /// Sends a whole wall to the target chosen by to: one header record, then numView views, every
    /// port of every box, each panel type and each shape panel. Records are indexed from 0 within
    /// their kind, and port indexes run on across boxes. The shape list is rebuilt from the current
    /// region before anything is counted.
    /// </summary>
    private static Int32 writeConfigData(Int32 to, string fileName, VWall vWall)
    {
      VW_CONFIG_INFO config_info = new VW_CONFIG_INFO();
      VW_VIEW view = new VW_VIEW();
      VW_VPORT vport = new VW_VPORT { EDID = new byte[256] };
      PANEL_TYPE panel_type = new PANEL_TYPE { model = new byte[VW_CONST.VW_MAX_NAME_LENGTH] };
      IntPtr panel_ptr;
      panel_ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(VW_PANEL)));

      // InitShape and generateShape run before the counts are taken, so numPanel matches the shape
      // list that is sent. regionIndex also chooses the cols and rows stored in the header.
      vWall.InitShape(vWall.regionIndex, vWall.PanelInfoList[vWall.regionIndex]);
      vWall.generateShape();

      config_info.cfgName = vWall.cfgName;
      config_info.devName = vWall.device.devName;

      config_info.cols = vWall.shapeCols[vWall.regionIndex];
      config_info.rows = vWall.shapeRows[vWall.regionIndex];

      config_info.numView = vWall.numRegions;
      config_info.numVPort = vWall.getNumVPort();
      config_info.numPanelType = vWall.panelTypes.Count;
      config_info.numPanel = vWall.shape.Count;
      config_info.numShapes = vWall.numRegions;

      // A null fileName sends 128 zero bytes. A given name is sent as its UTF-8 bytes, zero-padded
      // to 128.
      byte[] fileNameArray = new byte[VW_CONST.VW_MAX_NAME_LENGTH];
      Array.Clear(fileNameArray, 0, VW_CONST.VW_MAX_NAME_LENGTH);
      if (null != fileName)
      {
        fileNameArray = DataConverter.StringToUTF8Bytes(fileName);
      }

      // The header goes out first, with index 0. A failure frees the panel block and returns
      // before any view is sent.
      Int32 error = AddVWConfigItemsDB(to, fileNameArray, ref config_info, VW_INFO.ITEM_VW_CFG_INFO, 0, ref view, ref vport, ref panel_type, panel_ptr);
      if (error != 0)
      {
        Marshal.FreeHGlobal(panel_ptr);
        return error;
      }

      // Views are taken from viewInfo for indexes 0 to numRegions - 1, so viewInfo must have at
      // least that many entries.
      for (int i = 0; i < config_info.numView; i++)
      {
        view.height = vWall.viewInfo[i].DesktopHeight;
        view.width = vWall.viewInfo[i].DesktopWidth;
        view.view.height = vWall.viewInfo[i].ViewHeight;
        view.view.width = vWall.viewInfo[i].ViewWidth;
        view.view.x = vWall.viewInfo[i].ViewX;
        view.view.y = vWall.viewInfo[i].ViewY;
        view.rotate = vWall.viewInfo[i].Rotate;
        view.forceP2P = (vWall.viewInfo[i].P2P) ? 1 : 0;

        error = AddVWConfigItemsDB(to, fileNameArray, ref config_info, VW_INFO.ITEM_VW_CFG_VIEW_INFO, i, ref view, ref vport, ref panel_type, panel_ptr);
        if (error != 0)
        {
          Marshal.FreeHGlobal(panel_ptr);
          return error;
        }
      }

      int vportListIndex = 0;
      // Ports are sent in box order, then in port order, and vportListIndex is their running
      // record index. With 2 and 3 ports per box the records run from 0 to 4.
      for (int i = 0; i < vWall.device.boxList.Count; i++)
      {
        for (int j = 0; j < vWall.device.boxList[i].portList.Count; j++)
        {
          // Unlike addBoxListDB, Box and Port come from the port's boxIndex and portInBoxIndex,
          // and its EDID is copied in full, so the port's EDID must hold at least 256 bytes.
          VPORT v_port = vWall.device.boxList[i].portList[j];

          vport.groupID = v_port.groupID;
          vport.boardType = v_port.boardType;
          vport.Box = v_port.boxIndex;
          vport.Port = v_port.portInBoxIndex;
          vport.HTotal = v_port.HTotal;
          vport.hor = v_port.width;
          vport.horizontal_sync_start = v_port.horizontal_sync_start;
          vport.horizontal_sync_width = v_port.horizontal_sync_width;
          vport.horizontal_sync_polarity = v_port.horizontal_sync_polarity;
          vport.VTotal = v_port.VTotal;
          vport.ver = v_port.height;
          vport.vertical_sync_start = v_port.vertical_sync_start;
          vport.vertical_sync_height = v_port.vertical_sync_height;
          vport.vertical_sync_polarity = v_port.vertical_sync_polarity;
          vport.refreshRate = v_port.refreshRate;
          vport.pixelClock = v_port.pixelClock;
          vport.horizontal_frequency = v_port.horizontal_frequency;
          vport.clock_phase_polarity = v_port.clock_phase_polarity;
          vport.splitRow = v_port.splitRows;
          vport.splitCol = v_port.splitCols;
          vport.state = v_port.state;
          Array.Copy(v_port.EDID, vport.EDID, 256);
          error = AddVWConfigItemsDB(to, fileNameArray, ref config_info, VW_INFO.ITEM_VW_CFG_PORT_INFO, vportListIndex, ref view, ref vport, ref panel_type, panel_ptr);
          if (error != 0)
          {
            Marshal.FreeHGlobal(panel_ptr);
            return error;
          }
          ++vportListIndex;
        }
      }
      for (int i = 0; i < config_info.numPanelType; i++)
      {
        panel_type.width = vWall.panelTypes[i].PanelWidth;
        panel_type.height = vWall.panelTypes[i].PanelHeight;
        // Uses the same physical-size fallback and DPI rule as setVWServerPanelTypesCfg, and
        // clears the reused model buffer before each name.
        if (vWall.panelTypes[i].PhysicalWidth != 0 && vWall.panelTypes[i].PhysicalHeight != 0)
        {
          panel_type.physicalWidth = vWall.panelTypes[i].PhysicalWidth;
          panel_type.physicalHeight = vWall.panelTypes[i].PhysicalHeight;
        }
        else
        {
          panel_type.physicalWidth = panel_type.width;
          panel_type.physicalHeight = panel_type.height;
        }
        panel_type.DPI = (int)(Math.Sqrt(Math.Pow(vWall.panelTypes[i].PanelHeight, 2) +
            Math.Pow(vWall.panelTypes[i].PanelWidth, 2)) / vWall.panelTypes[i].PanelSize);
        panel_type.edge.left = vWall.panelTypes[i].PanelBezelLeft;
        panel_type.edge.right = vWall.panelTypes[i].PanelBezelRight;
        panel_type.edge.top = vWall.panelTypes[i].PanelBezelTop;
        panel_type.edge.bottom = vWall.panelTypes[i].PanelBezelBottom;
        byte[] model = Encoding.UTF8.GetBytes(vWall.panelTypes[i].panelModel);
        Array.Clear(panel_type.model, 0, VW_CONST.VW_MAX_NAME_LENGTH);
        Array.Copy(model, panel_type.model, model.Length);
        error = AddVWConfigItemsDB(to, fileNameArray, ref config_info, VW_INFO.ITEM_VW_CFG_PANEL_INFO, i, ref view, ref vport, ref panel_type, panel_ptr);
        if (error != 0)
        {
          Marshal.FreeHGlobal(panel_ptr);
          return error;
        }
      }

      for (int i = 0; i < config_info.numPanel; i++)
      {
        // Each shape panel is marshalled into the reused unmanaged block, overwriting the one
        // before it, and then its record is sent.
        Marshal.StructureToPtr(vWall.shape[i], panel_ptr, true);
        error = AddVWConfigItemsDB(to, fileNameArray, ref config_info, VW_INFO.ITEM_VW_CFG_SHAPE_INFO, i, ref view, ref vport, ref panel_type, panel_ptr);
        if (error != 0)
        {
          Marshal.FreeHGlobal(panel_ptr);
          return error;
        }
      }

      Marshal.FreeHGlobal(panel_ptr);
      // Every earlier failure has already returned, so error is 0 here.
      return error;
    }
    /// <summary>
    /// Fills vWall from the source chosen by from, in the order writeConfigData writes. Views
    /// update existing viewInfo entries in place, while ports, panel types and shape panels are
    /// appended to the wall's lists, so reading twice into one wall repeats entries. Ends by
    /// setting regionIndex to 0.
    /// </summary>
    private static Int32 readConfigData(Int32 from, string fileName, VWall vWall)
    {
      VW_CONFIG_INFO config_info = new VW_CONFIG_INFO();
      VW_VIEW view = new VW_VIEW();
      VW_VPORT vport = new VW_VPORT();
      PANEL_TYPE panel_type = new PANEL_TYPE();
      VW_PANEL panel = new VW_PANEL();
      IntPtr panel_ptr;
      panel_ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(VW_PANEL)));

      // cfgName goes in with the header request and is replaced by the value the source returns.
      config_info.cfgName = vWall.cfgName;
      Int32 error = GetVWConfigItemsDB(from, fileName, ref config_info, VW_INFO.ITEM_VW_CFG_INFO, 0, ref view, ref vport, ref panel_type, panel_ptr);
      if (error != 0)
      {
        Marshal.FreeHGlobal(panel_ptr);
        return error;
      }

      vWall.cfgName = config_info.cfgName;
      vWall.device.devName = config_info.devName;

      if (config_info.numView != 0)
      {
        for (int i = 0; i < config_info.numView; i++)
        {
          error = GetVWConfigItemsDB(from, fileName, ref config_info, VW_INFO.ITEM_VW_CFG_VIEW_INFO, i, ref view, ref vport, ref panel_type, panel_ptr);
          if (error != 0)
          {
            Marshal.FreeHGlobal(panel_ptr);
            return error;
          }
          // viewInfo must already have numView entries, since each view is written into an
          // existing entry, not added.
          vWall.viewInfo[i].DesktopHeight = view.height;
          vWall.viewInfo[i].DesktopWidth = view.width;
          vWall.viewInfo[i].ViewHeight = view.view.height;
          vWall.viewInfo[i].ViewWidth = view.view.width;
          vWall.viewInfo[i].ViewX = view.view.x;
          vWall.viewInfo[i].ViewY = view.view.y;
          vWall.viewInfo[i].Rotate = view.rotate;
          vWall.viewInfo[i].P2P = (view.forceP2P == 0) ? false : true;

        }
      }

      // numVPort records are read; each becomes a new VPORT that is appended to a box.
      for (int i = 0; i < config_info.numVPort; i++)
      {
        error = GetVWConfigItemsDB(from, fileName, ref config_info, VW_INFO.ITEM_VW_CFG_PORT_INFO, i, ref view, ref vport, ref panel_type, panel_ptr);
        if (error != 0)
        {
          Marshal.FreeHGlobal(panel_ptr);
          return error;
        }
        
        VPORT v_port = new VPORT();
        v_port.groupID = vport.groupID;
        v_port.boardType = vport.boardType;
        v_port.boxIndex = vport.Box;
        v_port.portInBoxIndex = vport.Port;
        v_port.HTotal = vport.HTotal;
        v_port.width = vport.hor;
        v_port.horizontal_sync_start = vport.horizontal_sync_start;
        v_port.horizontal_sync_width = vport.horizontal_sync_width;
        v_port.horizontal_sync_polarity = vport.horizontal_sync_polarity;
        v_port.VTotal = vport.VTotal;
        v_port.height = vport.ver;
        v_port.vertical_sync_start = vport.vertical_sync_start;
        v_port.vertical_sync_height = vport.vertical_sync_height;
        v_port.vertical_sync_polarity = vport.vertical_sync_polarity;

        v_port.refreshRate = vport.refreshRate;
        v_port.pixelClock = vport.pixelClock;
        v_port.horizontal_frequency = vport.horizontal_frequency;
        v_port.clock_phase_polarity = vport.clock_phase_polarity;

        v_port.splitRows = vport.splitRow;
        v_port.splitCols = vport.splitCol;
        v_port.state = vport.state;
        // v_port's EDID must already be allocated with at least 256 bytes, or this copy throws.
        Array.Copy(vport.EDID, v_port.EDID, 256);

        // A port joins a box that already holds a port with the same boxIndex; otherwise a new box
        // starts with the port's group and board type. Ports with boxIndex 0, 0, 1 give two boxes,
        // holding two ports and one.
        bool hasBox = false;
        foreach (VBOX box in vWall.device.boxList)
        {
          foreach(VPORT port in box.portList)
          {
            if(v_port.boxIndex == port.boxIndex)
            {
              hasBox = true;
              box.portList.Add(v_port);
              // break follows Add at once, so the port list is not enumerated again after it
              // changed.
              break;
            }
          }
        }
        
        if (!hasBox)
        {
          VBOX box = new VBOX();
          box.groupID = vport.groupID;
          box.boardType = vport.boardType;
          box.portList = new List<VPORT>();
          box.portList.Add(v_port);
          vWall.device.boxList.Add(box);
        }
      }

      // Panel types are appended to vWall.panelTypes in record order, so a panel's typeIndx refers
      // to this list.
      for (int i = 0; i < config_info.numPanelType; i++)
      {
        error = GetVWConfigItemsDB(from, fileName, ref config_info, VW_INFO.ITEM_VW_CFG_PANEL_INFO, i, ref view, ref vport, ref panel_type, panel_ptr);
        if (error != 0)
        {
          Marshal.FreeHGlobal(panel_ptr);
          return error;
        }
        PANEL_INFO mode = new PANEL_INFO();
        mode.PanelWidth = panel_type.width;
        mode.PanelHeight = panel_type.height;
        mode.PhysicalWidth = panel_type.physicalWidth;
        mode.PhysicalHeight = panel_type.physicalHeight;
        mode.PanelHeight = panel_type.height;
        // writeConfigData stores the pixel diagonal over the panel size as DPI, so the size is
        // the diagonal over DPI: 1920x1080 stored with DPI 40 gives 2202.9 / 40, about 55.
        mode.PanelSize = Math.Sqrt(Math.Pow(panel_type.height, 2) + Math.Pow(panel_type.width, 2)) / panel_type.DPI;
        mode.PanelBezelLeft = panel_type.edge.left;
        mode.PanelBezelRight = panel_type.edge.right;
        mode.PanelBezelTop = panel_type.edge.top;
        mode.PanelBezelBottom = panel_type.edge.bottom;
        string model = Regex.Unescape(Encoding.UTF8.GetString(panel_type.model));
        int index = model.IndexOf("\0");
        model = model.Remove(index);

        mode.panelModel = model;
        vWall.panelTypes.Add(mode);
      }

      // Shape panels must arrive grouped by shapeIndex: each change of shapeIndex clears that
      // shape's position and display-area lists and resets j, the panel's position within its
      // shape, to 0.
      int shapeIndex = -1;
      for (int i = 0, j = 0; i < config_info.numPanel; i++)
      {
        error = GetVWConfigItemsDB(from, fileName, ref config_info, VW_INFO.ITEM_VW_CFG_SHAPE_INFO, i, ref view, ref vport, ref panel_type, panel_ptr);
        if (error != 0)
        {
          Marshal.FreeHGlobal(panel_ptr);
          return error;
        }
        // The record is unmarshalled from the unmanaged block that GetVWConfigItemsDB has just
        // filled.
        panel = (VW_PANEL)Marshal.PtrToStructure(panel_ptr, typeof(VW_PANEL));
        // Kept as read, so the next writeConfigData sends the other shapes' panels back too.
        vWall.shape.Add(panel);

        if (shapeIndex != panel.shapeIndex)
        {
          shapeIndex = panel.shapeIndex;
          j = 0;
          vWall.PanelInfoList[shapeIndex].Clear();
          vWall.PanelDisplayAreaList[shapeIndex].Clear();
          //add panel0's offset to match inputmap.
          if(panel.InputMapCfg[0].mapFlag == 1 && panel.panelIndex == 0)
          {
            // Reached only for panel 0 of a shape whose first input slot is mapped.
            // getInputNameByIndex resolves the input index through the wall's InputMgr.
            string inputname = vWall.InputMgr.getInputNameByIndex(panel.InputMapCfg[0].inputIndex);
            OFFSET tmpOffset = new OFFSET();

            //Input panel offset :As shape view is full canvas panel position doesn't center aligned,no need to add panel0's offset.
            if (panel.shapeViewIndex != (int)ShapeType.SHAPE_FULL_CANVAS)
            {
              int panel_width_tmp = 0;
              int panel_height_tmp = 0;
              // For a panel at 90 degrees, half width and half height swap. A 1920x1080 type gives
              // 540 and 960, so a sourceRect.x of 600 yields an offsetX of 60.
              if (panel.pos.angle == 90)
              {
                panel_width_tmp = vWall.panelTypes[panel.typeIndx].PanelHeight / 2;
                panel_height_tmp = vWall.panelTypes[panel.typeIndx].PanelWidth / 2;
              }
              else
              {
                panel_width_tmp = vWall.panelTypes[panel.typeIndx].PanelWidth / 2;
                panel_height_tmp = vWall.panelTypes[panel.typeIndx].PanelHeight / 2;
              }

              tmpOffset.offsetX = panel.InputMapCfg[0].sourceRect.x - panel_width_tmp;
              tmpOffset.offsetY = panel.InputMapCfg[0].sourceRect.y - panel_height_tmp;
            }
            vWall.AddRegionInputMap(shapeIndex, inputname, tmpOffset);
          }
        }
        if (panel.shapeRows == 0 && panel.shapeCols == 0)//If panel.shapeRows != 0 and panel.shapeCols != 0 ,this config for panel region,not for shape.
        {
          // The shape offset is subtracted so the stored position is relative to the shape, not
          // the canvas: PointX 1500 with shapeOffsetX 300 becomes 1200.
          panel.physicalPos.PointX -= (int)panel.shapeOffsetX;
          panel.physicalPos.PointY -= (int)panel.shapeOffsetY;
          // Position, canvas size, DPI and shape offset are recorded for shape panels only;
          // panel-region records skip this block.
          vWall.PanelInfoList[shapeIndex].Add(panel.physicalPos);
          vWall.canvasWidth[shapeIndex] = panel.canvasWidth;
          vWall.canvasHeight[shapeIndex] = panel.canvasHeight;
          vWall.shapeWDPI[shapeIndex] = panel.shapeWDPI;
          vWall.shapeHDPI[shapeIndex] = panel.shapeHDPI;
          vWall.shapeOffsetOnCanvas[shapeIndex].X = panel.shapeOffsetX;
          vWall.shapeOffsetOnCanvas[shapeIndex].Y = panel.shapeOffsetY;
        }

        PanelDisplayRegion tmpPDR = new PanelDisplayRegion();
        tmpPDR.DstArea.x = panel.InputMapCfg[0].destRect.x;
        tmpPDR.DstArea.y = panel.InputMapCfg[0].destRect.y;
        tmpPDR.DstArea.width = panel.InputMapCfg[0].destRect.width;
        tmpPDR.DstArea.height = panel.InputMapCfg[0].destRect.height;

        tmpPDR.SrcArea.x = panel.InputMapCfg[0].sourceRect.x;
        tmpPDR.SrcArea.y = panel.InputMapCfg[0].sourceRect.y;
        tmpPDR.SrcArea.width = panel.InputMapCfg[0].sourceRect.width;
        tmpPDR.SrcArea.height = panel.InputMapCfg[0].sourceRect.height;
        if (panel.shapeRows != 0 && panel.shapeCols != 0)//If panel.shapeRows != 0 and panel.shapeCols != 0 ,this config for panel region,not for shape.
        {
          // For panel regions, X takes the quotient and Y the remainder of j divided by shapeCols.
          // j 5 with 4 columns gives X 1, Y 1, and j 6 gives X 1, Y 2.
          tmpPDR.PanelPos.X = j / panel.shapeCols;
          tmpPDR.PanelPos.Y = j % panel.shapeCols;
        }
        vWall.PanelDisplayAreaList[shapeIndex].Add(tmpPDR);

        //region specific
        vWall.ShapeRotateAngle[shapeIndex] = panel.shapeRotate;
        // These per-shape values, like the rotate angle just above, are rewritten by each panel of
        // the shape, so the last panel read decides them.
        vWall.ShapePanelRotate90[shapeIndex] = (panel.pos.angle == 90) ? true : false;
        vWall.shapeCols[shapeIndex] = panel.shapeCols;
        vWall.shapeRows[shapeIndex] = panel.shapeRows;
        vWall.ShapePanelTypeIndex[shapeIndex] = panel.typeIndx;
        vWall.shapePanelTypeModel[shapeIndex] = vWall.getShapePanelModel(shapeIndex);
        vWall.ShapeViewIndex[shapeIndex] = panel.shapeViewIndex;
        vWall.shapeType[shapeIndex] = (ShapeType)panel.shapeViewIndex;

        Int32 protoType = panel.protoType;
        // protoType carries two values in its low two bytes: 0x0302 passes 2 and 3.
        vWall.updateRegionProtoType(shapeIndex, (protoType & 255), ((protoType & 0xFF00) >> 8));

        //port mapping for that region, will be empty at first
        Int32 portindex = panel.portMap.portLogicalIndex;
        int board = 0, port_in_board = 0, splitIndex = 0;
        // A portLogicalIndex of -1 skips this step. Otherwise the index is split into board, port
        // and split index, recorded in the region's map list at position j, and the port is marked
        // mapped.
        if (portindex != -1)
        {
          vWall.getVPortIndex(portindex, ref board, ref port_in_board, ref splitIndex);
          vWall.mapList[shapeIndex].Add(new PANEL_PORT_MAP(shapeIndex, j, portindex, board, port_in_board, splitIndex));
          vWall.setPortMapState(portindex, 1, shapeIndex);
        }
        j++;
      }
      // regionIndex is reset to 0 whatever shapes were read.
      vWall.regionIndex = 0;
      Marshal.FreeHGlobal(panel_ptr);
      return error;
    }
    /// <summary>
    /// Returns 2 for an empty config name or an empty wall name. It writes straight to the database
    /// target with no open or close item, unlike saveVWCfgFile.
    /// </summary>
    public static int saveVWConfigDB(string cfgName, VWall vWall)
    {
      if (cfgName == "" || vWall.vwName == "")
      {
        return 2;
      }
      // writeConfigData saves under the wall's cfgName.
      vWall.cfgName = cfgName;
      return writeConfigData(VW_INFO.ITEM_TARGET_TYPE_DB, null, vWall);
    }
    /// <summary>
    /// Writes a wall to a file as an open item, writeConfigData, then a close item, each given the
    /// file name. No sync bracket is used here, unlike setVWServerCfg.
    /// </summary>
    public static Int32 saveVWCfgFile(string fileName, VWall vWall)
    {

      VW_CONFIG_INFO config_info = new VW_CONFIG_INFO();
      VW_VIEW view = new VW_VIEW();
      VW_VPORT vport = new VW_VPORT();
      PANEL_TYPE panel_type = new PANEL_TYPE();
      IntPtr panel_ptr;
      panel_ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(VW_PANEL)));

      byte[] fileNameArray = DataConverter.StringToUTF8Bytes(fileName);
      //check if error occurs
      Int32 error = AddVWConfigItemsDB(VW_INFO.ITEM_TARGET_TYPE_FILE, fileNameArray, ref config_info, VW_INFO.ITEM_VW_CFG_FILE_OPEN, 0, ref view, ref vport, ref panel_type, panel_ptr);
      if (error != 0)
      {
        Marshal.FreeHGlobal(panel_ptr);
        return error;
      }

      //store database
      error = writeConfigData(VW_INFO.ITEM_TARGET_TYPE_FILE, fileName, vWall);
      if (error != 0)
      {
        Marshal.FreeHGlobal(panel_ptr);
        return error;
      }

      //store into file
      error = AddVWConfigItemsDB(VW_INFO.ITEM_TARGET_TYPE_FILE, fileNameArray, ref config_info, VW_INFO.ITEM_VW_CFG_FILE_CLOSE, 0, ref view, ref vport, ref panel_type, panel_ptr);
      Marshal.FreeHGlobal(panel_ptr);
      return error;
    }
    /// <summary>
    /// Returns null for an empty name or any read error. The file argument is null, so the name
    /// reaches the read only through vw.cfgName.
    /// </summary>
    public static VWall createVWFromCfgDB(string cfgName)
    {
      if (cfgName == "")
      {
        return null;
      }
      VWall vw = new VWall();
      vw.cfgName = cfgName;
      if (0 != readConfigData(VW_INFO.ITEM_TARGET_TYPE_DB, null, vw))
      {
        return null;
      }
      return vw;
    }
    /// <summary>
    /// Reads a wall from a file between an open item and a close item, and returns null if any of
    /// the three steps fails.
    /// </summary>
    public static VWall createVWCfgFile(string fileName)
    {
      VWall vw = new VWall();

      VW_CONFIG_INFO config_info = new VW_CONFIG_INFO();
      VW_VIEW view = new VW_VIEW();
      VW_VPORT vport = new VW_VPORT();
      PANEL_TYPE panel_type = new PANEL_TYPE();
      IntPtr panel_ptr;
      panel_ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(VW_PANEL)));

      //check if error occurs
      Int32 error = GetVWConfigItemsDB(VW_INFO.ITEM_TARGET_TYPE_FILE, fileName, ref config_info, VW_INFO.ITEM_VW_CFG_FILE_OPEN, 0, ref view, ref vport, ref panel_type, panel_ptr);
      if (error != 0)
      {
        return null;
      }

      if (readConfigData(VW_INFO.ITEM_TARGET_TYPE_FILE, fileName, vw) != 0)
      {
        return null;
      }

      error = GetVWConfigItemsDB(VW_INFO.ITEM_TARGET_TYPE_FILE, fileName, ref config_info, VW_INFO.ITEM_VW_CFG_FILE_CLOSE, 0, ref view, ref vport, ref panel_type, panel_ptr);
      if (error != 0)
      {
        return null;
      }
      return vw;
    }
    /// <summary>
    /// Looks up the server's computer name and MAC address in a snapshot taken with handle 0, reads
    /// the stored wall, then names each region after the server's walls, keyed by regionIndex.
    /// Returns 2 when the server or either of those values is missing.
    /// </summary>
    public static Int32 getVWServerCfgByName(string svrName, string vwName, VWall vWall)
    {
      SMIVW_SVR_INFO_CS svrInfo = getSvrInfo(0, svrName);
      if (svrInfo == null || svrInfo.ComputerName == null || svrInfo.MacAddr == null)
      {
        return 2;
      }
      Int32 error = getVWServerCfg(svrInfo.ComputerName,svrInfo.MacAddr, vWall);
      if (error != 0)
      {
        return error;
      }
      // If two walls share a regionIndex, the later one's name replaces the earlier one.
      foreach (var vw in svrInfo.vwInfo)
      {
        vWall.vwRegionName[vw.regionIndex] = vw.vwName;
      }
      return 0;
    }

    /// <summary>
    /// Returns null for a null name or an unknown server. Overlays whose GetServerOverlayItems call
    /// fails are left out with no error, so the list can be shorter than the server's overlay list.
    /// </summary>
    public static List<SollavikOvelrayContent> getServerOverlayContentCfg(string svrName)
    {
      if (svrName == null)
      {
        return null;
      }
      Int64 hsvr = 0;
      List<SollavikOvelrayContent> overlayList = new List<SollavikOvelrayContent>();
      // getSvrInfo returns null for an unknown server.
      SMIVW_SVR_INFO_CS svrInfo = getSvrInfo(hsvr, svrName);
      if (svrInfo == null)
      {
        return null;
      }

      for (int i = 0; i < svrInfo.vwOverlayInfo.Count; i++)
      {
        OVERLAY_CONTENT_PARAM overlayConfig = new OVERLAY_CONTENT_PARAM();
        if (SollavikVWAPI.GetServerOverlayItems(svrName, svrInfo.vwOverlayInfo[i].overlayname, ref overlayConfig) == 0)
        {
          SollavikOvelrayContent overlay = new SollavikOvelrayContent();
          overlay.serverName = svrName;
          overlay.overlayName = svrInfo.vwOverlayInfo[i].overlayname;
          overlay.overlaydescription = svrInfo.vwOverlayInfo[i].overlaydescription;
          overlay.overlayIndex = svrInfo.vwOverlayInfo[i].overlayIndex;
          overlay.overlayParam.contentFormat = overlayConfig.contentFormat;
          overlay.overlayParam.contentHeight = overlayConfig.contentHeight;
          overlay.overlayParam.contentWidth = overlayConfig.contentWidth;
          overlay.overlayParam.contentUrl = overlayConfig.contentUrl;
          overlay.overlayParam.dataUpdateType = overlayConfig.dataUpdateType;
          overlay.overlayParam.updateInterval = overlayConfig.updateInterval;
          overlay.state = svrInfo.vwOverlayInfo[i].state;
          overlayList.Add(overlay);
        }
      }

      return overlayList;
    }

    /// <summary>
    /// Returns null for a null name or an unknown server. Inputs whose GetServerVWInputItems call
    /// fails are left out silently, as with overlays.
    /// </summary>
    public static List<SollavikVWInput> getServerInputCfg(string svrName)
    {
      if (svrName == null)
      {
        return null;
      }

      Int64 hsvr = 0;
      List<SollavikVWInput> inputlist = new List<SollavikVWInput>();
      SMIVW_SVR_INFO_CS svrInfo = getSvrInfo(hsvr, svrName);
      if (svrInfo == null)
      {
        return null;
      }

      for (int i = 0; i < svrInfo.vwInputInfo.Count; i++)
      {
        // New structs are made for each input, so a failed query cannot carry values over from the
        // previous one.
        INPUT_TYPE tmpInputType = new INPUT_TYPE();
        VW_INPUT_PARAM InputParam = new VW_INPUT_PARAM();
        SMIVW_OWNER owner = new SMIVW_OWNER();
        if (SollavikVWAPI.GetServerVWInputItems(svrName, svrInfo.vwInputInfo[i].name, ref tmpInputType, ref owner, ref InputParam) == 0)
        {
          SollavikVWInput input = new SollavikVWInput();
          input.serverName = svrName;
          input.Name = svrInfo.vwInputInfo[i].name;
          input.description = svrInfo.vwInputInfo[i].description;
          input.inputIndex = svrInfo.vwInputInfo[i].inputIndex;
          input.state = svrInfo.vwInputInfo[i].state;

          input.type.MajorType = tmpInputType.MajorType;
          input.type.MinorType = tmpInputType.MinorType;
          input.type.SubType = tmpInputType.SubType;
          input.type.Flag = tmpInputType.Flag;

          input.inputParam.sourceUrl = InputParam.sourceUrl;
          input.inputParam.canvasWidth = InputParam.canvasWidth;
          input.inputParam.canvasHeight = InputParam.canvasHeight;
          input.inputParam.rotate = InputParam.rotate;
          input.inputParam.format = InputParam.format;
          input.inputParam.quality = InputParam.quality;

          input.Owner = owner;
          inputlist.Add(input);
        }
      }

      return inputlist;
    }
    /// <summary>
    /// Adds the server's device ports to VW.device, grouped into boxes the same way readConfigData
    /// groups them. Returns 2 for a null name or wall, or the QueryServerDeviceConfig status when
    /// that call fails.
    /// </summary>
    public static Int32 getVWServerDevCfgByName(string svrName, ref VWall VW)
    {
      if (svrName == null || VW == null)
      {
        return 2;
      }
      SMIVW_SVR_DEVICE_CFG devCfg = new SMIVW_SVR_DEVICE_CFG();
      Int32 error = QueryServerDeviceConfig(svrName, ref devCfg);
      if (error != 0)
      {
        return error;
      }
      VW.device.devName = devCfg.devCfgName;
      for(int i = 0;i < devCfg.portNums; i++)
      {
        VPORT port = new VPORT();

        // Only the first portNums entries of the returned vport array are read.
        VW_VPORT v_port = devCfg.vport[i];
        port.groupID = v_port.groupID;
        port.boardType = v_port.boardType;
        port.boxIndex = v_port.Box;
        port.portInBoxIndex = v_port.Port;
        port.HTotal = v_port.HTotal;
        port.width = v_port.hor;
        port.horizontal_sync_start = v_port.horizontal_sync_start;
        port.horizontal_sync_width = v_port.horizontal_sync_width;
        port.horizontal_sync_polarity = v_port.horizontal_sync_polarity;
        port.VTotal = v_port.VTotal;
        port.height = v_port.ver;
        port.vertical_sync_start = v_port.vertical_sync_start;
        port.vertical_sync_height = v_port.vertical_sync_height;
        port.vertical_sync_polarity = v_port.vertical_sync_polarity;

        port.refreshRate = v_port.refreshRate;
        port.pixelClock = v_port.pixelClock;
        port.horizontal_frequency = v_port.horizontal_frequency;
        port.clock_phase_polarity = v_port.clock_phase_polarity;

        port.splitRows = v_port.splitRow;
        port.splitCols = v_port.splitCol; 
        port.state = v_port.state;
        // Clone gives each port its own EDID array, separate from the struct the library filled.
        port.EDID = (byte[])v_port.EDID.Clone();

        bool hasBox = false;

        foreach (var box in VW.device.boxList)
        {
          foreach (var p in box.portList)
          {
            if (port.boxIndex == p.boxIndex)
            {
              hasBox = true;
              box.portList.Add(port);
              break;
            }
          }
        }

        if (!hasBox)
        {
          VBOX box = new VBOX();
          box.boardType = port.boardType;
          box.groupID = port.groupID;
          box.portList = new List<VPORT>();

          box.portList.Add(port);

          VW.device.boxList.Add(box);
        }
      }
      return 0;
    }
    /// <summary>
    /// Get video wall panel types from server.
    /// </summary>
    /// <param name="svrName">The server name</param>
    /// <param name="vwall">VWall object, sub member "panelTypes" will be used to store panel types list</param>
    /// <returns></returns>
    public static int getServerPanelTypesDB(string svrName, ref VWall vwall)
    {
      // A null server name or wall returns 2; otherwise each returned type goes into the wall
      // through vwall.addPanelType.
      if (svrName == null || vwall == null)
      {
        return 2;
      }

      SOLLAVIK_SVR_PANELTYPES_CFG pPanelTypesCfg = new SOLLAVIK_SVR_PANELTYPES_CFG();
      // The struct, with its fixed arrays, is built from a zeroed unmanaged block, which is then
      // freed; GetServerPanelTypeList overwrites the struct through the ref argument.
      int cfgSize = Marshal.SizeOf(typeof(SOLLAVIK_SVR_PANELTYPES_CFG));
      IntPtr cfg_ptr = Marshal.AllocHGlobal(cfgSize);
      Marshal.Copy(new byte[cfgSize], 0, cfg_ptr, cfgSize);
      pPanelTypesCfg = (SOLLAVIK_SVR_PANELTYPES_CFG)Marshal.PtrToStructure(cfg_ptr, typeof(SOLLAVIK_SVR_PANELTYPES_CFG));
      Marshal.FreeHGlobal(cfg_ptr);
      Int32 error = SollavikVWAPI.GetServerPanelTypeList(svrName, ref pPanelTypesCfg);
      if (error != 0)
      {
        return error;
      }

      // The bezels are copied unscaled, as the server reports them; PanelSize is worked back from
      // the stored DPI, as in readConfigData.
      for (int i = 0; i < pPanelTypesCfg.numPanelType; i++)
      {
        PANEL_INFO mode = new PANEL_INFO();
        mode.PanelWidth = pPanelTypesCfg.panelTypeList[i].width;
        mode.PanelHeight = pPanelTypesCfg.panelTypeList[i].height;
        mode.PhysicalWidth = pPanelTypesCfg.panelTypeList[i].physicalWidth;
        mode.PhysicalHeight = pPanelTypesCfg.panelTypeList[i].physicalHeight;
        mode.PanelSize = Math.Sqrt(Math.Pow(mode.PanelHeight, 2) + Math.Pow(mode.PanelWidth, 2)) / pPanelTypesCfg.panelTypeList[i].DPI;
        mode.PanelBezelLeft = pPanelTypesCfg.panelTypeList[i].edge.left;
        mode.PanelBezelRight = pPanelTypesCfg.panelTypeList[i].edge.right;
        mode.PanelBezelTop = pPanelTypesCfg.panelTypeList[i].edge.top;
        mode.PanelBezelBottom = pPanelTypesCfg.panelTypeList[i].edge.bottom;
        // The model name is unescaped and cut at its first NUL, as in getPanelInfoDB, so it must
        // contain a NUL.
        string model = Regex.Unescape(Encoding.UTF8.GetString(pPanelTypesCfg.panelTypeList[i].model));
        int index = model.IndexOf("\0");
        model = model.Remove(index);
        mode.panelModel = model;
        vwall.addPanelType(mode);
      }
      return 0;
    }

    /// <summary>
    /// Get video (sub)region config info list
    /// </summary>
    /// <param name="svrName"></param>
    /// <param name="vwall"></param>
    /// <returns></returns>
    public static int getServerPanelRegionCfg(string svrName, ref VWall vwall)
    {
      // Needs vwall.panelTypes loaded first, because a mapped panel's typeIndx indexes it;
      // getServerPanelTypesDB fills that list. Slots whose call fails are skipped, and 0 is
      // returned even when none succeed.
      if (svrName == null)
      {
        return 2;
      }
      // Probes region slots 0 to 127 and keeps those the server returns. Each pass allocates an
      // unmanaged block and frees it at its end.
      for (int i = 0; i < 128; ++i)
      {
        // A fresh VW_PANEL and a fresh block are made for each slot; the panel is read from the
        // block only when the call succeeds.
        var panel = new VW_PANEL();
        IntPtr panel_ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(VW_PANEL)));
        if (GetVWServerPanelRegionItems(svrName, i, panel_ptr) == 0)
        {
          panel = (VW_PANEL)Marshal.PtrToStructure(panel_ptr, typeof(VW_PANEL));
          vwall.panelRegionList.Add(panel);

          //add panel0's offset to match inputmap.
          if (panel.InputMapCfg[0].mapFlag == 1)
          {
            var tmpOffset = new OFFSET();
            int panel_width_tmp = 0;
            int panel_height_tmp = 0;
            // No 90-degree swap is applied here, unlike readConfigData: a 1920x1080 type always
            // subtracts 960 and 540.
            panel_width_tmp = vwall.panelTypes[panel.typeIndx].PanelWidth / 2;
            panel_height_tmp = vwall.panelTypes[panel.typeIndx].PanelHeight / 2;
            
            tmpOffset.offsetX = panel.InputMapCfg[0].sourceRect.x - panel_width_tmp;
            tmpOffset.offsetY = panel.InputMapCfg[0].sourceRect.y - panel_height_tmp;
            vwall.AddPanelRegionOffsetMap(panel.panelIndex, tmpOffset);
          }

          //port mapping for that region, will be empty at first
          int portindex = panel.portMap.portLogicalIndex;
          int board = 0, port_in_board = 0, splitIndex = 0;
          // A mapped port is marked in use for the panel's shapeIndex.
          if (portindex != -1)
          {
            vwall.getVPortIndex(portindex, ref board, ref port_in_board, ref splitIndex);
            vwall.setPortMapState(portindex, 1, panel.shapeIndex);
          }
        }
        Marshal.FreeHGlobal(panel_ptr);
      }
      return 0;
    }

    /// <summary>
    /// Get video wall info stated info.
    /// </summary>
    /// <param name="svrName"></param>
    /// <param name="vwName"></param>
    /// <returns>SHAPE_INFO_STATE_CS:the video walll info</returns>
    public static SHAPE_INFO_STATE_CS getVWInfoState(string svrName,string vwName)
    {
      // On a non-zero native status, the default SHAPE_INFO_STATE_CS comes back without any field
      // copied.
      var infoState = new SHAPE_INFO_STATE();
      var tmpInfoState = new SHAPE_INFO_STATE_CS();

      int rtn = GetVWInfoState(svrName, DataConverter.StringToUTF8Bytes(vwName), ref infoState);
      if (rtn == 0)
      {
        tmpInfoState.vwRows = infoState.vwRows;
        tmpInfoState.vwCols = infoState.vwCols;
        tmpInfoState.runtimeState = infoState.runtimeState;
        tmpInfoState.panelModel = infoState.panelModel;

        tmpInfoState.shapeRotation = infoState.shapeRotation;
        tmpInfoState.panelRotate90 = infoState.panelRotate;
        tmpInfoState.cfgChanged = infoState.cfgChanged;

        // Copies vwRows times vwCols entries of each per-panel array, so a 3x4 wall copies 12.
        // Both the native and the managed arrays must hold at least that many.
        for(int i = 0;i < (infoState.vwRows*infoState.vwCols);i++)
        {
          tmpInfoState.panelState[i] = infoState.panelState[i];
          tmpInfoState.logicPortIndex[i] = infoState.logicPortIndex[i];
          tmpInfoState.logicPortState[i] = infoState.logicPortState[i];
        }
      }

      return tmpInfoState;

    }
  }
}
