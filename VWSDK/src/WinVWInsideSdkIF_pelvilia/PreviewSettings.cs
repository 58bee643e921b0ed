using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace WinVWInsideSdkIF_pelvilia
{
    /// <summary>
    /// Holds one region's preview options plus a map from panel index to that panel's buffer;
    /// clear() resets everything except the region index and the rectangle.
    /// </summary>
    public class PreviewSettings_CS
    {
        private Int32 regionIndex;     // region index
        private float w_scaling_factor;  // based on 4k horizontal resolution
        private float h_scaling_factor; // based on 2160 vertical resolution
        private Int32 CompressQuality; // compress Qualitylevel
        private RECTANGLE previewRectangle; //based on 4k horizontal resolutin.
        private PreviewDataDirection dataflowdirection;
        private PreviewType previewType;
        private Int32 TimeSpan;
        private Boolean previewFlag;   // control whether does preview 
        private Boolean enableTimerFlag;    // control whether open a timer.

        /// <summary>
        /// Keys are panel indexes, so each panel can appear at most once.
        /// </summary>
        Dictionary<Int32, PanelPreviewInfo> panelPreviewMapList = new Dictionary<Int32, PanelPreviewInfo>();

        Stopwatch MonitorPerformanceWatcher = new Stopwatch();

        /// <summary>
        /// Defaults: quality 95, 50 per frame, preview and timer off, scaling factors 0 until set.
        /// </summary>
        public PreviewSettings_CS(Int32 region)
        {
            regionIndex = region;
            w_scaling_factor = 0.0f;
            h_scaling_factor = 0.0f;
            CompressQuality = 95;
            dataflowdirection = PreviewDataDirection.data_to_hw_and_client;
            previewType = PreviewType.preview_rectangle;
            panelPreviewMapList.Clear();
            TimeSpan = 50;
            previewFlag = false;
            enableTimerFlag = false;
        }
        /// <summary>
        /// Keeps regionIndex and previewRectangle; every other field returns to its constructor
        /// value and all panel buffers are dropped.
        /// </summary>
        public void clear()
        {
            w_scaling_factor = 0.0f;
            h_scaling_factor = 0.0f;
            CompressQuality = 95;
            dataflowdirection = PreviewDataDirection.data_to_hw_and_client;
            previewType = PreviewType.preview_rectangle;
            panelPreviewMapList.Clear();
            TimeSpan = 50;
            previewFlag = false;
            enableTimerFlag = false;
        }

        public float Width_Scaling_Factor
        {
            get
            {
                return w_scaling_factor;
            }
            set
            {
                w_scaling_factor = value;
            }
        } // Control.Width * w_scaling_factor = 4K_Width;

        public float Height_Scaling_Factor
        {
            get
            {
                return h_scaling_factor;
            }
            set
            {
                h_scaling_factor = value;
            }
        }  // Control.Height * h_scaling_factor = 4K_Height;

        public Int32 compress_quality
        {
            get
            {
                return CompressQuality;
            }
            set
            {
                CompressQuality = value;
            }
        }

        public RECTANGLE preview_rectangle
        {
            get
            {
                return previewRectangle;
            }
            set
            {
                previewRectangle = value;
            }
        }
        /// <summary>
        /// RECTANGLE is read back by value, so these per-field setters write into the stored field
        /// directly rather than into a copy.
        /// </summary>
        public Int32 preview_rectangle_x
        {
            get
            {
                return previewRectangle.x;
            }
            set
            {
                previewRectangle.x = value;
            }
        }
        public Int32 preview_rectangle_y
        {
            get
            {
                return previewRectangle.y;
            }
            set
            {
                previewRectangle.y = value;
            }
        }
        public Int32 preview_rectangle_width
        {
            get
            {
                return previewRectangle.width;
            }
            set
            {
                previewRectangle.width = value;
            }
        }
        public Int32 preview_rectangle_height
        {
            get
            {
                return previewRectangle.height;
            }
            set
            {
                previewRectangle.height = value;
            }
        }

        // preview data flow direction
        public PreviewDataDirection preview_data_direction
        {
            get
            {
                return dataflowdirection;
            }
            set
            {
                dataflowdirection = value;
            }
        }

        // preview type: {preview_pmu, preview_rectangle}
        public PreviewType preview_type
        {
            get
            {
                return previewType;
            }
            set
            {
                previewType = value;
            }
        }

        // panel and previewinfo bundle list
        public Dictionary<Int32, PanelPreviewInfo> pnl_preview_map
        {
            get
            {
                return panelPreviewMapList;
            }
            set
            {
                panelPreviewMapList = value;
            }
        }

        // handling the timespan per preview frame.
        public Int32 preview_time_span
        {
            get
            {
                return TimeSpan;
            }
            set
            {
                TimeSpan = value;
            }
        }
        public Boolean preview_flag
        {
            get
            {
                return previewFlag;
            }
            set
            {
                previewFlag = value;
            }
        }
        public Boolean enable_timer_flag
        {
            get
            {
                return enableTimerFlag;
            }
            set
            {
                enableTimerFlag = value;
            }
        }
        public Stopwatch performance_watcher
        {
            get
            {
                return MonitorPerformanceWatcher;
            }
        }
        // Mapping the preivew icon to panel and panel region
        public Int32 addPaneltoPreviewList(Int32 panelIndex)
        {
            // Negative indexes are refused with -1; the buffer gets the region of this settings
            // object.
            if (panelIndex < 0)
            {
                return -1;
            }
            // A size of 0 makes PanelPreviewInfo allocate its default 320x240x4 = 307200 bytes.
            // Dictionary.Add throws ArgumentException if the panel is already in the list, so
            // adding it twice is not reported as -1.
            panelPreviewMapList.Add(panelIndex, new PanelPreviewInfo(regionIndex, 0));
            return 0;
        }

        // remove specified panel from preview list.
        public Int32 removePanelFromPreviewList(Int32 panelIndex)
        {
            // Returns 0 even when the panel was not in the list.
            if (panelIndex < 0)
            {
                return -1;
            }
            // The break right after Remove matters: going on with the foreach after changing the
            // dictionary would throw InvalidOperationException.
            foreach (KeyValuePair<Int32, PanelPreviewInfo> g in panelPreviewMapList)
            {
                if (g.Key.Equals(panelIndex))
                {
                    panelPreviewMapList.Remove(g.Key);
                    break;
                }
            }
            return 0;
        }

        // clear all panel from preview list.
        public void clearAllPanelFromPreviewList()
        {
            // ToList takes a snapshot so entries can be removed while looping; the result is the
            // same as panelPreviewMapList.Clear().
            foreach (KeyValuePair<Int32, PanelPreviewInfo> g in panelPreviewMapList.ToList())
            {
                panelPreviewMapList.Remove(g.Key);
            }
        }
    } //End of class PreviewSettings

    /// <summary>
    /// For each panel, you must create one panelpreviewInfo object to save preview information, just like as 
    /// panel_region and preview_buffer_size and allocated buffer preview_data.
    /// </summary>
    public class PanelPreviewInfo
    {
        private Int32 regionIndex;       // panel active region index
        private Int32 previewBufferSize;       // previewBuffer Size 
        private Int32 panelDataRealSize;    // Reading back panel data real size.
        private Boolean isRefreshFlag;      // refresh the preview image

        public byte[] panelPreviewBuffer;

        // constructor, beside the default 320x240 alloced about 307200 (320x240x4) bytes not compressed Buffer.
        /// <summary>
        /// default allocated buffer with 320x240x4 bytes.
        /// </summary>
        /// <param name="regionID"> region index </param>
        public PanelPreviewInfo(Int32 regionID)
        {
            regionIndex = regionID;
            panelDataRealSize = 0;
            previewBufferSize = 320 * 240 * 4;
            isRefreshFlag = false;
            panelPreviewBuffer = new byte[previewBufferSize];
            System.Array.Clear(panelPreviewBuffer, 0, previewBufferSize);
        }

        /// <summary>
        /// you may specify the buffer allocation with BufferAllocSize
        /// </summary>
        /// <param name="regionID"> user specified panel region </param>
        /// <param name="BufferAllocSize"> user specified buffer size</param>
        public PanelPreviewInfo(Int32 regionID, Int32 BufferAllocSize)
        {
            regionIndex = regionID;
            panelDataRealSize = 0;
            isRefreshFlag = false;
            // Only 0 falls back to the default 307200 bytes; a negative size makes the array
            // allocation throw OverflowException.
            if (BufferAllocSize != 0)
            {
                previewBufferSize = BufferAllocSize;
            }
            else
            {
                previewBufferSize = 320 * 240 * 4;
            }
            panelPreviewBuffer = new byte[previewBufferSize];
            System.Array.Clear(panelPreviewBuffer, 0, previewBufferSize);
        }

        /// <summary>
        /// panel preview buffer size.
        /// </summary>
        public Int32 preview_buffer_size
        {
            // The setter changes only the recorded size, not panelPreviewBuffer, so the two can
            // disagree; reAllocBufferSize keeps them in step.
            get
            {
                return previewBufferSize;
            }
            set
            {
                previewBufferSize = value;
            }
        }

        public Int32 panel_data_realSize
        {
            get
            {
                return panelDataRealSize;
            }
            set
            {
                panelDataRealSize = value;
            }
        }
        public Int32 panel_region
        {
            get
            {
                return regionIndex;
            }
        }

        /// <summary>
        /// Replaces the old buffer, so its contents are lost, and panel_data_realSize keeps its old
        /// value, which may now be larger than the new buffer.
        /// </summary>
        public void reAllocBufferSize(Int32 newSize)
        {
            previewBufferSize = newSize;
            panelPreviewBuffer = new byte[previewBufferSize];
            System.Array.Clear(panelPreviewBuffer, 0, previewBufferSize);
        }
        public Boolean RefreshFlag
        {
            get
            {
                return isRefreshFlag;
            }
            set
            {
                isRefreshFlag = value;
            }
        }
    } //End of Class PanelPreviewInfo
} // End of namespace WinVWInsideSdkIF_pelvilia
