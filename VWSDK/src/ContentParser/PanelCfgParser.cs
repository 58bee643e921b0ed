using System;
using System.Collections.Generic;
using WinVWInsideSdkIF_pelvilia;

namespace ContentParser
{
    /// <summary>
    /// Section [PANEL_TYPE] of the panel-type catalogue (PanelTypeCfg.txt) or of a shape file:
    /// "TYPE=PanelWidth,PanelHeight,PhysicalWidth,PhysicalHeight,PanelSize,PanelBezelTop,
    /// PanelBezelBottom,PanelBezelLeft,PanelBezelRight,panelModel", one line per panel type.
    /// </summary>
    public class PanelCfgParser
    {
        private const string SECTION = "PANEL_TYPE";

        /// <summary>
        /// True when the file holds a [PANEL_TYPE] section.
        /// </summary>
        public bool isCfgfileExist;
        public List<PANEL_INFO> typeList = new List<PANEL_INFO>();

        public PanelCfgParser(string file)
        {
            parseCfgFile(file);
        }

        /// <summary>
        /// False only when the section exists with another version than VW_PANEL_TYPE_CFG_FILE_VERSION.
        /// </summary>
        public bool checkPanelCfgFileVersion(string file)
        {
            string version;
            return CfgFile.readSection(file, SECTION, out version) == null
                || version == VW_CONST_STRING.VW_PANEL_TYPE_CFG_FILE_VERSION;
        }

        /// <summary>
        /// Reloads typeList from the file; a section of another version gives no types.
        /// </summary>
        public void parseCfgFile(string file)
        {
            typeList.Clear();
            string version;
            List<KeyValuePair<string, string>> items = CfgFile.readSection(file, SECTION, out version);
            isCfgfileExist = items != null;
            if (items == null || version != VW_CONST_STRING.VW_PANEL_TYPE_CFG_FILE_VERSION)
            {
                return;
            }
            foreach (KeyValuePair<string, string> item in items)
            {
                if (item.Key == "TYPE")
                {
                    string[] f = CfgFile.fields(item.Value, 10);
                    PANEL_INFO info = new PANEL_INFO();
                    info.PanelWidth = CfgFile.toInt(f[0]);
                    info.PanelHeight = CfgFile.toInt(f[1]);
                    info.PhysicalWidth = CfgFile.toInt(f[2]);
                    info.PhysicalHeight = CfgFile.toInt(f[3]);
                    info.PanelSize = CfgFile.toDouble(f[4]);
                    info.PanelBezelTop = CfgFile.toInt(f[5]);
                    info.PanelBezelBottom = CfgFile.toInt(f[6]);
                    info.PanelBezelLeft = CfgFile.toInt(f[7]);
                    info.PanelBezelRight = CfgFile.toInt(f[8]);
                    info.panelModel = f[9];
                    typeList.Add(info);
                }
            }
        }

        /// <summary>
        /// Writes the type into the file's [PANEL_TYPE] section, keeping the other sections. A type
        /// of the same panelModel is replaced in place; a new one is appended.
        /// </summary>
        public void AddNewTypeToCfg(PANEL_INFO type, string file)
        {
            parseCfgFile(file);
            int index = typeList.FindIndex(t => t.panelModel == type.panelModel);
            if (index >= 0)
                typeList[index] = type;
            else
                typeList.Add(type);
            List<string> lines = new List<string>();
            foreach (PANEL_INFO t in typeList)
            {
                lines.Add("TYPE=" + CfgFile.join(t.panelModel, t.PanelWidth, t.PanelHeight, t.PhysicalWidth,
                    t.PhysicalHeight, t.PanelSize, t.PanelBezelTop, t.PanelBezelBottom, t.PanelBezelLeft,
                    t.PanelBezelRight));
            }
            CfgFile.writeSection(file, SECTION, VW_CONST_STRING.VW_PANEL_TYPE_CFG_FILE_VERSION, lines);
            isCfgfileExist = true;
        }
    }
}
