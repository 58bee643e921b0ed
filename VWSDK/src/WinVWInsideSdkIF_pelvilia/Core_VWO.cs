/*
 * Declares the managed mirrors of native video-wall records and the callback signature used to
 * exchange them with unmanaged code. Every struct uses sequential layout with Pack = 1, so fields
 * sit back to back with no padding, and the native side has to use the same byte-packed layout.
 * Fixed-length text and arrays are embedded inline through ByValTStr and ByValArray.
 * VW_CONFIG_INFO instead reaches its variable-length lists through pointer and count pairs. Larger
 * records nest smaller ones: SMIVW_SERVICE_INFO, for example, holds fixed arrays of server, wall,
 * input and overlay records.
 */
using System;
using System.Runtime.InteropServices;

namespace WinVWInsideSdkIF_pelvilia
{
    /// <summary>
    /// pnlList is a fixed inline block of 128 ints, and the marshaler copies all 128 slots whatever
    /// pnlListCount says, so the managed array should be created with 128 elements before this
    /// struct is passed out.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PreviewSettings
    {
        public float w_scaling_factor;
        public float h_scaling_factor;
        public int CompressQuality;
        public RECTANGLE previewRectangle;
        public PreviewDataDirection dataflowdirection;
        /// <summary>
        /// PreviewType has an int underlying type, so this field takes four bytes in the packed
        /// layout.
        /// </summary>
        public PreviewType previewType;
        public int pnlListCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public int[] pnlList;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SHAPE_INFO_STATE
    {
        public int vwRows;
        public int vwCols;
        /// <summary>
        /// ByValTStr reserves 128 characters including the terminating null, so at most 127
        /// characters survive, and longer strings are truncated when marshaled out.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string panelModel;
        public int shapeRotation;
        /// <summary>
        /// U1 marshals the bool as a single byte; the default four-byte Win32 BOOL would shift
        /// runtimeState and every later offset by three bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool panelRotate;
        public int runtimeState;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public int[] panelState;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public int[] logicPortIndex;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public int[] logicPortState;
        /// <summary>
        /// Also one byte; as the last field, a wrong width here changes the total struct size
        /// rather than later offsets.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool cfgChanged;
    }

    /// <summary>
    /// Passed by reference to VWEventHandler. With Pack = 1, evtMsg starts at offset 4, so the
    /// struct is 8 bytes in a 32-bit process and 12 bytes in a 64-bit one, because IntPtr follows
    /// pointer width.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SMIVW_EVENT
    {
        public int evtNo;
        /// <summary>
        /// Only an address is carried; no text is copied when the event is marshaled, so the data
        /// behind it has to be read through Marshal methods.
        /// </summary>
        public IntPtr evtMsg;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SMIVW_INFO
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string vwServerName;
        /// <summary>
        /// Unlike the neighbouring names, this is raw bytes. All 128 are copied, trailing zeros
        /// included, and callers choose how to decode them.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] vwName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string vwCfgName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string vwDescription;
        public int regionIndex;
        public int state;
        public int runState;
        /// <summary>
        /// long is always eight bytes, unlike IntPtr, so this field keeps the same width and the
        /// struct keeps its offsets in 32- and 64-bit processes.
        /// </summary>
        public long hVW;
    }

    /// <summary>
    /// With one byte per character this is 128 + 256 + 128 + 4 + 4 = 520 bytes, the same size as
    /// SMIVW_OVERLAY_INFO.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SMIVW_INPUT_INFO
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string description;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string svrName;
        public int inputIndex;
        public int state;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SMIVW_LICENSE_INFO
    {
        public uint Max_pixels;
        public uint Max_numPanels;
        public uint Capabilities;
        public uint MaxPortResolution;
        public uint type;
        public uint apptype;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SMIVW_NAME_STR
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string nameStr;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SMIVW_OVERLAY_INFO
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string overlayname;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string overlaydescription;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string svrName;
        public int overlayIndex;
        public int state;
    }

    /// <summary>
    /// The array lengths 4, 16, 64 and 16 equal VW_CLUSTER_MAX_SERVER, VW_SERVICE_MAX_VW,
    /// VW_SERVICE_MAX_INPUT and VW_SERVICE_MAX_OVERLAY but are written as literals, so changing a
    /// constant does not resize this layout. With one byte per character the record is 20 + 256 +
    /// 4×852 + 16×660 + 64×520 + 16×520 = 55844 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SMIVW_SERVICE_INFO
    {
        public int Ver;
        public int numVW;
        public int numInput;
        public int numOverlay;
        public int svrSelected;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string clientid;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public SMIVW_SVR_INFO[] vwSvrInfo;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public SMIVW_INFO[] vwInfo;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public SMIVW_INPUT_INFO[] vwInputInfo;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public SMIVW_OVERLAY_INFO[] vwOverlayInfo;
    }

    /// <summary>
    /// Embeds 128 VW_VPORT records inline, each carrying its own 256-byte EDID block. portNums does
    /// not shorten what is marshaled, because every slot is always copied.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SMIVW_SVR_DEVICE_CFG
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string devCfgName;
        public int portNums;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public VW_VPORT[] vport;
    }

