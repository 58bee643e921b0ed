/*
 * Names the numeric codes that the interop records and native calls exchange. The enums declare
 * explicit int or byte underlying types, so their width inside a packed struct is fixed. The
 * const-only structs group plain int, uint and string values. Some groups are ordered scales, such
 * as the wall lifecycle; others are powers of two that can be combined with bitwise OR. Several
 * sizes here repeat literal array lengths used in Core_VWO.
 */
namespace WinVWInsideSdkIF_pelvilia
{
    public enum PreviewType : int
    {
        preview_rectangle = 0,
        preview_panel = 1,
    }

    public enum RegionType : int
    {
        parentRegion = 0,
        childRegion = 1,
    }

    /// <summary>
    /// Its byte underlying type makes a field of this enum marshal as one byte, unlike the
    /// int-based enums here.
    /// </summary>
    public enum SUB_TYPE : byte
    {
        CONSOLE = 0,
        VIDEO_CARD = 1,
        CONFIGURE_TOOL = 2,
        LOCAL_ONLY = 3,
        REMOTE = 4,
    }

    public enum ShapeType : int
    {
        Shape_Matrix = 0,
        Shape_Art = 1,
        Shape_LED = 2,
        /// <summary>
        /// Art panels sit at their own positions on a full canvas input, so panel 0's source
        /// position says nothing of the input offset; this names Shape_Art in that sense.
        /// </summary>
        SHAPE_FULL_CANVAS = Shape_Art,
    }

    public enum SyncStatus : int
    {
        SW_SYNC = 0,
        HW_SYNC = 1,
    }

    public enum VENDOR_ID : byte
    {
        VENDOR_SOLLAVIK = 0,
    }

    public enum spolarity_t : int
    {
        POS = 0,
        NEG = 1,
    }

    /// <summary>
    /// The values are powers of two, so several failures fit in one value and can be tested with
    /// &amp;. For example, 1 | 4 = 5 sets both the pixel and the port-resolution bits, and
    /// LICENSE_MATCH is 0, the value with no bits set.
    /// </summary>
    public struct SMIVW_LICENSE_ERROR
    {
        public const uint LICENSE_MATCH = 0u;
        public const uint EXCEED_MAX_PIXELS = 1u;
        public const uint EXCEED_MAX_PENEL_NUM = 2u;
        public const uint EXCEED_MAX_PORT_RESOLUTION = 4u;
        public const uint EXCEED_TYPE_NOTMATCH = 8u;
    }

