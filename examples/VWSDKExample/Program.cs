// A short tour of the VWSDK, as an application calls it, against the device stand-in
// (stubs/SOLLAVIK_VW_API). Each line prints "name: result"; 0 means success. No LAN discovery.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using ContentParser;
using VWSDK;
using OFFSET = WinVWInsideSdkIF_pelvilia.OFFSET;
using PanelPreviewInfo = WinVWInsideSdkIF_pelvilia.PanelPreviewInfo;
using PreviewType = WinVWInsideSdkIF_pelvilia.PreviewType;
using PreviewDataDirection = WinVWInsideSdkIF_pelvilia.PreviewDataDirection;

/// <summary>
/// Main runs every call from top to bottom. Later sections reuse the server, wall, Art shape,
/// catalogue type and layout built by earlier ones, so sections can't be reordered or dropped on
/// their own.
/// </summary>
class Program
{
    /// <summary>
    /// Every result passes through here. String concatenation prints enums by name and bools as
    /// True or False, and a null result leaves nothing after the colon.
    /// </summary>
    static void Print(string name, object result)
    {
        Console.WriteLine(name + ": " + result);
    }

    static void Main()
    {
        // Start the SDK; the handler goes in before anything can raise an event.
        VideoWallAPP app = VideoWallAPP.initializeAPP(PRODUCT_TYPE.VIDEOWALL, SUB_TYPE.CONFIGURE_TOOL);
        // Plain assignment replaces whatever handler the field already held. Events are only
        // printed as their number and message; they don't steer the tour.
        app.Event.videoWallAPPEvent = (sender, e) => Print("event", e.evtNo + " " + e.evtMsg);
        Print("initializeAPP", app != null);
        // Prints True only when getInstance returns the very object that initializeAPP returned.
        Print("getInstance", VideoWallAPP.getInstance() == app);
        Print("checkConfigureFileVersion", VideoWallAPP.checkConfigureFileVersion());

        // Servers: localhost is registered by the first getServerList.
        ServerList list = app.getServerList();
        // Each server prints as name@computer/ip and its state. The list is read before wall2 is
        // added, so it shows only what getServerList already holds.
        Print("getServerList", string.Join(", ", list.getAll().Select(s => s.ServerInfo.Name + "@" + s.ServerInfo.ComputerName + "/" + s.ServerInfo.IpAddress + " state " + s.ServerState)));
        Print("getRegisteredServerInfo", string.Join(", ", app.getRegisteredServerInfo().Select(i => i.Name + "@" + i.ComputerName + "/" + i.IpAddress + "/" + i.MacAddress)));
        // The same password string goes to register here and to unRegister later.
        Server second = new Server("WALLPC2", "127.0.0.2", "02-00-00-00-00-02");
        Print("register wall2", second.register("wall2", "second wall", "12345678"));
        Print("getRegisteredServerInfo", string.Join(", ", app.getRegisteredServerInfo().Select(i => i.Name)));
        Print("add wall2", list.add(second));
        Print("init wall2", second.init());
        Print("getServerList", string.Join(", ", list.getAll().Select(s => s.ServerInfo.Name + " state " + s.ServerState)));
        Print("unRegister wall2", second.unRegister("12345678"));
        Print("getRegisteredServerInfo", string.Join(", ", app.getRegisteredServerInfo().Select(i => i.Name)));
        // Prints whether wall2 can still be found in the list after unRegister.
        Print("getServerByName wall2", list.getServerByName("wall2") != null);

        // The rest of the tour uses the server named localhost. If none is found, server is null
        // and the next line throws.
        Server server = list.getServerByName("localhost");
        // Connect, disconnect and connect again, printing ServerState after the first two, so the
        // server ends up connected for what follows.
        Print("connect", server.connect());
        Print("ServerState", server.ServerState);
        Print("disconnect", server.disconnect());
        Print("ServerState", server.ServerState);
        Print("connect", server.connect());

        // Video wall: sync, device of the catalogue and its ports.
        Print("Server.init", server.init());
        // The wall is read from _videoWall after init. Each later init is followed by a fresh
        // read, so wall always comes from the latest sync.
        VideoWall wall = server._videoWall;
        Print("getSyncState", wall.getSyncState());
        Print("configDevice VW-1BOX-4PORT", server.configDevice("VW-1BOX-4PORT"));
        // boardType goes by ref and is printed after the return code, so it shows whatever the
        // call wrote, or 0 if it wrote nothing.
        int boardType = 0;
        Print("getDevBoadTypeByName", server.getDevBoadTypeByName("VW-1BOX-4PORT", ref boardType) + " boardType " + boardType);
        // Each logical port prints as portLogicalID:mapFlag.
        Print("getDevice", wall.getDevice().Name + ", ports " + string.Join(" ", wall.getDevice().getLogicalPorts().Select(p => p.portLogicalID + ":" + p.mapFlag)));
        Print("getAvailablePortAll", string.Join(" ", wall.getAvailablePortAll().Select(p => p.portLogicalID)));

        // Shapes: an Art layout of two panels of the catalogue, and a 2x2 matrix.
        List<PanelType> types = app.getPanelTypeDatabase().getAll();
        Print("getPanelTypeDatabase", string.Join(", ", types.Select(t => t.name)));
        // The shapes and the template all use this one catalogue type. A missing name leaves type
        // null, and the loop below would throw.
        PanelType type = app.getPanelTypeDatabase().getPanelTypeByName("55inch-1920x1080");
        List<PANEL_PHYSICAL_POSITION> layout = new List<PANEL_PHYSICAL_POSITION>();
        for (int i = 0; i < 2; i++)
        {
            PANEL_PHYSICAL_POSITION pos = new PANEL_PHYSICAL_POSITION();
            pos.panelModel = type.name;
            // Centres sit side by side. Panel 0 is at half a width and panel 1 at one and a half
            // widths; with a physicalWidth of 1200 they are 600 and 1800, both at half the height.
            pos.PointX = type.physicalWidth / 2 + i * type.physicalWidth;
            pos.PointY = type.physicalHeight / 2;
            pos.layer = i;
            layout.Add(pos);
        }
        // The canvas is exactly two panel widths by one height, which matches the layout. Art
        // passes 0 rows and columns with an explicit canvas and layout, while Matrix below passes
        // 2x2 with a zero canvas.
        Print("createShape Art", wall.createShape("Art", "art wall", 0, 0, 0, false, 2 * type.physicalWidth, type.physicalHeight,
            new List<PanelType> { type }, layout, null, true));
        Print("createShape Matrix", wall.createShape("Matrix", "matrix wall", 2, 2, 0, false, 0, 0, new List<PanelType> { type }));
        // Each shape prints as name#shapeID, rows x columns and its panel count.
        Print("getShapeList", string.Join(", ", wall.getShapeList().Select(s => s.Name + "#" + s.shapeID + " " + s.Row + "x" + s.Colum + " panels " + s.Panels.Count)));
        Shape art = wall.getShapeByName("Art");
        // art is null-checked only for this print. mapPort below uses it directly, so Art must
        // exist.
        Print("getShapeByName Art", art == null ? "null" : art.Name + " " + art.Description + " panels " + art.Panels.Count);

        PANEL_INFO info = null;
        // info starts null and comes back by ref, for panel index 0 of Art.
        Print("getPanelInfo", wall.getPanelInfo("Art", 0, ref info) + " " + (info == null ? "null" : info.panelModel + " " + info.PanelWidth + "x" + info.PanelHeight));
        PANEL_POSITION panelPos = new PANEL_POSITION { x = 100, y = 50, angle = 0 };
        // Moves panel 0 to x 100, y 50 with no rotation and a default OFFSET.
        Print("updatePanelInfo", wall.updatePanelInfo("Art", 0, panelPos, new OFFSET()));
        double inW = 0, inH = 0;
        // inW and inH are written by ref. The line prints the return code, then the input size
        // reported for 1920x1080 at 45 degrees.
        Print("checkInputSize 1920x1080 rot 45", wall.checkInputSize(1920, 1080, 45, ref inW, ref inH) + " input " + inW + "x" + inH);

        // A 64x36 picture is drawn and saved in the temp folder so sendInputImage has a file to
        // read. It is deleted near the end.
        string picture = Path.Combine(Path.GetTempPath(), "VWSDKExample.png");
        using (Bitmap bmp = new Bitmap(64, 36))
        using (Graphics g = Graphics.FromImage(bmp))
        {
            g.Clear(Color.SteelBlue);
            g.FillEllipse(Brushes.Orange, 16, 4, 32, 28);
            bmp.Save(picture);
        }
        Print("sendInputImage", wall.sendInputImage("Art", picture));

        // Panel to port mapping.
        Print("mapPort panel 0 -> port 0", art.mapPort(0, 0));
        // Panel 0 goes to port 0 and panel 1 to port 1. Each line prints its return code.
        Print("mapPort panel 1 -> port 1", art.mapPort(1, 1));
        // Art is looked up again so the printed pairs, panelIndex->logicalPortNum, come from a
        // fresh lookup and not from the object mapPort was called on.
        art = wall.getShapeByName("Art");
        Print("Art panels", string.Join(" ", art.Panels.Select(p => p.panelIndex + "->" + p.logicalPortNum)));

        // Sync again from the server, as an application does when it starts with shapes deployed.
        Print("Server.init", server.init());
        // After the second init, the listing also shows each shape's panel type name and its
        // panel-to-port pairs as read back.
        wall = server._videoWall;
        Print("getSyncState", wall.getSyncState());
        Print("getShapeList", string.Join(", ", wall.getShapeList().Select(s => s.Name + "#" + s.shapeID + " " + s.Row + "x" + s.Colum + " " + s.shapePanelTypeName
            + " panels " + string.Join(" ", s.Panels.Select(p => p.panelIndex + "->" + p.logicalPortNum)))));
        Print("getDevice", wall.getDevice().Name + ", free ports " + string.Join(" ", wall.getAvailablePortAll().Select(p => p.portLogicalID)));
        Print("connect", server.connect());
        art = wall.getShapeByName("Art");
        Print("getAvailablePortByShape Art", string.Join(" ", wall.getAvailablePortByShape("Art").Select(p => p.portLogicalID)));
        // Port 0 is unmapped alone, then unMapAllPort clears the rest. Art is fetched again so the
        // printout reflects both calls.
        Print("unMapPort port 0", art.unMapPort(0));
        Print("unMapAllPort", art.unMapAllPort());
        art = wall.getShapeByName("Art");
        Print("Art panels", string.Join(" ", art.Panels.Select(p => p.panelIndex + "->" + p.logicalPortNum)));

        // Start, stop and previews.
        Print("start", art.start());
        // Rectangle preview of a 1920x1080 area, scaled to a quarter in each direction.
        PreviewSettings ps = new PreviewSettings();
        ps.w_scaling_factor = 0.25f;
        ps.h_scaling_factor = 0.25f;
        ps.compressQuality = 80;
        ps.previewType = PreviewType.preview_rectangle;
        ps.previewDataDirection = PreviewDataDirection.data_only_to_client;
        ps.rectangle.width = 1920;
        ps.rectangle.height = 1080;
        Print("startPreview rectangle", art.startPreview(ps));
        int offset = 0, length = 0;
        // Data goes into the settings' own buffer up to DataBufMaxSize. offset and length come
        // back by ref.
        Print("getPreviewRectangleData", art.getPreviewRectangleData(ps.DataBuf, ps.DataBufMaxSize, ref offset, ref length) + " offset " + offset + " length " + length);
        Print("stopPreview", art.stopPreview());
        // New settings for the panel preview, so nothing from the rectangle preview carries over.
        // Panels 0 and 1 are listed.
        ps = new PreviewSettings();
        ps.w_scaling_factor = 0.25f;
        ps.h_scaling_factor = 0.25f;
        ps.previewType = PreviewType.preview_panel;
        ps.previewPnlList.AddRange(new[] { 0, 1 });
        Print("startPreview panels", art.startPreview(ps));
        // One PanelPreviewInfo per listed panel, keyed by panel index and built with Art's
        // shapeID, for getPreviewPanelData to fill.
        Dictionary<int, PanelPreviewInfo> panels = new Dictionary<int, PanelPreviewInfo>
        {
            { 0, new PanelPreviewInfo(art.shapeID) }, { 1, new PanelPreviewInfo(art.shapeID) }
        };
        // Each entry prints index:realSize, followed by (none) when its RefreshFlag is false.
        Print("getPreviewPanelData", art.getPreviewPanelData(panels) + " sizes " + string.Join(" ", panels.Select(p => p.Key + ":" + p.Value.panel_data_realSize + (p.Value.RefreshFlag ? "" : "(none)"))));
        Print("stopPreview", art.stopPreview());
        Print("stop", art.stop());

        // Clone, rename and resize; a new sync shows what the server keeps; delete.
        string clone = wall.cloneShape("Matrix", false);
        // cloneShape returns the new name, and getLastErrorCode is printed beside it.
        Print("cloneShape Matrix", clone + " (error " + wall.getLastErrorCode() + ")");
        Print("updateShape rename Matrix -> Lobby", wall.updateShape("Matrix", "Lobby"));
        // After the rename the shape is addressed as Lobby and resized to 1 row by 3 columns of
        // the catalogue type.
        Print("updateShape resize Lobby 1x3", wall.updateShape("Lobby", 1, 3, 0, false, type.name, null));
        // The third init makes the listing show what was read back after the clone, rename and
        // resize.
        Print("Server.init", server.init());
        wall = server._videoWall;
        Print("getShapeList", string.Join(", ", wall.getShapeList().Select(s => s.Name + "#" + s.shapeID + " " + s.Row + "x" + s.Colum + " panels " + s.Panels.Count)));
        Print("deleteShape Art", wall.deleteShape("Art"));
        // deleteAllShape follows deleting Art alone. The printed count shows how many shapes
        // remain.
        Print("deleteAllShape", wall.deleteAllShape());
        Print("getShapeList", wall.getShapeList().Count);

        // Sources and destination windows.
        Print("createSource cam1", wall.createSource("cam1"));
        Print("createDestWindow win1", wall.createDestWindow("win1"));
        Print("getSourceList", string.Join(", ", wall.getSourceList().Select(s => s.name)));
        Print("getDestWindowList", string.Join(", ", wall.getDestWindowList().Select(w => w.name)));
        Print("getSourceByName cam1", wall.getSourceByName("cam1") != null);
        Print("getDestWindowByName win1", wall.getDestWindowByName("win1") != null);
        // Each delete prints its result and how many entries its list still holds.
        Print("deleteSource cam1", wall.deleteSource("cam1") + ", left " + wall.getSourceList().Count);
        Print("deleteDestWindow win1", wall.deleteDestWindow("win1") + ", left " + wall.getDestWindowList().Count);

        // Shape template files and catalogues.
        string dir = Path.Combine(Path.GetTempPath(), "VWSDKExample");
        Directory.CreateDirectory(dir);
        string dsr = Path.Combine(dir, "TwoPanels.dsr");
        // The template file is created empty before addShapeTemplate is given its path.
        File.WriteAllText(dsr, "");
        // The template reuses the Art layout: the same canvas size, and the model, centre and
        // layer of each position.
        shapeDescriptor shape = new shapeDescriptor { name = "TwoPanels", CanvasWidth = 2 * type.physicalWidth, CanvasHeight = type.physicalHeight };
        foreach (PANEL_PHYSICAL_POSITION p in layout)
        {
            shape.PanelList.Add(new panelPos { panelModel = p.panelModel, PointX = p.PointX, PointY = p.PointY, layer = p.layer });
        }
        // A single PANEL_INFO for the one panel type, with its pixel and physical sizes copied
        // from the catalogue type.
        PANEL_INFO pi = new PANEL_INFO { panelModel = type.name, PanelWidth = type.pixelWidth, PanelHeight = type.pixelHeight, PhysicalWidth = type.physicalWidth, PhysicalHeight = type.physicalHeight, PanelSize = 55 };
        REFERENCE_COORDINATE_INFO rc = new REFERENCE_COORDINATE_INFO { Index = 0, PointX = 10, PointY = 20, State = 0, Description = "top left" };
        Print("addShapeTemplate", app.addShapeTemplate(dsr, shape, new List<PANEL_INFO> { pi }, new List<REFERENCE_COORDINATE_INFO> { rc }));
        shapeDescriptor readShape = null;
        List<PANEL_INFO> readPanels = new List<PANEL_INFO>();
        List<REFERENCE_COORDINATE_INFO> readRcs = new List<REFERENCE_COORDINATE_INFO>();
        // readShape starts null and is dereferenced in this printout, so loadShapeTemplate must
        // set it or the line throws.
        Print("loadShapeTemplate", app.loadShapeTemplate(dsr, ref readShape, ref readPanels, ref readRcs) + " " + readShape.name + " " + readShape.CanvasWidth + "x" + readShape.CanvasHeight
            + ", panels " + readShape.PanelList.Count + ", types " + string.Join(" ", readPanels.Select(p => p.panelModel)) + ", markers " + string.Join(" ", readRcs.Select(r => r.Description + "(" + r.PointX + "," + r.PointY + ")")));
        // reloadDeviceDatabase returns nothing, so only "done" is printed.
        app.reloadDeviceDatabase();
        Print("reloadDeviceDatabase", "done");

        File.Delete(picture);
        // Passing true removes the directory along with the template file inside it.
        Directory.Delete(dir, true);

        // Disconnect comes before Destroy, which is the last call.
        Print("disconnect", server.disconnect());
        Print("Destroy", app.Destroy());
    }
}
