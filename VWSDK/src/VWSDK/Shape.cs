/*
 * Represents one wall region stored at a fixed slot in the shared VWall model's per-region arrays,
 * and keeps a local snapshot of it (name, grid, preview settings, panels, canvas size, DPI,
 * display areas). The constructor runs initShape, which runs sync to fill that snapshot. Port
 * mapping and start/stop go to the native region through the handle and return API_FAIL_CODE when
 * it is 0. After a successful port map or unmap, vw.mapList, the port state and each Panel's
 * logicalPortNum are updated locally. Preview buffers from the native side are parsed as a region
 * index, a panel count, then one PanelDataHeader plus data per panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using WinVWInsideSdkIF_pelvilia;

namespace VWSDK
{
    /// <summary>
    /// One wall region, addressed by index into the per-region arrays of the shared VWall model;
    /// most methods return SOLLAVIK_VW_API_RESULT codes as int, and a handle of 0 means no native
    /// region is attached.
    /// </summary>
    public class Shape
    {
        /// <summary>
        /// Empty until initShape accepts a non-negative index; sync then replaces name with
        /// vw.vwRegionName for this slot.
        /// </summary>
        private string name = string.Empty;
        private string description = string.Empty;
        /// <summary>
        /// Slot of this region in every per-region array of vw; it keeps -1 when initShape is given
        /// a negative index.
        /// </summary>
        private int index = -1;
        private ShapeType type;
        /// <summary>
        /// colum, row and rotation are copied from vw by sync; colum times row decides how sync
        /// builds the panel list.
        /// </summary>
        private int colum;
        private int row;
        private int rotation;
        private bool bPanelRot90;
        /// <summary>
        /// Null until sync builds it, so it stays null when initShape returns early; addPanelMap
        /// checks for null, while unMapPort and unMapAllPort enumerate it directly.
        /// </summary>
        private List<Panel> _panels;
        /// <summary>
        /// Holds converted copies of vw.PanelInfoList for this slot; sync clears it before
        /// refilling so repeated syncs do not duplicate entries.
        /// </summary>
        private List<PANEL_PHYSICAL_POSITION> PanelInfoList = new List<PANEL_PHYSICAL_POSITION>();
        private PreviewSettings previewSettings;
        /// <summary>
        /// Native region handle; 0 means no native region, and start, stop, mapPort and unMapPort
        /// then return API_FAIL_CODE without calling the API.
        /// </summary>
        private long handle;
        /// <summary>
        /// Set only at construction; nothing in this class changes it afterwards.
        /// </summary>
        private int state;
        /// <summary>
        /// Shared model; several methods point vw.regionIndex at this slot before working with it.
        /// </summary>
        private VWall vw;
        /// <summary>
        /// Its regionType decides the parent and child behaviour of ShapeIsParent, the child lists
        /// and shapeChildCount.
        /// </summary>
        private RegionProtoTypeInfo TypeInfo;
        private int canvasWidth;
        private int canvasHeight;
        private float shapeWDPI;
        private float shapeHDPI;
        /// <summary>
        /// Copies of vw.PanelDisplayAreaList for this slot, refilled in place by sync.
        /// </summary>
        private List<PanelDisplayRegion> PanelDisplayAreaList = new List<PanelDisplayRegion>();

        #region DLL_IMPORT
        /// <summary>
        /// Both native calls take the region handle as a 64-bit value and return an
        /// SOLLAVIK_VW_API_RESULT code.
        /// </summary>
        [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "StartRegion")]
        public static extern int StartRegion(Int64 vw);

        [DllImport("SOLLAVIK_VW_API.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "StopRegion")]
        public static extern int StopRegion(Int64 vw);
        #endregion


        #region 外部使用属性
        public String Name { get { return this.name; } }

        public String Description { get { return this.description; } }

        public int Colum { get { return this.colum; } }

        public int Row { get { return this.row; } }

        public int Rotation { get { return this.rotation; } }

        public bool PanelRot90 { get { return this.bPanelRot90; } }

        /// <summary>
        /// Unlike the snapshot fields, the panel model and size are read from vw on every access.
        /// </summary>
        public String shapePanelTypeName
        {           
            get
            {
                return vw.getShapePanelModel(this.index);
            }
        }
        public int shapePanelWidth
        {
            get
            {
                return vw.panelType(this.index).PanelWidth;
            }
        }

        public int shapePanelHeight
        {
            get
            {
                return vw.panelType(this.index).PanelHeight;
            }
        }

        /// <summary>
        /// Same value as index; sync uses it to pick this region's physical panel positions.
        /// </summary>
        public int shapeID
        {
            get
            {
                return this.index;
            }
        }

        public bool ShapeIsParent
        {
            get
            {
                if (TypeInfo.regionType == REGION_TYPE_ENUM.REGION_UET_PARENT)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// A child region gets a new empty list; every other region type, parents included, asks vw
        /// for its children. ShapeChildIDList below follows the same rule.
        /// </summary>
        public List<String> ShapeChildNameList 
        {
            get
            {
                if (TypeInfo.regionType == REGION_TYPE_ENUM.REGION_UET_CHILD)
                {
                    return new List<string>();
                }
                else
                {
                    return this.vw.getRegionChildRegionNameList(this.index);
                }
            }
        }

        public List<int> ShapeChildIDList
        {
            get
            {
                if (TypeInfo.regionType == REGION_TYPE_ENUM.REGION_UET_CHILD)
                {
                    return new List<int>();
                }
                else
                {
                    return this.vw.getRegionChildRegionIDList(this.index);
                }
            } 
        }

        /// <summary>
        /// Setting this replaces the list without touching vw.mapList, so port numbers on the new
        /// panels are not checked against the model.
        /// </summary>
        public List<Panel> Panels
        {
            get
            {
                return this._panels;
            }
            set
            {
                this._panels = value;
            }
        }

        /// <summary>
        /// Replaced by sync, startPreview and stopPreview; getPreviewPanelData reads its DataBuf
        /// and DataBufMaxSize.
        /// </summary>
        public PreviewSettings PreviewSettings
        {
            get
            {
                return previewSettings;
            }
            set
            {
                this.previewSettings = value;
            }
        }

        public int CanvasWidth
        {
            get
            {
                return this.canvasWidth;
            }
        }

        public int CanvasHeight
        {
            get
            {
                return this.canvasHeight;
            }
        }

        public float ShapeWDPI
        {
            get
            {
                return this.shapeWDPI;
            }
        }

        public float ShapeHDPI
        {
            get
            {
                return this.shapeHDPI;
            }
        }

        /// <summary>
        /// Returns the internal list itself; sync clears and refills that same list, so a caller
        /// holding it sees the new entries.
        /// </summary>
        public List<PanelDisplayRegion> panelDisplayAreaList
        {
            get
            {
                return this.PanelDisplayAreaList;
            }
        }
        #endregion

        public int State
        {
            get
            {
                return state;
            }
        }

        /// <summary>
        /// vw and TypeInfo are stored before initShape because sync, which initShape calls, reads
        /// vw on its first line.
        /// </summary>
        public Shape(ref VWall refVWall, string Name, string Description, int Index, long Handle, int State, RegionProtoTypeInfo typeInfo)
        {
            this.vw = refVWall;
            this.TypeInfo = typeInfo;
            this.initShape(Name, Description, Index, Handle, State);            
        }

        ~Shape()
        { }

        #region 端口(Port)与虚拟墙面板的映射
        /// <summary>
        /// Resolves the logical port to box, port-in-box and split position, sends the mapping to
        /// the native region, and records it locally only if the API reports success. Returns the
        /// API's result, or API_FAIL_CODE when there is no native region.
        /// </summary>
        public int mapPort(int panelIndex, int logicalPortIndex)
        {
            // Points the shared model at this region before the port lookups that follow.
            vw.regionIndex = this.index;

            int boxIndex = 0;
            int portInBoxIndex = 0;
            int splitPortIndex = 0;
            // Splits the logical port into its box, its port within that box, and its split
            // position.
            vw.getPortBoxIndex(logicalPortIndex, ref boxIndex, ref portInBoxIndex, ref splitPortIndex);

            // The split coordinates start at -1 and keep that value if getSplitXY does not set
            // them.
            int splitX = -1;
            int splitY = -1;
            vw.getSplitXY(logicalPortIndex, splitPortIndex, ref splitX, ref splitY);            

            VW_PANEL_PORT_MAP portMap = new VW_PANEL_PORT_MAP();
            portMap.panelIndex = panelIndex;
            portMap.boxIndex = boxIndex;
            portMap.portBoxIndex = portInBoxIndex;
            portMap.portIndex = logicalPortIndex;
            portMap.splitX = splitX;
            portMap.splitY = splitY;

            // Stays API_FAIL_CODE when there is no native handle.
            int result = (int)SOLLAVIK_VW_API_RESULT.API_FAIL_CODE;
            if (this.handle != 0L)
            {
                result = SollavikVWAPI.UpdatePanelPortMap(this.handle, portMap);
                if (result == (int)SOLLAVIK_VW_API_RESULT.API_SUCCESS_CODE)
                {
                    // Local records change only after the native side accepted the map, so
                    // vw.mapList and the Panels never show a map the API refused.
                    addPanelMap(panelIndex, logicalPortIndex, boxIndex, portInBoxIndex, splitPortIndex);
                }                
            }
           
            return result;
        }

        /// <summary>
        /// Moves the first vw.mapList entry of this region with the given logical port to
        /// newPanelID; no native call is made and Panels keep their old logicalPortNum. Assigning
        /// through the foreach variable compiles only because PANEL_PORT_MAP is a class, so the
        /// change is made to the entry stored in the list. With no matching port nothing changes.
        /// </summary>
        public void updatePortMapPanel(int logicalPortIndex,int newPanelID)
        {
            List<PANEL_PORT_MAP> lstPortInfo = vw.mapList[this.index];
            foreach (var item in lstPortInfo)
            {
                if (item.portIndex.Equals(logicalPortIndex))
                {
                    if (item.panelIndex != newPanelID)
                    {
                        item.panelIndex = newPanelID;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Finds the panel that carries the logical port, sends the native region a map for that
        /// panel with no port, and on a zero result drops the local record. Panels must not be null
        /// here, since they are enumerated directly.
        /// </summary>
        public int unMapPort(int logicalPortIndex)
        {
            vw.regionIndex = this.index;
            int rtn = 0;
            // Stays -1 when no panel carries this port; then nothing is unmapped.
            int panelID = -1;
            foreach (var item in this.Panels)  //search from panel info use portIndex
            {
                 if (item.logicalPortNum.Equals(logicalPortIndex))
                 {
                     panelID = item.panelIndex;
                     break;
                 }
            }
            if (panelID == -1)
            {
                return (int)SOLLAVIK_VW_API_RESULT.API_FAIL_CODE;
            }
            int bIndex = 0;
            int bpIndex = 0;
            int sIndex = 0;
            vw.getPortBoxIndex(logicalPortIndex, ref bIndex, ref bpIndex, ref sIndex);

            // Only panelIndex identifies the panel; port and port-in-box are sent as -1 and box
            // and split as 0 in place of a real port.
            VW_PANEL_PORT_MAP delportMap = new VW_PANEL_PORT_MAP();
            delportMap.panelIndex = panelID;
            delportMap.boxIndex = 0;
            delportMap.portBoxIndex = -1;
            delportMap.portIndex = -1;
            delportMap.splitX = 0;
            delportMap.splitY = 0;
            
            if (this.handle != 0L)
            {
                rtn = SollavikVWAPI.UpdatePanelPortMap(this.handle, delportMap);
                if (rtn == 0)
                {
                    // Removes the vw.mapList entry, sets the port back to STATE_READY and clears
                    // the panel's logicalPortNum to -1.
                    this.removePanelMap(panelID, logicalPortIndex); 
                }
            }
            else
            {
                rtn = (int)SOLLAVIK_VW_API_RESULT.API_FAIL_CODE;
            }

            return rtn;
        }

        /// <summary>
        /// convinent interface for VWSDK.
        /// </summary>
        /// <returns></returns>
        public int unMapAllPort()
        { 
            // Results are ORed, so the total is 0 only if every unmap returned 0; for example 0 |
            // 0 gives 0, while 0 | 5 gives 5. unMapPort only changes the logicalPortNum of panels
            // and never adds or removes items in Panels, so enumerating Panels here stays valid.
            vw.regionIndex = this.index;
            int nRslt = 0;
            foreach (var item in Panels)
            {
                if (!item.logicalPortNum.Equals(-1))
                {
                    nRslt = nRslt | this.unMapPort(item.logicalPortNum);
                }
            }   
            return nRslt;
        }
        #endregion

        //“显示窗口”(Destination Window)与虚拟墙面板的映射
        public int mapDestWindow()
        {
            // Only points the shared model at this region and returns 0; umMapDestWindow below
            // does the same.
            vw.regionIndex = this.index;

            return 0;
        }

        public int umMapDestWindow()
        {
            vw.regionIndex = this.index;

            return 0;
        }



        /// <summary>
        /// Searches every region slot by name instead of using this.index. A slot counts only if
        /// its name matches, it is mapped, and its input is found by input name. The first such
        /// slot writes the input's canvas size and returns 0; otherwise both outputs are left as
        /// they were and API_FAIL_CODE is returned.
        /// </summary>
        public int getCurrentShapeSourceInfo(string shapeName, ref int inputWidth, ref int inputHeight)
        {
            for (int i = 0; i < (int)VWALL_LIMIT.MAX_VWALL_NUMBER; i++)
            {
                if (vw.vwRegionName[i] == shapeName)
                {
                    if (vw.checkregionMapped(i))
                    {
                        InputMapInfo map = vw.getRegionInputMapInfo(i);
                        SollavikVWInput input = vw.InputMgr.getVWInputByInputName(map.InputName);
                        if (input != null)
                        {
                            inputWidth = input.inputParam.canvasWidth;
                            inputHeight = input.inputParam.canvasHeight;
                            return 0;
                        }
                    }
                }
            }
            return (int)SOLLAVIK_VW_API_RESULT.API_FAIL_CODE;
        }
        /// <summary>
        /// Same search as above, but writes the mapped input's offset. A null map lets the loop go
        /// on to later slots.
        /// </summary>
        public int getCurrentShapeMapInfo(string shapeName, ref int offsetX, ref int offsetY)
        {
            for (int i = 0; i < (int)VWALL_LIMIT.MAX_VWALL_NUMBER; i++)
            {
                if (vw.vwRegionName[i] == shapeName)
                {
                    if (vw.checkregionMapped(i))
                    {
                        InputMapInfo map = vw.getRegionInputMapInfo(i);
                        if (map != null)
                        {
                            offsetX = map.Inputoffset.offsetX;
                            offsetY = map.Inputoffset.offsetY;
                            return 0;
                        }                      
                    }
                }
            }
            return (int)SOLLAVIK_VW_API_RESULT.API_FAIL_CODE;
        }

        /// <summary>
        /// Replaces the native handle; passing 0 makes the handle-guarded methods return
        /// API_FAIL_CODE.
        /// </summary>
        public void UpdateShapeHandle(Int64 Handle)
        {
            this.handle = Handle;
        }

        /// <summary>
        /// Rebuilds the local snapshot from vw for this slot: scalars first, then preview settings,
        /// then panels and their port numbers, then physical positions, canvas size, DPI and
        /// display areas.
        /// </summary>
        internal void sync()
        {
            this.name = vw.vwRegionName[this.index];
            this.type = vw.shapeType[this.index];
            this.colum = vw.shapeCols[this.index];
            this.row = vw.shapeRows[this.index];
            this.rotation = vw.ShapeRotateAngle[this.index];
            this.bPanelRot90 = vw.ShapePanelRotate90[this.index];

            // A fresh PreviewSettings replaces the old one, so nothing from an earlier sync or
            // preview carries over.
            this.PreviewSettings = new PreviewSettings();
            this.PreviewSettings.compressQuality = vw.previewSettingList[index].compress_quality;
            this.PreviewSettings.h_scaling_factor = vw.previewSettingList[index].Height_Scaling_Factor;
            this.PreviewSettings.w_scaling_factor = vw.previewSettingList[index].Width_Scaling_Factor;
            this.PreviewSettings.timeSpan = vw.previewSettingList[index].preview_time_span;
            this.PreviewSettings.previewType = vw.previewSettingList[index].preview_type;
            this.PreviewSettings.previewDataDirection = vw.previewSettingList[index].preview_data_direction;
            // The rectangle is copied only for rectangle previews and the panel list only for
            // panel previews; any other type takes neither.
            if (this.PreviewSettings.previewType.Equals(PreviewType.preview_rectangle))
            {
                this.PreviewSettings.rectangle.x = vw.previewSettingList[index].preview_rectangle_x;
                this.PreviewSettings.rectangle.y  = vw.previewSettingList[index].preview_rectangle_y;
                this.PreviewSettings.rectangle.width = vw.previewSettingList[index].preview_rectangle_width;
                this.PreviewSettings.rectangle.height = vw.previewSettingList[index].preview_rectangle_height;
            }
            else if (this.PreviewSettings.previewType.Equals(PreviewType.preview_panel))
            {
                foreach (var p in vw.previewSettingList[index].pnl_preview_map)
                {
                    // The keys of pnl_preview_map are the panel indices chosen for preview.
                    this.PreviewSettings.previewPnlList.Add(p.Key);
                }
            }            

            // Grid case: colum times row panels, indexed in order, for example 3 columns and 2
            // rows give panels 0 to 5. All of them share one model and the region's 90-degree
            // rotation flag.
            if (colum > 0 && row > 0)
            {
                Panels = new List<Panel>();

                int panelCount = this.colum * this.row;
                for (int i = 0; i < panelCount; i++)
                {
                    int panelIndex = vw.ShapePanelTypeIndex[this.index];
                    Panel p = new Panel(i, vw.panelTypes[panelIndex].panelModel); 
                    p.panelRotation = vw.ShapePanelRotate90[this.index];
                    // The inner loop does not stop at the first hit, so if two map entries name
                    // the same panel, the later entry's port wins.
                    for (int j = 0; j < vw.mapList[index].Count; j++)
                    {
                        if (vw.mapList[index][j].panelIndex.Equals(i))
                        {
                            p.logicalPortNum = vw.mapList[index][j].portIndex;
                        }
                    }
                    Panels.Add(p);
                }
            }
            else
            { 
                // Without a grid there is one panel per physical position, each with its own
                // model; rotation is not set on these panels.
                Panels = new List<Panel>();
                int panelIndex = 0;
                foreach (var pos in vw.PanelInfoList[this.shapeID])
                {
                    Panel p = new Panel(panelIndex, pos.panelModel);
                    for (int j = 0; j < vw.mapList[index].Count; j++)
                    {
                        if (vw.mapList[index][j].panelIndex.Equals(panelIndex))
                        {
                            p.logicalPortNum = vw.mapList[index][j].portIndex;
                        }
                    }
                    panelIndex++; //must under p generation because start from 0.
                    Panels.Add(p);
                }
            }
                       
            // Both lists are cleared before refilling so that calling sync again does not
            // duplicate entries.
            this.PanelInfoList.Clear();
            foreach (var p in vw.PanelInfoList[this.index])
            {
                this.PanelInfoList.Add(ObjectConvert.PanelPyPosConvertFromInternalSDK2VWSDK(p));
            }
            this.canvasWidth = vw.canvasWidth[this.index];
            this.canvasHeight = vw.canvasHeight[this.index];
            this.shapeWDPI = vw.shapeWDPI[this.index];
            this.shapeHDPI = vw.shapeHDPI[this.index];

            this.PanelDisplayAreaList.Clear();
            foreach (var x in vw.PanelDisplayAreaList[this.index])
            {
                this.PanelDisplayAreaList.Add(x);
            }
        }

        internal int update()
        {
            // Only points the shared model at this region; it always returns 0.
            vw.regionIndex = this.index;
            return 0;
        }

       
        //启动“显示窗口”(Destination Window)
        public int start()
        {
            // Starts the native region; stop below mirrors it with StopRegion.
            if (this.handle != 0L)
            {
                return Shape.StartRegion(this.handle);
            }
            else
            {
                return (int)SOLLAVIK_VW_API_RESULT.API_FAIL_CODE;
            }
        }


        public int stop()
        {
            if (this.handle != 0L)
            {
                return Shape.StopRegion(this.handle);                
            }
            return (int)SOLLAVIK_VW_API_RESULT.API_FAIL_CODE;
        }
        

        #region vw_regoa_preview operate.
        /// <summary>
        /// Writes the settings into vw's preview slot, then builds the native settings from that
        /// slot rather than from ps, so what is sent matches what is stored. A null ps returns
        /// API_FAIL_CODE before anything changes.
        /// </summary>
        public int startPreview(PreviewSettings ps)
        {
            if (ps == null)
            {
                return (int)SOLLAVIK_VW_API_RESULT.API_FAIL_CODE;
            }
            this.PreviewSettings = ps;

            vw.previewSettingList[index].clear();
            vw.previewSettingList[index].Width_Scaling_Factor = ps.w_scaling_factor;
            vw.previewSettingList[index].Height_Scaling_Factor = ps.h_scaling_factor;
            vw.previewSettingList[index].compress_quality = ps.compressQuality;
            vw.previewSettingList[index].preview_data_direction = ps.previewDataDirection;
            vw.previewSettingList[index].preview_type = ps.previewType;
            if (vw.previewSettingList[index].preview_type == PreviewType.preview_rectangle)
            {
                vw.previewSettingList[index].preview_rectangle_x = ps.rectangle.x;
                vw.previewSettingList[index].preview_rectangle_y = ps.rectangle.y;
                vw.previewSettingList[index].preview_rectangle_width = ps.rectangle.width;
                vw.previewSettingList[index].preview_rectangle_height = ps.rectangle.height;
            }
            else if (vw.previewSettingList[index].preview_type == PreviewType.preview_panel)
            {
                foreach (var pnl in ps.previewPnlList)
                {
                    vw.previewSettingList[index].addPaneltoPreviewList(pnl);
                }
            }  
                        
            WinVWInsideSdkIF_pelvilia.PreviewSettings previewsetting = new WinVWInsideSdkIF_pelvilia.PreviewSettings();
            // The native panel list has room for 128 ids; a 129th key in pnl_preview_map would
            // index past the array and throw.
            previewsetting.pnlList = new Int32[128];
            previewsetting.w_scaling_factor = vw.previewSettingList[index].Width_Scaling_Factor;
            previewsetting.h_scaling_factor = vw.previewSettingList[index].Height_Scaling_Factor;
            previewsetting.CompressQuality = vw.previewSettingList[index].compress_quality;
            previewsetting.previewRectangle = vw.previewSettingList[index].preview_rectangle;
            previewsetting.dataflowdirection = vw.previewSettingList[index].preview_data_direction;
            previewsetting.previewType = vw.previewSettingList[index].preview_type;       
            previewsetting.pnlListCount = vw.previewSettingList[index].pnl_preview_map.Count;

            int i = 0;
            // Panel ids are packed from index 0 in the dictionary's enumeration order, and
            // pnlListCount tells the native side how many are valid.
            foreach (var pnl in vw.previewSettingList[index].pnl_preview_map)
            {
                previewsetting.pnlList[i++] = pnl.Key;
            }

            int result = SollavikVWAPI.startGetVWPreviewImage(this.handle, previewsetting);
            if (result != (int)SOLLAVIK_VW_API_RESULT.API_SUCCESS_CODE)
            {
                return result;
            }
            // The preview flag is set only on success; on failure vw's slot and PreviewSettings
            // already hold the new settings, but the flag is not set.
            vw.previewSettingList[index].preview_flag = true;
            return result;
        }

        public int stopPreview()
        {
            // On failure the local and model settings are kept; only after success are both reset.
            int result = SollavikVWAPI.stopGetVWPreviewImage(this.handle);
            if (result != (int)SOLLAVIK_VW_API_RESULT.API_SUCCESS_CODE)
            {
                return result;
            }
            this.PreviewSettings = new PreviewSettings();
            vw.previewSettingList[index].clear();
            return result;
        }

        /// <summary>
        /// Reads one native preview frame into the caller's buffer and reports where the data for
        /// its single panel starts and how long it is. The layout is a 32-bit region index, a
        /// 32-bit panel count, then one PanelDataHeader, all read in the machine's byte order. For
        /// example, the header starts at byte 8 and the data at 8 plus the header size. The outputs
        /// are written only when 0 is returned.
        /// </summary>
        public int getPreviewRectangleData(Byte[] DataBuf, int DataBufSize, ref int PreviewDataOffset, ref int PreviewDataLen)
        {
            Array.Clear(DataBuf, 0, DataBufSize);
            int rslt = SollavikVWAPI.getVWPreviewImage(this.handle, DataBuf, DataBufSize);
            if (rslt != (int)SOLLAVIK_VW_API_RESULT.API_SUCCESS_CODE)
            {
                return rslt;
            }

            //训练存储结构,
            int nOffset = 0;
            int nvwRegionIndex = BitConverter.ToInt32(DataBuf, nOffset);
            nOffset += Marshal.SizeOf(typeof(Int32));
            // Frames for another region, or with a panel count other than exactly one, are
            // rejected as DATA_REGION_NOT_INTEREST.
            if (nvwRegionIndex != index)
            {
                return (int)SOLLAVIK_VW_API_RESULT.DATA_REGION_NOT_INTEREST;
            }
            int PreviewPanelCount = BitConverter.ToInt32(DataBuf, nOffset);
            nOffset += Marshal.SizeOf(typeof(Int32));
            if (PreviewPanelCount != 1)
            {
                return (int)SOLLAVIK_VW_API_RESULT.DATA_REGION_NOT_INTEREST;
            }
            PanelDataHeader phd = (PanelDataHeader)DataConverter.ParseBytesToStruct(DataBuf, nOffset, typeof(PanelDataHeader));
            nOffset += Marshal.SizeOf(typeof(PanelDataHeader));
            // datalen is compared against the whole buffer size, and anything larger returns
            // API_PREVIEW_BUF_OVERFLOW.
            if (phd.datalen >  DataBufSize)   //Datalen must < DataBufSize. 
            {
                return (int)SOLLAVIK_VW_API_RESULT.API_PREVIEW_BUF_OVERFLOW;
            }
            //-------preview rectangle single module data feed--------
            PreviewDataOffset = nOffset;
            PreviewDataLen = phd.datalen;
            
            return 0; //successfully get data from Virtual wall & inner api.
        }


        /// <summary>
        /// Fills each matching entry of the caller's map with its panel's preview bytes, using
        /// PreviewSettings.DataBuf as scratch space. The region is checked against the first map
        /// entry's panel_region, so an empty map makes First throw. For example, with two panels of
        /// 100 and 50 bytes and a header of size H, the second header sits at 8+H+100 and its data
        /// at 8+2H+100.
        /// </summary>
        public int getPreviewPanelData(Dictionary<int,PanelPreviewInfo> panelPreviewInfoMap)
        {
            if (panelPreviewInfoMap == null)
            {
                return (int)SOLLAVIK_VW_API_RESULT.API_FAIL_CODE;
            }            
            Array.Clear(this.PreviewSettings.DataBuf, 0, this.PreviewSettings.DataBufMaxSize);
            int rslt = SollavikVWAPI.getVWPreviewImage(this.handle, this.PreviewSettings.DataBuf, this.PreviewSettings.DataBufMaxSize);
            if (rslt != (int)SOLLAVIK_VW_API_RESULT.API_SUCCESS_CODE)
            {
                return rslt;
            }

            int nOffset = 0;
            int nvwRegionIndex = BitConverter.ToInt32(this.PreviewSettings.DataBuf, nOffset);
            nOffset += Marshal.SizeOf(typeof(Int32));
            if (nvwRegionIndex != panelPreviewInfoMap.First().Value.panel_region)
            {
                return (int)SOLLAVIK_VW_API_RESULT.DATA_REGION_NOT_INTEREST;
            }
            int PreviewPanelCount = BitConverter.ToInt32(this.PreviewSettings.DataBuf, nOffset);
            nOffset += Marshal.SizeOf(typeof(Int32));
            //训练存储结构
            for (int k = 0; k < PreviewPanelCount; k++)
            {
                PanelDataHeader phd = (PanelDataHeader)DataConverter.ParseBytesToStruct(this.PreviewSettings.DataBuf, nOffset, typeof(PanelDataHeader));
                nOffset += Marshal.SizeOf(typeof(PanelDataHeader));
                //每个面板, 函数外部分配buffer. 
                Func<Dictionary<int, PanelPreviewInfo>, int, PanelPreviewInfo> searchPanelbyIndex = (map, panelIndex) =>
                {
                    foreach (KeyValuePair<int, PanelPreviewInfo> item in map)
                    {
                        if (item.Key == panelIndex)
                        {
                            return item.Value;
                        }
                    }
                    return null;
                };
                PanelPreviewInfo onePanel = searchPanelbyIndex(panelPreviewInfoMap, phd.panelIndex);
                if (onePanel != null)
                {
                    // The panel buffer is cleared with its old size and grown through
                    // reAllocBufferSize when the frame is larger, before copying datalen bytes.
                    Array.Clear(onePanel.panelPreviewBuffer, 0, onePanel.preview_buffer_size);
                    onePanel.panel_data_realSize = 0;
                    if (phd.datalen > onePanel.preview_buffer_size)
                    {
                        onePanel.reAllocBufferSize(phd.datalen);                      
                    }
                    Array.Copy(this.PreviewSettings.DataBuf, nOffset, onePanel.panelPreviewBuffer, 0, phd.datalen);
                    onePanel.panel_data_realSize = phd.datalen;
                    onePanel.RefreshFlag = true;
                }
                // A panel missing from the map is skipped past as well.
                nOffset += phd.datalen;
            }
            return 0;
        }

        #endregion

        #region 增加影响Shape属性的方法
        //delete 
        internal int delete(bool bNeedDeleteViewFlag)
        {
            int rslt = -1;
            // The native calls take the region name as UTF-8 bytes.
            byte[] bvwName = DataConverter.StringToUTF8Bytes(this.name);
            string inputName = vw.getregionMapInputName(this.index);

            if (inputName != null)
            {
                rslt = SollavikVWAPI.unmapVWToInput(vw.svrName, bvwName, inputName);
                if (rslt != (int)SOLLAVIK_VW_API_RESULT.API_SUCCESS_CODE)
                {
                    return rslt;
                }
                vw.RemoveRegionInputMap(this.index);
            }

            rslt = SollavikVWAPI.DestoryVWShape(vw.svrName, bvwName);
            if (rslt != (int)SOLLAVIK_VW_API_RESULT.API_SUCCESS_CODE)
            {
                return rslt;
            }
            rslt = SollavikVWAPI.UnConfigVWShape(vw.svrName, bvwName);
            if (rslt != (int)SOLLAVIK_VW_API_RESULT.API_SUCCESS_CODE)
            {
                return rslt;
            }

            if (bNeedDeleteViewFlag)
            {
                if (inputName != null)
                {
                    rslt = SollavikVWAPI.DestoryInput(vw.svrName, inputName);
                    if (rslt != (int)SOLLAVIK_VW_API_RESULT.API_SUCCESS_CODE)
                    {
                        return rslt;
                    }
                    // Input state moves to stopped after destroy and back to defined after delete,
                    // just before the input is removed.
                    vw.InputMgr.setInputState(inputName, StreamState.STATE_STOPED);
                    rslt = SollavikVWAPI.DeleteInput(vw.svrName, inputName);
                    if (rslt != (int)SOLLAVIK_VW_API_RESULT.API_SUCCESS_CODE)
                    {
                        return rslt;
                    }
                    vw.InputMgr.setInputState(inputName, StreamState.STATE_DEFINED);
                    vw.InputMgr.RemoveInput(inputName);
                }
            }
            return (int)SOLLAVIK_VW_API_RESULT.API_SUCCESS_CODE;            
        }

        private bool isShapeParent()
        {
            if (this.TypeInfo.regionType == REGION_TYPE_ENUM.REGION_UET_PARENT)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only a parent asks vw for a count; every other type, including types the child lists
        /// would query, gets 0.
        /// </summary>
        private Int32 shapeChildCount()
        {
            if (this.TypeInfo.regionType == REGION_TYPE_ENUM.REGION_UET_PARENT)
            {
                return vw.getRegionChildRegionCount(this.index);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// A negative index leaves every field at its default and skips sync, so Panels stays null.
        /// </summary>
        private void initShape(string Name, string Description, int Index, long Handle, int State)
        {
            if (Index < 0)
            {
                return;
            }
            this.name = Name;
            this.description = Description;
            this.index = Index;
            this.handle = Handle;
            this.state = State;

            this.sync();
        }
        #endregion

        #region Private method
        /// <summary>
        /// Removes the first vw.mapList entry for the panel, sets the port back to STATE_READY, and
        /// clears the panel that carried the port. If no entry names the panel, nothing changes,
        /// not even the port state.
        /// </summary>
        private void removePanelMap(int panelIndex, int logicalPortIndex)
        {
            //remove only one
            List<PANEL_PORT_MAP> lstPortInfo = vw.mapList[this.index];
            foreach (var item in lstPortInfo)
            {
                if (item.panelIndex.Equals(panelIndex))
                {
                    // Removing from the list being enumerated is safe only because the loop breaks
                    // right after; a further MoveNext would throw.
                    vw.mapList[this.index].Remove(item);
                    vw.setPortMapState(logicalPortIndex, (int)StreamState.STATE_READY, this.index);
                    foreach (var row in this.Panels)
                    {
                        if(row.logicalPortNum.Equals(logicalPortIndex))
                        {
                            row.logicalPortNum = -1;
                            break;
                        }
                    }                    
                    break;
                }               
            }
        }

        /// <summary>
        /// Appends a map entry without checking for an existing one for the same panel or port,
        /// marks the port STATE_MAPPED, and sets the first panel with that index to carry the port.
        /// </summary>
        private void addPanelMap(int panelIndex, int logicalPortIndex, int boxIndex, int portInBoxIndex, int splitIndex)
        {
            PANEL_PORT_MAP portMap = new PANEL_PORT_MAP(this.index, panelIndex, logicalPortIndex, boxIndex, portInBoxIndex, splitIndex);
            vw.mapList[this.index].Add(portMap);

            vw.setPortMapState(logicalPortIndex, (int)StreamState.STATE_MAPPED, this.index);
            // Panels is null when initShape skipped sync, and then only the model is updated.
            if(this.Panels != null)
            {
                foreach (var row in this.Panels)
                {
                    if (row.panelIndex.Equals(panelIndex))
                    {
                        row.logicalPortNum = logicalPortIndex;
                        break;
                    }
                }
            }
        }

#endregion
    }
}
