/*
 * Groups the options for one preview: width and height scaling factors, compression quality,
 * preview type and data direction, a time span, panel numbers, a RECTANGLE and a byte buffer; the
 * constructor gives each instance its own list, rectangle and zeroed buffer.
 */
using System;
using System.Collections.Generic;
using WinVWInsideSdkIF_pelvilia;
using System.Drawing;
using System.Drawing.Imaging;




namespace VWSDK
{
    /// <summary>
    /// Preview settings
    /// </summary>
    public class PreviewSettings
    {

        public float w_scaling_factor;

        public float h_scaling_factor;

        public int compressQuality;

        public PreviewType previewType;

        public PreviewDataDirection previewDataDirection;

        public int timeSpan;

        public List<int> previewPnlList ;

        public RECTANGLE rectangle;

        /// <summary>
        /// 0x200000 is 2,097,152 bytes; DataBuf is sized from this once in the constructor, so
        /// changing the field afterwards does not resize the buffer.
        /// </summary>
        public int DataBufMaxSize = 0x200000;// 2M
        public Byte[] DataBuf;

        public PreviewSettings()
        {
            previewPnlList = new List<int>();
            rectangle = new RECTANGLE();
            DataBuf = new byte[DataBufMaxSize];
            Array.Clear(DataBuf, 0, DataBuf.Length);
        }

    }
}
