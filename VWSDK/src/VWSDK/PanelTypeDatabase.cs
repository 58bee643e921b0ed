using System.Collections.Generic;
using ContentParser;
using WinVWInsideSdkIF_pelvilia;

namespace VWSDK
{
    /// <summary>
    /// Panel-type catalogue, read once from the panel type file (PanelTypeCfg.txt). A missing file
    /// or another file version gives an empty catalogue.
    /// </summary>
    public class PanelTypeDatabase
    {
        private List<PanelType> _panelTypes = new List<PanelType>();

        public PanelTypeDatabase()
        {
            // The parser reads the file in its constructor.
            PanelCfgParser panelCfgParser = new PanelCfgParser(VW_CONST_STRING.VW_PANEL_TYPE_CFG_FILE_NAME);

            foreach (WinVWInsideSdkIF_pelvilia.PANEL_INFO info in panelCfgParser.typeList)
            {
                PanelType type = new PanelType();
                type.name = info.panelModel;
                type.pixelWidth = info.PanelWidth;
                type.pixelHeight = info.PanelHeight;
                type.physicalWidth = info.PhysicalWidth;
                type.physicalHeight = info.PhysicalHeight;
                type.edgeArray[(int)LOCATION.LOCATION_LEFT] = info.PanelBezelLeft;
                type.edgeArray[(int)LOCATION.LOCATION_TOP] = info.PanelBezelTop;
                type.edgeArray[(int)LOCATION.LOCATION_RIGHT] = info.PanelBezelRight;
                type.edgeArray[(int)LOCATION.LOCATION_BOTTOM] = info.PanelBezelBottom;
                _panelTypes.Add(type);
            }
        }

        public List<PanelType> getAll()
        {
            return _panelTypes;
        }

        /// <summary>
        /// The first type with this name, or null.
        /// </summary>
        public PanelType getPanelTypeByName(string name)
        {
            return _panelTypes.Find(e => e.name == name);
        }
    }
}
