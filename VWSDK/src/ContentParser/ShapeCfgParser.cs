using System;
using System.Collections.Generic;
using WinVWInsideSdkIF_pelvilia;

namespace ContentParser
{
    /// <summary>
    /// Placement of one panel in a shape. PointX/PointY are the panel centre.
    /// </summary>
    public class panelPos
    {
        public string panelModel;
        public int PointType;
        public int PointX;
        public int PointY;
        public int RotateDegree;
        public int RefPointX;
        public int RefPointY;
        public int layer;
        public int ReferenceCoordinateIndex;
    }

    public class shapeDescriptor
    {
        public string name;
        public int CanvasWidth;
        public int CanvasHeight;
        public List<panelPos> PanelList = new List<panelPos>();
    }

    /// <summary>
    /// Section [SHAPE] of a shape file (.dsn/.dsr): "SHAPE=CanvasWidth,CanvasHeight,name" starts a
    /// shape and each following "PANEL=PointType,PointX,PointY,RotateDegree,RefPointX,RefPointY,
    /// layer,ReferenceCoordinateIndex,panelModel" is one of its placements.
    /// </summary>
    public class ShapeCfgParser
    {
        private const string SECTION = "SHAPE";

        /// <summary>
        /// True when the file holds a [SHAPE] section.
        /// </summary>
        public bool isCfgfileExist;
        public List<shapeDescriptor> typeList = new List<shapeDescriptor>();

        public ShapeCfgParser(string file)
        {
            parseCfgFile(file);
        }

        /// <summary>
        /// False only when the section exists with another version than VW_SHAPE_CONFIGURE_FILE_VERSION.
        /// </summary>
        public bool checkShapeCfgFileVersion(string file)
        {
            string version;
            return CfgFile.readSection(file, SECTION, out version) == null
                || version == VW_CONST_STRING.VW_SHAPE_CONFIGURE_FILE_VERSION;
        }

        /// <summary>
        /// Reloads typeList from the file; a section of another version gives no shapes.
        /// </summary>
        public void parseCfgFile(string file)
        {
            typeList.Clear();
            string version;
            List<KeyValuePair<string, string>> items = CfgFile.readSection(file, SECTION, out version);
            isCfgfileExist = items != null;
            if (items == null || version != VW_CONST_STRING.VW_SHAPE_CONFIGURE_FILE_VERSION)
            {
                return;
            }
            shapeDescriptor shape = null;
            foreach (KeyValuePair<string, string> item in items)
            {
                if (item.Key == "SHAPE")
                {
                    string[] f = CfgFile.fields(item.Value, 3);
                    shape = new shapeDescriptor();
                    shape.CanvasWidth = CfgFile.toInt(f[0]);
                    shape.CanvasHeight = CfgFile.toInt(f[1]);
                    shape.name = f[2];
                    typeList.Add(shape);
                }
                else if (item.Key == "PANEL")
                {
                    string[] f = CfgFile.fields(item.Value, 9);
                    panelPos pos = new panelPos();
                    pos.PointType = CfgFile.toInt(f[0]);
                    pos.PointX = CfgFile.toInt(f[1]);
                    pos.PointY = CfgFile.toInt(f[2]);
                    pos.RotateDegree = CfgFile.toInt(f[3]);
                    pos.RefPointX = CfgFile.toInt(f[4]);
                    pos.RefPointY = CfgFile.toInt(f[5]);
                    pos.layer = CfgFile.toInt(f[6]);
                    pos.ReferenceCoordinateIndex = CfgFile.toInt(f[7]);
                    pos.panelModel = f[8];
                    shape.PanelList.Add(pos);
                }
            }
        }

        /// <summary>
        /// Writes the shape into the file's [SHAPE] section, keeping the other sections. A shape of
        /// the same name is replaced, and the new one goes first: the designer saves again into the
        /// same file without emptying it, and a reader takes the first shape.
        /// </summary>
        public void AddNewTypeToCfg(shapeDescriptor shape, string file)
        {
            parseCfgFile(file);
            typeList.RemoveAll(s => s.name == shape.name);
            typeList.Insert(0, shape);
            List<string> lines = new List<string>();
            foreach (shapeDescriptor s in typeList)
            {
                lines.Add("SHAPE=" + CfgFile.join(s.name, s.CanvasWidth, s.CanvasHeight));
                foreach (panelPos p in s.PanelList)
                {
                    lines.Add("PANEL=" + CfgFile.join(p.panelModel, p.PointType, p.PointX, p.PointY,
                        p.RotateDegree, p.RefPointX, p.RefPointY, p.layer, p.ReferenceCoordinateIndex));
                }
            }
            CfgFile.writeSection(file, SECTION, VW_CONST_STRING.VW_SHAPE_CONFIGURE_FILE_VERSION, lines);
            isCfgfileExist = true;
        }
    }
}
