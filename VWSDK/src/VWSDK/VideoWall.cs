/*
 * Manages the shapes, sources and destination windows of one video-wall server. It keeps local
 * caches and drives the server through SollavikVWAPI and the VWall held in vw. Creating, cloning
 * and rebuilding a shape all follow one sequence: reserve a region slot with AllocVWRegionSpace,
 * write the region's settings into vw's per-region arrays, push vw with setVWServerCfg, then
 * ConfigVWShape, CreateVWShape, create an input and map the shape or its panels onto it. sync
 * resets vw through initVW and rebuilds inputs, overlays, shapes, panel types and the device from
 * what the server reports. Most methods record their outcome in the shared ErrorCode, which
 * getLastErrorCode returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;

using VWSDK;
using WinVWInsideSdkIF_pelvilia;


namespace VWSDK
{
    /// <summary>
    /// Video Wall.
    /// </summary>
    public class VideoWall
    {
        /// <summary>
        /// Max input width
        /// </summary>
        public const int MaxInputWidth = 7680;
        /// <summary>
        /// Max input height
        /// </summary>
        public const int MaxInputHeight = 4320;
        /// <summary>
        /// Max OS View width
        /// </summary>
        public const int OSViewWidthLimit = 15360;
        /// <summary>
        /// Max OS View height
        /// </summary>
        public const int OSViewHeightLimit = 15120;

        /// <summary>
        /// Local cache of Shape objects. sync rebuilds it, createShape and cloneShape append to it,
        /// and deleteShape removes from it. Name lookups scan it in order and sync the matching
        /// entry before returning it.
        /// </summary>
        private List<Shape> _shapes;
        /// <summary>
        /// Built over vw in the constructor. getDevice and sync resync it, and configDevice resyncs
        /// it after a successful device configuration.
        /// </summary>
        private Device _device;
        /// <summary>
        /// Kept locally only: createSource and deleteSource touch just this list and make no server
        /// call.
        /// </summary>
        private List<Source> _sources;
        /// <summary>
        /// Kept locally only, like _sources. createDestWindow and deleteDestWindow make no server
        /// call.
        /// </summary>
        private List<DestWindow> _destWindows;

        /// <summary>
        /// sync sets this to false on entry and to true only after its final step, so an early
        /// return inside sync leaves it false.
        /// </summary>
        private bool synced;
        private string serverName = String.Empty;

        /// <summary>
        /// Last error reported by this object. Nearly every public method writes it before
        /// returning, and it is the only error channel for cloneShape, which returns a name. A few
        /// paths return -1 without touching it, such as getPanelInfo with an out-of-range index.
        /// </summary>
        private int ErrorCode;

        /// <summary>
        /// Shared per-server state, indexed by region slot in most of its arrays and lists. The
        /// same instance is passed by reference to Device, Source, DestWindow and every Shape built
        /// here.
        /// </summary>
        internal WinVWInsideSdkIF_pelvilia.VWall vw;

        /// <summary>
        /// Created only from inside the assembly for a single server name. The shape, source and
        /// window lists start empty until createShape or sync fills them.
        /// </summary>
        internal VideoWall(string ServerName)
        {
            serverName = ServerName;

            vw = new WinVWInsideSdkIF_pelvilia.VWall(serverName);


            _shapes = new List<Shape>();

            _device = new Device(ref vw);

            _sources = new List<Source>();

            _destWindows = new List<DestWindow>();
        }

        ~VideoWall()
        {
        }

        /// <summary>
        /// Create shape.
        /// </summary>
        /// <param name="shapeName">Shape name. Require.</param>
        /// <param name="Description">Description. Require</param>
        /// <param name="Row">Row. Should be 0 when shape type is 3 (ART)</param>
        /// <param name="Col">Column. Should be 0 when shape type is 3 (ART)</param>
        /// <param name="shapeRot">Rotation degree.</param>
        /// <param name="bPanelRotate90">Panel Rotation 90 flag. True for panels are rotated with 90 degree.</param>
        /// <param name="CanvasWidth">Canvas width.</param>
        /// <param name="CanvasHeight">Canvas height.</param>
        /// <param name="PnlTypeList">Panel type list. Require.</param>
        /// <param name="PanelLayoutList">Panel positions data. Default null. Required if panels are placed freely.</param>
        /// <param name="PanelSrcMapList">Panel source mapping data. Default null.</param>
        /// <returns>An int value representing the error code.</returns>
        public int createShape(string shapeName, string Description,
                                    int Row, int Col, int shapeRot,
                                    bool bPanelRotate90,
                                    int CanvasWidth, int CanvasHeight,
                                    List<PanelType> PnlTypeList,
                                    List<PANEL_PHYSICAL_POSITION> PanelLayoutList = null,
                                    List<WinVWInsideSdkIF_pelvilia.PanelDisplayRegion> PanelSrcMapList = null,
                                    bool isDeployFlag = true, 
                                    bool forceP2P = false)
        {
            // The method starts from -1. Every exit below overwrites it with a specific code or
            // with 0 on success.
            ErrorCode = -1;


            int retVal = -1;
            // CreateVWShape fills in this handle. The input-mapping steps below run only when it
            // is nonzero.
            long hShape = 0;
            int i = 0;
            int shapeWidth = 0, shapeHeight = 0;
            double InputWidth = 0, InputHeight = 0;
            // Provisional value; the shape-type section below picks the final type from Row, Col
            // and the two optional lists.
            ShapeType st = ShapeType.Shape_Matrix;
            int PnlIndex = 0;



            // Rejects a missing name, description or panel type list, and any case where exactly
            // one of Row and Col is zero. For example, Row=2, Col=0 fails with INVALID_ARG before
            // anything is allocated.
            if (string.IsNullOrEmpty(shapeName) ||
                string.IsNullOrEmpty(Description) ||
                PnlTypeList == null ||
                PnlTypeList.Count == 0 ||
                (Row != 0 && Col == 0) ||
                (Row == 0 && Col != 0) )
            {
                ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_INVALID_ARG;
                return ErrorCode;
            }



            // These UTF-8 name bytes identify the shape in every later server call: allocation,
            // config, creation and mapping.
            byte[] utf8bytes = new byte[VW_CONST.VW_MAX_NAME_LENGTH];
            if (shapeName != null)
            {
                utf8bytes = DataConverter.StringToUTF8Bytes(shapeName);
            }

            // Duplicate names are checked against the local cache only, before any server slot is
            // reserved.
            if (getShapeByName(shapeName) != null)
            {
                ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_REGION_ALREADY_EXIST;
                return ErrorCode;
            }




            // The server's computer name and MAC address are needed only by the setVWServerCfg
            // call further down.
            Server s = VideoWallAPP.getInstance().getServerList().getServerByName(serverName);

            string computerName = s.ServerInfo.ComputerName;
            string macAddress = s.ServerInfo.MacAddress;



            #region allocate region space

            // Region slots are tried from 0 upward and the first slot that AllocVWRegionSpace
            // accepts with 0 wins. If none is accepted, retVal holds the code from the last
            // attempt and that code is returned.
            int regionIndex = -1;
            //allocate region space
            for (i = 0; i < (int)VWALL_LIMIT.MAX_VWALL_NUMBER; i++)
            {
                retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.AllocVWRegionSpace(
                    serverName,
                    i,
                    utf8bytes,
                    Description);
                if (retVal == 0)
                {
                    regionIndex = i;
                    break;
                }
            }
            if (regionIndex < 0)
            {
                ErrorCode = retVal;
                return retVal;
            }

            #endregion allocate region space

            #region set shape type
            // The type follows from the inputs. Row=Col=0 with panel positions gives Art, nonzero
            // Row and Col with a source map give LED, and everything else gives Matrix. For
            // example, Row=Col=0 without positions becomes Matrix, and its zero size then fails in
            // checkInputSize.
            if ((Row == 0 && Col == 0) &&
                (PanelLayoutList != null && PanelLayoutList.Count > 0))
            {
                st = ShapeType.Shape_Art;
            }
            else if ((Row != 0 && Col != 0) &&
                (PanelSrcMapList != null && PanelSrcMapList.Count > 0))
            {
                st = ShapeType.Shape_LED;
            }
            else
            {
                st = ShapeType.Shape_Matrix;
            }
            #endregion set shape type


            #region init region with shape type
            if (st == ShapeType.Shape_Art)
            {
                // An Art shape converts physical units to pixels with the smallest
                // pixel-per-physical-unit ratio found among its panel types.
                float regionWDPI = 0, regionHDPI = 0;
                if (getRegionDPI(PnlTypeList, ref regionWDPI, ref regionHDPI) == false)
                {
                    ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_INVALID_ARG;
                    return ErrorCode;
                }


                // These per-region values are stored so that updatePanelInfo can later convert
                // physical panel positions to pixels for this region.
                vw.shapeWDPI[regionIndex] = regionWDPI;
                vw.shapeHDPI[regionIndex] = regionHDPI;
                vw.canvasWidth[regionIndex] = CanvasWidth;
                vw.canvasHeight[regionIndex] = CanvasHeight;

                // In deploy mode the shape is the whole canvas scaled by DPI, and the input is
                // fixed at MaxInputWidth by MaxInputHeight. For example, a 2000×1000 canvas at DPI
                // 3.2 gives a 6400×3200 shape on a 7680×4320 input.
                if (isDeployFlag == true)
                {
                    shapeWidth = (int)(CanvasWidth * regionWDPI);
                    shapeHeight = (int)(CanvasHeight * regionHDPI);
                    InputWidth = MaxInputWidth;
                    InputHeight = MaxInputHeight;
                }
                else
                {
                    // Outside deploy mode the shape is the bounding box of the rotated panels.
                    // Negating the box's top-left corner gives the shift that moves the box to the
                    // origin. For example, a box starting at (-500,-200) gives an offset of
                    // (500,200).
                    RectangleF TmpRect = new RectangleF();
                    getRegionPhysicalSize(PnlTypeList, PanelLayoutList, ref TmpRect);

                    int physWidth = (int)TmpRect.Width;
                    int physHeight = (int)TmpRect.Height;
                    shapeWidth = (int)(physWidth * regionWDPI);
                    shapeHeight = (int)(physHeight * regionHDPI);

                    PointF offset = new PointF(-TmpRect.X, -TmpRect.Y);
                    vw.shapeOffsetOnCanvas[regionIndex] = offset;
                    // UpdatePanelOffset swaps this method's local list for a shifted copy. The
                    // panel-layout step below therefore stores the shifted positions in vw.
                    UpdatePanelOffset(ref PanelLayoutList, offset);

                    // Here the input exactly matches the panels' pixel bounding box.
                    InputWidth = shapeWidth;
                    InputHeight = shapeHeight;
                }

                // Every supplied panel type is registered for an Art shape, and PnlIndex stays 0.
                foreach (var pnlType in PnlTypeList)
                {
                    AddPanelType(pnlType);
                }

            }
            else if (st == ShapeType.Shape_Matrix)
            {

                // A Matrix shape uses only the first panel type. Its pixel size is Col×panel width
                // by Row×panel height, with the panel's width and height swapped when panels are
                // turned 90°. For example, 3×2 panels of 1920×1080 give 5760×2160, or 3240×3840
                // when rotated.
                PanelType pnlType = PnlTypeList.ElementAtOrDefault(0);
                PnlIndex = AddPanelType(pnlType);

                int panelHeight = pnlType.pixelHeight, panelWidth = pnlType.pixelWidth;

                if (bPanelRotate90 == true)
                {
                    shapeWidth = Col * panelHeight;
                    shapeHeight = Row * panelWidth;
                }
                else
                {
                    shapeWidth = Col * panelWidth;
                    shapeHeight = Row * panelHeight;
                }

                // Grows the input to the bounding box of the shape rotated by shapeRot and rejects
                // it above the OS view limits.
                retVal = this.checkInputSize(
                    shapeWidth,
                    shapeHeight,
                    shapeRot,
                    ref InputWidth,
                    ref InputHeight);
                if (retVal != 0)
                {
                    ErrorCode = retVal;

                    return retVal;
                }
            }
            else if (st == ShapeType.Shape_LED)
            {
                //assume PnlTypeList only allow one type
                PanelType pnlType = PnlTypeList.ElementAtOrDefault(0);

                PnlIndex = AddPanelType(pnlType);

                int maxWidth = 0, maxHeight = 0;
                // Besides computing the total size, this call rewrites each entry's SrcArea as a
                // top-left position plus a size matching its DstArea.
                retVal = CalculateLEDRegionMaxInputParam(PanelSrcMapList, ref maxWidth, ref maxHeight);
                if (retVal != 0)
                {
                    ErrorCode = retVal;

                    return retVal;
                }



                foreach (var pnlDispAreaInfo in PanelSrcMapList)
                {
                    // Moves each SrcArea from its top-left corner to its center, using integer
                    // halves. For example, x=960 with width 960 becomes 1440. The entries are
                    // objects, so the caller's list holds these converted values afterward.
                    pnlDispAreaInfo.SrcArea.x = pnlDispAreaInfo.SrcArea.x + pnlDispAreaInfo.SrcArea.width /2;
                    pnlDispAreaInfo.SrcArea.y = pnlDispAreaInfo.SrcArea.y + pnlDispAreaInfo.SrcArea.height / 2;


                    // For 90° panels, source and destination widths and heights are swapped after
                    // the center is computed, so the center stays in unrotated coordinates.
                    if (bPanelRotate90 == true)
                    {
                        int tmp;
                        tmp = pnlDispAreaInfo.SrcArea.width;
                        pnlDispAreaInfo.SrcArea.width = pnlDispAreaInfo.SrcArea.height;
                        pnlDispAreaInfo.SrcArea.height = tmp;

                        tmp = pnlDispAreaInfo.DstArea.width;
                        pnlDispAreaInfo.DstArea.width = pnlDispAreaInfo.DstArea.height;
                        pnlDispAreaInfo.DstArea.height = tmp;
                    }
                }

                // The LED total is limited by OSViewWidthLimit by OSViewHeightLimit, not by the
                // smaller MaxInput values.
                if (maxWidth > VideoWall.OSViewWidthLimit ||
                    maxHeight > VideoWall.OSViewHeightLimit)
                {
                    ErrorCode = (int)(SMIVW_ERROR_CODE.SMIVW_ERR_OS_VIEW_INPUT_SIZE_TOO_BIG);

                    return ErrorCode;
                }

                InputWidth = maxWidth;
                InputHeight = maxHeight;

            }
            else
            {
                // st is always one of the three types assigned above, so this branch only logs and
                // fails if that assignment changes.
                SollavikVWAPI.SetLog("= createShape:: should not be here =\n");

                ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR;
                return ErrorCode;
            }

            // Writes the region's settings into vw at its slot before the push. A fresh
            // 32-hex-digit cfgName and vw.regionIndex go with the vw instance that setVWServerCfg
            // receives.
            vw.vwRegionName[regionIndex] = shapeName;
            vw.cfgName = System.Guid.NewGuid().ToString("N");
            vw.regionIndex = regionIndex;
            vw.shapeRows[regionIndex] = Row;
            vw.shapeCols[regionIndex] = Col;

            vw.ShapePanelRotate90[regionIndex] = bPanelRotate90;
            vw.ShapeRotateAngle[regionIndex] = shapeRot;
            vw.ShapePanelTypeIndex[regionIndex] = PnlIndex;
            vw.ShapeViewIndex[regionIndex] = (int)st;


            // In this file, updateRegionProtoType is called with 0,0 for a standalone or reset
            // region and with 1 plus the parent index for a clone.
            vw.updateRegionProtoType(regionIndex, 0, 0);
            vw.SetShapeType(regionIndex, st);
            // Both lists are cleared so that a reused slot does not keep panels or display areas
            // from a previous shape before the new ones are added.
            vw.PanelInfoList[regionIndex].Clear();
            vw.PanelDisplayAreaList[regionIndex].Clear();

            #region Panel layout information
            if (PanelLayoutList != null)
            {
                foreach (PANEL_PHYSICAL_POSITION pnlLayout in PanelLayoutList)
                {
                    vw.PanelInfoList[regionIndex].Add(ObjectConvert.PanelPyPosConvertFromVWSDK2InternalSDK(pnlLayout));
                }
            }
            #endregion Panel layout information

            #region Panel display area/port mapping information
            if (PanelSrcMapList != null)
            {
                foreach (var pnlDispInfo in PanelSrcMapList)
                {
                    vw.PanelDisplayAreaList[regionIndex].Add(pnlDispInfo);
                }
            }
            #endregion Panel display area/port mapping information

            // The full vw state goes to the server before the shape is configured or created, so
            // those steps see the new region settings.
            retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.setVWServerCfg(computerName, macAddress, shapeName, vw);
            if (retVal != 0)
            {
                ErrorCode = retVal;
                return retVal;
            }
            
            #endregion init region with shape type


            #region Config and Create VW
            // Every owner record in this class uses the app's client id and this same access
            // value.
            WinVWInsideSdkIF_pelvilia.SMIVW_OWNER owner = new WinVWInsideSdkIF_pelvilia.SMIVW_OWNER();
            owner.clientid = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.getClientID(VideoWallAPP.getInstance().getVideoWallClientHandle());
            owner.access = 0x0FFFFFFF;
            retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.ConfigVWShape(serverName, utf8bytes, owner);
            if (retVal != 0)
            {
                ErrorCode = retVal;
                return retVal;
            }
            retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.CreateVWShape(serverName, utf8bytes, ref hShape);
            if (retVal != 0)
            {
                ErrorCode = retVal;
                return retVal;
            }
            #endregion Config and Create VW

            #region create input

            string inputName = String.Empty;
            // Only a deploy-mode Art shape gets a Picture_Image input. All other shapes get a
            // Desktop_View input, and the double sizes are truncated to int.
            if (st == ShapeType.Shape_Art && isDeployFlag == true)
            {
                retVal = createInput(
                    serverName,
                    (int)InputWidth,
                    (int)InputHeight,
                    ref inputName,
                    INPUT_MINOR_TYPE.Picture_Image);
            }
            else
            {
                retVal = createInput(
                    serverName,
                    (int)InputWidth,
                    (int)InputHeight,
                    ref inputName,
                    INPUT_MINOR_TYPE.Desktop_View);
            }

            if (retVal != 0)
            {
                ErrorCode = retVal;
                return retVal;
            }
            #endregion create input

            #region input-shape mapping
            // Art and Matrix shapes map as one block onto the input. With rotation the shape is
            // centered in the larger input: a 5760×2160 shape at 90° has a 2160×5760 input, so the
            // offset is (-1800,1800).
            if (st == ShapeType.Shape_Art ||
                    st == ShapeType.Shape_Matrix)
            {
                WinVWInsideSdkIF_pelvilia.OFFSET inputOffset = new WinVWInsideSdkIF_pelvilia.OFFSET();
                if (shapeRot == 0)
                {
                    inputOffset.Zero();
                }
                else
                {
                    inputOffset.offsetX = (int)(0.5 * (((int)InputWidth) - shapeWidth));
                    inputOffset.offsetY = (int)(0.5 * (((int)InputHeight) - shapeHeight));
                }

                if (hShape != 0)
                {
                    // The mapping is recorded in vw before the server call, so a failed
                    // mapVWToInput still leaves the local record in place.
                    vw.AddRegionInputMap(regionIndex, inputName, inputOffset);
                    retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.mapVWToInput(
                        serverName,
                        utf8bytes,
                        inputName,
                        inputOffset,
                        forceP2P);
                    if (retVal != 0)
                    {
                        ErrorCode = retVal;
                        return retVal;
                    }
                }
            }
            else if (st == ShapeType.Shape_LED)
            {
                // An LED shape maps each panel separately. Panel indices count up from 0 in the
                // source map's order, using the converted SrcArea and DstArea.
                if (hShape != 0)
                {
                    vw.AddRegionInputMap(regionIndex, inputName);

                    int panelIndex = 0;
                    foreach (var pnlDispInfo in PanelSrcMapList)
                    {
                        retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.mapPanelToInputEx(
                            serverName,
                            inputName,
                            utf8bytes,
                            panelIndex++,
                            pnlDispInfo.SrcArea,
                            pnlDispInfo.DstArea, forceP2P);
                        if (retVal != 0)
                        {
                            ErrorCode = retVal;
                            return retVal;
                        }
                    }
                }
            }
            #endregion input-shape mapping

            // The Shape wrapper is built only after all server steps succeed. Any earlier failure
            // returns without adding a cache entry.
            RegionProtoTypeInfo regionInfo = vw.getRegionProtoType(regionIndex);
            if (regionInfo == null)
            {
                ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_INVALID_ARG;
                return ErrorCode;
            }

            Shape newShape = new Shape(ref vw,
                shapeName,
                Description,
                regionIndex,
                hShape,
                PnlIndex,
                regionInfo);

            _shapes.Add(newShape);

            ErrorCode = 0;
            return ErrorCode;
        }

        /// <summary>
        /// Send input image.
        /// </summary>
        /// <param name="shapeName">Name of the shape.</param>
        /// <param name="sendPicPath">Send picture path.</param>
        /// <returns>An int value representing the error code.</returns>
        public int sendInputImage(string shapeName, string sendPicPath)
        {
            // Follows the chain shape name → region id → mapped input index → input in
            // InputMgr.inputlist. A lookup failure returns that step's code, and a missing input
            // returns NO_INPUT. SendInputImage's own outcome is not checked; success is reported
            // once it is called.
            int retVal = (int)SMIVW_ERROR_CODE.SMIVW_ERR_NO_INPUT;

            int shapeID = -1;
            retVal = this.getShapeIndexByName(shapeName, ref shapeID);
            if (retVal == (int)SMIVW_ERROR_CODE.SMIVW_ERR_SUCCESS)
            {
                int inputIndex = -1;
                retVal = vw.getRegionMapInputIndex(shapeID, ref inputIndex);
                if (retVal == (int)SMIVW_ERROR_CODE.SMIVW_ERR_SUCCESS)
                {
                    SollavikVWInput input = vw.InputMgr.inputlist.Find(e => e.inputIndex == inputIndex);
                    if (input != null)
                    {
                        input.SendInputImage(sendPicPath);
                        retVal = (int)SMIVW_ERROR_CODE.SMIVW_ERR_SUCCESS;
                    }
                    else
                    {
                        retVal = (int)SMIVW_ERROR_CODE.SMIVW_ERR_NO_INPUT;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Clone shape.
        /// </summary>
        /// <param name="cloneShapeName">Shape name to be cloned.</param>
        /// <returns>The cloned shape name when succeed.</returns>
        public string cloneShape(string cloneShapeName, bool forceP2P)
        {

            // Failures return an empty string, so callers must read getLastErrorCode for the
            // reason.
            if (String.IsNullOrEmpty(cloneShapeName))
            {
                ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_INVALID_ARG;
                return String.Empty;
            }

            Server s = VideoWallAPP.getInstance().getServerList().getServerByName(serverName);

            string computerName = s.ServerInfo.ComputerName;
            string macAddress = s.ServerInfo.MacAddress;

            Shape cloneShapeInfo = getShapeByName(cloneShapeName);
            if (cloneShapeInfo == null)
            {
                ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_NO_SUCH_SHAPE;
                return String.Empty;
            }


            // A clone is always attached to a root region. Cloning a shape that is not a parent
            // resolves to its parent first, so cloning "Wall-1" derives from "Wall".
            int ParentRegionID = -1;
            if (vw.isRegionParent(cloneShapeInfo.shapeID) == false)
            {
                ParentRegionID = vw.queryParentRegionIndex(cloneShapeInfo.shapeID);
            }
            else
            {
                ParentRegionID = cloneShapeInfo.shapeID;
            }
            Shape parentRegion = getShapeByID(ParentRegionID);

            string cloneShapeNameNew = String.Empty;


            #region shapeName

            // Picks the first "<parent>-<n>" name, with n counting up from 1, that vw does not
            // already hold. For example, if "Wall-1" exists, the clone is named "Wall-2".
            for (int i = 1; i < (int)VWALL_LIMIT.MAX_VWALL_NUMBER; i++)
            {
                string tmpShapeName = string.Format(parentRegion.Name + "-" + i.ToString());
                if (!vw.checkRegionNamealreadyExist(tmpShapeName))
                {
                    cloneShapeNameNew = tmpShapeName;
                    break;
                }
            }
            if (cloneShapeNameNew == string.Empty)
            {
                ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_INVALID_REGION_INDEX;
                return String.Empty;
            }

            byte[] utf8bytes = DataConverter.StringToUTF8Bytes(cloneShapeNameNew);
            #endregion shapeName

            // The clone takes its description from the parent, not from the shape that was named
            // for cloning.
            string Description = parentRegion.Description;



            // allocate region space
            int retVal = -1;
            int regionIndex = -1;
            // Same first-free-slot search as createShape. If no slot is found, the result is
            // INVALID_REGION_INDEX rather than the server's own code.
            for (int i = 0; i < (int)VWALL_LIMIT.MAX_VWALL_NUMBER; i++)
            {
                retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.AllocVWRegionSpace(
                    serverName,
                    i,
                    utf8bytes,
                    Description);
                if (retVal == (int)SMIVW_ERROR_CODE.SMIVW_ERR_SUCCESS)
                {
                    regionIndex = i;
                    break;
                }
            }
            if (regionIndex == -1)
            {
                ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_INVALID_REGION_INDEX;
                return String.Empty;
            }



            // copy region setting
            vw.vwRegionName[regionIndex] = cloneShapeNameNew;
            // After the name is set, a fresh config name and region index prepare vw for the push
            // of the clone's slot.
            vw.cfgName = System.Guid.NewGuid().ToString("N");
            vw.regionIndex = regionIndex;

            // shapeClone copies the parent's settings into the new slot. The prototype then marks
            // the slot as a clone of ParentRegionID, and the shape type is read back from those
            // copied settings.
            vw.shapeClone(ParentRegionID, regionIndex);
            vw.updateRegionProtoType(regionIndex, 1, ParentRegionID);

            ShapeType st = vw.getShapeType(regionIndex);



            retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.setVWServerCfg(computerName, macAddress, cloneShapeNameNew, vw);
            if (retVal != 0)
            {
                ErrorCode = retVal;
                return String.Empty;
            }

            #region Config and Create VW
            WinVWInsideSdkIF_pelvilia.SMIVW_OWNER owner = new WinVWInsideSdkIF_pelvilia.SMIVW_OWNER();
            owner.clientid = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.getClientID(VideoWallAPP.getInstance().getVideoWallClientHandle());
            owner.access = 0x0FFFFFFF;
            retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.ConfigVWShape(serverName, utf8bytes, owner);
            if (retVal != 0)
            {
                ErrorCode = retVal;
                return String.Empty;
            }


            long hShape = 0;
            retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.CreateVWShape(serverName, utf8bytes, ref hShape);
            if (retVal != 0)
            {
                ErrorCode = retVal;
                return String.Empty;
            }
            #endregion Config and Create VW



            #region input-shape mapping
            if (hShape != 0)
            {
                // A clone is mapped only when the parent has an input mapping, and it reuses the
                // parent's input name and offset so both show the same input. An unmapped parent
                // gives an unmapped clone.
                if (vw.checkregionMapped(ParentRegionID) == true)
                {
                    var mapInfo = vw.getRegionInputMapInfo(ParentRegionID);
                    vw.AddRegionInputMap(regionIndex, mapInfo.InputName, mapInfo.Inputoffset);

                    if (st == ShapeType.Shape_Art ||
                    st == ShapeType.Shape_Matrix)
                    {
                        retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.mapVWToInput(
                            serverName,
                            utf8bytes,
                            mapInfo.InputName,
                            mapInfo.Inputoffset,
                            forceP2P);
                        if (retVal != 0)
                        {
                            ErrorCode = retVal;
                            return String.Empty;
                        }
                    }
                    else if (st == ShapeType.Shape_LED)
                    {
                        int panelIndex = 0;
                        // LED clones map each panel from the display-area list held at the new
                        // slot, counting panel indices from 0.
                        foreach (var pnlDispInfo in vw.PanelDisplayAreaList[regionIndex])
                        {
                            retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.mapPanelToInputEx(
                                serverName,
                                mapInfo.InputName,
                                utf8bytes,
                                panelIndex++,
                                pnlDispInfo.SrcArea,
                                pnlDispInfo.DstArea, forceP2P);
                            if (retVal != 0)
                            {
                                ErrorCode = retVal;
                                return String.Empty;
                            }
                        }
                    }

                }

            }

            #endregion input-shape mapping



            RegionProtoTypeInfo regionInfo = vw.getRegionProtoType(regionIndex);
            if (regionInfo == null)
            {
                ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_INVALID_ARG;
                return String.Empty;
            }

            // The clone's Shape is always built with panel type index 0, whatever the parent used.
            Shape newShape = new Shape(ref vw,
                cloneShapeNameNew,
                Description,
                regionIndex,
                hShape,
                0,
                regionInfo);

            _shapes.Add(newShape);

            ErrorCode = 0;
            return cloneShapeNameNew;

        }

        /// <summary>
        /// Delete all shape.
        /// </summary>
        /// <returns>An int value representing the error code.</returns>
        public int deleteAllShape()
        {
            // Walks backward because deleteShape removes entries from _shapes. It stops at the
            // first failure, leaving earlier shapes already deleted.
            for (int i = _shapes.Count - 1; i >= 0; i--)
            {
                int ret = this.deleteShape(_shapes[i].Name);
                if (ret != 0)
                {
                    return ret;
                }
            }

            return 0;
        }

        /// <summary>
        /// Delete shape.
        /// </summary>
        /// <param name="shapeName">Name of the shape.</param>
        /// <returns>An int value representing the error code.</returns>
        public int deleteShape(string shapeName)
        {
            int retVal = -1;

            if (string.IsNullOrEmpty(shapeName))
            {
                this.ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_INVALID_ARG;
                return this.ErrorCode;
            }

            Shape delShape = getShapeByName(shapeName);

            if (delShape == null)
            {
                this.ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_NO_SUCH_SHAPE;
                return this.ErrorCode;
            }
            else
            {
                // Deleting a parent first deletes each cached child with delete(false), resets and
                // clears the child's region and drops it from the cache. Only then is the parent
                // deleted with delete(true). A child failure stops the process and leaves the
                // parent in place.
                if (vw.isRegionParent(delShape.shapeID))
                {
                    List<int> childIDList = vw.getRegionChildRegionIDList(delShape.shapeID);
                    foreach (int childID in childIDList)
                    {
                        Shape childShape = this.getShapeByID(childID);
                        if (childShape != null)
                        {
                            retVal = childShape.delete(false);
                            if (retVal != 0)
                            {
                                ErrorCode = retVal;
                                return ErrorCode;
                            }
                            vw.updateRegionProtoType(childShape.shapeID, 0, 0);
                            vw.clearRegion(childShape.shapeID);
                            this._shapes.Remove(childShape);
                        }
                    }

                    retVal = delShape.delete(true);
                    if (retVal != 0)
                    {
                        ErrorCode = retVal;
                        return ErrorCode;
                    }

                }
                else
                {
                    retVal = delShape.delete(false);
                    if (retVal != 0)
                    {
                        ErrorCode = retVal;
                        return ErrorCode;
                    }
                }

                // The deleted shape's region is cleared and its prototype reset, so the slot is
                // free for AllocVWRegionSpace to reuse.
                vw.clearRegion(delShape.shapeID);
                vw.updateRegionProtoType(delShape.shapeID, 0, 0);
                this._shapes.Remove(delShape);
            }


            ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_SUCCESS;
            return this.ErrorCode;

        }

        /// <summary>
        /// Update Shape Name.
        /// </summary>
        /// <param name="oldShapeName">Name of the shape.</param>
        /// <param name="newShapeName">New name of the shape.</param>
        /// <returns>An int value representing the error code.</returns>
        public int updateShape(string oldShapeName, string newShapeName)
        {
            if (string.IsNullOrEmpty(oldShapeName))
            {
                this.ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_INVALID_ARG;
                return this.ErrorCode;
            }

            if (string.IsNullOrEmpty(newShapeName))
            {
                this.ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_INVALID_ARG;
                return this.ErrorCode;
            }

            // Renaming to the same name is a successful no-op and makes no server call.
            if (oldShapeName != newShapeName)
            {
                if (getShapeByName(newShapeName) != null)
                {
                    ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_REGION_ALREADY_EXIST;
                    return ErrorCode;
                }


                Shape shapeInfo = getShapeByName(oldShapeName);
                if (shapeInfo != null)
                {
                    // The server is renamed first. vw and the Shape are updated only after it
                    // succeeds.
                    int retVal = SollavikVWAPI.UpdateVWShapeName(serverName,
                        DataConverter.StringToUTF8Bytes(oldShapeName),
                        DataConverter.StringToUTF8Bytes(newShapeName));
                    if (retVal != 0)
                    {
                        ErrorCode = retVal;
                        return ErrorCode;
                    }

                    vw.updateShapeName(shapeInfo.shapeID, newShapeName);
                    shapeInfo.sync();

                    //update child
                    foreach (string childName in shapeInfo.ShapeChildNameList)
                    {
                        Shape shapeChildInfo = getShapeByName(childName);
                        if (shapeChildInfo != null)
                        {
                            string[] strArray = childName.Split('-');
                            if (strArray.Length == 2)
                            {
                                int childNum = int.Parse(strArray[1]);
                                string childShapeNameNew = newShapeName + "-" + childNum.ToString();
                                retVal = SollavikVWAPI.UpdateVWShapeName(serverName,
                                    DataConverter.StringToUTF8Bytes(shapeChildInfo.Name),
                                    DataConverter.StringToUTF8Bytes(childShapeNameNew));
                                if (retVal != 0)
                                {
                                    ErrorCode = retVal;
                                    return ErrorCode;
                                }

                                vw.updateShapeName(shapeChildInfo.shapeID, childShapeNameNew);
                                shapeChildInfo.sync();
                            }
                        }
                    }
                }
                else
                {
                    ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_NO_SUCH_SHAPE;
                    return ErrorCode;
                }
            }

            ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_SUCCESS;
            return this.ErrorCode;
        }

        /// <summary>
        /// Update Shape.
        /// </summary>
        /// <param name="shapeName">The Shape name.</param>
        /// <param name="newRow">New row.</param>
        /// <param name="newCol">New column.</param>
        /// <param name="newShapeRot">New shape rotation degree.</param>
        /// <param name="bPanelRot90">New shape panel rotation flag.</param>
        /// <param name="panelTypeNewName">New panel type.</param>
        /// <param name="panelSrcMapList">Panel source mapping data.</param>
        /// <returns>An int value representing the error code.</returns>
        public int updateShape(string shapeName, int newRow, int newCol, int newShapeRot,
            bool bPanelRot90, string panelTypeNewName, List<PanelDisplayRegion> panelSrcMapList, bool forceP2P = false)
        {

            int retVal = -1;

            int InputWidth = 0, InputHeight = 0;
            double tmpInputWidth = 0, tmpInputHeight = 0;

            WinVWInsideSdkIF_pelvilia.OFFSET panelSizeOffset = new WinVWInsideSdkIF_pelvilia.OFFSET();

            // Row and Col must both be nonzero, which also excludes Art shapes because they were
            // created with Row=Col=0. Only a parent shape may be changed here; clones get
            // CLONE_OPERATION_NOT_ALLOW.
            if (string.IsNullOrEmpty(shapeName) ||
                newCol == 0 ||
                newRow == 0 ||
                newShapeRot < 0 ||
                string.IsNullOrEmpty(panelTypeNewName)
                )
            {
                this.ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_INVALID_ARG;
                return this.ErrorCode;
            }

            Shape shapeInfo = getShapeByName(shapeName);
            if (shapeInfo == null)
            {
                ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_NO_SUCH_SHAPE;
                return ErrorCode;
            }

            if (shapeInfo.ShapeIsParent == false)
            {
                ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_CLONE_OPERATION_NOT_ALLOW;
                return ErrorCode;
            }


            string currentPanelType = vw.getShapePanelModel(shapeInfo.shapeID);
            bool bNeedUpdate = false;
            bool bPnlMapInfoChg = false;
            // Any change to rows, columns, rotation, panel rotation or panel model forces a
            // rebuild. If none of these changed, the source map is compared as described below.
            if (!(shapeInfo.Row == newRow &&
                 shapeInfo.Colum == newCol &&
                 shapeInfo.Rotation == newShapeRot &&
                 shapeInfo.PanelRot90 == bPanelRot90 &&
                 currentPanelType == panelTypeNewName))
            {
                bNeedUpdate = true;
            }

            if (bNeedUpdate == false && panelSrcMapList != null)
            {
                {
                    for (int i = 0; i < panelSrcMapList.Count; i++)
                    {
                        // Entries are compared by position; an entry past the end of the stored
                        // list counts as a change. Only DstArea is compared.
                        if (i >= vw.PanelDisplayAreaList[shapeInfo.shapeID].Count ||
                            panelSrcMapList[i].DstArea != vw.PanelDisplayAreaList[shapeInfo.shapeID][i].DstArea)
                        {
                            bPnlMapInfoChg = true;
                            break;
                        }
                    }
                }
            }

            // With nothing changed, the method succeeds without touching the server.
            if (bNeedUpdate == false && bPnlMapInfoChg == false)
            {
                ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_SUCCESS;
                return this.ErrorCode;
            }




            PanelTypeDatabase pnlTypeDb = VideoWallAPP.getInstance().getPanelTypeDatabase();


            Server s = VideoWallAPP.getInstance().getServerList().getServerByName(serverName);

            string computerName = s.ServerInfo.ComputerName;
            string macAddress = s.ServerInfo.MacAddress;

            // Without a source map the shape is sized like a Matrix shape, using the named type
            // from the panel type database. If no type has that name, the size stays 0 and
            // checkInputSize returns INVALID_ARG.
            if (panelSrcMapList == null)
            {
                foreach (PanelType type in pnlTypeDb.getAll())
                {
                    if (type.name == panelTypeNewName)
                    {
                        if (bPanelRot90 == true)
                        {
                            InputWidth = newCol * type.pixelHeight;
                            InputHeight = newRow * type.pixelWidth;
                        }
                        else
                        {
                            InputWidth = newCol * type.pixelWidth;
                            InputHeight = newRow * type.pixelHeight;
                        }

                        break;
                    }
                }

                retVal = this.checkInputSize(
                    InputWidth,
                    InputHeight,
                    newShapeRot,
                    ref tmpInputWidth,
                    ref tmpInputHeight);
                if (retVal != 0)
                {
                    ErrorCode = retVal;

                    return retVal;
                }

                // The offset centers the shape in its rotated input. With rotation 0 the input
                // equals the shape, so the offset is (0,0).
                panelSizeOffset.offsetX = (int)(0.5 * (((int)tmpInputWidth) - InputWidth));
                panelSizeOffset.offsetY = (int)(0.5 * (((int)tmpInputHeight) - InputHeight));
            }
            else
            {
                // An LED source map goes through the same size, center and rotation conversion as
                // in createShape. panelSizeOffset keeps its zeroed fields.
                int maxWidth = 0, maxHeight = 0;
                retVal = CalculateLEDRegionMaxInputParam(panelSrcMapList, ref maxWidth, ref maxHeight);
                if (retVal != 0)
                {
                    ErrorCode = retVal;

                    return retVal;
                }



                foreach (var pnlDispAreaInfo in panelSrcMapList)
                {
                    pnlDispAreaInfo.SrcArea.x = pnlDispAreaInfo.SrcArea.x + pnlDispAreaInfo.SrcArea.width / 2;
                    pnlDispAreaInfo.SrcArea.y = pnlDispAreaInfo.SrcArea.y + pnlDispAreaInfo.SrcArea.height / 2;

                    if (bPanelRot90 == true)
                    {
                        int tmp;
                        tmp = pnlDispAreaInfo.SrcArea.width;
                        pnlDispAreaInfo.SrcArea.width = pnlDispAreaInfo.SrcArea.height;
                        pnlDispAreaInfo.SrcArea.height = tmp;

                        tmp = pnlDispAreaInfo.DstArea.width;
                        pnlDispAreaInfo.DstArea.width = pnlDispAreaInfo.DstArea.height;
                        pnlDispAreaInfo.DstArea.height = tmp;
                    }
                }

                if (maxWidth > VideoWall.OSViewWidthLimit ||
                    maxHeight > VideoWall.OSViewHeightLimit)
                {
                    ErrorCode = (int)(SMIVW_ERROR_CODE.SMIVW_ERR_OS_VIEW_INPUT_SIZE_TOO_BIG);

                    return ErrorCode;
                }
                tmpInputWidth = maxWidth;
                tmpInputHeight = maxHeight;
            }

            // update
            vw.shapeRows[shapeInfo.shapeID] = newRow;
            // The new geometry is written into vw first, because the push for the parent and the
            // re-cloning of its children below read it from these arrays.
            vw.shapeCols[shapeInfo.shapeID] = newCol;
            vw.ShapeRotateAngle[shapeInfo.shapeID] = newShapeRot;
            vw.ShapePanelRotate90[shapeInfo.shapeID] = bPanelRot90;

            // The new panel type is registered in vw only if the database knows the name.
            // Otherwise the region keeps its previous type index.
            PanelType pnlType = pnlTypeDb.getPanelTypeByName(panelTypeNewName);
            if (pnlType != null)
            {
                PANEL_INFO pi = new PANEL_INFO();
                pi.panelModel = pnlType.name;
                pi.PanelWidth = pnlType.pixelWidth;
                pi.PanelHeight = pnlType.pixelHeight;

                vw.ShapePanelTypeIndex[shapeInfo.shapeID] = vw.addPanelType(ObjectConvert.PanelInfoConvertFromVWSDK2InternalSDK(pi));
            }


            // The stored display areas are replaced by the new map, or left empty when no map is
            // given.
            vw.PanelDisplayAreaList[shapeInfo.shapeID].Clear();
            if (panelSrcMapList != null)
            {
                foreach (var pnlDispInfo in panelSrcMapList)
                {
                    vw.PanelDisplayAreaList[shapeInfo.shapeID].Add(pnlDispInfo);
                }
            }

            // Each cached child is deleted on the server, and then every child slot receives a
            // fresh copy of the parent's updated settings through shapeClone.
            List<int> childIDList = vw.getRegionChildRegionIDList(shapeInfo.shapeID);
            foreach (int childID in childIDList)
            {
                Shape childShape = this.getShapeByID(childID);
                if (childShape != null)
                {
                    retVal = childShape.delete(false);
                    if (retVal != 0)
                    {
                        ErrorCode = retVal;
                        return ErrorCode;
                    }
                }
                vw.shapeClone(shapeInfo.shapeID, childID);
            }

            // The parent is deleted on the server and rebuilt in its own slot under the same name.
            // AllocVWRegionSpace is asked for exactly shapeInfo.shapeID, with no search for
            // another slot.
            retVal = shapeInfo.delete(true);
            if (retVal != 0)
            {
                ErrorCode = retVal;
                return ErrorCode;
            }


            byte[] utf8bytes = new byte[VW_CONST.VW_MAX_NAME_LENGTH];
            if (shapeInfo.Name != null)
            {
                utf8bytes = DataConverter.StringToUTF8Bytes(shapeInfo.Name);
            }

            //allocate region space
            retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.AllocVWRegionSpace(
                serverName,
                shapeInfo.shapeID,
                utf8bytes,
                shapeInfo.Description);
            if (retVal != 0)
            {
                ErrorCode = retVal;
                return ErrorCode;
            }

            // Each push needs a fresh cfgName and vw.regionIndex pointing at the slot being sent.
            vw.cfgName = System.Guid.NewGuid().ToString("N");
            vw.regionIndex = shapeInfo.shapeID;

            retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.setVWServerCfg(computerName, macAddress, shapeInfo.Name, vw);
            if (retVal != 0)
            {
                ErrorCode = retVal;
                return retVal;
            }

            #region Config and Create VW
            WinVWInsideSdkIF_pelvilia.SMIVW_OWNER owner = new WinVWInsideSdkIF_pelvilia.SMIVW_OWNER();
            owner.clientid = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.getClientID(VideoWallAPP.getInstance().getVideoWallClientHandle());
            owner.access = 0x0FFFFFFF;
            retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.ConfigVWShape(serverName, utf8bytes, owner);
            if (retVal != 0)
            {
                ErrorCode = retVal;
                return retVal;
            }

            long hShape = 0;
            retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.CreateVWShape(serverName, utf8bytes, ref hShape);
            if (retVal != 0)
            {
                ErrorCode = retVal;
                return retVal;
            }
            // The rebuilt shape gets a new handle, which the existing Shape object must pick up.
            shapeInfo.UpdateShapeHandle(hShape);
            #endregion Config and Create VW


            #region create input

            string inputName = string.Empty;

            // The rebuilt parent always gets a new Desktop_View input sized to the rotated or LED
            // total.
            retVal = createInput(serverName, (int)tmpInputWidth, (int)tmpInputHeight, ref inputName, INPUT_MINOR_TYPE.Desktop_View);
            if (retVal != (int)SMIVW_ERROR_CODE.SMIVW_ERR_SUCCESS)
            {
                ErrorCode = retVal;
                return retVal;
            }

            #endregion create input



            #region input-shape mapping

            // The parent and every child below are mapped to the same new input with the same
            // offset, either as one block or panel by panel.
            vw.AddRegionInputMap(shapeInfo.shapeID, inputName, panelSizeOffset);
            if (panelSrcMapList == null)
            {
                retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.mapVWToInput(
                    serverName,
                    utf8bytes,
                    inputName,
                    panelSizeOffset,
                    forceP2P);
                if (retVal != 0)
                {
                    ErrorCode = retVal;
                    return retVal;
                }
            }
            else
            {
                int panelIndex = 0;
                foreach (var pnlDispInfo in panelSrcMapList)
                {
                    retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.mapPanelToInputEx(
                        serverName,
                        inputName,
                        utf8bytes,
                        panelIndex++,
                        pnlDispInfo.SrcArea,
                        pnlDispInfo.DstArea, forceP2P);
                    if (retVal != 0)
                    {
                        ErrorCode = retVal;
                        return retVal;
                    }
                }
            }

            #endregion input-shape mapping

            shapeInfo.sync();




            //update child

            foreach (var childID in childIDList)
            {
                Shape childShape = this.getShapeByID(childID);

                byte[] utf8bytesC = new byte[VW_CONST.VW_MAX_NAME_LENGTH];
                if (childShape != null && childShape.Name != null)
                {
                    utf8bytesC = DataConverter.StringToUTF8Bytes(childShape.Name);
                }

                if (childShape != null)
                {

                    //allocate region space
                    retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.AllocVWRegionSpace(
                        serverName,
                        childShape.shapeID,
                        utf8bytesC,
                        childShape.Description);
                    if (retVal != 0)
                    {
                        ErrorCode = retVal;
                        return ErrorCode;
                    }

                    vw.cfgName = System.Guid.NewGuid().ToString("N");
                    vw.regionIndex = childShape.shapeID;

                    retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.setVWServerCfg(computerName, macAddress, childShape.Name, vw);
                    if (retVal != 0)
                    {
                        ErrorCode = retVal;
                        return retVal;
                    }



                    retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.ConfigVWShape(serverName, utf8bytesC, owner);
                    if (retVal != 0)
                    {
                        ErrorCode = retVal;
                        return retVal;
                    }

                    retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.CreateVWShape(serverName, utf8bytesC, ref hShape);
                    if (retVal != 0)
                    {
                        ErrorCode = retVal;
                        return retVal;
                    }
                    childShape.UpdateShapeHandle(hShape);

                    vw.AddRegionInputMap(childShape.shapeID, inputName, panelSizeOffset);
                    if (panelSrcMapList == null)
                    {
                        retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.mapVWToInput(
                            serverName,
                            utf8bytesC,
                            inputName,
                            panelSizeOffset,
                            forceP2P);
                        if (retVal != 0)
                        {
                            ErrorCode = retVal;
                            return retVal;
                        }
                    }
                    else
                    {
                        int panelIndex = 0;
                        foreach (var pnlDispInfo in panelSrcMapList)
                        {
                            retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.mapPanelToInputEx(
                                serverName,
                                inputName,
                                utf8bytesC,
                                panelIndex++,
                                pnlDispInfo.SrcArea,
                                pnlDispInfo.DstArea, forceP2P);
                            if (retVal != 0)
                            {
                                ErrorCode = retVal;
                                return retVal;
                            }
                        }
                    }

                    childShape.sync();
                }
            }


            ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_SUCCESS;
            return this.ErrorCode;

        }


        /// <summary>
        /// Get last error code.
        /// </summary>
        /// <returns>An int value representing the error code.</returns>
        public int getLastErrorCode()
        {
            // Reports the value left by the last call that set it. Calls that return without
            // setting it, such as sendInputImage, leave the previous value.
            return this.ErrorCode;
        }

        /// <summary>
        /// Gets the shape list.
        /// </summary>
        /// <returns>The shape list.</returns>
        public List<Shape> getShapeList()
        {
            // Every cached shape is synced, then the live cache list is returned rather than a
            // copy, so changes to it alter this object's cache.
            foreach (Shape item in this._shapes)
            {
                item.sync();
            }

            return this._shapes;
        }

        /// <summary>
        /// Gets the shape by name.
        /// </summary>
        /// <returns>The shape by name.</returns>
        /// <param name="Name">Name.</param>
        public Shape getShapeByName(String Name)
        {
            // Exact, case-sensitive match; the first match is synced and returned.
            foreach (Shape item in this._shapes)
            {
                if (item.Name.Equals(Name))
                {
                    item.sync();
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the available port all.
        /// For display use only
        /// </summary>
        /// <returns>The available port list.</returns>
        public List<LogicalPort> getAvailablePortAll()
        {
            List<LogicalPort> portList = new List<LogicalPort>();

            // Lists ports whose mapFlag is 0, read from the device after a fresh sync.
            foreach (LogicalPort port in getDevice().getLogicalPorts())
            {
                if (port.mapFlag == 0)
                    portList.Add(port);
            }

            return portList;
        }

        /// <summary>
        /// Lists mapped ports whose usableFlag is at or above VW_CONST.VW_PANELREGION_REGION_BASE.
        /// </summary>
        public List<LogicalPort> getPanelRegionPorts()
        {
            List<LogicalPort> portList = new List<LogicalPort>();

            foreach (LogicalPort port in getDevice().getLogicalPorts())
            {
                if (port.mapFlag == 1 )
                {
                    if(port.usableFlag >= VW_CONST.VW_PANELREGION_REGION_BASE)
                    {
                        portList.Add(port);
                    }
                }
            }

            return portList;
        }

        /// <summary>
        /// Gets the available port by shape.
        /// </summary>
        /// <returns>The available port by shape.</returns>
        /// <param name="shapeName">The Shape name.</param>
        public List<LogicalPort> getAvailablePortByShape(String shapeName)
        {
            // An unknown shape gives an empty list. Otherwise the result holds unmapped ports
            // whose usableFlag is -1 or equal to this shape's region id.
            List<LogicalPort> portList = new List<LogicalPort>();

            Device Dev = getDevice();

            Shape shapeInfo = getShapeByName(shapeName);
            if (shapeInfo == null)
            {
                return portList;
            }

            int shapeID = shapeInfo.shapeID;

            foreach (LogicalPort port in Dev.getLogicalPorts())
            {
                if (port.mapFlag == 0)
                {
                    if (port.usableFlag == -1 || port.usableFlag == shapeID)
                    {
                        portList.Add(port);
                    }
                }
            }

            return portList;
        }



        /// <summary>
        /// Gets the device.
        /// </summary>
        /// <returns>The device.</returns>
        public Device getDevice()
        {
            // The device is synced on every call before it is returned.
            _device.sync();

            return this._device;
        }

        /// <summary>
        /// Create Source.
        /// </summary>
        /// <param name="Name">Source name.</param>
        /// <returns>An int value representing the error code.</returns>
        public int createSource(String Name)
        {
            // Names are not checked for duplicates, and the result is always 0.
            Source item = new Source(ref vw);
            item.name = Name;
            this._sources.Add(item);
            return 0;
        }

        /// <summary>
        /// Delete Source.
        /// </summary>
        /// <param name="Name">Source name.</param>
        /// <returns>An int value representing the error code.</returns>
        public int deleteSource(String Name)
        {
            // Removes the first source with that name. An unknown name removes nothing and still
            // returns 0.
            this._sources.Remove(getSourceByName(Name));
            return 0;
        }

        /// <summary>
        /// Get Source list.
        /// </summary>
        /// <returns>The source list.</returns>
        public List<Source> getSourceList()
        {
            // Returns the live list, not a copy.
            return this._sources;
        }

        /// <summary>
        /// Get Source by name.
        /// </summary>
        /// <returns>The source by name.</returns>
        /// <param name="Name">Source name.</param>
        public Source getSourceByName(String Name)
        {
            foreach (Source src in this._sources)
            {
                if (src.name.Equals(Name))
                {
                    return src;
                }
            }

            return null;
        }

        /// <summary>
        /// Create destination window.
        /// </summary>
        /// <param name="Name">Destination window name.</param>
        /// <returns>An int value representing the error code.</returns>
        public int createDestWindow(String Name)
        {
            // Like createSource: no duplicate check, always 0.
            DestWindow item = new DestWindow(ref vw);
            item.name = Name;
            this._destWindows.Add(item);
            return 0;
        }

        /// <summary>
        /// Delete destination window.
        /// </summary>
        /// <param name="Name">Destination window name.</param>
        /// <returns>An int value representing the error code.</returns>
        public int deleteDestWindow(String Name)
        {
            // Like deleteSource: an unknown name is ignored and 0 is returned.
            this._destWindows.Remove(getDestWindowByName(Name));
            return 0;
        }

        /// <summary>
        /// Get destination window list.
        /// </summary>
        /// <returns>The destination window list.</returns>
        public List<DestWindow> getDestWindowList()
        {
            // Returns the live list, not a copy.
            return this._destWindows;
        }

        /// <summary>
        /// Gets destination window by name.
        /// </summary>
        /// <returns>The destination window by name.</returns>
        /// <param name="Name">Destination window name.</param>
        public DestWindow getDestWindowByName(String Name)
        {
            foreach (DestWindow win in this._destWindows)
            {
                if (win.name.Equals(Name))
                {
                    return win;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the sync state.
        /// </summary>
        /// <returns>The sync state.</returns>
        public bool getSyncState()
        {
            return this.synced;
        }

        /// <summary>
        /// Get panel information.
        /// </summary>
        /// <param name="shapeName">Name of the shape.</param>
        /// <param name="panelIndex">Panel index.</param>
        /// <param name="panelInfo">Panel info.</param>
        /// <returns>An int value representing the error code.</returns>
        public int getPanelInfo(string shapeName, int panelIndex, ref PANEL_INFO panelInfo)
        {

            int retVal = -1;

            // The lookup runs under vw._lock. The panel's model name from the region's
            // PanelInfoList selects the type in vw.panelTypes. An index at or past the list's end,
            // or an unknown model, returns -1.
            lock (vw._lock)
            {
                if (string.IsNullOrEmpty(shapeName))
                {
                    ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_INVALID_ARG;
                    return ErrorCode;
                }

                Shape shape = getShapeByName(shapeName);
                if (shape == null)
                {
                    ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_NO_SUCH_SHAPE;
                    return ErrorCode;
                }

                if(vw.PanelInfoList[shape.shapeID].Count <= panelIndex)
                {
                    return retVal;
                }

                string PanelTypeName = vw.PanelInfoList[shape.shapeID][panelIndex].panelModel;
                WinVWInsideSdkIF_pelvilia.PANEL_INFO found = vw.panelTypes.Find(e => e.panelModel == PanelTypeName);
                panelInfo = found == null ? null : ObjectConvert.PanelInfoConvertFromInternalSDK2VWSDK(found);

                if (panelInfo != null)
                {
                    retVal = (int)SMIVW_ERROR_CODE.SMIVW_ERR_SUCCESS;
                }
            }
            return retVal;
        }


        /// <summary>
        /// The shape only has to exist. The model is searched across all of vw.panelTypes, not just
        /// the types used by that shape.
        /// </summary>
        public int getPanelInfo(string shapeName, string  panelModel, ref PANEL_INFO panelInfo)
        {

            int retVal = -1;

            lock (vw._lock)
            {
                if (string.IsNullOrEmpty(shapeName))
                {
                    ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_INVALID_ARG;
                    return ErrorCode;
                }

                Shape shape = getShapeByName(shapeName);
                if (shape == null)
                {
                    ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_NO_SUCH_SHAPE;
                    return ErrorCode;
                }


                WinVWInsideSdkIF_pelvilia.PANEL_INFO found = vw.panelTypes.Find(e => e.panelModel == panelModel);
                panelInfo = found == null ? null : ObjectConvert.PanelInfoConvertFromInternalSDK2VWSDK(found);

                if (panelInfo != null)
                {
                    retVal = (int)SMIVW_ERROR_CODE.SMIVW_ERR_SUCCESS;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Update panel information.
        /// </summary>
        /// <param name="shapeName">Name of the shape.</param>
        /// <param name="panelIndex">Panel index.</param>
        /// <param name="PanelPos">Panel position.</param>
        /// <param name="PanelSizeOffset">Panel size offset.</param>
        /// <returns>An int value representing the error code.</returns>
        public int updatePanelInfo(string shapeName, int panelIndex, PANEL_POSITION PanelPos, OFFSET PanelSizeOffset)
        {
            // The SDK offset is copied into the internal OFFSET struct and sent unchanged.
            int ret = -1;

            WinVWInsideSdkIF_pelvilia.OFFSET tmpOffset;
            tmpOffset.offsetX = PanelSizeOffset.offsetX;
            tmpOffset.offsetY = PanelSizeOffset.offsetY;

            lock (vw._lock)
            {
                if (string.IsNullOrEmpty(shapeName))
                {
                    ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_INVALID_ARG;
                    return ErrorCode;
                }



                Shape shape = getShapeByName(shapeName);
                if (shape == null)
                {
                    ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_NO_SUCH_SHAPE;
                    return ErrorCode;
                }

                // A shape without a mapped input returns -1 and leaves ErrorCode unchanged.
                string InputName = vw.getregionMapInputName(shape.shapeID);
                if (InputName == null)
                {
                    return ret;
                }

                WinVWInsideSdkIF_pelvilia.PANEL_POSITION TmpPanelPos;
                TmpPanelPos.x = PanelPos.x;
                TmpPanelPos.y = PanelPos.y;
                TmpPanelPos.angle = PanelPos.angle;

                // Physical positions are shifted by the region's canvas offset and scaled by its
                // DPI. For example, x=100 with offset 500 and WDPI 3.2 becomes 1920. The angle
                // passes through unchanged.
                TmpPanelPos.x = (int)((TmpPanelPos.x + vw.shapeOffsetOnCanvas[shape.shapeID].X) * vw.shapeWDPI[shape.shapeID]);
                TmpPanelPos.y = (int)((TmpPanelPos.y + vw.shapeOffsetOnCanvas[shape.shapeID].Y) * vw.shapeHDPI[shape.shapeID]);

                ret = SollavikVWAPI.updateVWPanelInfo(serverName,
                DataConverter.StringToUTF8Bytes(shapeName),
                InputName,
                panelIndex,
                TmpPanelPos,
                tmpOffset);

            }
            return ret;
        }

        /// <summary>
        /// Gets the Shape offset on canvas.
        /// </summary>
        /// <param name="shapeName">Name of the shape.</param>
        /// <param name="shapeOffsetOnCanvas">Shape offset on canvas.</param>
        /// <returns>An int value representing the error code.</returns>
        public int getShapeOffsetOnCanvas(string shapeName, ref PointF shapeOffsetOnCanvas)
        {
            if (string.IsNullOrEmpty(shapeName))
            {
                ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_INVALID_ARG;
                return ErrorCode;
            }

            Shape shape = getShapeByName(shapeName);
            if (shape == null)
            {
                ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_NO_SUCH_SHAPE;
                return ErrorCode;
            }

            // In this file only createShape's non-deploy Art branch writes this per-region value.
            shapeOffsetOnCanvas = vw.shapeOffsetOnCanvas[shape.shapeID];

            return (int)SMIVW_ERROR_CODE.SMIVW_ERR_SUCCESS;
        }

        /// <summary>
        /// A zero width or height gives INVALID_ARG. Otherwise the input is set to the rotated
        /// bounding box and rejected above OSViewWidthLimit or OSViewHeightLimit. Both failures
        /// also set ErrorCode.
        /// </summary>
        public int checkInputSize(
            int ShapeWidth, int ShapeHeight,
            int shapeRot,
            ref double InputWidth, ref double InputHeight)
        {
            if (ShapeWidth != 0 && ShapeHeight != 0)
            {
                GetRotateRectangle(ShapeWidth, ShapeHeight, shapeRot, ref InputWidth, ref InputHeight);

                if (InputWidth > VideoWall.OSViewWidthLimit || InputHeight > VideoWall.OSViewHeightLimit)
                {
                    ErrorCode = (int)(SMIVW_ERROR_CODE.SMIVW_ERR_OS_VIEW_INPUT_SIZE_TOO_BIG);

                    return ErrorCode;
                }

                return (int)SMIVW_ERROR_CODE.SMIVW_ERR_SUCCESS;
            }
            else
            {
                ErrorCode = (int)SMIVW_ERROR_CODE.SMIVW_ERR_INVALID_ARG;
                return ErrorCode;
            }
        }

        internal int configDevice(string DevName)
        {
            // An empty device name is rejected. The device is configured on the server only if
            // updateDevice succeeds, and the local Device is resynced only if both steps return 0.
            if (DevName != "")
            {
                int ret = 0;

                ret = this.vw.updateDevice(DevName);
                if (ret == 0)
                {
                    ret = this.vw.configDevice(serverName);
                    if (ret == 0)
                    {
                        this._device.sync();
                    }
                }

                return ret;
            }
            return (int)SMIVW_ERROR_CODE.SMIVW_ERR_INVALID_ARG;
        }

        /// <summary>
        /// An empty or null name is rejected; otherwise vw's result code is returned.
        /// </summary>
        internal int getDevBoardTypeByName(string devName, ref int boardType)
        {
            if (!string.IsNullOrEmpty(devName))
            {
                return vw.getDeviceBoardType(devName, ref boardType);
            }
            return (int)SMIVW_ERROR_CODE.SMIVW_ERR_INVALID_ARG;
        }

        internal void sync()
        {
            this.synced = false;

            // Server info fetched at index 0 drives which parts below are reloaded.
            SMIVW_SVR_INFO_CS svrInfo = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.getSvrInfo(0, serverName);

            // initVW wipes vw's per-region arrays and the input and overlay managers, so
            // everything afterward is rebuilt from the server.
            initVW();


            // input
            if (svrInfo.vwInputInfo.Count > 0)
            {
                List<SollavikVWInput> inputs = SollavikVWAPI.getServerInputCfg(serverName);
                foreach (SollavikVWInput input in inputs)
                {
                    vw.InputMgr.AddInput(input);
                }
            }

            // overlay
            if (svrInfo.vwOverlayInfo.Count > 0)
            {
                List<SollavikOvelrayContent> overlayContents = SollavikVWAPI.getServerOverlayContentCfg(serverName);
                foreach (SollavikOvelrayContent content in overlayContents)
                {
                    vw.OverlayMgr.AddOverlay(content);
                }
            }


            if (svrInfo.vwInfo.Count > 0)
            {
                // If the region config cannot be read, sync stops here. synced stays false and the
                // old shape cache is kept, although inputs and overlays are already reloaded.
                if (SollavikVWAPI.getVWServerCfgByName(
                    serverName,
                    null,
                    vw) != 0)
                {
                    return;
                }

                _shapes.Clear();
                for (int i = 0; i < svrInfo.vwInfo.Count; i++)
                {
                    // Only regions in the deployed state become Shape objects. Each keeps the
                    // server's name, description, slot, handle and run state.
                    if (svrInfo.vwInfo[i].state == (int)SMIVW_STATUS_CODE.SMIVW_DEPLOYED)    // deployed 
                    {
                        string shapeName = svrInfo.vwInfo[i].vwName;
                        string description = svrInfo.vwInfo[i].vwDescription;
                        int regionID = svrInfo.vwInfo[i].regionIndex;
                        long hShape = svrInfo.vwInfo[i].hVW;
                        int runState = svrInfo.vwInfo[i].runState;

                        RegionProtoTypeInfo protoInfo
                            = vw.getRegionProtoType(regionID);

                        Shape shape = new Shape(ref vw,
                                            shapeName,
                                            description,
                                            regionID,
                                            hShape,
                                            runState,
                                            protoInfo);

                        _shapes.Add(shape);
                    }
                }

            }
            else
            {
                // A server without regions leaves the shape cache empty. It reloads just the
                // device config, after clearing the box list, when a device config name is
                // reported.
                _shapes.Clear();

                if (svrInfo.devCfgName != "")
                {
                    vw.device.boxList.Clear();
                    vw.device.devName = "";
                    SollavikVWAPI.getVWServerDevCfgByName(serverName, ref vw);
                }
            }

            // The name lists are rebuilt after all inputs and overlays have been added.
            vw.InputMgr.updateInputNameList();

            vw.OverlayMgr.UpdateOverlayNameList();



            SollavikVWAPI.getServerPanelTypesDB(serverName, ref vw);

            SollavikVWAPI.getServerPanelRegionCfg(serverName, ref vw);


            // The device is synced last so it sees the reloaded vw before the state is marked
            // synced.
            this._device.sync();
            this.synced = true;
        }

        internal int getPanelCount(int region)
        {
            // The invalid-region marker counts as 0 panels. An Art region counts its positioned
            // panels; any other region counts rows × columns, so a 3×2 wall has 6.
            if (region == (int)VWALL_LIMIT.INVALID_REGION)
            {
                return 0;
            }

            if (vw.getShapeType(region) == ShapeType.Shape_Art)
            {
                return vw.PanelInfoList[region].Count;
            }
            else
            {
                return vw.shapeRow(region) * vw.shapeCol(region);
            }
        }

        #region private

        /// <summary>
        /// Same exact-name match as getShapeByName. It reports the region id through shapeID and
        /// returns NO_SUCH_SHAPE if nothing matches.
        /// </summary>
        private int getShapeIndexByName(String Name, ref int shapeID)
        {
            foreach (Shape item in this._shapes)
            {
                if (item.Name.Equals(Name))
                {
                    item.sync();
                    shapeID = item.shapeID;
                    return (int)SMIVW_ERROR_CODE.SMIVW_ERR_SUCCESS;
                }
            }

            return (int)SMIVW_ERROR_CODE.SMIVW_ERR_NO_SUCH_SHAPE;
        }

        /// <summary>
        /// Copies pixel size, physical size and the four bezels from edgeArray, indexed by
        /// LOCATION, and returns the index vw.addPanelType assigns.
        /// </summary>
        private int AddPanelType(PanelType pnlType)
        {
            PANEL_INFO pi = new PANEL_INFO();
            pi.panelModel = pnlType.name;
            pi.PanelWidth = pnlType.pixelWidth;
            pi.PanelHeight = pnlType.pixelHeight;
            pi.PhysicalWidth = pnlType.physicalWidth;
            pi.PhysicalHeight = pnlType.physicalHeight;
            pi.PanelBezelLeft = pnlType.edgeArray[(int)LOCATION.LOCATION_LEFT];
            pi.PanelBezelTop = pnlType.edgeArray[(int)LOCATION.LOCATION_TOP];
            pi.PanelBezelRight = pnlType.edgeArray[(int)LOCATION.LOCATION_RIGHT];
            pi.PanelBezelBottom = pnlType.edgeArray[(int)LOCATION.LOCATION_BOTTOM];
            

            return vw.addPanelType(ObjectConvert.PanelInfoConvertFromVWSDK2InternalSDK(pi));
        }

        /// <summary>
        /// The ratio of pixels to physical units is taken per axis, and the smallest over all types
        /// is kept. For example, 1920/1210 and 3840/1210 give about 1.587. The method returns false
        /// for a null list or when either minimum is 0.
        /// </summary>
        private bool getRegionDPI(List<PanelType> PanelTypeList, ref float WDPI, ref float HDPI)
        {
            bool bFound = false;
            if (PanelTypeList == null)
            {
                return false;
            }

            float MinWDPI = float.PositiveInfinity, MinHDPI = float.PositiveInfinity;
            foreach (PanelType pnlType in PanelTypeList)
            {
                float tmpWDPI = (float)pnlType.pixelWidth / (float)pnlType.physicalWidth;
                float tmpHDPI = (float)pnlType.pixelHeight / (float)pnlType.physicalHeight;

                if (tmpWDPI < MinWDPI)
                {
                    MinWDPI = tmpWDPI;
                }

                if (tmpHDPI < MinHDPI)
                {
                    MinHDPI = tmpHDPI;
                }
            }

            if (MinWDPI != 0 &&
                MinHDPI != 0)
            {
                WDPI = MinWDPI;
                HDPI = MinHDPI;

                bFound = true;
            }

            return bFound;


        }

        /// <summary>
        /// Each panel's rectangle is centered on PointX/PointY with its type's physical size
        /// (halves use integer division), and its corners are rotated by RotateDegree. All corners
        /// are merged into one bounding box. A 1000×600 panel at (0,0) turned 90° spans (-300,-500)
        /// to (300,500). Panels whose model is not in the list are skipped.
        /// </summary>
        private void getRegionPhysicalSize(
                                    List<PanelType> PanelTypeList,
                                    List<PANEL_PHYSICAL_POSITION> PanelInfoList,
                                    ref RectangleF RegionRect)
        {
            float MinX = 10000, MinY = 10000, MaxX = -10000, MaxY = -10000;
            foreach (PANEL_PHYSICAL_POSITION panel in PanelInfoList)
            {
                var pnlType = PanelTypeList.Find(e => e.name == panel.panelModel);
                if (pnlType != null)
                {
                    int physicalWidth = pnlType.physicalWidth;
                    int physicalHeight = pnlType.physicalHeight;
                    int panelRotateDegree = panel.RotateDegree;

                    PointF panelCenter = new PointF(
                                (float)panel.PointX,
                                (float)panel.PointY);

                    RectangleF panelRect = new RectangleF(
                        panelCenter.X - (physicalWidth / 2),
                        panelCenter.Y - (physicalHeight / 2),
                        (float)physicalWidth, (float)physicalHeight);

                    PointF pntLT = CalculateRotatePoint(
                        new PointF(panelRect.Left, panelRect.Top),
                        panelCenter,
                        panelRotateDegree);

                    PointF pntRT = CalculateRotatePoint(
                        new PointF(panelRect.Right, panelRect.Top), panelCenter,
                        panelRotateDegree);

                    PointF pntLB = CalculateRotatePoint(
                        new PointF(panelRect.Left, panelRect.Bottom), panelCenter,
                        panelRotateDegree);

                    PointF pntRB = CalculateRotatePoint(
                        new PointF(panelRect.Right, panelRect.Bottom), panelCenter,
                        panelRotateDegree);


                    MinX = Math.Min(Math.Min(Math.Min(Math.Min(pntLT.X, pntRT.X), pntLB.X), pntRB.X), MinX);
                    MinY = Math.Min(Math.Min(Math.Min(Math.Min(pntLT.Y, pntRT.Y), pntLB.Y), pntRB.Y), MinY);

                    MaxX = Math.Max(Math.Max(Math.Max(Math.Max(pntLT.X, pntRT.X), pntLB.X), pntRB.X), MaxX);
                    MaxY = Math.Max(Math.Max(Math.Max(Math.Max(pntLT.Y, pntRT.Y), pntLB.Y), pntRB.Y), MaxY);
                }
            }

            /* get RegionRect */
            RegionRect.X = MinX;
            // The position is stored as float, but the width and height are truncated to whole
            // units.
            RegionRect.Y = MinY;
            RegionRect.Width = (float)(int)(MaxX - MinX);
            RegionRect.Height = (float)(int)(MaxY - MinY);

        }

        /// <summary>
        /// Each position is shifted by the offset truncated to int. A new list replaces the one
        /// behind the ref parameter.
        /// </summary>
        private void UpdatePanelOffset(ref List<PANEL_PHYSICAL_POSITION> PanelInfoList,
            PointF OffSet)
        {
            List<PANEL_PHYSICAL_POSITION> newPanelInfoList = new List<PANEL_PHYSICAL_POSITION>();

            for (int i = 0; i < PanelInfoList.Count; i++)
            {
                var pnlPhysPosInfo = PanelInfoList[i];

                pnlPhysPosInfo.PointX = pnlPhysPosInfo.PointX + (int)OffSet.X;
                pnlPhysPosInfo.PointY = pnlPhysPosInfo.PointY + (int)OffSet.Y;

                newPanelInfoList.Add(pnlPhysPosInfo);
            }

            PanelInfoList = newPanelInfoList;
        }

        /// <summary>
        /// Computes the axis-aligned bounding box of a width×height rectangle turned by angle
        /// degrees. A 1920×1080 rectangle at 45° needs about 2121.3×2121.3, and 90° simply swaps
        /// the sides.
        /// </summary>
        private void GetRotateRectangle(double width, double height, float angle, ref double newWidth, ref double newHeight)
        {
            double radian = angle * Math.PI / 180;
            double cos = Math.Cos(radian);
            double sin = Math.Sin(radian);

            newWidth = Math.Max(Math.Abs(width * cos - height * sin), Math.Abs(width * cos + height * sin));
            newHeight = Math.Max(Math.Abs(width * sin - height * cos), Math.Abs(width * sin + height * cos));
        }

        private double D2R(double deg)
        {
            return deg / 180 * Math.PI;
        }

        /// <summary>
        /// Rotates originPoint about centerPoint by angle degrees with the standard 2D rotation. In
        /// y-down coordinates a positive angle turns clockwise on screen.
        /// </summary>
        PointF CalculateRotatePoint(PointF originPoint, PointF centerPoint, double angle)
        {
            double newX = Math.Cos(D2R(angle)) * (originPoint.X - centerPoint.X) - Math.Sin(D2R(angle)) * (originPoint.Y - centerPoint.Y) + centerPoint.X;
            double newY = Math.Sin(D2R(angle)) * (originPoint.X - centerPoint.X) + Math.Cos(D2R(angle)) * (originPoint.Y - centerPoint.Y) + centerPoint.Y;

            return new PointF((float)newX, (float)newY);
        }

        /// <summary>
        /// The totals are added onto the values passed in, so callers start them at 0. An empty or
        /// null list gives INVALID_ARG. The width sums DstArea widths of entries with
        /// PanelPos.X==0, and the height sums DstArea heights of entries with PanelPos.Y==0.
        /// </summary>
        private int CalculateLEDRegionMaxInputParam(
            List<PanelDisplayRegion> pnlDisplayAreaList,
            ref int InputWidth, ref int InputHeight)
        {
            if (pnlDisplayAreaList == null || pnlDisplayAreaList.Count == 0)
            {
                return (int)SMIVW_ERROR_CODE.SMIVW_ERR_INVALID_ARG;
            }


            foreach (var pnlDispAreaInfo in pnlDisplayAreaList)
            {
                if (pnlDispAreaInfo.PanelPos.X == 0)
                {
                    InputWidth = InputWidth + pnlDispAreaInfo.DstArea.width;
                }

                if (pnlDispAreaInfo.PanelPos.Y == 0)
                {
                    InputHeight = InputHeight + pnlDispAreaInfo.DstArea.height;
                }


                // Source areas are reset here so that the offsets below can be accumulated from
                // zero.
                pnlDispAreaInfo.SrcArea.ZeroRect();
            }



            // For each entry, the first list collects other entries with PanelPos.X==0 and smaller
            // Y, whose widths give its source x. The second collects entries with PanelPos.Y==0
            // and smaller X, whose heights give its source y. In a 2×2 grid of 960×540 areas,
            // entry (1,1) gets the source rectangle (960,540,960,540).
            List<PanelDisplayRegion> prevPnlDispAreaListX = new List<PanelDisplayRegion>();
            List<PanelDisplayRegion> prevPnlDispAreaListY = new List<PanelDisplayRegion>();
            foreach (var pnlDispAreaInfo in pnlDisplayAreaList)
            {
                foreach (var pnlDispAreaInfo1 in pnlDisplayAreaList)
                {
                    if (pnlDispAreaInfo1.PanelPos.X != pnlDispAreaInfo.PanelPos.X ||
                        pnlDispAreaInfo1.PanelPos.Y != pnlDispAreaInfo.PanelPos.Y)
                    {
                        if (pnlDispAreaInfo1.PanelPos.X == 0 &&
                            pnlDispAreaInfo1.PanelPos.Y < pnlDispAreaInfo.PanelPos.Y)
                        {
                            prevPnlDispAreaListX.Add(pnlDispAreaInfo1);
                        }

                        if (pnlDispAreaInfo1.PanelPos.Y == 0 &&
                            pnlDispAreaInfo1.PanelPos.X < pnlDispAreaInfo.PanelPos.X)
                        {
                            prevPnlDispAreaListY.Add(pnlDispAreaInfo1);
                        }
                    }
                }

                if (prevPnlDispAreaListX.Count > 0 ||
                    prevPnlDispAreaListY.Count > 0)
                {
                    foreach(var prevPnl in prevPnlDispAreaListX)
                    {
                        pnlDispAreaInfo.SrcArea.x += prevPnl.DstArea.width;
                    }

                    foreach (var prevPnl in prevPnlDispAreaListY)
                    {
                        pnlDispAreaInfo.SrcArea.y += prevPnl.DstArea.height;
                    }

                    prevPnlDispAreaListX.Clear();
                    prevPnlDispAreaListY.Clear();
                }

                // Each source area takes its destination's size, so every panel shows an unscaled
                // slice of the input.
                pnlDispAreaInfo.SrcArea.width = pnlDispAreaInfo.DstArea.width;
                pnlDispAreaInfo.SrcArea.height = pnlDispAreaInfo.DstArea.height;

            }


            return (int)SMIVW_ERROR_CODE.SMIVW_ERR_SUCCESS;
        }

        /// <summary>
        /// Linear search by region id. Unlike the name lookups, it does not sync the shape it
        /// returns.
        /// </summary>
        private Shape getShapeByID(int regionID)
        {
            foreach (var s in _shapes)
            {
                if (s.shapeID == regionID)
                {
                    return s;
                }
            }
            return null;
        }

        /// <summary>
        /// The new input is named with a fresh GUID, which is reported through inputName before any
        /// server call, even if a later step fails. Desktop_View gives a video image source and
        /// Picture_Image a picture image source.
        /// </summary>
        private int createInput(string serverName, int canvasWidth, int canvasHeight, ref string inputName,
            INPUT_MINOR_TYPE inputType)
        {
            SollavikVWInput input = new SollavikVWInput();
            inputName = input.Name = System.Guid.NewGuid().ToString("N");

            if (inputType == INPUT_MINOR_TYPE.Desktop_View)
            {
                input.description = "Video Wall Desktop View Source";
                input.type.MajorType = (int)INPUT_MAJOR_TYPE.Video_Image_Source;
                input.type.MinorType = (int)INPUT_MINOR_TYPE.Desktop_View;
                input.type.SubType = 0;
            }
            else if (inputType == INPUT_MINOR_TYPE.Picture_Image)
            {
                input.description = "Video Wall Picture Image Source";
                input.type.MajorType = (int)INPUT_MAJOR_TYPE.Picture_Image_Source;
                input.type.MinorType = (int)INPUT_MINOR_TYPE.Picture_Image;
                input.type.SubType = 0;
            }

            input.serverName = serverName;
            input.inputParam.canvasWidth = canvasWidth;
            input.inputParam.canvasHeight = canvasHeight;

            int inputIndex = -1;
            WinVWInsideSdkIF_pelvilia.SMIVW_OWNER owner = new WinVWInsideSdkIF_pelvilia.SMIVW_OWNER();
            owner.clientid = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.getClientID(VideoWallAPP.getInstance().getVideoWallClientHandle());
            owner.access = 0x0FFFFFFF;
            // ConfigInput reports the server's input index. CreateInput must follow before the
            // input is ready, and only then is the input added to InputMgr.
            int retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.ConfigInput(
                serverName,
                input.Name,
                input.description,
                input.type,
                owner,
                input.inputParam,
                ref inputIndex);
            if (retVal != 0)
            {
                return retVal;
            }

            input.state = (int)INPUT_STATUS_CODE.INPUT_STATUS_CONFIGURED;

            retVal = WinVWInsideSdkIF_pelvilia.SollavikVWAPI.CreateInput(serverName, input.Name);
            if (retVal != 0)
            {
                return retVal;
            }

            input.state = (int)INPUT_STATUS_CODE.INPUT_STATUS_READY;
            input.inputIndex = inputIndex;
            vw.InputMgr.AddInput(input);
            return 0;

        }

        /// <summary>
        /// Replaces vw's per-region arrays with fresh ones sized to MAX_VWALL_NUMBER and empties
        /// the input and overlay managers. sync calls it first so that server data is reloaded into
        /// a clean state.
        /// </summary>
        private void initVW()
        {
            vw.regionIndex = 0;

            vw.shapeRows = new int[(int)VWALL_LIMIT.MAX_VWALL_NUMBER];
            vw.shapeCols = new int[(int)VWALL_LIMIT.MAX_VWALL_NUMBER];
            vw.ShapePanelRotate90 = new bool[(int)VWALL_LIMIT.MAX_VWALL_NUMBER];
            vw.ShapePanelTypeIndex = new int[(int)VWALL_LIMIT.MAX_VWALL_NUMBER];
            vw.ShapeViewIndex = new int[(int)VWALL_LIMIT.MAX_VWALL_NUMBER];
            vw.ShapeRotateAngle = new int[(int)VWALL_LIMIT.MAX_VWALL_NUMBER];
            vw.vwRegionName = new string[(int)VWALL_LIMIT.MAX_VWALL_NUMBER];

            vw.panelTypes = new List<WinVWInsideSdkIF_pelvilia.PANEL_INFO>();

            vw.viewInfo = new VIEW_INFO[(int)VWALL_LIMIT.MAX_VWALL_NUMBER];
            vw.device = new VDEVICE();
            vw.mapList = new List<PANEL_PORT_MAP>[(int)VWALL_LIMIT.MAX_VWALL_NUMBER];

            vw.shape = new List<VW_PANEL>();

            vw.regionInputMapping = new Dictionary<int, InputMapInfo>();
            vw.regionOverlayMappingList = new OVERLAY_MAPPING[(int)VWALL_LIMIT.MAX_VWALL_NUMBER];
            vw.previewSettingList = new PreviewSettings_CS[(int)VWALL_LIMIT.MAX_VWALL_NUMBER];

            vw.panelRegionList = new List<VW_PANEL>();
            vw.panelRegionOffsetMapping = new Dictionary<int, WinVWInsideSdkIF_pelvilia.OFFSET>();




            vw.InputMgr.inputlist.Clear();
            vw.InputMgr.inputnamelist.Clear();
            vw.OverlayMgr.overlaycontentlist.Clear();
            vw.OverlayMgr.overlaynamelist.Clear();

            // Each slot gets an empty port map list and a new VIEW_INFO, and its view index starts
            // equal to the slot number.
            for (int i = 0; i < (int)VWALL_LIMIT.MAX_VWALL_NUMBER; i++)
            {
                vw.mapList[i] = new List<PANEL_PORT_MAP>();

                vw.viewInfo[i] = new VIEW_INFO();
                vw.ShapeViewIndex[i] = i;

            }

            for (int i = 0; i < (int)VWALL_LIMIT.MAX_VWALL_NUMBER; i++)
            {
                vw.previewSettingList[i] = new PreviewSettings_CS(i);

            }


            for (int i = 0; i < (int)VWALL_LIMIT.MAX_VWALL_NUMBER; i++)
            {
                vw.regionOverlayMappingList[i] = new OVERLAY_MAPPING(false);
            }

            

        }
        #endregion private
    }
}
