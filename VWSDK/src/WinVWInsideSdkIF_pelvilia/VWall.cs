using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using ContentParser;

namespace WinVWInsideSdkIF_pelvilia
{
    public class VWall
    {
        /* CS version internal data structures. */
        public string svrName = null;   /* Current VW server name. */
        public string vwName = null;    /* Current VW name. */
        /* Current device config name. This is for device identification purpose
         * and has nothing to do with device needed to be configured on VW server. */
        public string cfgName = null;
        /// <summary>
        /// Loops below use numRegions, while the fixed-size arrays use MAX_NUM_OF_REGIONS.
        /// numRegions must not exceed that constant.
        /// </summary>
        public int numRegions = SDK_Consts.MAX_NUM_OF_REGIONS;     /* Number of regions. */
        /// <summary>
        /// -1 means no current region. The overloads without a region argument return a neutral
        /// value in that case instead of indexing.
        /// </summary>
        public int regionIndex = -1; /* Index of current region. */

        public int[] shapeRows = new int[SDK_Consts.MAX_NUM_OF_REGIONS];  /* Rows in current region. */
        public int[] shapeCols = new int[SDK_Consts.MAX_NUM_OF_REGIONS];  /* Columns in current region. */
        public ShapeType[] shapeType = new ShapeType[SDK_Consts.MAX_NUM_OF_REGIONS]; /* Region type. */
        public bool[] ShapePanelRotate90 = new bool[SDK_Consts.MAX_NUM_OF_REGIONS]; /* Panel rotation state. */
        /* Index into the panel type info list for current region. */
        public int[] ShapePanelTypeIndex = new int[SDK_Consts.MAX_NUM_OF_REGIONS] { -1, -1, -1, -1 };
        /* Array element indicating the viewInfo structure that
         * contains properties of current view. */
        public int[] ShapeViewIndex = new int[SDK_Consts.MAX_NUM_OF_REGIONS];
        public int[] ShapeRotateAngle = new int[SDK_Consts.MAX_NUM_OF_REGIONS]; /* Rotation state of region. */
        /* Region name. */
        public string[] vwRegionName = new string[SDK_Consts.MAX_NUM_OF_REGIONS];
        /* Panel type name. */
        public string[] shapePanelTypeModel = new string[SDK_Consts.MAX_NUM_OF_REGIONS];
        /* List of panel types for this VWall object. Each shape can have a
         * different type but not for different part of a shape. Just a shape
         * can not have two different types of panel at the same time for
         * diffirent regions. */
        public List<PANEL_INFO> panelTypes = new List<PANEL_INFO>();
        /* List of structures containing properties fo view. */
        public VIEW_INFO[] viewInfo = new VIEW_INFO[SDK_Consts.MAX_NUM_OF_REGIONS];
        /* Device to be configured on VW server. */
        public VDEVICE device = new VDEVICE();
        /* List of panels with physical position. This is needed for 
         * ShapeType "CustomerPanelDef". */
        public List<PANEL_PHYSICAL_POSITION>[] PanelInfoList = new List<PANEL_PHYSICAL_POSITION>[SDK_Consts.MAX_NUM_OF_REGIONS];
        /* Fields related to display canvas. */
        public int[] canvasWidth = new int[SDK_Consts.MAX_NUM_OF_REGIONS];
        public int[] canvasHeight = new int[SDK_Consts.MAX_NUM_OF_REGIONS];
        public float[] shapeWDPI = new float[SDK_Consts.MAX_NUM_OF_REGIONS] { 1.0f, 1.0f, 1.0f, 1.0f };
        public float[] shapeHDPI = new float[SDK_Consts.MAX_NUM_OF_REGIONS] { 1.0f, 1.0f, 1.0f, 1.0f };
        public PointF[] shapeOffsetOnCanvas = new PointF[SDK_Consts.MAX_NUM_OF_REGIONS];
        /* List of PanelDisplayRegion. The object contains the information of 
         * display area of each panel in the device. */
        public List<PanelDisplayRegion>[] PanelDisplayAreaList = new List<PanelDisplayRegion>[SDK_Consts.MAX_NUM_OF_REGIONS];

        /* List of maps between logical ports and panels. */
        public List<PANEL_PORT_MAP>[] mapList = new List<PANEL_PORT_MAP>[SDK_Consts.MAX_NUM_OF_REGIONS];
        private void initMapLists()
        {
            for (int i = 0; i < SDK_Consts.MAX_NUM_OF_REGIONS; i++)
            {
                mapList[i] = new List<PANEL_PORT_MAP>();
                viewInfo[i] = new VIEW_INFO();
                ShapeViewIndex[i] = i;
            }
        }
        /* List of panels in current shape. */
        public List<VW_PANEL> shape = new List<VW_PANEL>();
        /* Input manager. */
        public VWInputManager InputMgr = new VWInputManager();
        /* List of mappings between inputs and regions. */
        public Dictionary<int, InputMapInfo> regionInputMapping = new Dictionary<int, InputMapInfo>();
        /* Overlay manager. */
        public VWOverlayManager OverlayMgr = new VWOverlayManager();
        /* List of maps between overlays and regions. */
        public OVERLAY_MAPPING[] regionOverlayMappingList = new OVERLAY_MAPPING[SDK_Consts.MAX_NUM_OF_REGIONS];
        /* List of PreviewSettings objects containing the preview configuration
         * setting of each region. */
        public PreviewSettings_CS[] previewSettingList = new PreviewSettings_CS[SDK_Consts.MAX_NUM_OF_REGIONS];
        private void initPreviewSettingsList()
        {
            for (int i = 0; i < SDK_Consts.MAX_NUM_OF_REGIONS; i++)
            {
                previewSettingList[i] = new PreviewSettings_CS(i);
            }
        }

        /* List of PreviewSettings objects containing the relation between 
        *  panelRegion and its preview config. */
        public Dictionary<int, PreviewSettings_CS> PanelRegionPreviewMap = new Dictionary<int, PreviewSettings_CS>();
        /* List of panelRegions. */
        public List<VW_PANEL> panelRegionList = new List<VW_PANEL>();
        private void initOverlayMappingList()
        {
            for (int i = 0; i < SDK_Consts.MAX_NUM_OF_REGIONS; i++)
            {
                regionOverlayMappingList[i] = new OVERLAY_MAPPING(false);
            }
        }
        //List of panelRegion combinations and its input maps.
        public Dictionary<int, OFFSET> panelRegionOffsetMapping = new Dictionary<int, OFFSET>();

        /* Device configuration file parser. */
        DeviceCfgParser cfgParser = new DeviceCfgParser();
        /* Device shape configuration file parser for special region type
         * like "Art". */
        ShapeCfgParser shapeParser = new ShapeCfgParser(VW_CONST_STRING.VW_SHAPE_CONFIGURE_FILE_NAME);

        /* Data structure to record prototype of regions. */
        public RegionProtoTypeInfo[] RegionTypeInfo = new RegionProtoTypeInfo[SDK_Consts.MAX_NUM_OF_REGIONS];

        private void initRegionCloneInfoList()
        {
            for (int i = 0; i < SDK_Consts.MAX_NUM_OF_REGIONS; i++)
            {
                RegionTypeInfo[i] = new RegionProtoTypeInfo();
            }
        }
        private void initPanelInfoList()
        {
            for (int i = 0; i < SDK_Consts.MAX_NUM_OF_REGIONS; i++)
            {
                PanelInfoList[i] = new List<PANEL_PHYSICAL_POSITION>();
            }
        }
        private void initPanelDisplayAreaList()
        {
            for (int i = 0; i < SDK_Consts.MAX_NUM_OF_REGIONS; i++)
            {
                PanelDisplayAreaList[i] = new List<PanelDisplayRegion>();
            }
        }

        public VWall()
        {
            // All per-region lists and objects are created here, so every slot below
            // MAX_NUM_OF_REGIONS is non-null before use.
            initMapLists();
            initPreviewSettingsList();
            initOverlayMappingList();
            initRegionCloneInfoList();
            initPanelInfoList();
            initPanelDisplayAreaList();
            for (int i = 0; i < SDK_Consts.MAX_NUM_OF_REGIONS; i++)
            {
                // Names and models start as empty strings, not null, so comparisons by name work
                // on unused regions.
                vwRegionName[i] = string.Empty;
                shapePanelTypeModel[i] = string.Empty;
            }
        }
        public VWall(string serverName)
        {
            this.svrName = serverName;
            initMapLists();
            initPreviewSettingsList();
            initOverlayMappingList();
            initRegionCloneInfoList();
            initPanelInfoList();
            initPanelDisplayAreaList();
            for (int i = 0; i < SDK_Consts.MAX_NUM_OF_REGIONS; i++)
            {
                vwRegionName[i] = string.Empty;
                shapePanelTypeModel[i] = string.Empty;
            }
        }

        /// <summary>
        /// Shared lock object for callers that touch this wall from more than one thread. The
        /// methods of this class do not take it themselves.
        /// </summary>
        public readonly object _lock = new object();

        /*************************************************
        Function: updateShapeName
        Description: Update name of specific region
        Input: int region
        Input: string nameString
        Output: Null
        Return: Null
        Others: update
        *************************************************/
        public void updateShapeName(int region, string name)
        {
            this.vwRegionName[region] = name;
        }
        /*************************************************
        Function: SetShapeType
        Description: Set the shape type of specifc region
        Input: int region
        Input: ShapeType type
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void SetShapeType(int region, ShapeType type)
        {
            // Out-of-range regions are ignored without error.
            if (region < 0 || region >= SDK_Consts.MAX_NUM_OF_REGIONS)
            {
                return;
            }
            shapeType[region] = type;
        }
        /*************************************************
        Function: getShapeType
        Description: Get the shape type of specifc region
        Input: int region
        Output: Null
        Return: ShapeType
        Others: Null
        *************************************************/

        public ShapeType getShapeType(int region)
        {
            if (region < 0 || region >= SDK_Consts.MAX_NUM_OF_REGIONS)
            {
                // An out-of-range region reads as a matrix region.
                return ShapeType.Shape_Matrix;
            }
            return shapeType[region];
        }
        /*************************************************
        Function: shapeRow
        Description: Get rows of specific region
        Input: int region
        Output: Null
        Return: int
        Others: Null
        *************************************************/

        public int shapeRow(int region)
        {
            return shapeRows[region];
        }
        /*************************************************
        Function: shapeRow
        Description: Get rows of current region
        Input: Null
        Output: Null
        Return: int
        Others: Null
        *************************************************/

        public int shapeRow()
        {
            if (regionIndex == -1)
            {
                return 0;
            }
            return shapeRows[regionIndex];
        }
        /*************************************************
        Function: shapeCol
        Description: Get columns of specific region
        Input: int region
        Output: Null
        Return: int
        Others: Null
        *************************************************/

