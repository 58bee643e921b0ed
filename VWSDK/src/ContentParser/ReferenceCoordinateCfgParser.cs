using System;
using System.Collections.Generic;
using WinVWInsideSdkIF_pelvilia;

namespace ContentParser
{
    /// <summary>
    /// Section [REFERENCE_COORDINATE] of a shape file: "RC=Index,PointX,PointY,State,Description",
    /// one line per reference coordinate (marker).
    /// </summary>
    public class ReferenceCoordinateCfgParser
    {
        /// <summary>
        /// Format version of the section; VW_CONST_STRING names none for it.
        /// </summary>
        public const string VW_REFERENCE_COORDINATE_CFG_FILE_VERSION = "1.0";
        private const string SECTION = "REFERENCE_COORDINATE";

        /// <summary>
        /// True when the file holds a [REFERENCE_COORDINATE] section.
        /// </summary>
        public bool isCfgfileExist;
        public List<REFERENCE_COORDINATE_INFO> typeList = new List<REFERENCE_COORDINATE_INFO>();

        public ReferenceCoordinateCfgParser(string file)
        {
            parseCfgFile(file);
        }

        /// <summary>
        /// False only when the section exists with another version than
        /// VW_REFERENCE_COORDINATE_CFG_FILE_VERSION.
        /// </summary>
        public bool checkReferenceCoordinateCfgFileVersion(string file)
        {
            string version;
            return CfgFile.readSection(file, SECTION, out version) == null
                || version == VW_REFERENCE_COORDINATE_CFG_FILE_VERSION;
        }

        /// <summary>
        /// Reloads typeList from the file; a section of another version gives no entries.
        /// </summary>
        public void parseCfgFile(string file)
        {
            typeList.Clear();
            string version;
            List<KeyValuePair<string, string>> items = CfgFile.readSection(file, SECTION, out version);
            isCfgfileExist = items != null;
            if (items == null || version != VW_REFERENCE_COORDINATE_CFG_FILE_VERSION)
            {
                return;
            }
            foreach (KeyValuePair<string, string> item in items)
            {
                if (item.Key == "RC")
                {
                    string[] f = CfgFile.fields(item.Value, 5);
                    REFERENCE_COORDINATE_INFO info = new REFERENCE_COORDINATE_INFO();
                    info.Index = CfgFile.toInt(f[0]);
                    info.PointX = CfgFile.toInt(f[1]);
                    info.PointY = CfgFile.toInt(f[2]);
                    info.State = CfgFile.toInt(f[3]);
                    info.Description = f[4];
                    typeList.Add(info);
                }
            }
        }

        /// <summary>
        /// Writes the entry into the file's [REFERENCE_COORDINATE] section, keeping the other
        /// sections. An entry of the same Index is replaced in place; a new one is appended.
        /// </summary>
        public void AddNewTypeToCfg(REFERENCE_COORDINATE_INFO type, string file)
        {
            parseCfgFile(file);
            int index = typeList.FindIndex(t => t.Index == type.Index);
            if (index >= 0)
                typeList[index] = type;
            else
                typeList.Add(type);
            List<string> lines = new List<string>();
            foreach (REFERENCE_COORDINATE_INFO t in typeList)
            {
                lines.Add("RC=" + CfgFile.join(t.Description, t.Index, t.PointX, t.PointY, t.State));
            }
            CfgFile.writeSection(file, SECTION, VW_REFERENCE_COORDINATE_CFG_FILE_VERSION, lines);
            isCfgfileExist = true;
        }
    }
}
