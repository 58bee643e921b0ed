/*
 * Drives the video-wall SDK end to end through its public objects and, in places, its low-level
 * SollavikVWAPI calls, checking return codes, read-back state and recorded events. One SdkFixture
 * starts the application once and collects every event into a shared list, and each test reads
 * that list through Seen. Each SdkTests instance clears the wall's shapes in its constructor, so
 * tests start without shapes but share the fixture's server, device and event history. Helpers
 * build shapes two ways: Matrix makes a rows-by-columns grid of one catalogue panel type, and Art
 * makes a two-panel free-form shape with its own panel types and positions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using ContentParser;
using VWSDKError;
using WinVWInsideSdkIF_pelvilia;
using Xunit;

// The SDK is a process-wide singleton over the device library's global state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VWSDK.Tests
{
    /// <summary>
    /// Starts the SDK once as an application does, records its events, and stops it at the end.
    /// </summary>
    public class SdkFixture : IDisposable
    {
        /// <summary>
        /// Shared by every test in the class; xUnit builds one fixture for the class and disposes
        /// it after the last test.
        /// </summary>
        public readonly VideoWallAPP App;
        /// <summary>
        /// Written by the SDK's event handler and read by SdkTests.Seen; both sides lock on the
        /// list itself so an add never overlaps a read or a Clear.
        /// </summary>
        public readonly List<VWEvent> Events = new List<VWEvent>();

        public SdkFixture()
        {
            App = VideoWallAPP.initializeAPP(PRODUCT_TYPE.VIDEOWALL, SUB_TYPE.CONSOLE);
            // The handler is assigned before getServerList runs, so any event that call raises is
            // already recorded.
            App.Event.videoWallAPPEvent = (sender, e) => { lock (Events) Events.Add(e); };
            // Only the call is wanted here; its result is dropped, and Localhost calls
            // getServerList again on each use.
            App.getServerList();
        }

        /// <summary>
        /// Looked up again on each access rather than stored, so tests always get the entry the
        /// server list holds at that moment.
        /// </summary>
        public Server Localhost => App.getServerList().getServerByName("localhost");

        // Destroy does not reset the singleton, so it runs once all tests are done;
        // a failure is reported as a cleanup failure of the run.
        public void Dispose()
        {
            // Any non-zero code is treated as failure, and the exception thrown turns it into a
            // failing cleanup.
            int result = App.Destroy();
            if (result != 0)
                throw new InvalidOperationException("Destroy returned " + result);
        }
    }

    /// <summary>
    /// xUnit creates a new instance for every test but passes each one the same SdkFixture.
    /// </summary>
    public class SdkTests : IClassFixture<SdkFixture>
    {
        /// <summary>
        /// The panel type that Matrix, the Lobby update and the Grid read-back all name; it must
        /// exist in the panel-type database.
        /// </summary>
        const string Model = "55inch-1920x1080";
        readonly SdkFixture fx;

        public SdkTests(SdkFixture fixture)
        {
            fx = fixture;
            // Runs before each test, so shape names and region numbers in one test never clash
            // with those left by another.
            Wall.deleteAllShape();
        }

        /// <summary>
        /// A property, not a cached field, so after Localhost.init() later calls reach the
        /// VideoWall that init leaves on the server.
        /// </summary>
        VideoWall Wall => fx.Localhost._videoWall;

        /// <summary>
        /// Every panel of the grid uses the single type Model; the remaining arguments stay 0 or
        /// false throughout.
        /// </summary>
        int Matrix(string name, int rows, int cols) =>
            Wall.createShape(name, "test", rows, cols, 0, false, 0, 0,
                new List<PanelType> { fx.App.getPanelTypeDatabase().getPanelTypeByName(Model) });

        // A free-form (art) shape of two panels side by side, as the designer deploys one.
        int Art(string name)
        {
            // types and layout are kept index-aligned: entry i of layout names the panel type at
            // entry i of types through panelModel.
            var types = new List<PanelType>();
            var layout = new List<PANEL_PHYSICAL_POSITION>();
            for (int i = 0; i < 2; i++)
            {
                types.Add(new PanelType { name = "ArtWallType:" + i, pixelWidth = 1920, pixelHeight = 1080, physicalWidth = 1213, physicalHeight = 684 });
                // PointX and PointY place each panel's centre: for 1213 by 684 panels, i = 0 gives
                // (607, 342) and i = 1 gives 607 + 1213 = 1820, so the two panels touch edge to
                // edge.
                layout.Add(new PANEL_PHYSICAL_POSITION { panelModel = "ArtWallType:" + i, PointX = 607 + 1213 * i, PointY = 342, layer = i });
            }
            // The canvas is 2426 by 684, exactly two panel widths by one panel height.
            return Wall.createShape(name, name, 0, 0, 0, false, 2426, 684, types, layout, null, false);
        }

        /// <summary>
        /// With msg left null, any event of that number counts, whatever its message.
        /// </summary>
        bool Seen(int evtNo, string msg = null)
        {
            lock (fx.Events) return fx.Events.Any(e => e.evtNo == evtNo && (msg == null || e.evtMsg == msg));
        }

        /// <summary>
        /// Only builds a unique path; no file is created, which the missing-file template test
        /// relies on.
        /// </summary>
        static string TempFile(string ext) => Path.Combine(Path.GetTempPath(), "vwsdk-test-" + Guid.NewGuid().ToString("N") + ext);

        [Fact]
        public void Start_GivesOneInstance_AndDeliversEvents()
        {
            Assert.Same(fx.App, VideoWallAPP.getInstance());
            // A second initializeAPP must hand back the running instance rather than start a new
            // one.
            Assert.Same(fx.App, VideoWallAPP.initializeAPP(PRODUCT_TYPE.VIDEOWALL, SUB_TYPE.CONSOLE));
            Assert.True(Seen(Event.Notification.SMIVW_EVENT_SERVER_CONNECT, "localhost"));
            // Passes only if sending on a fresh Event with no handler assigned raises no
            // exception.
            new Event().sendEvent(Event.Notification.CREATE, "before a handler is assigned");
        }

        [Fact]
        public void Servers_ListRegisterUnregister_ConnectDisconnect_RefusedKey()
        {
            ServerList list = fx.App.getServerList();
            Assert.Contains(fx.App.getRegisteredServerInfo(), i => i.Name == "localhost" && i.ComputerName != "");

            // A made-up second server on loopback that nothing contacts.
            Server second = new Server("pc-two", "127.0.0.2", "02-00-00-00-00-02");
            // The made-up server takes the name "second" here; that name is what the later lookups
            // use.
            Assert.Equal(0, second.register("second", "made-up server", "pw"));
            Assert.Equal(0, list.add(second));
            Assert.Equal("127.0.0.2", fx.App.getRegisteredServerInfo().Single(i => i.Name == "second").IpAddress);
            Assert.Equal(0, second.unRegister("pw"));
            Assert.DoesNotContain(fx.App.getRegisteredServerInfo(), i => i.Name == "second");
            Assert.Null(list.getServerByName("second")); // dropped on the SERVER_UNREGISTERED event

            Server svr = fx.Localhost;
            Assert.Equal(0, svr.disconnect());
            Assert.Equal(VW_CONST.VW_SVR_STATE_DISCONNECTED, svr.ServerState);
            Assert.True(Seen(Event.Notification.SMIVW_EVENT_SERVER_DISCONNECT, "localhost"));
            // Clearing here makes the CONNECT check below prove a new connect event, not the one
            // recorded when the fixture started.
            lock (fx.Events) fx.Events.Clear();
            Assert.Equal(0, svr.connect());
            Assert.Equal(VW_CONST.VW_SVR_STATE_CONNECTED, svr.ServerState);
            Assert.True(Seen(Event.Notification.SMIVW_EVENT_SERVER_CONNECT, "localhost"));
            // The licence stays refused: the application is told so, never that a key matched.
            Assert.True(Seen(Event.Notification.SMIVW_EVENT_KEY_NOT_MATCH, "Key type not match"));
            // Checked across the whole recorded history since the clear, so no KEY_MATCH may
            // arrive at all after the reconnect.
            Assert.False(Seen(Event.Notification.SMIVW_EVENT_KEY_MATCH));
        }

        [Fact]
        public void VideoWall_DevicePorts_AndSyncFromServer()
        {
            // Both the device name and the eight logical ports are read back from the wall after
            // configuring.
            Assert.Equal(0, fx.Localhost.configDevice("VW-2BOX-8PORT"));
            Assert.Equal("VW-2BOX-8PORT", Wall.getDevice().Name);
            Assert.Equal(8, Wall.getDevice().getLogicalPorts().Count);
            Assert.Equal(8, Wall.getAvailablePortAll().Count);

            Assert.Equal(0, Art("Synced"));
            Assert.Equal(0, Matrix("Grid", 2, 3));
            // Maps port 1 for the Synced shape before init, so the read-back below shows whether
            // the mapping was kept on the server.
            Wall.getShapeByName("Synced").mapPort(1, 1);
            Assert.Equal(0, fx.Localhost.init()); // a new VideoWall, read back from the server
            Assert.True(Wall.getSyncState());
            Shape s = Wall.getShapeByName("Synced");
            Assert.Equal(new[] { "ArtWallType:0", "ArtWallType:1" }, s.Panels.Select(p => p.panelModel));
            // Only the second panel was mapped, so the first reads -1, the value used for a panel
            // with no port.
            Assert.Equal(new[] { -1, 1 }, s.Panels.Select(p => p.logicalPortNum));
            Assert.DoesNotContain(Wall.getAvailablePortAll(), p => p.portLogicalID == 1);
            Shape grid = Wall.getShapeByName("Grid");
            // Row, Colum and the panel count checked together: 2 × 3 = 6 panels.
            Assert.Equal(new[] { 2, 3, 6 }, new[] { grid.Row, grid.Colum, grid.Panels.Count });
            Assert.Equal(Model, grid.shapePanelTypeName);
            // A 55-inch type goes to the server as DPI 40 and comes back as 55 (low level).
            SMIVW_SVR_INFO_CS svr = SollavikVWAPI.getSvrInfo(0, "localhost");
            // A one-by-one region at index 0 with a single panel type, built without the
            // high-level Shape objects.
            VWall sized = new VWall("localhost") { regionIndex = 0 };
            sized.shapeRows[0] = sized.shapeCols[0] = 1;
            sized.ShapePanelTypeIndex[0] = sized.addPanelType(new WinVWInsideSdkIF_pelvilia.PANEL_INFO { panelModel = "P55", PanelWidth = 1920, PanelHeight = 1080, PanelSize = 55 });
            Assert.Equal(0, SollavikVWAPI.setVWServerCfg(svr.ComputerName, svr.MacAddr, "Sized", sized));
            VWall back = new VWall("localhost");
            Assert.Equal(0, SollavikVWAPI.getVWServerCfg(svr.ComputerName, svr.MacAddr, back));
            // A range rather than equality, since the size the server returns is only expected to
            // be near 55.
            Assert.InRange(back.panelTypes.Single().PanelSize, 54.5, 56);

            // The low-level lists: plain names, and no list for a server that is not there.
            Assert.True(SollavikVWAPI.getVWInfoList(0, "localhost").Select(v => v.vwName).OrderBy(n => n).SequenceEqual(new[] { "Grid", "Synced" }));
            // Both lookups must return null, not an empty list, for a server name that is not
            // registered.
            Assert.Null(SollavikVWAPI.getServerInputCfg("no-such-server"));
            Assert.Null(SollavikVWAPI.getServerOverlayContentCfg("no-such-server"));
        }

        [Fact]
        public void Shapes_CreateCloneRenameUpdateDelete_PanelInfo_InputSize_Image()
        {
            Assert.Equal(0, Art("Art"));
            Assert.Equal(0, Matrix("Wall", 1, 2));
            // A clone takes its parent's name with "-1" added.
            Assert.Equal("Wall-1", Wall.cloneShape("Wall", false));
            Assert.Equal(0, Wall.updateShape("Wall", "Lobby"));
            // Geometry change: 1 × 2 becomes 2 × 2 with the same panel type and no panel map.
            Assert.Equal(0, Wall.updateShape("Lobby", 2, 2, 0, false, Model, null));
            // Same geometry with a panel map the shape did not have yet: taken as a change.
            var areas = Enumerable.Range(0, 4).Select(i => new PanelDisplayRegion { DstArea = new WinVWInsideSdkIF_pelvilia.RECTANGLE { x = 1920 * (i % 2), y = 1080 * (i / 2), width = 1920, height = 1080 } }).ToList();
            Assert.Equal(0, Wall.updateShape("Lobby", 2, 2, 0, false, Model, areas));
            // After renaming Wall to Lobby, its clone is listed as Lobby-1.
            Assert.Equal(new[] { "Art", "Lobby", "Lobby-1" }, Wall.getShapeList().Select(x => x.Name).OrderBy(n => n));
            Assert.Equal(4, Wall.getShapeByName("Lobby-1").Panels.Count); // the clone follows its parent
            Assert.Equal(0, Wall.deleteShape("Lobby")); // and goes with it
            Assert.Equal(new[] { "Art" }, Wall.getShapeList().Select(x => x.Name));

            PANEL_INFO info = null;
            // Panel index 1 of the Art shape maps to its second panel type, ArtWallType:1.
            Assert.Equal(0, Wall.getPanelInfo("Art", 1, ref info));
            Assert.Equal(new { panelModel = "ArtWallType:1", PanelWidth = 1920 }, new { info.panelModel, info.PanelWidth });
            Assert.Equal(0, Wall.updatePanelInfo("Art", 0, new PANEL_POSITION { x = 10, y = 20 }, new OFFSET()));
            double w = 0, h = 0;
            Assert.Equal(0, Wall.checkInputSize(1920, 1080, 90, ref w, ref h));
            // Rotating a 1920 by 1080 input by 90 degrees swaps the sizes, giving 1080 wide and
            // 1920 high; values are rounded before comparing.
            Assert.Equal(new[] { 1080, 1920 }, new[] { (int)Math.Round(w), (int)Math.Round(h) });
            string png = TempFile(".png");
            // An 8 by 8 PNG is enough to give sendInputImage a real image file; it is deleted
            // after the call.
            using (Bitmap bmp = new Bitmap(8, 8)) bmp.Save(png, ImageFormat.Png);
            Assert.Equal(0, Wall.sendInputImage("Art", png));
            File.Delete(png);
        }

        [Fact]
        public void Ports_MapUnmapUnmapAll()
        {
            Assert.Equal(0, Matrix("M", 1, 2));
            Shape s = Wall.getShapeByName("M");
            // Maps two ports to the two panels of a 1 × 2 grid, one each.
            Assert.Equal(0, s.mapPort(0, 0));
            Assert.Equal(0, s.mapPort(1, 1));
            Assert.NotEqual(0, s.mapPort(500, 2)); // the device refuses a panel it does not have
            // Read from a fresh lookup, so the check covers the wall's stored state and not only
            // the Shape object in hand.
            Assert.Equal(new[] { 0, 1 }, Wall.getShapeByName("M").Panels.Select(p => p.logicalPortNum));
            Assert.DoesNotContain(Wall.getAvailablePortAll(), p => p.portLogicalID == 0);

            Assert.NotEqual(0, s.unMapPort(3)); // no panel carries port 3: panel 0 keeps port 0
            Assert.Equal(new[] { 0, 1 }, Wall.getShapeByName("M").Panels.Select(p => p.logicalPortNum));

            // Releasing port 0 clears only the panel that carried it, leaving port 1 on the other
            // panel.
            Assert.Equal(0, s.unMapPort(0));
            Assert.Equal(new[] { -1, 1 }, Wall.getShapeByName("M").Panels.Select(p => p.logicalPortNum));
            Assert.Contains(Wall.getAvailablePortByShape("M"), p => p.portLogicalID == 0); // free again

            // After this call every panel must read -1, whatever it carried before.
            Assert.Equal(0, s.unMapAllPort());
            Assert.All(Wall.getShapeByName("M").Panels, p => Assert.Equal(-1, p.logicalPortNum));
        }

        [Fact]
        public void Shape_StartStop_RectangleAndPanelPreviews()
        {
            Assert.Equal(0, Matrix("V", 1, 2));
            Shape s = Wall.getShapeByName("V");
            // Playback start and stop are only checked for a success code.
            Assert.Equal(0, s.start());
            Assert.Equal(0, s.stop());

            // A 320 by 180 rectangle preview at scale 1; its frame is read into the settings' own
            // DataBuf.
            PreviewSettings rect = new PreviewSettings { previewType = PreviewType.preview_rectangle, w_scaling_factor = 1, h_scaling_factor = 1 };
            rect.rectangle = new RECTANGLE { width = 320, height = 180 };
            Assert.Equal(0, s.startPreview(rect));
            int offset = 0, len = 0;
            // offset and len are filled in by the call; a positive len shows that a frame arrived.
            Assert.Equal(0, s.getPreviewRectangleData(rect.DataBuf, rect.DataBufMaxSize, ref offset, ref len));
            Assert.True(len > 0);
            Assert.Equal(0, s.stopPreview());

            PreviewSettings panels = new PreviewSettings { previewType = PreviewType.preview_panel };
            // Watches panel 1 only; the map passed next is keyed by the same panel number.
            panels.previewPnlList.Add(1);
            Assert.Equal(0, s.startPreview(panels));
            var map = new Dictionary<int, PanelPreviewInfo> { { 1, new PanelPreviewInfo(s.shapeID) } };
            Assert.Equal(0, s.getPreviewPanelData(map));
            // Both the refresh flag and a non-zero size must be set for the watched panel.
            Assert.True(map[1].RefreshFlag && map[1].panel_data_realSize > 0);
            Assert.Equal(0, s.stopPreview());

            // A frame with a panel the caller does not watch: its data is skipped, in both layers.
            panels.previewPnlList.Insert(0, 0);
            // The list is now 0 then 1, but the map below still watches only panel 1.
            Assert.Equal(0, s.startPreview(panels));
            map = new Dictionary<int, PanelPreviewInfo> { { 1, new PanelPreviewInfo(s.shapeID) } };
            Assert.Equal(0, s.getPreviewPanelData(map));
            // Kept as the expected size for the same read through the low-level call below.
            int size = map[1].panel_data_realSize;
            Assert.True(map[1].RefreshFlag && size > 0);
            // The low-level call takes the region handle that getVWInfoList reports for shape V.
            long handle = SollavikVWAPI.getVWInfoList(0, "localhost").Single(v => v.vwName == "V").hVW;
            map = new Dictionary<int, PanelPreviewInfo> { { 1, new PanelPreviewInfo(s.shapeID) } };
            // Same buffer and the same panel list, so the low-level layer must report the same
            // size for panel 1 as the Shape-level call did.
            Assert.Equal(0, SollavikVWAPI.getPreviewPanelData(handle, panels.DataBuf, panels.DataBufMaxSize, map));
            Assert.Equal(size, map[1].panel_data_realSize);
            Assert.Equal(0, s.stopPreview());
        }

        [Fact]
        public void SourcesAndDestWindows_CreateListFindDelete()
        {
            // Each name is created, found in its list, deleted, and then must no longer be found
            // by name.
            Assert.Equal(0, Wall.createSource("cam"));
            Assert.Contains(Wall.getSourceList(), x => x.name == "cam");
            Assert.Equal(0, Wall.deleteSource("cam"));
            Assert.Null(Wall.getSourceByName("cam"));

            Assert.Equal(0, Wall.createDestWindow("win"));
            Assert.Contains(Wall.getDestWindowList(), x => x.name == "win");
            Assert.Equal(0, Wall.deleteDestWindow("win"));
            Assert.Null(Wall.getDestWindowByName("win"));
        }

        [Fact]
        public void Templates_DsrRoundTrip_VersionCheck_Catalogues()
        {
            string file = TempFile(".dsr");
            File.WriteAllText(file, ""); // the designer creates the file first
            // Three panels 1920 apart: centres at 960, 2880 and 4800, rotated 0, 90 and 180
            // degrees.
            shapeDescriptor shape = new shapeDescriptor { name = "Hall", CanvasWidth = 3840, CanvasHeight = 2160 };
            for (int i = 0; i < 3; i++)
                shape.PanelList.Add(new panelPos { panelModel = "ArtWallType:" + i, PointX = 960 + 1920 * i, PointY = 540, RotateDegree = 90 * i, layer = i, ReferenceCoordinateIndex = i });
            var types = shape.PanelList.Select(p => new PANEL_INFO { panelModel = p.panelModel, PanelWidth = 1920, PanelHeight = 1080, PhysicalWidth = 1213, PhysicalHeight = 684, PanelSize = 55.5, PanelBezelLeft = 2 }).ToList();
            // Four reference marks; the last one has State -1 so a negative state is round-tripped
            // too.
            var marks = Enumerable.Range(0, 4).Select(i => new REFERENCE_COORDINATE_INFO { Index = i, PointX = 100 * i, PointY = 50 * i, State = i == 3 ? -1 : 0, Description = "mark " + i }).ToList();
            Assert.Equal(VW_RETURN.SMIVW_SUCCESS, fx.App.addShapeTemplate(file, shape, types, marks));

            shapeDescriptor shapeBack = null;
            var typesBack = new List<PANEL_INFO>();
            var marksBack = new List<REFERENCE_COORDINATE_INFO>();
            // Each ref list is replaced or filled by the load; shapeBack starts as null and must
            // come back set.
            Assert.Equal(VW_RETURN.SMIVW_SUCCESS, fx.App.loadShapeTemplate(file, ref shapeBack, ref typesBack, ref marksBack));
            // Anonymous types compare by value, so each assertion checks exactly the listed fields
            // in order.
            Assert.Equal(new { shape.name, shape.CanvasWidth, shape.CanvasHeight }, new { shapeBack.name, shapeBack.CanvasWidth, shapeBack.CanvasHeight });
            Assert.Equal(shape.PanelList.Select(p => new { p.panelModel, p.PointX, p.PointY, p.RotateDegree, p.layer, p.ReferenceCoordinateIndex }),
                shapeBack.PanelList.Select(p => new { p.panelModel, p.PointX, p.PointY, p.RotateDegree, p.layer, p.ReferenceCoordinateIndex }));
            Assert.Equal(types.Select(t => new { t.panelModel, t.PanelWidth, t.PanelHeight, t.PhysicalWidth, t.PhysicalHeight, t.PanelSize, t.PanelBezelLeft }),
                typesBack.Select(t => new { t.panelModel, t.PanelWidth, t.PanelHeight, t.PhysicalWidth, t.PhysicalHeight, t.PanelSize, t.PanelBezelLeft }));
            Assert.Equal(marks.Select(m => new { m.Index, m.PointX, m.PointY, m.State, m.Description }),
                marksBack.Select(m => new { m.Index, m.PointX, m.PointY, m.State, m.Description }));
            File.Delete(file);

            Assert.Equal(VW_RETURN.SMIVW_SUCCESS, VideoWallAPP.checkConfigureFileVersion());
            // After the reload, the 3840 by 2160 type must be present with its height read back
            // from the database.
            fx.App.reloadDeviceDatabase();
            Assert.Equal(2160, fx.App.getPanelTypeDatabase().getPanelTypeByName("55inch-3840x2160").pixelHeight);
        }

        [Fact] // argument check, taken names, input size limit, clones are not edited
        public void ShapeRules_ArgumentsNamesSizeAndClones()
        {
            // An empty panel-type list is refused as an invalid argument.
            Assert.Equal((int)SMIVW_ERROR_CODE.SMIVW_ERR_INVALID_ARG, Wall.createShape("Bad", "test", 1, 1, 0, false, 0, 0, new List<PanelType>()));
            // A 1 × 9 grid of 1920-wide panels is expected to exceed the largest input size.
            Assert.Equal((int)SMIVW_ERROR_CODE.SMIVW_ERR_OS_VIEW_INPUT_SIZE_TOO_BIG, Matrix("Huge", 1, 9));

            Assert.Equal(0, Matrix("A", 1, 1));
            Assert.Equal(0, Matrix("B", 1, 1));
            Assert.Equal((int)SMIVW_ERROR_CODE.SMIVW_ERR_REGION_ALREADY_EXIST, Matrix("A", 1, 1));
            // Renaming onto an existing name is refused with the same code as creating a
            // duplicate.
            Assert.Equal((int)SMIVW_ERROR_CODE.SMIVW_ERR_REGION_ALREADY_EXIST, Wall.updateShape("A", "B"));
            Assert.Equal("A-1", Wall.cloneShape("A", false));
            // A clone's geometry may not be changed directly.
            Assert.Equal((int)SMIVW_ERROR_CODE.SMIVW_ERR_CLONE_OPERATION_NOT_ALLOW, Wall.updateShape("A-1", 2, 2, 0, false, Model, null));
            // The refused calls left no trace: only A, its clone and B exist.
            Assert.Equal(new[] { "A", "A-1", "B" }, Wall.getShapeList().Select(x => x.Name).OrderBy(n => n));
        }

        [Fact] // taken regions are skipped, a full wall refuses, deleteAllShape deletes every shape
        public void Regions_TakenSkipped_FullRefused_DeleteAllDeletesEvery()
        {
            for (int i = 0; i < 4; i++)
                Assert.Equal(0, Matrix("R" + i, 1, 1));
            // The test expects four regions numbered 0 to 3; a fifth shape has no region left.
            Assert.Equal(new[] { 0, 1, 2, 3 }, Wall.getShapeList().Select(x => x.shapeID).OrderBy(n => n));
            Assert.NotEqual(0, Matrix("R4", 1, 1));

            Assert.Equal(0, Wall.deleteAllShape());
            Assert.Empty(Wall.getShapeList());
            Assert.Equal(0, Matrix("Again", 1, 1));
            // Once every shape is gone, region 0 is free again and is taken first.
            Assert.Equal(0, Wall.getShapeByName("Again").shapeID);
        }

        [Fact] // a template file must exist, and each section's version must match
        public void Templates_MissingFileOrOtherVersion_Refused()
        {
            shapeDescriptor shape = null;
            var types = new List<PANEL_INFO>();
            var marks = new List<REFERENCE_COORDINATE_INFO>();
            // The path is fresh and no file is written yet, so both calls below meet a missing
            // file.
            string file = TempFile(".dsr");
            Assert.Equal(VW_RETURN.SMIVW_UNKNOWN_ERROR, fx.App.addShapeTemplate(file, new shapeDescriptor(), types, marks));
            Assert.Equal(VW_RETURN.SMIVW_UNKNOWN_ERROR, fx.App.loadShapeTemplate(file, ref shape, ref types, ref marks));

            // A SHAPE section whose version is 0.9 must be rejected with the shape-specific code.
            File.WriteAllLines(file, new[] { "[SHAPE]", "VERSION=0.9", "SHAPE=10,10,Old" });
            Assert.Equal(VW_RETURN.SMIVW_SHAPE_CONFIGURE_FILE_VERSION_NOT_MATCH, fx.App.loadShapeTemplate(file, ref shape, ref types, ref marks));
            // The same for a PANEL_TYPE section, which has its own mismatch code.
            File.WriteAllLines(file, new[] { "[PANEL_TYPE]", "VERSION=0.9" });
            Assert.Equal(VW_RETURN.SMIVW_PANEL_CONFIGURE_FILE_VERSION_NOT_MATCH, fx.App.loadShapeTemplate(file, ref shape, ref types, ref marks));
            File.Delete(file);
        }
    }
}
