/*
 * Translates panel descriptions, panel placements and reference-coordinate records between the
 * VWSDK types and their counterparts in WinVWInsideSdkIF_pelvilia, in both directions. Each
 * converter builds a new target object and assigns it member by member from the source, using the
 * same member names on both sides. The two list converters repeat the single-panel mapping inline
 * instead of calling it, so a member added to one panel mapping has to be added to all four panel
 * methods to keep them alike. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VWSDK
{
    /// <summary>
    /// Holds no fields; each method reads only its argument and returns a new object or list, so
    /// the methods can be called in any order.
    /// </summary>
    internal static class ObjectConvert
    {
        /// <summary>
        /// Maps the inner SDK panel record to the public one through ten members: model, pixel
        /// width and height, size, physical width and height, and the four bezels. Values pass
        /// through unchanged, with no scaling.
        /// </summary>
        internal static PANEL_INFO PanelInfoConvertFromInternalSDK2VWSDK(WinVWInsideSdkIF_pelvilia.PANEL_INFO PanelInfo)
        {
            return new PANEL_INFO()
            {
                PanelBezelBottom = PanelInfo.PanelBezelBottom,
                panelModel = PanelInfo.panelModel,
                PanelWidth = PanelInfo.PanelWidth,
                PanelHeight = PanelInfo.PanelHeight,
                PanelSize = PanelInfo.PanelSize,
                PhysicalWidth = PanelInfo.PhysicalWidth,
                PhysicalHeight = PanelInfo.PhysicalHeight,
                PanelBezelTop = PanelInfo.PanelBezelTop,
                PanelBezelLeft = PanelInfo.PanelBezelLeft,
                PanelBezelRight = PanelInfo.PanelBezelRight,
            };

        }
        /// <summary>
        /// The same ten-member mapping in the opposite direction, so a round trip through both
        /// methods gives back the same values for these members.
        /// </summary>
        internal static WinVWInsideSdkIF_pelvilia.PANEL_INFO PanelInfoConvertFromVWSDK2InternalSDK(PANEL_INFO PanelInfo)
        {
            return new WinVWInsideSdkIF_pelvilia.PANEL_INFO()
            {
                PanelBezelBottom = PanelInfo.PanelBezelBottom,
                panelModel = PanelInfo.panelModel,
                PanelWidth = PanelInfo.PanelWidth,
                PanelHeight = PanelInfo.PanelHeight,
                PanelSize = PanelInfo.PanelSize,
                PhysicalWidth = PanelInfo.PhysicalWidth,
                PhysicalHeight = PanelInfo.PhysicalHeight,
                PanelBezelTop = PanelInfo.PanelBezelTop,
                PanelBezelLeft = PanelInfo.PanelBezelLeft,
                PanelBezelRight = PanelInfo.PanelBezelRight,
            };

        }

        /// <summary>
        /// The result keeps the input's order and length, so index i of the result describes the
        /// same panel as index i of the input. An empty input gives an empty list.
        /// </summary>
        internal static List<WinVWInsideSdkIF_pelvilia.PANEL_INFO> PanelInfoListConvertFromVWSDK2InternalSDK(List<PANEL_INFO> PanelInfoList)
        {
            List<WinVWInsideSdkIF_pelvilia.PANEL_INFO> internal_PanelInfoList = new List<WinVWInsideSdkIF_pelvilia.PANEL_INFO>();
            // For a null list, this Count() extension call throws ArgumentNullException before any
            // element is read.
            int count = PanelInfoList.Count();

            for (int i = 0; i < count; i++)
            {
                // Each element gets its own new target instance, filled with the same ten members
                // as the single-panel converter.
                WinVWInsideSdkIF_pelvilia.PANEL_INFO infoconv = new WinVWInsideSdkIF_pelvilia.PANEL_INFO();
                infoconv.PanelBezelBottom = PanelInfoList[i].PanelBezelBottom;
                infoconv.panelModel = PanelInfoList[i].panelModel;
                infoconv.PanelWidth = PanelInfoList[i].PanelWidth;
                infoconv.PanelHeight = PanelInfoList[i].PanelHeight;
                infoconv.PanelSize = PanelInfoList[i].PanelSize;
                infoconv.PhysicalWidth = PanelInfoList[i].PhysicalWidth;
                infoconv.PhysicalHeight = PanelInfoList[i].PhysicalHeight;
                infoconv.PanelBezelTop = PanelInfoList[i].PanelBezelTop;
                infoconv.PanelBezelLeft = PanelInfoList[i].PanelBezelLeft;
                infoconv.PanelBezelRight = PanelInfoList[i].PanelBezelRight;

                internal_PanelInfoList.Add(infoconv);
            }

            return internal_PanelInfoList;
        }
        /// <summary>
        /// Mirrors the method above, from the inner SDK list to the public list. For example, a
        /// three-panel input gives a three-item result whose second item carries the second input's
        /// sizes and bezels.
        /// </summary>
        internal static List<PANEL_INFO> PanelInfoListConvertFromInternalSDK2VWSDK(List<WinVWInsideSdkIF_pelvilia.PANEL_INFO> PanelInfoList)
        {
            List<PANEL_INFO> result = new List<PANEL_INFO>();
            int count = PanelInfoList.Count();

            for (int i = 0; i < count; i++)
            {
                PANEL_INFO infoconv = new PANEL_INFO();
                infoconv.PanelBezelBottom = PanelInfoList[i].PanelBezelBottom;
                infoconv.panelModel = PanelInfoList[i].panelModel;
                infoconv.PanelWidth = PanelInfoList[i].PanelWidth;
                infoconv.PanelHeight = PanelInfoList[i].PanelHeight;
                infoconv.PanelSize = PanelInfoList[i].PanelSize;
                infoconv.PhysicalWidth = PanelInfoList[i].PhysicalWidth;
                infoconv.PhysicalHeight = PanelInfoList[i].PhysicalHeight;
                infoconv.PanelBezelTop = PanelInfoList[i].PanelBezelTop;
                infoconv.PanelBezelLeft = PanelInfoList[i].PanelBezelLeft;
                infoconv.PanelBezelRight = PanelInfoList[i].PanelBezelRight;

                result.Add(infoconv);
            }

            return result;
        }
        /// <summary>
        /// Maps a panel's placement: layer, model, point type, the position PointX/PointY, the
        /// reference point RefPointX/RefPointY and RotateDegree. No arithmetic is applied, so
        /// coordinates and angle stay in the source's units.
        /// </summary>
        internal static PANEL_PHYSICAL_POSITION PanelPyPosConvertFromInternalSDK2VWSDK(WinVWInsideSdkIF_pelvilia.PANEL_PHYSICAL_POSITION PanelPyPos)
        {
            return new PANEL_PHYSICAL_POSITION()
            {
                layer = PanelPyPos.layer,
                panelModel = PanelPyPos.panelModel,
                PointType = PanelPyPos.PointType,
                PointX = PanelPyPos.PointX,
                PointY = PanelPyPos.PointY,
                RefPointX = PanelPyPos.RefPointX,
                RefPointY = PanelPyPos.RefPointY,
                RotateDegree = PanelPyPos.RotateDegree,
            };

        }
        /// <summary>
        /// Reverse of the placement mapping above, over the same eight members.
        /// </summary>
        internal static WinVWInsideSdkIF_pelvilia.PANEL_PHYSICAL_POSITION PanelPyPosConvertFromVWSDK2InternalSDK(PANEL_PHYSICAL_POSITION PanelPyPos)
        {
            return new WinVWInsideSdkIF_pelvilia.PANEL_PHYSICAL_POSITION()
            {
                layer = PanelPyPos.layer,
                panelModel = PanelPyPos.panelModel,
                PointType = PanelPyPos.PointType,
                PointX = PanelPyPos.PointX,
                PointY = PanelPyPos.PointY,
                RefPointX = PanelPyPos.RefPointX,
                RefPointY = PanelPyPos.RefPointY,
                RotateDegree = PanelPyPos.RotateDegree,
            };

        }

        /// <summary>
        /// Maps a reference-coordinate record (Index, PointX, PointY, State, Description) to the
        /// public type. Description is assigned as it is, without any conversion.
        /// </summary>
        internal static REFERENCE_COORDINATE_INFO RefCoorInfoConvertFromInternalSDK2VWSDK(WinVWInsideSdkIF_pelvilia.REFERENCE_COORDINATE_INFO RefCoorInfo)
        {
            return new REFERENCE_COORDINATE_INFO()
            {
                Index = RefCoorInfo.Index,
                PointX = RefCoorInfo.PointX,
                PointY = RefCoorInfo.PointY,
                State = RefCoorInfo.State,
                Description = RefCoorInfo.Description,
            };
        }

        /// <summary>
        /// Reverse mapping of the same five members, toward the inner SDK type.
        /// </summary>
        internal static WinVWInsideSdkIF_pelvilia.REFERENCE_COORDINATE_INFO RefCoorInfoConvertFromVWSDK2InternalSDK(REFERENCE_COORDINATE_INFO RefCoorInfo)
        {
            return new WinVWInsideSdkIF_pelvilia.REFERENCE_COORDINATE_INFO()
            {
                Index = RefCoorInfo.Index,
                PointX = RefCoorInfo.PointX,
                PointY = RefCoorInfo.PointY,
                State = RefCoorInfo.State,
                Description = RefCoorInfo.Description,
            };
        }

    }
}
