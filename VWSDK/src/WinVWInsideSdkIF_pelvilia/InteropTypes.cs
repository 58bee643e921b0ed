using System.Runtime.InteropServices;

namespace WinVWInsideSdkIF_pelvilia
{
    /// <summary>
    /// Every struct in this file uses Pack = 1 and is passed to the native library, by value or by
    /// reference; field order, types and sizes must match the native definitions byte for byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct RECTANGLE
    {
        public int x;
        public int y;
        public int width;
        public int height;

        public static bool operator ==(RECTANGLE a, RECTANGLE b)
        {
            return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
        }

        public static bool operator !=(RECTANGLE a, RECTANGLE b)
        {
            return !(a == b);
        }

        public void ZeroRect()
        {
            x = 0;
            y = 0;
            width = 0;
            height = 0;
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct OFFSET
    {
        public int offsetX;
        public int offsetY;

        public void Zero()
        {
            offsetX = 0;
            offsetY = 0;
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct SMIVW_OWNER
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string clientid;
        public int access;
    }

    /// <summary>
    /// MajorType, MinorType and SubType carry the INPUT_MAJOR_TYPE, INPUT_MINOR_TYPE and
    /// INPUT_SUB_TYPE numbers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct INPUT_TYPE
    {
        public int MajorType;
        public int MinorType;
        public int SubType;
        public int Flag;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct VW_INPUT_PARAM
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string sourceUrl;
        public int canvasWidth;
        public int canvasHeight;
        public int rotate;
        public int format;
        public int quality;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct OVERLAY_CONTENT_PARAM
    {
        public int contentFormat;
        public int contentWidth;
        public int contentHeight;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string contentUrl;
        public OVERLAY_DATA_UPDATE_TYPE dataUpdateType;
        public int updateInterval;
    }

    /// <summary>
    /// mapFlag is 1 while a region is mapped to the overlay at ovelayIndex, 0 otherwise.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct OVERLAY_MAPPING
    {
        public int mapFlag;
        public int ovelayIndex;

        public OVERLAY_MAPPING(bool mapped)
        {
            mapFlag = mapped ? 1 : 0;
            ovelayIndex = 0;
        }

        public void zero()
        {
            mapFlag = 0;
            ovelayIndex = 0;
        }
    }

    /// <summary>
    /// Four one-byte enums, 4 bytes in all, passed by value to initVWService.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct HOST_APPLICATION_TYPE
    {
        public VENDOR_ID vendorID;
        public PRODUCT_TYPE productType;
        public APP_TYPE appType;
        public SUB_TYPE subType;

        public void SetAppType(VENDOR_ID vendor, PRODUCT_TYPE product, APP_TYPE app, SUB_TYPE sub)
        {
            vendorID = vendor;
            productType = product;
            appType = app;
            subType = sub;
        }
    }

    /// <summary>
    /// Input state kept by VWInputManager. STATE_READY must stay 0, because it is also passed to
    /// VWall.setPortMapState, where 0 releases the port.
    /// </summary>
    public enum StreamState : int
    {
        STATE_READY = 0,
        STATE_DEFINED = 1,
        STATE_MAPPED = 2,
        STATE_STOPED = 3,
    }

    public struct SDK_Consts
    {
        /// <summary>
        /// Regions (shapes) per wall, the same as VW_CONST.VW_MAX_VW_SHAPES. VWall's array
        /// initializers hold exactly 4 entries, so this must stay 4.
        /// </summary>
        public const int MAX_NUM_OF_REGIONS = 4;
    }
}