        public int shapeCol(int region)
        {
            return shapeCols[region];
        }
        /*************************************************
        Function: shapeCol
        Description: Get columns of current region
        Input: Null
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int shapeCol()
        {
            if (regionIndex == -1)
            {
                return 0;
            }
            return shapeCols[regionIndex];
        }
        /*************************************************
        Function: shapeView
        Description: Get view of current region
        Input: Null
        Output: Null
        Return: VIEW_INFO
        Others: Null
        *************************************************/
        public VIEW_INFO shapeView()
        {
            if (regionIndex == -1)
            {
                return null;
            }
            return viewInfo[regionIndex];
        }
        /*************************************************
        Function: shapeView
        Description: Get view of specific region
        Input: int region
        Output: Null
        Return: VIEW_INFO
        Others: Null
        *************************************************/
        public VIEW_INFO shapeView(int region)
        {
            if (region == -1)
            {
                return null;
            }
            return viewInfo[region];
        }
        /*************************************************
        Function: shapeRotate
        Description: queru rotate of specific region
        Input: int region
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int shapeRotate(int region)
        {
            if (region == -1)
            {
                return 0;
            }
            return ShapeRotateAngle[region];
        }
        /*************************************************
        Function: shapeRotate
        Description: queru rotate of current region
        Input: Null
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int shapeRotate()
        {
            if (regionIndex == -1)
            {
                return 0;
            }
            return ShapeRotateAngle[regionIndex];
        }
        /*************************************************
        Function: shapePanelRot
        Description: queru Panel rotate of specific region
        Input: int region
        Output: Null
        Return: bool
        Others: Null
        *************************************************/
        public bool shapePanelRot(int region)
        {
            return ShapePanelRotate90[region];
        }
        /*************************************************
        Function: shapePanelRot
        Description: queru Panel rotate of current region
        Input: Null
        Output: Null
        Return: bool
        Others: Null
        *************************************************/
        public bool shapePanelRot()
        {
            if (regionIndex == -1)
            {
                return false;
            }
            return ShapePanelRotate90[regionIndex];
        }
        /*************************************************
        Function: ShapePanelTypeIdx
        Description: queru Panel type index of specific region
        Input: int region
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int ShapePanelTypeIdx(int region)
        {
            return ShapePanelTypeIndex[region];
        }
        /*************************************************
        Function: ShapePanelTypeIdx
        Description: queru Panel type index of current region
        Input: Null
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int ShapePanelTypeIdx()
        {
            if (regionIndex == -1)
            {
                return -1;
            }
            return ShapePanelTypeIndex[regionIndex];
        }
        /*************************************************
        Function: ShapeViewIdx
        Description: queru viewInfo index of specific region
        Input: int region
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int ShapeViewIdx(int region)
        {
            return ShapeViewIndex[region];
        }
        /*************************************************
        Function: ShapeViewIdx
        Description: queru viewInfo index of current region
        Input: Null
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int ShapeViewIdx()
        {
            if (regionIndex == -1)
            {
                return -1;
            }
            return ShapeViewIndex[regionIndex];
        }
        /*************************************************
        Function: CalRegionPhysicalSize
        Description: calculate physical bounding rectangle of region
        Input: List<PANEL_INFO> PanelTypeList
        Input: List<PANEL_PHYSICAL_POSITION> PanelInfoList
        Output: ref RectangleF RegionRect
        Return: Null
        Others: Null
        *************************************************/
        void CalRegionPhysicalSize(List<PANEL_INFO> PanelTypeList, List<PANEL_PHYSICAL_POSITION> PanelInfoList, ref RectangleF RegionRect)
        {
            // The starting extremes are replaced by the corners of the first panel whose model is
            // found. Panels with an unknown model add nothing to the bounding box.
            float minXCoordinate = 10000, minYCoordinate = 10000, maxXCoordinate = -10000, maxYCoordinate = -10000;
            foreach (PANEL_PHYSICAL_POSITION panel in PanelInfoList)
            {
                // The panel size comes from the type list by model name.
                PANEL_INFO panelType = PanelTypeList.Find(e => e.panelModel == panel.panelModel);
                if (panelType != null)
                {
                    int panelWidth = panelType.PhysicalWidth, panelHeigth = panelType.PhysicalHeight;
                    int panelRotate = panel.RotateDegree;

                    PointF panelCenter = new PointF(panel.PointX, panel.PointY);

                    // Half sizes use integer division before the float subtraction. An odd width
                    // of 1921 gives an offset of 960, not 960.5.
                    RectangleF panelPhysicalRect = new RectangleF(panelCenter.X - panelWidth / 2, panelCenter.Y - panelHeigth / 2,
                        panelWidth, panelHeigth);
                    // All four corners are rotated about the panel centre, so a tilted panel
                    // widens the bounding box. A 100×50 panel turned 90 degrees spans 50 in X and
                    // 100 in Y.
                    PointF point_LT = CalculateRotatePoint(new PointF(panelPhysicalRect.Left, panelPhysicalRect.Top), panelCenter, panelRotate);
                    PointF point_RT = CalculateRotatePoint(new PointF(panelPhysicalRect.Right, panelPhysicalRect.Top), panelCenter, panelRotate);
                    PointF point_LB = CalculateRotatePoint(new PointF(panelPhysicalRect.Left, panelPhysicalRect.Bottom), panelCenter, panelRotate);
                    PointF point_RB = CalculateRotatePoint(new PointF(panelPhysicalRect.Right, panelPhysicalRect.Bottom), panelCenter, panelRotate);

                    minXCoordinate = Math.Min(Math.Min(Math.Min(Math.Min(point_LT.X, point_RT.X), point_LB.X), point_RB.X), minXCoordinate);
                    minYCoordinate = Math.Min(Math.Min(Math.Min(Math.Min(point_LT.Y, point_RT.Y), point_LB.Y), point_RB.Y), minYCoordinate);
                    maxXCoordinate = Math.Max(Math.Max(Math.Max(Math.Max(point_LT.X, point_RT.X), point_LB.X), point_RB.X), maxXCoordinate);
                    maxYCoordinate = Math.Max(Math.Max(Math.Max(Math.Max(point_LT.Y, point_RT.Y), point_LB.Y), point_RB.Y), maxYCoordinate);

                }
            }

            RegionRect.X = minXCoordinate;
            RegionRect.Y = minYCoordinate;
            // Width and height are truncated to whole units; X and Y keep their fractions.
            RegionRect.Width = (Int32)(maxXCoordinate - minXCoordinate);
            RegionRect.Height = (Int32)(maxYCoordinate - minYCoordinate);
        }
        /*************************************************
        Function: CalculateRotatePoint
        Description: calculate rotated point
        Input: PointF originPoint,PointF centerPoint 
        Input: PointF centerPoint  
        Input: double angle
        Output: Null
        Return: PointF
        Others: Null
        *************************************************/
        PointF CalculateRotatePoint(PointF originPoint, PointF centerPoint, double angle)
        {
            // This is a standard 2D rotation about centerPoint by angle degrees. Rotating (1, 0)
            // about the origin by 90 degrees gives about (0, 1), give or take float rounding.
            double x = Math.Cos(D2R(angle)) * (originPoint.X - centerPoint.X) - Math.Sin(D2R(angle))
                    * (originPoint.Y - centerPoint.Y) + centerPoint.X;
            double y = Math.Sin(D2R(angle)) * (originPoint.X - centerPoint.X) + Math.Cos(D2R(angle))
                    * (originPoint.Y - centerPoint.Y) + centerPoint.Y;
            return new PointF((float)x, (float)y);
        }

        /*************************************************
        Function: D2R
        Description: D2R
        Input: double deg
        Output: Null
        Return: double
        Others: Null
        *************************************************/
        double D2R(double deg)
        {
            // Converts degrees to radians, for example 90 → π/2.
            return deg / 180.0 * Math.PI;
        }

        /*************************************************
        Function: ShapeWidth
        Description: query shape width
        Input: int region
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int ShapeWidth(int region)
        {
            if (region == -1)
            {
                return -1;
            }
            if (getShapeType(region) == ShapeType.Shape_Art)
            {
                RectangleF regionRect = new RectangleF();
                CalRegionPhysicalSize(panelTypes, PanelInfoList[region], ref regionRect);
                // The physical width is truncated to an integer before the DPI factor is applied,
                // and the product is truncated again.
                return (int)((int)regionRect.Width * shapeWDPI[region]);
            }
            PANEL_INFO pnlType = panelType(region);
            int panelWidth;
            if (pnlType != null)
            {
                // With the panels turned 90 degrees, a column is as wide as the panel is tall.
                if (shapePanelRot(region))
                {
                    panelWidth = pnlType.PanelHeight;
                }
                else
                {
                    panelWidth = pnlType.PanelWidth;
                }
            }
            else
            {
                // Without a resolvable panel type the width is 0, whatever the column count.
                panelWidth = 0;
            }
            return (panelWidth * shapeCol(region));
        }
        /*************************************************
        Function: ShapeHeight
        Description: query shape Height
        Input: int region
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int ShapeHeight(int region)
        {
            if (region == -1)
            {
                return -1;
            }
            if (getShapeType(region) == ShapeType.Shape_Art)
            {
                RectangleF regionRect = new RectangleF();
                CalRegionPhysicalSize(panelTypes, PanelInfoList[region], ref regionRect);
                return (int)((int)regionRect.Height * shapeHDPI[region]);
            }
            PANEL_INFO pnlType = panelType(region);
            int panelHeight;
            if (pnlType != null)
            {
                if (shapePanelRot(region))
                {
                    panelHeight = pnlType.PanelWidth;
                }
                else
                {
                    panelHeight = pnlType.PanelHeight;
                }
            }
            else
            {
                panelHeight = 0;
            }
            // The height is the panel height (or width, when rotated) times the row count. For
            // example, 1080 × 2 rows gives 2160.
            return (panelHeight * shapeRow(region));
        }

        /*************************************************
        Function: TotalPanels
        Description: query total panels
        Input: Null
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int TotalPanels()
        {
            int totalPanels = 0;

            for (int i = 0; i < numRegions; i++)
            {
                totalPanels += (shapeRows[i] * shapeCols[i]);
            }

            return totalPanels;
        }
        /*************************************************
        Function: panelType
        Description: query panel type of specific region
        Input: int region
        Output: Null
        Return: PANEL_INFO
        Others: Null
        *************************************************/
        public PANEL_INFO panelType(int region)
        {
            // Returns null when the stored type index is unset (-1) or past the end of panelTypes.
            if (ShapePanelTypeIndex[region] < 0 || panelTypes.Count <= ShapePanelTypeIndex[region])
            {
                return null;
            }

            return panelTypes[ShapePanelTypeIndex[region]];
        }
        /*************************************************
        Function: getPanelTypeByIndex
        Description: query panel type of specific region 
                             by typeIndex
        Input: int typeIndex
        Output: Null
        Return: PANEL_INFO
        Others: Null
        *************************************************/
        public PANEL_INFO getPanelTypeByIndex(int typeIndex)
        {
            if (typeIndex < 0 || typeIndex >= panelTypes.Count)
            {
                return null;
            }
            return panelTypes[typeIndex];
        }
        /*************************************************
        Function: getPanelTypeByName
        Description: query panel type of specific region 
                               by panelModel name
        Input: string panelModel
        Output: Null
        Return: PANEL_INFO
        Others: Null
        *************************************************/
        public PANEL_INFO getPanelTypeByName(string panelModel)
        {
            if (panelModel == null)
            {
                return null;
            }
            foreach (PANEL_INFO panelType in panelTypes)
            {
                if (panelType.panelModel == panelModel)
                {
                    return panelType;
                }
            }
            return null;
        }
        /*************************************************
        Function: panelType
        Description: query panel type of current region 
        Input: Null
        Output: Null
        Return: PANEL_INFO
        Others: Null
        *************************************************/
        public PANEL_INFO panelType()
        {
            // Returns null when the current region's type index is unset (-1).
            if (panelTypes.Count == 0 ||
                    regionIndex == -1 || ShapePanelTypeIndex[regionIndex] < 0)
            {
                return null;
            }

            return panelTypes[ShapePanelTypeIndex[regionIndex]];
        }
        /*************************************************
        Function: isPanelTypeExist
        Description: check if PanelType Exist
        Input: int panelW
        Input: int panelH
        Output: Null
        Return: bool
        Others: Null
        *************************************************/
        public bool isPanelTypeExist(int panelW, int panelH)
        {
            foreach (PANEL_INFO panelType in panelTypes)
            {
                if (panelType.PanelWidth == panelW &&
                    panelType.PanelHeight == panelH)
                {
                    return true;
                }
            }

            return false;
        }
        /*************************************************
        Function: isPanelTypeExist
        Description: check if PanelType Exist
        Input: string panelModel
        Output: Null
        Return: bool
        Others: Null
        *************************************************/
        public bool isPanelTypeExist(string panelModel)
        {
            if (panelModel == null)
            {
                return false;
            }
            foreach (PANEL_INFO panelType in panelTypes)
            {
                if (panelType.panelModel == panelModel)
                {
                    return true;
                }
            }

            return false;
        }
        /*************************************************
        Function: shapePanelModel
        Description: query shapePanelModel of specefic region
        Input: int region
        Output: Null
        Return: string
        Others: Null
        *************************************************/
        public string shapePanelModel(int region)
        {
            if (region == -1)
            {
                return string.Empty;
            }
            return shapePanelTypeModel[region];
        }
        /*************************************************
        Function: getMaxCols
        Description: query MaxCols of current region
        Input: int totalPanels
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int getMaxCols(int totalPanels)
        {
            if (regionIndex == -1)
            {
                return 0;
            }
            int panels = totalPanels;

            /* Calulate total panels of other region(s) */
            for (int i = 0; i < numRegions; i++)
            {
                if (i != regionIndex)
                {
                    /* Deduct panels from other region(s). */
                    panels -= (shapeCols[i] * shapeRows[i]);
                }
            }

