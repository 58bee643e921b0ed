using WinVWInsideSdkIF_pelvilia;

namespace VWSDK
{
    #region define constant

    /// <summary>
    /// Server results (SMIVW_STATE in VWInside.h). 0 is success; the others take the
    /// VWSDKError.VW_RETURN number of the same meaning.
    /// </summary>
    public enum STATE_CODE : int
    {
        SMIVW_STATE_SUCCESS = 0,                // SMIVW_SUCCESS
        SMIVW_STATE_OPERATION_FAIL = 1,         // SMIVW_UNKNOWN_ERROR
        SMIVW_STATE_PARAM_ERROR = 2,            // SMIVW_PARAMETER_ERROR
        SMIVW_STATE_SVR_DEVICE_NAME_NULL = 2,   // empty device name: a parameter error
        SMIVW_STATE_ALREADY_EXIST = 512,        // SMIVW_SERVER_ALREADY_EXIST
        SMIVW_STATE_NOT_EXIST = 513,            // SMIVW_SERVER_NOT_EXIST
        SMIVW_STATE_SVR_NAME_NULL = 514,        // SMIVW_SERVER_NOT_CONFIGURED (not registered)
        SMIVW_STATE_SVR_DEVICE_NA = 1541,       // SMIVW_DEVICE_NOT_IN_DB
    }

    /// <summary>
    /// Event numbers of the native callback; they are passed on to the APP unchanged, so each
    /// equals its Event.Notification code (2000s server, device and key; 2100s config).
    /// </summary>
    public class VideoWallEvtType
    {
        public enum MessageId : int
        {
            UNKNOWN = -1,
            CONNECTED = 2000,                   // SMIVW_EVENT_SERVER_CONNECT
            DISCONNECT = 2001,                  // SMIVW_EVENT_SERVER_DISCONNECT
            DEVICE_DISCONNECTED = 2006,         // SMIVW_EVENT_DEVICE_OFFLINE
            DEVICE_CONNECTED = 2007,            // SMIVW_EVENT_DEVICE_NORMAL
            DEVICE_ERROR = 2008,                // SMIVW_EVENT_DEVICE_ERROR
            KEY_DISCONNECTED = 2010,            // SMIVW_EVENT_KEY_OFFLINE
            KEY_DETECTED = 2011,                // SMIVW_EVENT_KEY_MATCH
            KEY_ERROR = 2012,                   // SMIVW_EVENT_KEY_NOT_MATCH
            SERVER_UNREGISTERED = 2014,         // SMIVW_EVENT_SERVER_UNREGISTER
            DEVICE_PARTIAL_CONNECTED = 2015,
            SERVICE_REREADY = 2016,
            SERVICE_RESTART = 2017,
            CHECK_CONNECT = 2018,
            CONFIG_CHANGED = 2100,              // SMIVW_EVENT_VWCFG_NOTSYNCED
            CONFIG_SYNCED = 2103,               // SMIVW_EVENT_CLIENT_SERVER_SYNC_END
        }
    }

    /// <summary>
    /// VideoWall results. They share the int channel with the native codes, so each takes the
    /// VWSDKError.VW_RETURN number of the same meaning.
    /// </summary>
    public enum SMIVW_ERROR_CODE : int
    {
        SMIVW_ERR_SUCCESS = 0,                          // SMIVW_SUCCESS
        SMIVW_ERR = 1,                                  // SMIVW_UNKNOWN_ERROR
        SMIVW_ERR_INVALID_ARG = 2,                      // SMIVW_PARAMETER_ERROR
        SMIVW_ERR_OS_VIEW_INPUT_SIZE_TOO_BIG = 21,      // SMIVW_INPUT_OVER_SIZE
        SMIVW_ERR_NO_SUCH_SHAPE = 521,                  // SMIVW_CANNOT_FIND_VW
        SMIVW_ERR_NO_INPUT = 536,                       // SMIVW_CANNOT_FIND_INPUT
        SMIVW_ERR_REGION_ALREADY_EXIST = 772,           // SMIVW_VW_ALREADY_EXIST
        SMIVW_ERR_CLONE_OPERATION_NOT_ALLOW = 779,      // SMIVW_VW_NO_AUTHORITY_TO_EDIT
        SMIVW_ERR_INVALID_REGION_INDEX = 1046,          // SMIVW_REGION_ID_OUT_OF_RANGE
    }

    /// <summary>
    /// Region limits. MAX_VWALL_NUMBER sizes VWall's per-region arrays, so it is the same number.
    /// </summary>
    public enum VWALL_LIMIT : int
    {
        INVALID_REGION = -1,
        MAX_VWALL_NUMBER = SDK_Consts.MAX_NUM_OF_REGIONS,
    }

    /// <summary>
    /// Shape results; 0 is success like the native API.
    /// </summary>
    public enum SOLLAVIK_VW_API_RESULT : int
    {
        API_SUCCESS_CODE = 0,
        API_FAIL_CODE = 1,                  // SMIVW_UNKNOWN_ERROR
        DATA_REGION_NOT_INTEREST = 14,      // SMIVW_PREVIEW_NODATA: no data for this region
        API_PREVIEW_BUF_OVERFLOW = 17,      // SMIVW_PREVIEW_BUFFER_TOO_SMALL
    }

    /// <summary>
    /// Region kinds, compared with the byte RegionProtoTypeInfo.regionType (as RegionType).
    /// </summary>
    public struct REGION_TYPE_ENUM
    {
        public const byte REGION_UET_PARENT = 0;
        public const byte REGION_UET_CHILD = 1;
    }

    /// <summary>
    /// Index of each bezel in PanelType.edgeArray.
    /// </summary>
    public enum LOCATION : int
    {
        LOCATION_LEFT = 0,
        LOCATION_TOP = 1,
        LOCATION_RIGHT = 2,
        LOCATION_BOTTOM = 3,
    }

    /// <summary>
    /// Region state as the server reports it (VW_CONST.VW_STATE_*).
    /// </summary>
    public enum SMIVW_STATUS_CODE : int
    {
        SMIVW_DEPLOYED = VW_CONST.VW_STATE_CREATED,
    }

    /// <summary>
    /// Input state (VW_CONST.VW_INPUT_STATE_*).
    /// </summary>
    public enum INPUT_STATUS_CODE : int
    {
        INPUT_STATUS_CONFIGURED = VW_CONST.VW_INPUT_STATE_CONFIGURED,
        INPUT_STATUS_READY = VW_CONST.VW_INPUT_STATE_CREATED,
    }

    /// <summary>
    /// Board type of a port (VPORT.boardType), numbered as BOARD_TYPE.
    /// </summary>
    public enum SMIVW_BOARD_TYPE_CS : int
    {
        SMIVW_BOARD_SOURCE = 1,         // Card_Type
        SMIVW_BOARD_SOURCE_PLUS = 2,    // Box_Type
    }

    #endregion
}
