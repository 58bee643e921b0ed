using System;
using VWSDKError;

namespace VWSDK
{
    #region define constant

    public enum BOARD_TYPE
    {
        /// <summary>
        /// Starts at 1 so that 0 is not a valid board type; the numbers are meant to match
        /// WinVWInsideSdkIF_pelvilia.BOARD_TYPE (1 to 4).
        /// </summary>
        Card_Type = 1,   // Video Card (PCIe Gen2 board else) 
        Box_Type,        // HDMI Box (GMN1000)
        InstantView_Type,  // Display Card
        Dock_Type
          
    }

    //for product edition
    //WinVWInsideSdkIF.h re-define

    public enum SUB_TYPE : byte
    {
        CONSOLE = 0,    // Console
        VIDEO_CARD = 1, // VW Card
        CONFIGURE_TOOL = 2, // Configure tool
        LOCAL_ONLY = 3, // APP control just local PCIe VWCard
        REMOTE = 4      // APP control system remote by G10M
    }

    /// <summary>
    /// Duplicates WinVWInsideSdkIF_pelvilia.PRODUCT_TYPE; both must keep the same numbers.
    /// </summary>
    public enum PRODUCT_TYPE : byte
    {
        VIDEOWALL = 0,
        INSTANTVIEW = 1,
        DOCKING = 2
    }    

    #endregion    

}
