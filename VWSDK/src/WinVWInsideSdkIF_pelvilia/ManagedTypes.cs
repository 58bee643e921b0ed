using System.Collections.Generic;
using System.Drawing;

namespace WinVWInsideSdkIF_pelvilia
{
    /// <summary>
    /// Managed counterparts of the native structs (PANEL_TYPE, VW_VIEW, VW_DEVICE, VW_VBOX,
    /// VW_VPORT, VW_PANEL_PORT_MAP, SMIVW_SVR_INFO, SMIVW_INFO, SHAPE_INFO_STATE). They are classes,
    /// so list entries are changed in place; SollavikVWAPI copies them field by field to and from
    /// the native structs.
    /// </summary>
    public class PANEL_INFO
    {
        public string panelModel;
        public int PanelWidth;
        public int PanelHeight;
        public int PhysicalWidth;
        public int PhysicalHeight;
        public double PanelSize;
        public int PanelBezelTop;
        public int PanelBezelBottom;
        public int PanelBezelLeft;
        public int PanelBezelRight;
    }

    /// <summary>
    /// State 0 means enabled and -1 disabled.
    /// </summary>
    public class REFERENCE_COORDINATE_INFO
    {
        public int Index;
        public int PointX;
        public int PointY;
        public int State;
        public string Description;
    }

    public class VIEW_INFO
    {
        public int DesktopWidth;
        public int DesktopHeight;
        public int ViewWidth;
        public int ViewHeight;
        public int ViewX;
        public int ViewY;
        public double Rotate;
        public bool P2P;
    }

    public class VDEVICE
    {
        public string devName;
        public List<VBOX> boxList = new List<VBOX>();
    }

    public class VBOX
    {
        public int groupID;
        public int boardType;
        public int activeIndex;
        public List<VPORT> portList = new List<VPORT>();
    }

    /// <summary>
    /// One physical output port. It gives splitRows × splitCols logical ports; mapState holds one
    /// bit per split, and regionIndex is the region that owns the port (-1 when free).
    /// </summary>
    public class VPORT
    {
        public int groupID;
        public int boardType;
        public int boxIndex;
        public int portInBoxIndex;
        public int HTotal;
        public int width;
        public int height;
        public int horizontal_sync_start;
        public int horizontal_sync_width;
        public char horizontal_sync_polarity;
        public int VTotal;
        public int vertical_sync_start;
        public int vertical_sync_height;
        public char vertical_sync_polarity;
        public int refreshRate;
        public double pixelClock;
        public int horizontal_frequency;
        public char clock_phase_polarity;
        public int splitRows;
        public int splitCols;
        public int state;
        public int mapState;
        public int regionIndex = -1;
        public byte[] EDID = new byte[256];
    }

    /// <summary>
    /// One panel-to-port map entry of a region; portIndex is the logical port index.
    /// </summary>
    public class PANEL_PORT_MAP
    {
        public int regionIndex;
        public int panelIndex;
        public int portIndex;
        public int boxIndex;
        public int portBoxIndex;
        public int splitIndex;

        public PANEL_PORT_MAP(int region, int panelIndex, int portIndex, int boxIndex, int portBoxIndex, int splitIndex)
        {
            this.regionIndex = region;
            this.panelIndex = panelIndex;
            this.portIndex = portIndex;
            this.boxIndex = boxIndex;
            this.portBoxIndex = portBoxIndex;
            this.splitIndex = splitIndex;
        }
    }

    /// <summary>
    /// Source and destination area of one panel. PanelPos.X is the panel's row and PanelPos.Y its
    /// column.
    /// </summary>
    public class PanelDisplayRegion
    {
        public RECTANGLE SrcArea;
        public RECTANGLE DstArea;
        public Point PanelPos;
    }

    /// <summary>
    /// regionType is 0 for a parent region and 1 for a child; parentRegionID is the parent of a
    /// child region. Both travel packed in VW_PANEL.protoType.
    /// </summary>
    public class RegionProtoTypeInfo
    {
        public byte regionType;
        public byte parentRegionID;
    }

    public class InputMapInfo
    {
        public string InputName;
        public OFFSET Inputoffset;
    }

    public class SMIVW_SVR_INFO_CS
    {
        public string ServerName;
        public string ComputerName;
        public string MacAddr;
        public string IpAddr;
        public string CfgName;
        public string devCfgName;
        public string Description;
        public string Password;
        public int svrSelected;
        public int vwSelected;
        public int state;
        public int deviceState;
        public int InitialFlag;
        public int VWServerDisplayPerformance;
        public List<SMIVW_INFO_CS> vwInfo = new List<SMIVW_INFO_CS>();
        public List<SMIVW_INPUT_INFO> vwInputInfo = new List<SMIVW_INPUT_INFO>();
        public List<SMIVW_OVERLAY_INFO> vwOverlayInfo = new List<SMIVW_OVERLAY_INFO>();
    }

    public class SMIVW_INFO_CS
    {
        public string vwServerName;
        public string vwName;
        public string vwDescription;
        public int regionIndex;
        public int state;
        public int runState;
        public long hVW;
    }

    public class SHAPE_INFO_STATE_CS
    {
        public int vwRows;
        public int vwCols;
        public int runtimeState;
        public int shapeRotation;
        public string panelModel;
        public bool panelRotate90;
        public bool cfgChanged;
        public int[] panelState = new int[VW_CONST.VW_SERVER_MAX_PANEL];
        public int[] logicPortIndex = new int[VW_CONST.VW_SERVER_MAX_PANEL];
        public int[] logicPortState = new int[VW_CONST.VW_SERVER_MAX_PANEL];
    }
}
