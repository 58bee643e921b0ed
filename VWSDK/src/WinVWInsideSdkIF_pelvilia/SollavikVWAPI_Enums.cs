namespace WinVWInsideSdkIF_pelvilia
{
  public partial class SollavikVWAPI
  {
    public enum enumConstant : int
    {
      // Server slots in SMIVW_SERVICE_INFO.vwSvrInfo.
      MAX_SERVICE_COUNT = VW_CONST.VW_CLUSTER_MAX_SERVER,
    }

    /// <summary>
    /// Whole device states, compared for equality with SMIVW_SVR_INFO.deviceState.
    /// </summary>
    public enum enumDeviceState : int
    {
      DEVICE_CONNECTED = VW_CONST.VW_DEVICE_STATE_CONNECTED,
      DEVICE_PARTIAL_CONNECTED = VW_CONST.VW_DEVICE_STATE_PARTRIAL_CONNECTED,
    }

    /// <summary>
    /// Single bits of SMIVW_SVR_INFO.deviceState; one state can carry several.
    /// </summary>
    public enum enumDeviceStateb : int
    {
      DEVICE_NOT_CONNECTED = VW_CONST.VW_DEVICE_STATE_DISCONNECTED,
      DEVICE_NOT_SUPPORT_USB2 = VW_CONST.VW_DEVICE_STATE_ON_U2,
      DEVICE_PARTIAL_CONNECTED = VW_CONST.VW_DEVICE_STATE_PARTRIAL_CONNECTED,
      DEVICE_BOARD_TYPE_NOT_MATCH = VW_CONST.VW_DEVICE_STATE_BOARD_TYPE_NOT_MATCH,
      DEVICE_GROUP_ID_NOT_MATCH = VW_CONST.VW_DEVICE_STATE_GROUPID_NOT_MATCH,
    }

    /// <summary>
    /// Single bits of a licence check result, the same as SMIVW_LICENSE_ERROR.
    /// </summary>
    public enum enumLicenseStateb : uint
    {
      EXCEEDED_MAX_PIXELS = SMIVW_LICENSE_ERROR.EXCEED_MAX_PIXELS,
      EXCEEDED_MAX_PANELS = SMIVW_LICENSE_ERROR.EXCEED_MAX_PENEL_NUM,
      EXCEEDED_MAX_PORTRESOLUTION = SMIVW_LICENSE_ERROR.EXCEED_MAX_PORT_RESOLUTION,
      KEY_TYPE_NOT_MATCH = SMIVW_LICENSE_ERROR.EXCEED_TYPE_NOTMATCH,
    }
  }

  /// <summary>
  /// Registers the event callback with the native library when constructed. The caller must keep
  /// the delegate alive for as long as events can arrive.
  /// </summary>
  public class SMIVW_EVENT_HANDLER
  {
    public SMIVW_EVENT_HANDLER(VWEventHandler handler)
    {
      SollavikVWAPI.RegisterEvtHandler(handler);
    }
  }
}