    public struct VW_CONST
    {
        /// <summary>
        /// These equal the 256, 128 and 32 SizeConst values of the text buffers in Core_VWO. Those
        /// are written as literals, so a change here has to be repeated there.
        /// </summary>
        public const int VW_MAX_STRING_LENGTH = 256;
        public const int VW_MAX_NAME_LENGTH = 128;
        public const int VW_NET_ADDR_LENGTH = 32;
        public const int VW_CLUSTER_MAX_SERVER = 4;
        public const int VW_SERVER_MAX_VW = 4;
        /// <summary>
        /// These match the SMIVW_SERVICE_INFO array lengths of 16 walls, 64 inputs and 16 overlays.
        /// </summary>
        public const int VW_SERVICE_MAX_VW = 16;
        public const int VW_SERVICE_MAX_INPUT = 64;
        public const int VW_SERVICE_MAX_OVERLAY = 16;
        /// <summary>
        /// This matches the 20-slot panelTypeList in SOLLAVIK_SVR_PANELTYPES_CFG.
        /// </summary>
        public const int VW_MAX_PANEL_TYPE = 20;
        public const int VW_MAX_VW_SHAPES = 4;
        /// <summary>
        /// This matches the 128 vport slots in SMIVW_SVR_DEVICE_CFG.
        /// </summary>
        public const int VW_SERVER_MAX_VPORT = 128;
        public const int VW_SERVER_MAX_HWBOX = 4;
        public const int VW_SERVER_MAX_INPUT = 16;
        public const int VW_SERVER_MAX_OVERLAY_CONTENT = 4;
        public const int VW_BOX_MAX_HWPORT = 16;
        /// <summary>
        /// This and the next value match the 128 panels in VW_SHAPE and the 4 InputMapCfg entries
        /// in VW_PANEL.
        /// </summary>
        public const int VW_SERVER_MAX_PANEL = 128;
        public const int VW_PANEL_MAX_INPUT = 4;
        public const int VW_PANELREGION_REGION_BASE = 4;
        public const int VW_PANELREGION_ID_BASE = 4;
        public const int VW_PORT_SPLIT_MAX_COL = 3;
        public const int VW_PORT_SPLIT_MAX_ROW = 3;
        /// <summary>
        /// The same PANEL_STATE and PORT_STATE numbers are repeated in VW_UI_CONST, so both copies
        /// have to stay equal.
        /// </summary>
        public const int PANEL_STATE_UNMAPPED = 0;
        public const int PANEL_STATE_MAPPED = 1;
        public const int PORT_STATE_DISABLED = 0;
        public const int PORT_STATE_AUTO = 1;
        public const int PORT_STATE_CONFIG_MODE = 2;
        public const int PORT_STATE_EDID = 3;
        public const int PORT_STATE_DETAIL_TIMING = 4;
        public const int VW_SVR_STATE_UNREGISTERED = 0;
        public const int VW_SVR_STATE_REGISTERED = 1;
        public const int VW_SVR_STATE_OFFLINE = 2;
        public const int VW_SVR_STATE_ONLINE = 3;
        public const int VW_SVR_STATE_DISCONNECTED = 4;
        public const int VW_SVR_STATE_CONNECTED = 5;
        /// <summary>
        /// Connected is 0 and the other values are distinct powers of two, so conditions can be
        /// combined; for example, 4 | 16 = 20 flags a partial connection together with a group ID
        /// mismatch.
        /// </summary>
        public const int VW_DEVICE_STATE_CONNECTED = 0;
        public const int VW_DEVICE_STATE_DISCONNECTED = 1;
        public const int VW_DEVICE_STATE_ON_U2 = 2;
        public const int VW_DEVICE_STATE_PARTRIAL_CONNECTED = 4;
        public const int VW_DEVICE_STATE_BOARD_TYPE_NOT_MATCH = 8;
        public const int VW_DEVICE_STATE_GROUPID_NOT_MATCH = 16;
        public const int VW_SVR_INITIAL_UNCOMPLETED = 0;
        public const int VW_SVR_INITIAL_INPROGRESS = 1;
        public const int VW_SVR_INITIAL_COMPLETED = 2;
        public const int VW_RUNTIME_MODE_HW = 0;
        public const int VW_RUNTIME_MODE_SIM = 1;
        /// <summary>
        /// The lifecycle codes rise from unconfigured (0) through configured, created, opened and
        /// running to closed (5).
        /// </summary>
        public const int VW_STATE_UNCONFIGURED = 0;
        public const int VW_STATE_CONFIGURED = 1;
        public const int VW_STATE_CREATED = 2;
        public const int VW_STATE_OPENED = 3;
        public const int VW_STATE_RUNNING = 4;
        public const int VW_STATE_CLOSED = 5;
        public const int VW_OVERLAY_CONTENT_STATE_UNCONFIGURED = 0;
        public const int VW_OVERLAY_CONTENT_STATE_CREATED = 1;
        public const int VW_OVERLAY_CONTENT_STATE_RUNNING = 2;
        public const int VW_INPUT_STATE_UNCONFIGURED = 0;
        public const int VW_INPUT_STATE_CONFIGURED = 1;
        public const int VW_INPUT_STATE_CREATED = 2;
        /// <summary>
        /// This is a separate scale from the lifecycle above: 0 means playing here but unconfigured
        /// there, so the field a value came from decides its meaning.
        /// </summary>
        public const int VW_STATE_RUN_PLAYING = 0;
        public const int VW_STATE_RUN_STOPPED = 1;
        public const int VW_STATE_RUN_PAUSED = 2;
        public const int VW_STATE_DATA_UNSYNCED = 0;
        public const int VW_STATE_DATA_SYNCED = 1;
        /// <summary>
        /// ALL is 15 = 1 | 2 | 4 | 8, the OR of the shape, device, panel and view bits below it.
        /// </summary>
        public const int VW_CFG_SYNC_TYPE_ALL = 15;
        public const int VW_CFG_SYNC_TYPE_SHAPE = 1;
        public const int VW_CFG_SYNC_TYPE_DEVICE = 2;
        public const int VW_CFG_SYNC_TYPE_PANEL = 4;
        public const int VW_CFG_SYNC_TYPE_VIEW = 8;
    }