            // The panels left for this region are divided by its row count. For example, with 20
            // in total, another region of 2×3 = 6 and 2 rows here, the maximum is (20 − 6) / 2 = 7
            // columns.
            if (panels > 0)
            {
                // With no rows set yet, every remaining panel could go into a single row.
                if (shapeRows[regionIndex] == 0)
                {
                    return panels;
                }
                else
                {
                    return (panels / shapeRows[regionIndex]);
                }
            }

            return 0;
        }
        /*************************************************
        Function: getMaxRows
        Description: Get MaxRows of current region
        Input: int totalPanels
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int getMaxRows(int totalPanels)
        {
            if (regionIndex == -1)
            {
                return 0;
            }
            int panels = totalPanels;

            /* Calulate total panels of other region(s) */
            for (int i = 0; i < numRegions; i++)
            {
                if (i != regionIndex)
                {
                    /* Deduct panels from other region(s). */
                    panels -= (shapeCols[i] * shapeRows[i]);
                }
            }

            // Same as getMaxCols with rows and columns swapped. With 14 panels left and 7 columns,
            // the maximum is 2 rows.
            if (panels > 0)
            {
                if (shapeCols[regionIndex] == 0)
                {
                    return panels;
                }
                else
                {
                    return (panels / shapeCols[regionIndex]);
                }
            }