    /// <summary>
    /// With one byte per character: 128 + 128 + 32 + 32 + 128 + 128 + 256 bytes of text plus five
    /// ints gives 852 bytes, the per-server size used inside SMIVW_SERVICE_INFO.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SMIVW_SVR_INFO
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string vwServerName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string ComputerName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string MacAddr;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string IpAddr;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string vwCfgName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string vwDevcfgName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string svrDescription;
        public int vwSelected;
        public int state;
        public int deviceState;
        public int InitialFlag;
        public int VWServerDisplayPerformance;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SOLLAVIK_SVR_PANELTYPES_CFG
    {
        public int numPanelType;
        /// <summary>
        /// Twenty slots, matching VW_MAX_PANEL_TYPE; numPanelType sits beside them, but all twenty
        /// are copied.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public PANEL_TYPE[] panelTypeList;
    }

    // 回调函數
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void VWEventHandler(int h, ref SMIVW_EVENT e);

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VW_CONFIG_INFO
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string cfgName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string devName;
        public int cols;
        public int rows;
        public int numView;
        /// <summary>
        /// The pointer and count pairs keep this struct's size independent of the list lengths.
        /// Marshaling copies only the addresses, never the arrays they point to.
        /// </summary>
        public IntPtr pView;
        public int numVPort;
        public IntPtr pVport;
        public int numPanelType;
        public IntPtr pPanelType;
        public int numShapes;
        public int numPanel;
        public IntPtr pShape;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VW_DEVICE
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string devName;
        public int numBox;
        public int vBoxIndex;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VW_PANEL
    {
        public int shapeIndex;
        public int shapeRows;
        public int shapeCols;
        public int shapeViewIndex;
        public int typeIndx;
        public PANEL_POSITION pos;
        public PANEL_PORT_POS portMap;
        public int state;
        public int shapeRotate;
        public POINT shapeRotRefPoint;
        /// <summary>
        /// An IntPtr in the middle of the record, so every later VW_PANEL offset and the total size
        /// differ between 32- and 64-bit processes.
        /// </summary>
        public IntPtr gamma;
        public int panelIndex;
        /// <summary>
        /// Four slots, matching VW_PANEL_MAX_INPUT.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public INPUT_MAPPING[] InputMapCfg;
        public int protoType;
        public OFFSET panelSizeOffset;
        public PANEL_PHYSICAL_POSITION physicalPos;
        public int canvasWidth;
        public int canvasHeight;
        public float shapeWDPI;
        public float shapeHDPI;
        public float shapeOffsetX;
        public float shapeOffsetY;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VW_PANEL_PORT_MAP
    {
        public int panelIndex;
        public int portIndex;
        public int boxIndex;
        public int portBoxIndex;
        public int splitX;
        public int splitY;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VW_SHAPE
    {
        /// <summary>
        /// A four-byte count followed by 128 inline VW_PANEL records, matching VW_SERVER_MAX_PANEL.
        /// Both fields are private, so outside code cannot read or set them directly.
        /// </summary>
        private int numPanel;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        private VW_PANEL[] panel;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VW_VBOX
    {
        public int numVPort;
        public int vPortIndex;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VW_VIEW
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string name;
        public int width;
        public int height;
        /// <summary>
        /// With one byte per character and Pack = 1, this eight-byte double starts at offset 136
        /// (128 + 4 + 4) with no alignment padding.
        /// </summary>
        public double rotate;
        public int forceP2P;
        public int viewType;
        public RECTANGLE view;
        public int format;
        public int quality;
        public int status;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VW_VPORT
    {
        public int groupID;
        public int boardType;
        public int Box;
        public int Port;
        public int HTotal;
        public int realHTotal;
        public int hor;
        public int realHor;
        public int horizontal_sync_start;
        public int horizontal_sync_width;
        /// <summary>
        /// With the struct's default ANSI character set, a char marshals as one byte, so each
        /// polarity field here is a single byte between four-byte ints.
        /// </summary>
        public char horizontal_sync_polarity;
        public int VTotal;
        public int realVTotal;
        public int ver;
        public int realVer;
        public int vertical_sync_start;
        public int vertical_sync_height;
        public char vertical_sync_polarity;
        public int refreshRate;
        public int realRefreshRate;
        public double pixelClock;
        public double realPixelClock;
        public int horizontal_frequency;
        public char clock_phase_polarity;
        public int splitCol;
        public int splitRow;
        public int syncRegion;
        public int state;
        /// <summary>
        /// A fixed 256-byte block copied whole in both directions.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] EDID;
    }

}
