/*
 * Holds a video source's name, description, size, format and type, plus the VWall passed to the
 * constructor; setFormat and setType only store their values in private fields.
 */
using System;

using WinVWInsideSdkIF_pelvilia;

namespace VWSDK
{
    public class Source
    {
        public string name = string.Empty;
        public string description = string.Empty;
        public int width;
        public int height;
        private int format;
        private int type;

        private VWall vw;

        public Source(ref VWall refVWall)
        {
            vw = refVWall;
        }

        ~Source()
        {
        }

        public void setFormat(int Format)
        {
            format = Format;
        }

        public void setType(int Type)
        {
            type = Type;
        }
    }
}