            return 0;
        }

        /*************************************************
        Function: addPanelType
        Description: Update the panel of specefic region
        Input: PANEL_INFO pnlType
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int addPanelType(PANEL_INFO pnlType)
        {
            if (pnlType == null)
            {
                return -1;
            }
            for (int i = 0; i < panelTypes.Count; i++)
            {
                // Types are keyed by model name. A second type with the same model replaces the
                // first and keeps its index, so regions that point at it see the new values.
                if (pnlType.panelModel == panelTypes[i].panelModel)
                {
                    panelTypes[i] = pnlType;
                    return i;
                }
            }

            panelTypes.Add(pnlType);

            // A new type goes to the end; its index is returned for ShapePanelTypeIndex.
            return (panelTypes.Count - 1);
        }
        /*************************************************
        Function: updateShapePanelModel
        Description: Update the panel of current
        Input: PANEL_INFO pnlType
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void updateShapePanelModel(PANEL_INFO pnlType)
        {
            if (regionIndex == -1)
            {
                return;
            }
            // A null type stores -1 as the region's type index.
            ShapePanelTypeIndex[regionIndex] = addPanelType(pnlType);
        }
        /*************************************************
        Function: updateShapeMode
        Description: Update the panel of specefic region
        Input: int region
        Input: PANEL_INFO pnlType
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void updateShapeMode(int region, PANEL_INFO pnlType)
        {
            if (region == -1)
            {
                return;
            }
            ShapePanelTypeIndex[region] = addPanelType(pnlType);
        }
        /*************************************************
        Function: getShapePanelModel
        Description: Query  shapePanelModel of its current region
        Input: Null
        Output: Null
        Return: string
        Others: Null
        *************************************************/
        public string getShapePanelModel()
        {
            if (panelTypes.Count == 0 || regionIndex == -1 || ShapePanelTypeIndex[regionIndex] < 0)
            {
                return string.Empty;
            }
            return panelTypes[ShapePanelTypeIndex[regionIndex]].panelModel;
        }
        /*************************************************
        Function: getShapePanelModel
        Description: Query  shapePanelModel of specefic region
        Input: int region
        Output: Null
        Return: string
        Others: Null
        *************************************************/
        public string getShapePanelModel(int region)
        {
            if (panelTypes.Count == 0 || region == -1 || ShapePanelTypeIndex[region] < 0)
            {
                return string.Empty;
            }
            return panelTypes[ShapePanelTypeIndex[region]].panelModel;
        }
        /*************************************************
        Function: getPanelModelIndex
        Description: Query  getPanelModelIndex of specefic model
        Input: string model
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int getPanelModelIndex(string model)
        {
            for (int i = 0; i < panelTypes.Count; i++)
            {
                if (panelTypes[i].panelModel == model)
                {
                    return i;
                }
            }
            return -1;
        }
        /*************************************************
        Function: getNumPanelModels
        Description: Query the number of PanelModels that has been set
        Input: Null
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int getNumPanelModels()
        {
            return panelTypes.Count;
        }
        /*************************************************
        Function: getNumViews
        Description: Query the number of viRegionews that has been set
        Input: Null
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int getNumViews()
        {
            return numRegions;
        }

        /*************************************************
        Function: calculateViewDimensions
        Description: calculate desktop dimensions of current view
        Input: Null
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void calculateViewDimensions()
        {
            if (regionIndex == -1)
            {
                return;
            }

            PANEL_INFO pnlType = panelType();

            /* Calculate View dimensions in P2P case. */
            if (viewInfo[regionIndex].P2P)
            {
                if (ShapePanelRotate90[regionIndex])
                {
                    viewInfo[regionIndex].ViewWidth = shapeCols[regionIndex] * pnlType.PanelHeight;
                    viewInfo[regionIndex].ViewHeight = shapeRows[regionIndex] * pnlType.PanelWidth;
                }
                else
                {
                    viewInfo[regionIndex].ViewWidth = shapeCols[regionIndex] * pnlType.PanelWidth;
                    viewInfo[regionIndex].ViewHeight = shapeRows[regionIndex] * pnlType.PanelHeight;
                }
            }

            double halfWidth = viewInfo[regionIndex].ViewWidth / 2;
            double halfHeight = viewInfo[regionIndex].ViewHeight / 2;
            double halfDiagonal = Math.Sqrt(halfWidth * halfWidth + halfHeight * halfHeight);
            // The four view corners are rotated about the view centre by Rotate degrees. Their
            // axis-aligned bounding box becomes the desktop size.
            double cosTheta = Math.Cos(viewInfo[regionIndex].Rotate * 2 * Math.PI / 360);
            double sinTheta = Math.Sin(viewInfo[regionIndex].Rotate * 2 * Math.PI / 360);
            double x1 = -halfWidth * cosTheta - halfHeight * sinTheta;
            double y1 = -halfWidth * sinTheta + halfHeight * cosTheta;

            double x2 = halfWidth * cosTheta - halfHeight * sinTheta;
            double y2 = halfWidth * sinTheta + halfHeight * cosTheta;

            double x3 = halfWidth * cosTheta + halfHeight * sinTheta;
            double y3 = halfWidth * sinTheta - halfHeight * cosTheta;

            double x4 = -halfWidth * cosTheta + halfHeight * sinTheta;
            double y4 = -halfWidth * sinTheta - halfHeight * cosTheta;

            double minX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            double maxX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));

            double minY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            double maxY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

            // For example, a 1920×1080 view at 90 degrees gives a 1080×1920 desktop. At 45 degrees
            // each side is about (1920 + 1080)·0.707 ≈ 2121, truncated.
            viewInfo[regionIndex].DesktopWidth = (int)(maxX - minX);
            viewInfo[regionIndex].DesktopHeight = (int)(maxY - minY);

            // The current region is pointed back at its own view entry, undoing any view index
            // copied in by shapeClone.
            ShapeViewIndex[regionIndex] = regionIndex;
        }
        /*************************************************
        Function: shapeClone
        Description: clone shape settings from source region to destination region
        Input: int sourceRegion
        Input: int dstRegion
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int shapeClone(int sourceRegion, int dstRegion)
        {
            // Cloning a region onto itself or to or from -1 is refused with -1.
            if (sourceRegion == dstRegion ||
               sourceRegion == -1 || dstRegion == -1)
            {
                return -1;
            }
            shapeType[dstRegion] = shapeType[sourceRegion];
            shapeRows[dstRegion] = shapeRows[sourceRegion];
            shapeCols[dstRegion] = shapeCols[sourceRegion];
            // The destination shares the source's view index and panel type index instead of
            // getting its own.
            ShapeViewIndex[dstRegion] = ShapeViewIndex[sourceRegion];
            ShapePanelRotate90[dstRegion] = ShapePanelRotate90[sourceRegion];
            ShapeRotateAngle[dstRegion] = ShapeRotateAngle[sourceRegion];
            ShapePanelTypeIndex[dstRegion] = ShapePanelTypeIndex[sourceRegion];

            // Destination lists are cleared and refilled, so no stale positions or display areas
            // remain.
            PanelInfoList[dstRegion].Clear();
            for (int i = 0; i < PanelInfoList[sourceRegion].Count; i++)
            {
                PanelInfoList[dstRegion].Add(PanelInfoList[sourceRegion][i]);
            }

            canvasWidth[dstRegion] = canvasWidth[sourceRegion];
            canvasHeight[dstRegion] = canvasHeight[sourceRegion];
            shapeWDPI[dstRegion] = shapeWDPI[sourceRegion];
            shapeHDPI[dstRegion] = shapeHDPI[sourceRegion];
            shapeOffsetOnCanvas[dstRegion] = shapeOffsetOnCanvas[sourceRegion];

            PanelDisplayAreaList[dstRegion].Clear();
            for (int i = 0; i < PanelDisplayAreaList[sourceRegion].Count; i++)
            {
                PanelDisplayAreaList[dstRegion].Add(PanelDisplayAreaList[sourceRegion][i]);
            }
            return 0;
        }
        /*************************************************
        Function: clearRegion
        Description: clear specefic region
        Input: int region
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int clearRegion(int region)
        {
            if (region == -1)
            {
                return -1;
            }

            // Unlike the constructor, clearing sets the DPI factors to 0 and the panel type index
            // to 0. Art size calculations give 0 until they are set again.
            shapeType[region] = ShapeType.Shape_Matrix;
            shapeRows[region] = 0;
            shapeCols[region] = 0;
            ShapeViewIndex[region] = 0;
            ShapePanelRotate90[region] = false;
            ShapeRotateAngle[region] = 0;
            ShapePanelTypeIndex[region] = 0;
            vwRegionName[region] = string.Empty;
            canvasWidth[region] = 0;
            canvasHeight[region] = 0;
            shapeWDPI[region] = 0;
            shapeHDPI[region] = 0;
            shapeOffsetOnCanvas[region] = new PointF();
            PanelInfoList[region].Clear();
            PanelDisplayAreaList[region].Clear();

            return 0;
        }

        // Station UI使用
        /*************************************************
        Function: InitShape
        Description: Init the shape of specefic region and its panels
        Input: int region
        Input: List<PANEL_PHYSICAL_POSITION> PanelInfoList
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void InitShape(int region, List<PANEL_PHYSICAL_POSITION> PanelInfoList)
        {
            // The region's old panels are removed first, so calling this again rebuilds the region
            // instead of adding duplicates.
            ClearShape(region);

            /* Initialize shape based on rows,columns. */
            if (shapeRows[region] != 0 && shapeCols[region] != 0 && PanelInfoList.Count == 0)
            {
                int panelIndx = 0;
                for (int i = 0; i < shapeRows[region]; i++)
                {
                    for (int j = 0; j < shapeCols[region]; j++)
                    {
                        VW_PANEL panelShape = new VW_PANEL();
                        panelShape.typeIndx = ShapePanelTypeIndex[region];
                        panelShape.shapeRotate = ShapeRotateAngle[region];
                        panelShape.state = 0;
                        panelShape.panelIndex = panelIndx++;
                        // The prototype packs the parent region ID into the upper byte and the
                        // region type into the low byte. For example, parent 2 with type 1 gives
                        // (2 << 8) | 1 = 513.
                        panelShape.protoType = ((RegionTypeInfo[region].parentRegionID << 8) |
                                                  RegionTypeInfo[region].regionType);
                        int panelWidth = 0, panelHeight = 0;
                        // With the panels turned 90 degrees, each cell takes the panel's height as
                        // its width and its width as its height.
                        if (ShapePanelRotate90[region])
                        {
                            panelWidth = panelType(region).PanelHeight;
                            panelHeight = panelType(region).PanelWidth;
                        }
                        else
                        {
                            panelWidth = panelType(region).PanelWidth;
                            panelHeight = panelType(region).PanelHeight;
                        }

                        int regionWidth = panelWidth * shapeCols[region];
                        int regionHeight = panelHeight * shapeRows[region];
                        // Every panel of a matrix region shares one rotation reference point, the
                        // centre of the whole region. With 1920×1080 panels in 3 columns and 2
                        // rows, the region is 5760×2160 and the point is (2880, 1080).
                        panelShape.shapeRotRefPoint.x = regionWidth / 2;
                        panelShape.shapeRotRefPoint.y = regionHeight / 2;

                        // The panel position is its centre. With the numbers above, the panel at
                        // row 1, column 2 sits at x = 2·1920 + 960 = 4800 and y = 1·1080 + 540 =
                        // 1620.
                        panelShape.pos.x = j * panelWidth + panelWidth / 2;
                        panelShape.pos.y = i * panelHeight + panelHeight / 2;
                        if (ShapePanelRotate90[region])
                        {
                            panelShape.pos.angle = 90;
                        }
                        else
                        {
                            panelShape.pos.angle = 0;
                        }
                        panelShape.shapeIndex = region;
                        panelShape.shapeViewIndex = ShapeViewIndex[region];
                        panelShape.shapeCols = shapeCols[region];
                        panelShape.shapeRows = shapeRows[region];

                        shape.Add(panelShape);
                    }
                }
            }
            else if (shapeRows[region] == 0 && shapeCols[region] == 0 && PanelInfoList.Count != 0)
            {
                /* Initialize shape based on physical positions. */
                int panelIndex = 0;
                foreach (PANEL_PHYSICAL_POSITION panel in PanelInfoList)
                {
                    VW_PANEL panelShape = new VW_PANEL();
                    panelShape.shapeIndex = region;
                    // The type index is looked up by model name. A model not in panelTypes gives
                    // -1.
                    panelShape.typeIndx = getPanelModelIndex(panel.panelModel); /* Panel index. */
                    // Panels placed by physical position get no region-level rotation; each
                    // panel's own angle comes from RotateDegree.
                    panelShape.shapeRotate = 0;
                    panelShape.shapeViewIndex = ShapeViewIndex[region];
                    panelShape.state = 0;
                    panelShape.panelIndex = panelIndex++;
                    panelShape.protoType = ((RegionTypeInfo[region].parentRegionID << 8) |
                                                RegionTypeInfo[region].regionType);
                    // Physical coordinates are scaled by the region's DPI factors to get shape
                    // coordinates. For example, PointX 500 with shapeWDPI 0.5 gives x = 250.
                    panelShape.pos.x = (int)(panel.PointX * shapeWDPI[region]);
                    panelShape.pos.y = (int)(panel.PointY * shapeHDPI[region]);
                    panelShape.pos.angle = panel.RotateDegree;
                    panelShape.physicalPos = panel;
                    panelShape.canvasWidth = canvasWidth[region];
                    panelShape.canvasHeight = canvasHeight[region];
                    panelShape.shapeWDPI = shapeWDPI[region];
                    panelShape.shapeHDPI = shapeHDPI[region];
                    panelShape.shapeOffsetX = shapeOffsetOnCanvas[region].X;
                    panelShape.shapeOffsetY = shapeOffsetOnCanvas[region].Y;

                    shape.Add(panelShape);
                }
            }
        }
        /*************************************************
        Function: ClearShape
        Description: clear shape
        Input: int RegionID
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void ClearShape(int RegionID)
        {
            // Walking backwards keeps the indices of panels not yet visited valid while matching
            // ones are removed.
            for (int it = shape.Count - 1; it >= 0; it--)
            {
                if (shape[it].shapeIndex == RegionID)
                {
                    shape.Remove(shape[it]);
                }
            }
        }
        /*************************************************
        Function: generateShape
        Description: generateShape
        Input: Null
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void generateShape()
        {
            for (int i = 0; i < shape.Count; i++)
            {
                VW_PANEL panel = shape[i];
                // Each panel's shapeIndex is compared against every region below numRegions.
                // Panels of regions at or above numRegions keep their existing port and input
                // data.
                for (int j = 0; j < numRegions; j++)
                {
                    if (panel.shapeIndex == j)
                    {
                        // Four fresh input-mapping slots replace any earlier ones for every
                        // matched panel.
                        panel.InputMapCfg = new INPUT_MAPPING[VW_CONST.VW_PANEL_MAX_INPUT];
                        for (int x = 0; x < VW_CONST.VW_PANEL_MAX_INPUT; x++)
                        {
                            panel.InputMapCfg[x] = new INPUT_MAPPING();
                        }

                        panel.portMap.boxIndex = getPortBoxIndex(j, panel.panelIndex);
                        panel.portMap.portInboxIndex = getPortPhysicalIndex(j, panel.panelIndex);
                        int portLogicalIndex = getPortMapLogicalIndex(j, panel.panelIndex);
                        panel.portMap.portLogicalIndex = portLogicalIndex;
                        // A split position is looked up only for panels that have a logical port.
                        // Unmapped panels keep the split values they had before.
                        if (portLogicalIndex != -1)
                        {
                            getSplitXY(portLogicalIndex, getPortMapSplitIndex(j, panel.panelIndex),
                                     ref panel.portMap.splitX, ref panel.portMap.splitY);
                        }
                    }
                }
                // This write-back keeps the list entry in step if VW_PANEL is a value type.
                shape[i] = panel;
            }
        }
        /*************************************************
        Function: shapePanelCount
        Description: shapePanelCount of specefic region
        Input: int region
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int shapePanelCount(int region)
        {
            int count = 0;
            for (int i = 0; i < shape.Count; i++)
            {
                if (shape[i].shapeIndex == region)
                {
                    count++;
                }
            }
            return count;
        }
        /*************************************************
        Function: shapePanels
        Description: Get the number of panels of specefic region
        Input: int region
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int shapePanels(int region)
        {
            if (region == -1)
            {
                return -1;
            }
            // Art regions count their physical positions; all other types count rows × columns.
            if (getShapeType(region) == ShapeType.Shape_Art)
            {
                return PanelInfoList[region].Count;
            }
            else
            {
                return shapeRow(region) * shapeCol(region);
            }
        }
        /*************************************************
        Function: shapePanelCount
        Description: Get the number of panels of current region
        Input: Null
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int shapePanelCount()
        {
            if (regionIndex == -1)
            {
                return -1;
            }
            return shapePanelCount(regionIndex);
        }
        /*************************************************
        Function: shapePanelState
        Description: query panel's state by specific region and index
        Input: int region
        Input: int pnlIndex
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int shapePanelState(int region, int pnlIndex)
        {
            int count = 0;
            for (int i = 0; i < shape.Count; i++)
            {
                if (shape[i].shapeIndex == region)
                {
                    if (count == pnlIndex)
                    {
                        return shape[i].state;
                    }
                    count++;
                }
            }
            return -1;
        }
        /*************************************************
        Function: shapePanelState
        Description: query panel state by specific panel
        Input: int pnlIndex
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int shapePanelState(int pnlIndex)
        {
            if (regionIndex == -1)
            {
                return -1;
            }
            return shapePanelState(regionIndex, pnlIndex);
        }
        /*************************************************
        Function: updateRegionProtoType
        Description: update region protoType info
        Input: int region
        Input: int type
        Input: int parentRegionID
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int updateRegionProtoType(int region, int type, int parentRegionID)
        {
            if (region == -1 || parentRegionID == -1)
            {
                return -1;
            }
            // Both values are stored as bytes, so only values from 0 to 255 survive the cast.
            RegionTypeInfo[region].regionType = (byte)type;
            RegionTypeInfo[region].parentRegionID = (byte)parentRegionID;
            return 0;
        }
        /*************************************************
        Function: isRegionParent
        Description: check if its Region Parent
        Input: int region
        Output: Null
        Return: bool
        Others: Null
        *************************************************/
        public bool isRegionParent(int region)
        {
            if (region == -1)
            {
                return false;
            }
            // Region type 0 marks a parent region.
            if (RegionTypeInfo[region].regionType == (int)RegionType.parentRegion)
            {
                return true;
            }
            return false;
        }
        /*************************************************
        Function: queryParentRegionIndex
        Description: query parent Region index
        Input: int region
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int queryParentRegionIndex(int region)
        {
            if (region == -1)
            {
                return -1;
            }
            if (RegionTypeInfo[region].regionType == (int)RegionType.parentRegion)
            {
                return -1;
            }
            else
            {
                return RegionTypeInfo[region].parentRegionID;
            }
        }
        /*************************************************
        Function: getRegionChildRegionCount
        Description: query child count of the parent Region
        Input: int region
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int getRegionChildRegionCount(int parentRegion)
        {
            if (parentRegion == -1)
            {
                return 0;
            }
            int childCount = 0;
            for (int i = 0; i < SDK_Consts.MAX_NUM_OF_REGIONS; i++)
            {
                if (i == parentRegion)
                {
                    continue;
                }
                // Region type 1 marks a child; a region is never counted as its own child.
                if (RegionTypeInfo[i].regionType == (int)RegionType.childRegion &&
                    RegionTypeInfo[i].parentRegionID == parentRegion)
                {
                    childCount++;
                }
            }

            return childCount;
        }
        /*************************************************
        Function: getRegionChildRegionIDList
        Description: query child region id of the parent Region
        Input: int region
        Output: Null
        Return: List<int> 
        Others: Null
        *************************************************/
        public List<int> getRegionChildRegionIDList(int parentRegion)
        {
            List<int> childRegionIDList = new List<int>();
            if (parentRegion == -1)
            {
                return childRegionIDList;
            }
            for (int i = 0; i < SDK_Consts.MAX_NUM_OF_REGIONS; i++)
            {
                if (i == parentRegion)
                {
                    continue;
                }
                if (RegionTypeInfo[i].regionType == (int)RegionType.childRegion &&
                    RegionTypeInfo[i].parentRegionID == parentRegion)
                {
                    childRegionIDList.Add(i);
                }
            }

            return childRegionIDList;
        }
        /*************************************************
        Function: getRegionChildRegionNameList
        Description: query child region Name of the parent Region
        Input: int region
        Output: Null
        Return: List<string> 
        Others: Null
        *************************************************/
        public List<string> getRegionChildRegionNameList(int parentRegion)
        {
            List<string> childRegionNameList = new List<string>();
            if (parentRegion == -1)
            {
                return childRegionNameList;
            }
            for (int i = 0; i < SDK_Consts.MAX_NUM_OF_REGIONS; i++)
            {
                if (i == parentRegion)
                {
                    continue;
                }
                if (RegionTypeInfo[i].regionType == (int)RegionType.childRegion &&
                    RegionTypeInfo[i].parentRegionID == parentRegion)
                {
                    childRegionNameList.Add(vwRegionName[i]);
                }
            }
            return childRegionNameList;
        }
        /*************************************************
        Function: checkRegionNamealreadyExist
        Description: check if the Region Name already Exist
        Input: string name
        Output: Null
        Return: bool
        Others: Null
        *************************************************/
        public bool checkRegionNamealreadyExist(string name)
        {
            for (int i = 0; i < SDK_Consts.MAX_NUM_OF_REGIONS; i++)
            {
                // Unused regions hold empty strings, so checking for an empty name always finds a
                // match.
                if (vwRegionName[i] == name)
                {
                    return true;
                }
            }

            return false;
        }
        /*************************************************
        Function: getRegionProtoType
        Description: query RegionProtoType by specefic Region
        Input: int region
        Output: Null
        Return: RegionProtoTypeInfo
        Others: Null
        *************************************************/
        public RegionProtoTypeInfo getRegionProtoType(int region)
        {
            if (region == -1)
            {
                return null;
            }
            return RegionTypeInfo[region];
        }
        /*************************************************
        Function: AddRegionInputMap
        Description: Add Region InputMap
        Input: int region
        Input: string InputName
        Input: OFFSET offset
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void AddRegionInputMap(int region, string InputName, OFFSET offset)
        {
            // A region holds at most one input mapping. An existing one is removed before the new
            // one is added.
            foreach (KeyValuePair<int, InputMapInfo> kv in regionInputMapping)
            {
                if (kv.Key == region)
                {
                    RemoveRegionInputMap(kv.Key);
                    break;
                }
            }
            InputMapInfo Value = new InputMapInfo();
            Value.InputName = InputName;
            // The offset values are copied into the new entry's own offset field.
            Value.Inputoffset.offsetX = offset.offsetX;
            Value.Inputoffset.offsetY = offset.offsetY;
            regionInputMapping.Add(region, Value);
        }
        /*************************************************
        Function: AddRegionInputMap
        Description: Add Region InputMap with a zero offset
        Input: int region
        Input: string InputName
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void AddRegionInputMap(int region, string InputName)
        {
            OFFSET offset = new OFFSET();
            offset.Zero();
            AddRegionInputMap(region, InputName, offset);
        }
        /*************************************************
        Function: checkregionMapped
        Description: check region Mapped
        Input: int region
        Output: Null
        Return: bool
        Others: Null
        *************************************************/
        public bool checkregionMapped(int region)
        {
            foreach (KeyValuePair<int, InputMapInfo> kv in regionInputMapping)
            {
                if (kv.Key == region)
                {
                    return true;
                }
            }
            return false;
        }
        /*************************************************
        Function: getregionMapInputName
        Description: get region MapInput Name
        Input: int region
        Output: Null
        Return: string
        Others: Null
        *************************************************/
        public string getregionMapInputName(int region)
        {
            foreach (KeyValuePair<int, InputMapInfo> kv in regionInputMapping)
            {
                if (kv.Key == region)
                {
                    return kv.Value.InputName;
                }
            }
            return null;
        }
        /*************************************************
        Function: getRegionMapInputIndex
        Description: get region Map Input Index
        Input: int regionindex
        Input: ref int inputIndex
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int getRegionMapInputIndex(int regionindex, ref int inputIndex)
        {
            foreach (KeyValuePair<int, InputMapInfo> kv in regionInputMapping)
            {
                if (kv.Key == regionindex)
                {
                    string InputName = kv.Value.InputName;
                    foreach (SollavikVWInput input in InputMgr.inputlist)
                    {
                        if (input.Name == InputName)
                        {
                            // Returns 0 and sets inputIndex when the mapped input name is found
                            // among the manager's inputs; otherwise 1, with inputIndex unchanged.
                            inputIndex = input.inputIndex;
                            return 0;
                        }
                    }
                }
            }
            return 1;
        }
        /*************************************************
        Function: getRegionInputMapInfo
        Description: get Region InputMap Info
        Input: int regionindex
        Output: Null
        Return: InputMapInfo 
        Others: Null
        *************************************************/
        public InputMapInfo getRegionInputMapInfo(int regionindex)
        {
            foreach (KeyValuePair<int, InputMapInfo> kv in regionInputMapping)
            {
                if (kv.Key == regionindex)
                {
                    return kv.Value;
                }
            }
            return null;
        }
        /*************************************************
        Function: RemoveRegionInputMap
        Description: RemoveRegion InputMap
        Input: int  region
        Input: string  InputName
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void RemoveRegionInputMap(int region, string InputName)
        {
            // The dictionary is copied before iterating so entries can be removed during the loop.
            // Both the region and the input name must match.
            foreach (KeyValuePair<int, InputMapInfo> kv in regionInputMapping.ToList())
            {
                if (kv.Key.Equals(region) && kv.Value.InputName.Equals(InputName))
                {
                    regionInputMapping.Remove(kv.Key);
                    return;
                }
            }
        }
        /*************************************************
        Function: RemoveRegionInputMap
        Description: RemoveRegion InputMap
        Input: int  region
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void RemoveRegionInputMap(int region)
        {
            foreach (KeyValuePair<int, InputMapInfo> kv in regionInputMapping.ToList())
            {
                if (kv.Key.Equals(region))
                {
                    regionInputMapping.Remove(kv.Key);
                    return;
                }
            }
        }
        /*************************************************
        Function: RemoveRegionAttachedToInputMap
        Description: Remove RegionAttached To InputMap
        Input: string inputName
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void RemoveRegionAttachedToInputMap(string inputName)
        {
            // Every region mapped to this input is unmapped, not just the first.
            foreach (KeyValuePair<int, InputMapInfo> kv in regionInputMapping.ToList())
            {
                if (kv.Value.InputName == inputName)
                {
                    regionInputMapping.Remove(kv.Key);
                }
            }
        }
        /*************************************************
        Function: UpdateRegionInputMapOffset
        Description: Update RegionInputMapOffset
        Input: int region
        Input: OFFSET offset
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void UpdateRegionInputMapOffset(int region, OFFSET offset)
        {
            foreach (KeyValuePair<int, InputMapInfo> kv in regionInputMapping)
            {
                if (kv.Key == region)
                {
                    // The offset is changed in place in the stored entry. Regions without a
                    // mapping are ignored.
                    kv.Value.Inputoffset.offsetX = offset.offsetX;
                    kv.Value.Inputoffset.offsetY = offset.offsetY;
                    return;
                }
            }
        }
        /*************************************************
        Function: AddPanelRegionOffsetMap
        Description: Add panel Region Offset Map
        Input: int panelIndex
        Input: OFFSET offsetinput
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void AddPanelRegionOffsetMap(int panelIndex, OFFSET offsetinput)
        {
            // Setting an offset for a panel that already has one overwrites it.
            if (panelRegionOffsetMapping.ContainsKey(panelIndex))
            {
                panelRegionOffsetMapping[panelIndex] = offsetinput;
                return;
            }
            panelRegionOffsetMapping.Add(panelIndex, offsetinput);
        }
        /*************************************************
        Function: addPanelToPanelRegion
        Description: add Panel To panelRegion List
        Input: VW_PANEL panel
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void addPanelToPanelRegion(VW_PANEL panel)
        {
            foreach (VW_PANEL P in panelRegionList)
            {
                // Removing during foreach is allowed only because the loop stops right after, so a
                // panel with the same index replaces the old entry.
                if (P.panelIndex == panel.panelIndex)
                {
                    panelRegionList.Remove(P);
                    break;
                }
            }
            panelRegionList.Add(panel);
        }
        /*************************************************
        Function: removePanelFromPanelRegion
        Description: remove Panel From panel Region List
        Input: int panelIndex
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void removePanelFromPanelRegion(int panelIndex)
        {
            foreach (VW_PANEL P in panelRegionList)
            {
                if (P.panelIndex == panelIndex)
                {
                    panelRegionList.Remove(P);
                    return;
                }
            }
        }
        /*************************************************
        Function: RemovePanelRegionOffsetMap
        Description: remove PanelRegionOffsetMap
        Input: int panelindex
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void RemovePanelRegionOffsetMap(int panelindex)
        {
            foreach (KeyValuePair<int, OFFSET> kv in panelRegionOffsetMapping.ToList())
            {
                if (kv.Key == panelindex)
                {
                    panelRegionOffsetMapping.Remove(kv.Key);
                    return;
                }
            }
        }
        /*************************************************
        Function: getPanelRegionInputMapOffset
        Description: get PanelRegion InputMapOffset
        Input: int panelindex
        Output: Null
        Return: OFFSET
        Others: Null
        *************************************************/
        public OFFSET getPanelRegionInputMapOffset(int panelindex)
        {
            foreach (KeyValuePair<int, OFFSET> kv in panelRegionOffsetMapping)
            {
                if (kv.Key == panelindex)
                {
                    return kv.Value;
                }
            }
            // An unknown panel gets a default offset.
            return new OFFSET();
        }
        /*************************************************
        Function: isPanelRegionMapOffsetExist
        Description: check if PanelRegion MapOffset Exist
        Input: int panelindex
        Output: Null
        Return: bool
        Others: Null
        *************************************************/
        public bool isPanelRegionMapOffsetExist(int panelindex)
        {
            foreach (KeyValuePair<int, OFFSET> kv in panelRegionOffsetMapping)
            {
                if (kv.Key == panelindex)
                {
                    return true;
                }
            }
            return false;
        }
        /*************************************************
        Function: removePanelRegionAttachedToInput
        Description: remove PanelRegionAttachedToInput
        Input: int inputIndex
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void removePanelRegionAttachedToInput(int inputIndex)
        {
            foreach (VW_PANEL P in panelRegionList)
            {
                // Only slot 0 of each panel's input mapping is checked and cleared. The panel's
                // offset entry is dropped with it.
                if (P.InputMapCfg[0].mapFlag == 1 && P.InputMapCfg[0].inputIndex == inputIndex)
                {
                    P.InputMapCfg[0].mapFlag = 0;
                    P.InputMapCfg[0].inputIndex = -1;
                    RemovePanelRegionOffsetMap(P.panelIndex);
                }
            }
        }
        /*************************************************
        Function: addPanelRegionPreviewSettings
        Description: add PanelRegion PreviewSettings
        Input: int panelIndex
        Input: PreviewSettings_CS ps
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void addPanelRegionPreviewSettings(int panelIndex, PreviewSettings_CS ps)
        {
            if (PanelRegionPreviewMap.ContainsKey(panelIndex))
            {
                PanelRegionPreviewMap[panelIndex] = ps;
                return;
            }
            PanelRegionPreviewMap.Add(panelIndex, ps);
        }
        /*************************************************
        Function: removePanelRegionPreviewSettings
        Description: remove PanelRegion PreviewSettings
        Input: int panelIndex
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void removePanelRegionPreviewSettings(int panelIndex)
        {
            foreach (KeyValuePair<int, PreviewSettings_CS> kv in PanelRegionPreviewMap)
            {
                if (kv.Key == panelIndex)
                {
                    // The loop returns right after Remove, so the enumerator is never advanced
                    // after the change.
                    PanelRegionPreviewMap.Remove(kv.Key);
                    return;
                }
            }
        }
        /*************************************************
        Function: checkregionIsmappedOverlay
        Description: check region Ismapped Overlay
        Input: int region
        Output: Null
        Return: bool
        Others: Null
        *************************************************/
        public bool checkregionIsmappedOverlay(int region)
        {
            if (region == -1)
            {
                return false;
            }
            // A non-zero mapFlag means the region has an overlay.
            return Convert.ToBoolean(regionOverlayMappingList[region].mapFlag);
        }
        /*************************************************
        Function: checkregionIsmappedToOverlay
        Description: check region Ismapped To Overlay
        Input: int region
        Input: int overlayindex
        Output: Null
        Return: bool
        Others: Null
        *************************************************/
        public bool checkregionIsmappedToOverlay(int region, int overlayindex)
        {
            if (region == -1 || overlayindex == -1)
            {
                return false;
            }
            // A region matches only when it is mapped and points at this overlay index.
            if (regionOverlayMappingList[region].mapFlag == 1 &&
                regionOverlayMappingList[region].ovelayIndex == overlayindex)
            {
                return true;
            }
            return false;
        }
        /*************************************************
        Function: clearRegionOverlaymap
        Description: clear Region Overlaymap
        Input: int region
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void clearRegionOverlaymap(int region)
        {
            if (region == -1)
            {
                return;
            }
            regionOverlayMappingList[region].zero();
        }
        /*************************************************
        Function: clearOverlayMappingForAllregion
        Description: clear Overlay Mapping For All region
        Input: int overlayIndex
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void clearOverlayMappingForAllregion(int overlayIndex)
        {
            for (int i = 0; i < SDK_Consts.MAX_NUM_OF_REGIONS; i++)
            {
                if (checkregionIsmappedToOverlay(i, overlayIndex))
                {
                    clearRegionOverlaymap(i);
                }
            }
        }
        /*************************************************
        Function: clearMaplist
        Description: clear Port mapping
        Input: int regionIdx
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void clearMaplist(int regionIdx)
        {
            for (int i = 0; i < numRegions; i++)
            {
                // -1 clears the port maps of all regions below numRegions.
                if (regionIdx == -1 || regionIdx == i)
                {
                    mapList[i].Clear();
                }
            }
        }
        /*************************************************
        Function: clearMaplist
        Description: clear Port mapping
        Input: Null
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void clearMaplist()
        {
            if (regionIndex == -1)
            {
                return;
            }
            clearMaplist(regionIndex);
        }
        /*************************************************
        Function: clearPortMapState
        Description: clear Port MapState
        Input: int regionIdx
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void clearPortMapState(int regionIdx)
        {
            if (device == null)
            {
                return;
            }

            int lIndx = 0, i = 0;
            for (; lIndx < device.boxList.Count; lIndx++)
            {
                for (int bIndx = 0; bIndx < device.boxList[lIndx].portList.Count; bIndx++)
                {
                    // Passing -1 releases every port of every box. Otherwise only ports owned by
                    // the given region are released, and all their split bits are cleared
                    // together.
                    if (device.boxList[lIndx].portList[bIndx].regionIndex == regionIdx ||
                        regionIdx == -1)
                    {
                        device.boxList[lIndx].portList[bIndx].mapState = 0;
                        device.boxList[lIndx].portList[bIndx].regionIndex = -1;
                    }
                    i++;
                }
            }
        }
        /*************************************************
        Function: clearPortMapState
        Description: clear Port MapState
        Input: Null
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void clearPortMapState()
        {
            if (regionIndex == -1)
            {
                return;
            }
            clearPortMapState(regionIndex);
        }
        /*************************************************
        Function: updateDevice
        Description: Update current device from device.xml
        Input: string devCfgName
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int updateDevice(string devCfgName)
        {
            // Return codes: 2 for an empty name, 1 when no config entry has that name, 0 after the
            // device is replaced.
            if (devCfgName == "")
            {
                return 2;
            }

            /* Update device info using device info from cfgParser. */
            foreach (deviceDescriptor device in cfgParser.deviceList)
            {
                if (device.DeviceName == devCfgName)
                {
                    /* Clear existing device information. */
                    foreach (VBOX vbox in this.device.boxList)
                    {
                        vbox.portList.Clear();
                    }
                    this.device.boxList.Clear();

                    /* Copy over the device information read from file. */
                    for (int boxIndx = 0; boxIndx < device.boxList.Count; boxIndx++)
                    {
                        for (int portIndex = 0; portIndex < device.boxList[boxIndx].portList.Count; portIndex++)
                        {
                            // A box is created when its first port is copied. The group and board
                            // type come from the descriptor box at the same index.
                            if (boxIndx > this.device.boxList.Count - 1)
                            {
                                this.device.boxList.Add(new VBOX());
                                this.device.boxList[boxIndx].groupID = device.boxList[boxIndx].groupID;
                                this.device.boxList[boxIndx].boardType = device.boxList[boxIndx].boardType;
                                this.device.boxList[boxIndx].portList = new List<VPORT>();
                            }
                            VPORT p = new VPORT();
                            p.groupID = device.boxList[boxIndx].portList[portIndex].groupID;
                            p.boardType = device.boxList[boxIndx].portList[portIndex].boardType;
                            p.boxIndex = device.boxList[boxIndx].portList[portIndex].boxIndex;
                            p.portInBoxIndex = device.boxList[boxIndx].portList[portIndex].portInboxIndex;
                            p.refreshRate = device.boxList[boxIndx].portList[portIndex].refRate;
                            p.width = device.boxList[boxIndx].portList[portIndex].hResolution;
                            p.height = device.boxList[boxIndx].portList[portIndex].vResolution;
                            p.splitRows = device.boxList[boxIndx].portList[portIndex].splitRows;
                            p.splitCols = device.boxList[boxIndx].portList[portIndex].splitCols;
                            p.state = device.boxList[boxIndx].portList[portIndex].state;
                            // Exactly 256 EDID bytes are copied per port. Both the source array
                            // and p.EDID must hold at least that many.
                            Array.Copy(
                                device.boxList[boxIndx].portList[portIndex].edidBin,
                                p.EDID, 256);
                            this.device.boxList[boxIndx].portList.Add(p);

                        }
                    }

                    return 0;
                }
            }
            return 1;
        }

        /*************************************************
        Function: getDeviceCfgName
        Description: find the name of the device config matching current device
        Input: Null
        Output: Null
        Return: string
        Others: Null
        *************************************************/
        public string getDeviceCfgName()
        {
            // With no boxes loaded there is nothing to compare, so no config name is reported.
            if (device.boxList.Count == 0)
            {
                return string.Empty;
            }
            for (int i = 0; i < cfgParser.deviceList.Count; i++)
            {
                if (cfgParser.deviceList[i].boxList.Count == device.boxList.Count)
                {
                    // One flag per box. The device list matches only when every box and every port
                    // field below is equal, compared position by position in the same order.
                    bool[] foundMatch = new bool[device.boxList.Count];
                    for (int ncfgBoxItr = 0; ncfgBoxItr < cfgParser.deviceList[i].boxList.Count; ncfgBoxItr++)
                    {
                        foundMatch[ncfgBoxItr] = true;
                        // Group and board type must match before the port lists are compared.
                        if (cfgParser.deviceList[i].boxList[ncfgBoxItr].groupID != device.boxList[ncfgBoxItr].groupID)
                        {
                            foundMatch[ncfgBoxItr] = false;
                            continue;
                        }
                        else if (cfgParser.deviceList[i].boxList[ncfgBoxItr].boardType != device.boxList[ncfgBoxItr].boardType)
                        {
                            foundMatch[ncfgBoxItr] = false;
                            continue;
                        }

                        if (cfgParser.deviceList[i].boxList[ncfgBoxItr].portList.Count ==
                                device.boxList[ncfgBoxItr].portList.Count)
                        {
                            for (int portLst = 0; portLst < cfgParser.deviceList[i].boxList[ncfgBoxItr].portList.Count; portLst++)
                            {
                                if (cfgParser.deviceList[i].boxList[ncfgBoxItr].portList[portLst].boardType !=
                                         device.boxList[ncfgBoxItr].portList[portLst].boardType ||
                                     cfgParser.deviceList[i].boxList[ncfgBoxItr].portList[portLst].groupID !=
                        device.boxList[ncfgBoxItr].portList[portLst].groupID ||
                                     cfgParser.deviceList[i].boxList[ncfgBoxItr].portList[portLst].boxIndex !=
                                         device.boxList[ncfgBoxItr].portList[portLst].boxIndex ||
                                     cfgParser.deviceList[i].boxList[ncfgBoxItr].portList[portLst].portInboxIndex !=
                                         device.boxList[ncfgBoxItr].portList[portLst].portInBoxIndex ||
                                     cfgParser.deviceList[i].boxList[ncfgBoxItr].portList[portLst].hResolution !=
                                         device.boxList[ncfgBoxItr].portList[portLst].width ||
                                     cfgParser.deviceList[i].boxList[ncfgBoxItr].portList[portLst].vResolution !=
                                         device.boxList[ncfgBoxItr].portList[portLst].height ||
                                     cfgParser.deviceList[i].boxList[ncfgBoxItr].portList[portLst].refRate !=
                                         device.boxList[ncfgBoxItr].portList[portLst].refreshRate ||
                                     cfgParser.deviceList[i].boxList[ncfgBoxItr].portList[portLst].splitRows !=
                                         device.boxList[ncfgBoxItr].portList[portLst].splitRows ||
                                     cfgParser.deviceList[i].boxList[ncfgBoxItr].portList[portLst].splitCols !=
                                         device.boxList[ncfgBoxItr].portList[portLst].splitCols ||
                                     cfgParser.deviceList[i].boxList[ncfgBoxItr].portList[portLst].state !=
                                         device.boxList[ncfgBoxItr].portList[portLst].state)
                                {
                                    foundMatch[ncfgBoxItr] = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // A differing port count fails this box and ends the scan of this
                            // entry. Any box flags not yet visited keep their default of false, so
                            // the entry cannot match.
                            foundMatch[ncfgBoxItr] = false;
                            break;
                        }
                    }
                    /* Check if any box config does not match current device info. */
                    bool diff = false;
                    for (int idx = 0; idx < device.boxList.Count; idx++)
                    {
                        if (!foundMatch[idx])
                        {
                            diff = true;
                            break;
                        }
                    }
                    if (!diff)
                    {
                        // The first config entry in the parser's list that fully matches wins.
                        return cfgParser.deviceList[i].DeviceName;
                    }
                }
            }
            return string.Empty;
        }
        /*************************************************
        Function: getDeviceBoardType
        Description: Get BoardType
        Input: string devCfgName
        Output: ref int boardType
        Return: int
        Others: update
        *************************************************/
        public int getDeviceBoardType(string devName, ref int boardType)
        {
            int retVal = 1;

            // Null and empty names both give 2; 1 means no config has that name.
            if (String.IsNullOrEmpty(devName))
            {
                retVal = 2;
                return retVal;
            }

            foreach (deviceDescriptor device in cfgParser.deviceList)
            {
                if (device.DeviceName == devName)
                {
                    foreach (boxDescriptor box in device.boxList)
                    {
                        // Only the first box's board type is reported. A named config with no
                        // boxes falls through and returns 1.
                        boardType = box.boardType;
                        retVal = 0;

                        /* We assume that all boxes are of the same type. 
                          Use the first one. */
                        return retVal;
                    }
                }
            }
            return retVal;
        }
        /*************************************************
        Function: configDevice
        Description: config device
        Input: string serverName
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int configDevice(String serverName)
        {
            // Each push gives the device a fresh 32-hex-digit name ("N" format has no dashes). No
            // two pushes send the same device name.
            device.devName = Guid.NewGuid().ToString("N");
            // The device config is sent first; the sync runs only if that succeeds. The first
            // non-zero status is returned unchanged.
            int status = SollavikVWAPI.setVWServerDeviceCfg(
                serverName, device);
            if (status != 0)
            {
                return status;
            }

            status = SollavikVWAPI.syncVWCfg(serverName, null, VW_CONST.VW_CFG_SYNC_TYPE_DEVICE);
            if (status != 0)
            {
                return status;
            }

            return 0;
        }
        /*************************************************
        Function: syncDeviceDataBase
        Description: sync Device database
        Input: Null
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void syncDeviceDataBase()
        {
            // A new parser is built to reload the device config list. Any earlier list is
            // discarded, and later lookups see only the reloaded entries.
            cfgParser = new DeviceCfgParser();
        }
        /*************************************************
        Function: getLogicalPortMapState
        Description: get Logical PortMapState
        Input: int portIndx
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        // portIndx : logical port index
        public int getLogicalPortMapState(int portIndx)
        {
            int lIndex = 0, i = 0;
            for (; lIndex < device.boxList.Count; lIndex++)
            {
                for (int pIndex = 0; pIndex < device.boxList[lIndex].portList.Count; pIndex++)
                {
                    // A physical port counts as splitCols × splitRows logical ports. The logical
                    // index runs box by box, then port by port, then split by split. For example,
                    // a first port split 2×2 takes logical 0–3, and an unsplit second port is
                    // logical 4.
                    int splits = device.boxList[lIndex].portList[pIndex].splitCols *
                                    device.boxList[lIndex].portList[pIndex].splitRows;
                    for (int sIndex = 0; sIndex < splits; sIndex++)
                    {
                        if (i == portIndx)
                        {
                            if (device.boxList[lIndex].portList[pIndex].state != 0)
                            {
                                // mapState is a bitmask with one bit per split of the port. The
                                // return is the masked bit itself (1 << sIndex), so callers must
                                // test for non-zero, not for 1. A port whose state is 0 reports -1
                                // even when its logical index exists.
                                return device.boxList[lIndex].portList[pIndex].mapState & (1 << sIndex);
                            }
                            else
                            {
                                return -1;
                            }
                        }
                        i++;
                    }
                }
            }
            return -1;
        }
        /*************************************************
        Function: getPhysicalPortMapState
        Description: get Physical PortMapState
        Input: int boxIndex
        Input: int portInboxIndex
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int getPhysicalPortMapState(int boxIndex, int portInboxIndex)
        {
            for (int lIndex = 0; lIndex < device.boxList.Count; lIndex++)
            {
                for (int pIndex = 0; pIndex < device.boxList[lIndex].portList.Count; pIndex++)
                {
                    if (device.boxList[lIndex].portList[pIndex].boxIndex == boxIndex &&
                        device.boxList[lIndex].portList[pIndex].portInBoxIndex == portInboxIndex)
                    {
                        return device.boxList[lIndex].portList[pIndex].mapState;
                    }
                }
            }
            return -1;
        }
        /*************************************************
        Function: setPortMapState
        Description: set PortMapState
        Input: int portIndx
        Input: int portMapState
        Input: int regionIdx
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void setPortMapState(int portIndx, int portMapState, int regionIdx)
        {
            int lIndex = 0, i = 0;
            for (; lIndex < device.boxList.Count; lIndex++)
            {
                for (int pIndex = 0; pIndex < device.boxList[lIndex].portList.Count; pIndex++)
                {
                    int splits = device.boxList[lIndex].portList[pIndex].splitCols *
                                 device.boxList[lIndex].portList[pIndex].splitRows;
                    for (int sIndex = 0; sIndex < splits; sIndex++)
                    {
                        if (i == portIndx)
                        {
                            if (portMapState != 0)
                            {
                                // Mapping a split sets its bit and records the owning region for
                                // the whole port. A split port can therefore belong to only one
                                // region at a time.
                                device.boxList[lIndex].portList[pIndex].mapState |= (1 << sIndex);
                                device.boxList[lIndex].portList[pIndex].regionIndex = regionIdx;
                            }
                            else
                            {
                                // Clearing a split drops only its bit. The port is released
                                // (regionIndex back to -1) only once no split bit is left, so
                                // other splits of the same port stay owned.
                                device.boxList[lIndex].portList[pIndex].mapState &= ~(1 << sIndex);
                                if (device.boxList[lIndex].portList[pIndex].mapState == 0)
                                {
                                    device.boxList[lIndex].portList[pIndex].regionIndex = -1;
                                }
                            }

                            return;
                        }
                        i++;
                    }
                }
            }
        }
        /*************************************************
        Function: setPortMapState
        Description: set PortMapState
        Input: int portIndx
        Input: int portMapState
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void setPortMapState(int portIndx, int portMapState)
        {
            if (regionIndex == -1)
            {
                return;
            }
            setPortMapState(portIndx, portMapState, regionIndex);
        }
        /*************************************************
        Function: updatePortMapState
        Description: update Port MapState
        Input: int regionIdx
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void updatePortMapState(int regionIdx)
        {
            int maxLogicPort = getNumLogicPort();

            int panelItr = 0;
            while (panelItr < mapList[regionIdx].Count)
            {
                int portIndex = mapList[regionIdx][panelItr].portIndex;
                // Entries that point past the current logical port count are dropped. They can
                // appear after a device with fewer ports or splits is loaded.
                if (portIndex >= maxLogicPort)
                {
                    mapList[regionIdx].RemoveAt(panelItr);
                    // RemoveAt shifts the next entry into panelItr, so the loop continues without
                    // advancing.
                    continue;
                }
                setPortMapState(portIndex, 1, regionIdx);
                // The box, port-in-box and split fields of the map entry are refreshed from the
                // logical index against the current device layout.
                getVPortIndex(portIndex,
                    ref mapList[regionIdx][panelItr].boxIndex,
                    ref mapList[regionIdx][panelItr].portBoxIndex,
                    ref mapList[regionIdx][panelItr].splitIndex);
                panelItr++;
            }
        }
        /*************************************************
        Function: updatePortMapState
        Description: update Port MapState
        Input: Null
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void updatePortMapState()
        {
            // Each region below numRegions is refreshed in turn. A port shared by regions ends up
            // owned by the last one.
            for (int regionIntr = 0; regionIntr < numRegions; regionIntr++)
            {
                updatePortMapState(regionIntr);
            }
        }

        /*************************************************
        Function: updateMapListMap
        Description: update MapList Map
        Input: int regionIndex
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void updateMapListMap(int regionIndex)
        {
            int numLogicPort = getNumLogicPort();

            for (int portIndex = 0; portIndex < numLogicPort; portIndex++)
            {
            }
        }
        /*************************************************
        Function: updateMapListMap
        Description: update MapList Map
        Input: Null
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void updateMapListMap()
        {
            for (int i = 0; i < numRegions; i++)
                updateMapListMap(i);
        }
        /*************************************************
        Function: panelMapPortState
        Description: panelMapPortState
        Input: int panelIndex
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int panelMapPortState(int panelIndex)
        {
            int boxIndex = 0, portBoxIndex = 0, splitIndex = 0;
            // The current region's panel is resolved to a logical port. The result is that port's
            // state, or -1 when the panel is unmapped or the index is past the end.
            return getPortBoxIndex(getPortMapLogicalIndex(panelIndex),
                ref boxIndex, ref portBoxIndex, ref splitIndex);
        }
        /*************************************************
        Function: getVPortInfo
        Description: getVPortInfo
        Input: int index
        Output: Null
        Return: VPORT
        Others: Null
        *************************************************/
        public VPORT getVPortInfo(int index)
        {
            if (device == null)
            {
                return null;
            }

            int k = 0;
            for (int i = 0; i < device.boxList.Count; i++)
            {
                for (int j = 0; j < device.boxList[i].portList.Count; j++)
                {
                    // Splits are counted row by row, so the k-th logical port maps back to its
                    // physical port, whichever split it is.
                    for (int row = 0; row < device.boxList[i].portList[j].splitRows; row++)
                    {
                        for (int col = 0; col < device.boxList[i].portList[j].splitCols; col++)
                        {
                            if (k == index)
                            {
                                return device.boxList[i].portList[j];
                            }
                            k++;
                        }
                    }
                }
            }

            return null;
        }
        /*************************************************
        Function: getVPortInfo
        Description: getVPortInfo
        Input: int boxIndex
        Input: int portInboxIndex
        Output: Null
        Return: VPORT
        Others: Null
        *************************************************/
        public VPORT getVPortInfo(int boxIndex, int portInboxIndex)
        {
            if (device == null)
            {
                return null;
            }

            for (int boxitr = 0; boxitr < device.boxList.Count; boxitr++)
            {
                for (int portitr = 0; portitr < device.boxList[boxitr].portList.Count; portitr++)
                {
                    if (device.boxList[boxitr].portList[portitr].boxIndex == boxIndex &&
                        device.boxList[boxitr].portList[portitr].portInBoxIndex == portInboxIndex)
                    {
                        return device.boxList[boxitr].portList[portitr];
                    }
                }
            }

            return null;
        }
        /*************************************************
        Function: getVPortIndex
        Description: getVPortIndex
        Input: int portLogicalIndex
        Input: ref int boxIndex
        Input: ref int portInBoxIndex
        Input: ref int splitIndex
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void getVPortIndex(int portLogicalIndex, ref int boxIndex, ref int portInBoxIndex, ref int splitIndex)
        {
            int logIndex = 0, sIndex;

            for (int idx = 0; idx < device.boxList.Count; idx++)
            {
                for (int pIndx = 0; pIndx < device.boxList[idx].portList.Count; pIndx++)
                {
                    // Calculate number of splits for the port.
                    sIndex = 0;
                    for (int rows = 0; rows < device.boxList[idx].portList[pIndx].splitRows; rows++)
                    {
                        for (int cols = 0; cols < device.boxList[idx].portList[pIndx].splitCols; cols++)
                        {
                            // splitIndex is the split's position within its port, counted row by
                            // row. The outputs stay unchanged when the logical index is past the
                            // end.
                            if (logIndex == portLogicalIndex)
                            {
                                boxIndex = device.boxList[idx].portList[pIndx].boxIndex;
                                portInBoxIndex = device.boxList[idx].portList[pIndx].portInBoxIndex;
                                splitIndex = sIndex;
                                return;
                            }
                            logIndex++;
                            sIndex++;
                        }
                    }
                }
            }
        }
        /*************************************************
        Function: getVPortLogicalIndex
        Description: getVPortLogicalIndex
        Input: int boxIndx
        Input: int portBoxIndx
        Input: int splitIndex
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int getVPortLogicalIndex(int boxIndx, int portBoxIndx, int splitIndex)
        {
            int logIndex = 0, sIndex;

            for (int idx = 0; idx < device.boxList.Count; idx++)
            {
                for (int pIndx = 0; pIndx < device.boxList[idx].portList.Count; pIndx++)
                {
                    // Calculate number of splits for the port.
                    sIndex = 0;
                    for (int rows = 0; rows < device.boxList[idx].portList[pIndx].splitRows; rows++)
                    {
                        for (int cols = 0; cols < device.boxList[idx].portList[pIndx].splitCols; cols++)
                        {
                            // This is the reverse of getVPortIndex. It finds the logical index of
                            // a given box, port-in-box and split, or -1 if none.
                            if (device.boxList[idx].portList[pIndx].boxIndex == boxIndx &&
                              device.boxList[idx].portList[pIndx].portInBoxIndex == portBoxIndx &&
                              sIndex == splitIndex)
                            {
                                return logIndex;
                            }
                            logIndex++;
                            sIndex++;
                        }
                    }
                }
            }

            return -1;
        }
        /*************************************************
        Function: getPortBoxIndex
        Description: getPortBoxIndex
        Input: int portIndx
        Input: ref int boxIndx
        Input: ref int portBoxIndx
        Input: ref int splitIndex
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int getPortBoxIndex(int portIndx, ref int boxIndx, ref int portBoxIndx, ref int splitIndex)
        {
            int logIndex = 0;

            for (int idx = 0; idx < device.boxList.Count; idx++)
            {
                for (int pIndx = 0; pIndx < device.boxList[idx].portList.Count; pIndx++)
                {
                    // Calculate number of splits for the port.
                    int sIndex = 0;
                    for (int rows = 0; rows < device.boxList[idx].portList[pIndx].splitRows; rows++)
                    {
                        for (int cols = 0; cols < device.boxList[idx].portList[pIndx].splitCols; cols++)
                        {
                            if (logIndex == portIndx)
                            {
                                boxIndx = device.boxList[idx].portList[pIndx].boxIndex;
                                portBoxIndx = device.boxList[idx].portList[pIndx].portInBoxIndex;
                                splitIndex = sIndex;
                                // The port's state is returned along with its location. -1 means
                                // the logical index does not exist.
                                return device.boxList[idx].portList[pIndx].state;
                            }
                            logIndex++;
                            sIndex++;
                        }
                    }
                }
            }
            return -1;
        }
        /*************************************************
        Function: getPortSplitIndex
        Description: getPortSplitIndex
        Input: int portLogicalIndx
        Input: ref int splitIndex
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void getPortSplitIndex(int portLogicalIndx, ref int splitIndex)
        {
            int lIndx = 0, i = 0;
            for (; lIndx < device.boxList.Count; lIndx++)
            {
                for (int pIndx = 0; pIndx < device.boxList[lIndx].portList.Count; pIndx++)
                {
                    // j restarts at each port, so the result is the split's position within its
                    // own port. Without a match, splitIndex is unchanged.
                    int sIndx = 0, j = 0;
                    for (; sIndx < device.boxList[lIndx].portList[pIndx].splitRows; sIndx++)
                    {
                        for (int j_indx = 0; j_indx < device.boxList[lIndx].portList[pIndx].splitCols; j_indx++)
                        {
                            if (i == portLogicalIndx)
                            {
                                splitIndex = j;
                            }
                            i++;
                            j++;
                        }
                    }
                }
            }
        }
        /*************************************************
        Function: getVPortState
        Description: getVPortState
        Input: int boxIndex
        Input: int portInboxIndex
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int getVPortState(int boxIndex, int portInboxIndex)
        {
            for (int lIndex = 0; lIndex < device.boxList.Count; lIndex++)
            {
                for (int pIndex = 0; pIndex < device.boxList[lIndex].portList.Count; pIndex++)
                {
                    if (device.boxList[lIndex].portList[pIndex].boxIndex == boxIndex &&
                        device.boxList[lIndex].portList[pIndex].portInBoxIndex == portInboxIndex)
                    {
                        return device.boxList[lIndex].portList[pIndex].state;
                    }
                }
            }
            // An unknown port reports 0, the same as a port whose state is 0.
            return 0;
        }

        /* Internal support functions. */
        /*************************************************
        Function: getNumLogicPort
        Description: get Num Logic Port
        Input: Null
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int getNumLogicPort()
        {
            int numLogicPort = 0;

            for (int lIndx = 0; lIndx < device.boxList.Count; lIndx++)
            {
                for (int pIndx = 0; pIndx < device.boxList[lIndx].portList.Count; pIndx++)
                {
                    for (int j = 0; j < device.boxList[lIndx].portList[pIndx].splitRows; j++)
                    {
                        for (int k = 0; k < device.boxList[lIndx].portList[pIndx].splitCols; k++)
                        {
                            // The total is the sum of splitRows × splitCols over all ports.
                            numLogicPort++;
                        }
                    }
                }
            }

            return numLogicPort;
        }
        /*************************************************
        Function: getNumLogicPanels
        Description: get Num Logic Panels
        Input: int region
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int getNumLogicPanels(int region)
        {
            int totalPanels = 0;

            // Region 0 means all regions together. Region n (1 and up) means the region stored at
            // index n − 1, so this numbering is one-based, unlike the rest of the class.
            if (region <= SDK_Consts.MAX_NUM_OF_REGIONS)
            {
                if (region == 0)
                {
                    for (int idx = 0; idx < numRegions; idx++)
                    {
                        totalPanels += (shapeCols[idx] * shapeRows[idx]);
                    }
                }
                else
                {
                    totalPanels = shapeCols[region - 1] * shapeRows[region - 1];
                }
            }

            return totalPanels;
        }
        /*************************************************
        Function: getNumLogicPanels
        Description: get Num Logic Panels
        Input: Null
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int getNumLogicPanels()
        {
            if (regionIndex == -1)
            {
                return -1;
            }
            // The overload counts regions from 1.
            return getNumLogicPanels(regionIndex + 1);
        }
        /*************************************************
        Function: getNumVPort
        Description: get Num VPort
        Input: Null
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int getNumVPort()
        {
            int numVPort = 0;

            for (int lIndx = 0; lIndx < device.boxList.Count; lIndx++)
            {
                for (int pIndx = 0; pIndx < device.boxList[lIndx].portList.Count; pIndx++)
                {
                    // Counts physical ports, ignoring splits.
                    numVPort++;
                }
            }

            return numVPort;
        }
        /*************************************************
        Function: checkPortSplit
        Description: check Port Split
        Input: int boxIndex
        Input: int portInboxIndex
        Output: Null
        Return: bool
        Others: Null
        *************************************************/
        public bool checkPortSplit(int boxIndex, int portInboxIndex)
        {
            for (int lIndex = 0; lIndex < device.boxList.Count; lIndex++)
            {
                for (int pIndex = 0; pIndex < device.boxList[lIndex].portList.Count; pIndex++)
                {
                    if (device.boxList[lIndex].portList[pIndex].boxIndex == boxIndex &&
                        device.boxList[lIndex].portList[pIndex].portInBoxIndex == portInboxIndex)
                    {
                        // A port counts as split when it has more than one logical port.
                        if ((device.boxList[lIndex].portList[pIndex].splitRows *
                           device.boxList[lIndex].portList[pIndex].splitCols) > 1)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
            return false;
        }
        /*************************************************
        Function: getSplitXY
        Description: get Split X,Y
        Input: int portIndex
        Input: int splitIndex
        Input: ref int splitX
        Input: ref int splitY
        Output: Null
        Return: Null
        Others: Null
        *************************************************/
        public void getSplitXY(int portIndex, int splitIndex, ref int splitX, ref int splitY)
        {
            int lIndx = 0, logIndex = 0;
            for (; lIndx < device.boxList.Count; lIndx++)
            {
                for (int pIndx = 0; pIndx < device.boxList[lIndx].portList.Count; pIndx++)
                {
                    // sIndex counts splits within this port, row by row. In a 2×2 split, split
                    // index 3 is column 1, row 1 (splitX 1, splitY 1).
                    int sIndx = 0, sIndex = 0;
                    for (; sIndx < device.boxList[lIndx].portList[pIndx].splitRows; sIndx++)
                    {
                        for (int j = 0; j < device.boxList[lIndx].portList[pIndx].splitCols; j++)
                        {
                            // Both the logical index and the in-port split index must match.
                            // Without a match, splitX and splitY are left unchanged.
                            if (logIndex == portIndex && sIndex == splitIndex)
                            {
                                splitX = j;
                                splitY = sIndx;
                            }
                            sIndex++;
                            logIndex++;
                        }
                    }
                }
            }
        }
        /*************************************************
        Function: getPortMapLogicalIndex
        Description: getPortMapLogicalIndex
        Input: int regionIdx
        Input: int panelIndex
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int getPortMapLogicalIndex(int regionIdx, int panelIndex)
        {
            // The first map entry for the panel is used, and -1 means the panel is unmapped.
            for (int i = 0; i < mapList[regionIdx].Count; i++)
            {
                if (mapList[regionIdx][i].panelIndex == panelIndex)
                {
                    return mapList[regionIdx][i].portIndex;
                }
            }
            return -1;
        }
        /*************************************************
        Function: getPortMapLogicalIndex
        Description: getPortMapLogicalIndex
        Input: int panelIndex
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int getPortMapLogicalIndex(int panelIndex)
        {
            if (regionIndex == -1)
            {
                return -1;
            }
            return getPortMapLogicalIndex(regionIndex, panelIndex);
        }
        /*************************************************
        Function: getPortPhysicalIndex
        Description: getPortPhysicalIndex
        Input: int regionIdx
        Input: int panelIndex
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int getPortPhysicalIndex(int regionIdx, int panelIndex)
        {
            for (int i = 0; i < mapList[regionIdx].Count; i++)
            {
                if (mapList[regionIdx][i].panelIndex == panelIndex)
                {
                    // Returns the port-in-box index stored in the map entry, not a logical index.
                    return mapList[regionIdx][i].portBoxIndex;
                }
            }
            return -1;
        }
        /*************************************************
        Function: getPortBoxIndex
        Description: getPortBoxIndex
        Input: int regionIdx
        Input: int panelIndex
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int getPortBoxIndex(int regionIdx, int panelIndex)
        {
            for (int i = 0; i < mapList[regionIdx].Count; i++)
            {
                if (mapList[regionIdx][i].panelIndex == panelIndex)
                {
                    return mapList[regionIdx][i].boxIndex;
                }
            }
            return -1;
        }
        /*************************************************
        Function: getPortPhysicalIndex
        Description: getPortPhysicalIndex
        Input: int panelIndex
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int getPortPhysicalIndex(int panelIndex)
        {
            if (regionIndex == -1)
            {
                return -1;
            }
            return getPortPhysicalIndex(regionIndex, panelIndex);
        }
        /*************************************************
        Function: getNextUnmapPort
        Description: getNextUnmapPort
        Input: Null
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        public int getNextUnmapPort()
        {
            // Returns the lowest logical index of a free split on an active port that no other
            // region owns, or -1 when none is left.
            int portIndex = 0;
            for (int boxItr = 0; boxItr < device.boxList.Count; boxItr++)
            {
                for (int portItr = 0; portItr < device.boxList[boxItr].portList.Count; portItr++)
                {
                    int splits = device.boxList[boxItr].portList[portItr].splitCols *
                                device.boxList[boxItr].portList[portItr].splitRows;
                    int mapState = device.boxList[boxItr].portList[portItr].mapState;
                    int regionIndx = device.boxList[boxItr].portList[portItr].regionIndex;
                    /*
                     * If mapstate is not 0 and regionindex is not -1,the port is mapped 
                     * by a panel,so we need to skip all the splits the port has.
                     * If the port is not mapped by any panels,or the port is mapped by current
                     * panel,just map it.
                     */
                    if (mapState != 0 && regionIndx != regionIndex)
                    {
                        portIndex += splits;
                        continue;
                    }
                    for (int splitIndex = 0; splitIndex < splits; splitIndex++)
                    {
                        // Ports with state 0 are passed over, but they still take up logical
                        // indices.
                        if (device.boxList[boxItr].portList[portItr].state != 0)
                        {
                            if ((device.boxList[boxItr].portList[portItr].mapState & (1 << splitIndex)) == 0)
                            {
                                return portIndex;
                            }
                        }
                        portIndex++;
                    }
                }
            }
            return -1;
        }

        /*************************************************
        Function: getPortMapSplitIndex
        Description: get PortMap SplitIndex
        Input: int regionIdx
        Input: int panelIndex
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        int getPortMapSplitIndex(int regionIdx, int panelIndex)
        {
            for (int i = 0; i < mapList[regionIdx].Count; i++)
            {
                if (mapList[regionIdx][i].panelIndex == panelIndex)
                {
                    return mapList[regionIdx][i].splitIndex;
                }
            }
            return -1;
        }
        /*************************************************
        Function: getPortMapSplitIndex
        Description: get Port Map SplitIndex
        Input: int panelIndex
        Output: Null
        Return: int
        Others: Null
        *************************************************/
        int getPortMapSplitIndex(int panelIndex)
        {
            if (regionIndex == -1)
            {
                return -1;
            }
            return getPortMapSplitIndex(regionIndex, panelIndex);
        }
    }
}
