/*
 * Declares enums and structs whose memory layout must match the native SDK types so they can be
 * marshalled across P/Invoke. Most structs use Sequential layout with Pack = 1, which places
 * fields back to back with no padding. The default Ansi character set then marshals a char as one
 * byte, so ChipPnpInfo takes 1 + 4 + 4 + 4 = 13 bytes. Each enum states its underlying type, byte
 * or int, so an enum field has the same width as its native counterpart. Structs without a
 * StructLayout attribute still lay out sequentially but with default packing.
 */
using System.Runtime.InteropServices;

namespace WinVWInsideSdkIF_pelvilia
{
    public enum APP_TYPE : byte
    {
        APPS = 0,
        TOOLS = 1
    }

    /// <summary>
    /// Numbered explicitly from 1 to 4, so 0 is not a member. VWSDK.BOARD_TYPE has to keep the same
    /// numbers.
    /// </summary>
    public enum BOARD_TYPE : int
    {
        Card_Type = 1,
        Box_Type = 2,
        InstantView_Type = 3,
        Dock_Type = 4
    }

    public enum PRODUCT_TYPE : byte
    {
        VIDEOWALL = 0,
        INSTANTVIEW = 1,
        DOCKING = 2
    }

    /// <summary>
    /// Has the same 0 to 2 values as IDTypeEnum, so a value can be cast between the two enums
    /// without losing its meaning.
    /// </summary>
    public enum DisplayType : int
    {
        LOGO = 0,
        PORT_LOGICAL_ID = 1,
        PORT_HW_ID = 2
    }

    public enum IDTypeEnum : int
    {
        Logo = 0,
        LogicalID = 1,
        HWID = 2
    }

    public enum INPUT_CONTENT_LAYER : int
    {
        CONTENT_LAYER_GRAPHIC = 0,
        CONTENT_LAYER_OVERLAY = 1
    }

    public enum INPUT_MAJOR_TYPE : int
    {
        OS_Source = 0,
        API_Source = 1,
        Video_Image_Source = 2,
        Picture_Image_Source = 3
    }

    public enum INPUT_MINOR_TYPE : int
    {
        Desktop_View = 0,
        Picture_Image = 1,
        Network_Stream = 2
    }

    public enum INPUT_SUB_TYPE : int
    {
        RGB = 0,
        JPEG = 1,
        MPEG = 2,
        H264 = 3
    }

    public enum OVERLAY_DATA_UPDATE_TYPE : int
    {
        OverlaySource_Cache = 0,
        OverlaySource_Runtime = 1
    }

    public enum PreviewDataDirection : int
    {
        data_only_to_hw = 0,
        data_only_to_client = 1,
        data_to_hw_and_client = 2
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ChipPnpInfo
    {
        /// <summary>
        /// With Pack = 1 this one-byte field leaves boxID at offset 1 instead of offset 4.
        /// </summary>
        private char pnpStatus;
        private int boxID;
        private int portInitialNumber;
        private int portNums;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PortPnpInfo
    {
        private char pnpStatus;
        private int boxID;
        private int portID;
    }

    /// <summary>
    /// Has no layout attribute, but its three ints need no padding, so it still occupies 12 bytes.
    /// </summary>
    public struct EVT_MSG_PANEL_CONNECT
    {
        public int panelNo;
        public int portNo;
        public int state;
    }

    /// <summary>
    /// Eleven uints with no padding give a fixed size of 44 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FONT_INFO
    {
        public uint isNeedBackground;
        public uint Background_color;
        public uint Font_size;
        public uint Font_Spacing;
        public uint Font_color_y;
        public uint Font_color_u;
        public uint Font_color_v;
        public uint Start_x;
        public uint Start_y;
        public uint Char_size;
        public uint FontLib_index;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct INPUT_MAPPING
    {
        public int mapFlag;
        public int inputIndex;
        public int forceP2P;
        public RECTANGLE destRect;
        public RECTANGLE sourceRect;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct InputSourceParam
    {
        public int ImageSrcWidth;
        public int ImageSrcHeight;
        public int ImageSrcFormat;
        public int ImageDstStartX;
        public int ImageDstStartY;
        public int ImageDstWidth;
        public int ImageDstHeight;
        public int ImageRefreshRate;
        public int ImageSize;
        public int ImageType;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PANEL_EDGE
    {
        public int top;
        public int bottom;
        public int left;
        public int right;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PANEL_POSITION
    {
        public int x;
        public int y;
        public int angle;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PANEL_INFO_PARAM
    {
        /// <summary>
        /// Twelve bytes of position followed by a four-byte typeindex give 16 bytes in total.
        /// </summary>
        public PANEL_POSITION pos;
        public int typeindex;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PANEL_PHYSICAL_POSITION
    {
        /// <summary>
        /// Marshals as a fixed 128-character Ansi buffer inside the struct. A longer string is cut
        /// to 127 characters plus a terminator, and the whole struct takes 128 + 7 × 4 = 156 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string panelModel;
        public int PointType;
        public int PointX;
        public int PointY;
        public int RotateDegree;
        public int RefPointX;
        public int RefPointY;
        public int layer;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PANEL_PORT_POS
    {
        public int boxIndex;
        public int portInboxIndex;
        public int portLogicalIndex;
        public int splitX;
        public int splitY;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PANEL_TYPE
    {
        /// <summary>
        /// A ByValArray needs an array of exactly 128 bytes when the struct is marshalled to native
        /// code, otherwise marshalling throws. The struct totals 128 + 5 × 4 + 16 = 164 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] model;
        public int width;
        public int height;
        public int physicalWidth;
        public int physicalHeight;
        public int DPI;
        public PANEL_EDGE edge;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct POINT
    {
        public int x;
        public int y;
    }

    /// <summary>
    /// Two bytes with no layout attribute; default alignment for bytes adds no padding.
    /// </summary>
    public struct PORT_ID
    {
        public byte nBoxID;
        public byte nPortID;
    }

    /// <summary>
    /// Uses default packing, so the 4-byte dataLen, the 2-byte PortID and the 1-byte flag add up to
    /// 7 bytes, which is padded to 8.
    /// </summary>
    public struct PORT_IMAGE_DATA_HEADER
    {
        public int dataLen;
        public PORT_ID PortID;
        public byte Rectangle_Division_Flag;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PanelDataHeader
    {
        public int panelIndex;
        public int datalen;
    }
}