    public struct VW_CONST_STRING
    {
        /// <summary>
        /// Each file name is paired with the version string that follows it.
        /// </summary>
        public const string VW_DEVICE_CONFIGURE_FILE_NAME = "VWDevCfg.txt";
        public const string VW_DEVICE_CONFIGURE_FILE_VERSION = "1.0";
        public const string VW_SHAPE_CONFIGURE_FILE_NAME = "VWShapeCfg.dsn";
        public const string VW_SHAPE_CONFIGURE_FILE_VERSION = "1.1";
        public const string VW_PANEL_TYPE_CFG_FILE_NAME = "PanelTypeCfg.txt";
        public const string VW_PANEL_TYPE_CFG_FILE_VERSION = "1.0";
    }

    public struct VW_INFO
    {
        /// <summary>
        /// Item codes 1 to 10 and target types 1 to 3 overlap in value, so an int alone does not
        /// say which group it belongs to.
        /// </summary>
        public const int ITEM_DEVICE_INFO = 1;
        public const int ITEM_DEVICE_BOX_INFO = 2;
        public const int ITEM_DEVICE_PORT_INFO = 3;
        public const int ITEM_VW_CFG_INFO = 4;
        public const int ITEM_VW_CFG_PORT_INFO = 5;
        public const int ITEM_VW_CFG_PANEL_INFO = 6;
        public const int ITEM_VW_CFG_VIEW_INFO = 7;
        public const int ITEM_VW_CFG_SHAPE_INFO = 8;
        public const int ITEM_VW_CFG_FILE_OPEN = 9;
        public const int ITEM_VW_CFG_FILE_CLOSE = 10;
        public const int ITEM_TARGET_TYPE_SVR = 1;
        public const int ITEM_TARGET_TYPE_FILE = 2;
        public const int ITEM_TARGET_TYPE_DB = 3;
    }

    public struct VW_LICENSE_CAP
    {
        /// <summary>
        /// BASIC is 0, meaning no capability bits; the rest are powers of two, so 1 | 2 | 8 = 11
        /// names rotation, port split and edge fusion together.
        /// </summary>
        public const int LICENSE_CAP_BASIC = 0;
        public const int LICENSE_CAP_ROTATION = 1;
        public const int LICENSE_CAP_PORT_SPLIT = 2;
        public const int LICENSE_CAP_BEZEL_REDUCTION = 4;
        public const int LICENSE_CAP_EDGE_FUSION = 8;
        public const int LICENSE_CAP_PIXEL_CORRECTION = 16;
        public const int LICENSE_CAP_V_ANTI_TEARING = 32;
    }

    public struct VW_UI_CONST
    {
        /// <summary>
        /// The image states form a plain 0 to 2 scale and are not combinable flags.
        /// </summary>
        public const int IMAGE_STATE_NORMAL = 0;
        public const int IMAGE_STATE_HIGHLIGHT = 1;
        public const int IMAGE_STATE_UNUSABLE = 2;
        public const int PANEL_STATE_UNMAPPED = 0;
        public const int PANEL_STATE_MAPPED = 1;
        public const int PORT_STATE_DISABLED = 0;
        public const int PORT_STATE_AUTO = 1;
        public const int PORT_STATE_CONFIG_MODE = 2;
        public const int PORT_STATE_EDID = 3;
        public const int PORT_STATE_DETAIL_TIMING = 4;
    }

}
