/*
 * Runs the main window of a video wall layout designer. Panels are placed, rotated, layered and
 * aligned on a zoomable canvas that also holds four movable reference markers. Designs are saved
 * to and loaded from .dsr/.designer files through the VideoWallAPP singleton, and pushed to a
 * connected server in Setup or Tune mode through the DeployViewModel singleton. PanelLayerList
 * holds the panels from bottom to top, and a panel's index there is its Layer and ZIndex, while
 * WorkingArea.Items also carries the background canvas, the markers and the preview overlays at
 * negative ZIndex values. A 100 ms timer copies the focused panel into _selectPanelInfo, editing
 * actions record undo steps in myCommandManager, and needSaveFlag with SolutionFilePath decide
 * when New, Open, tab switches and closing ask to save. WorkingArea_Loaded must run before the
 * other handlers, because it creates _canvas and the markers that they read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Windows.Threading;
using System.Linq;
using System.Runtime.CompilerServices;
using ContentParser;
using VideoWallDesigner.SubWin;
using VideoWallDesigner.ViewModel;
using Undefined.DesignerCanvas;
using Undefined.DesignerCanvas.Controls;
using VWSDK;
using Path = System.IO.Path;
using Application = System.Windows.Application;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using DesignerCanvas = Undefined.DesignerCanvas.Controls.DesignerCanvas;
using ListBox = System.Windows.Controls.ListBox;
using MessageBox = System.Windows.MessageBox;
using Point = System.Windows.Point;
using TextBox = System.Windows.Controls.TextBox;
using Thread = System.Threading.Thread;
namespace VideoWallDesigner
{  
    /// <summary>
    ///主窗口类
    /// </summary>
    public partial class MainWindow
    {
        #region 构造函数和变量声明
        /// <summary>
        /// Set once Window_Closing has decided to close. The polling timer checks it, so no more
        /// focus or panel reads happen while the window and the SDK shut down.
        /// </summary>
        public bool IsClosed { get; private set; }

        #region 变量声明
        /// <summary>
        /// 窗口中右上角当前操作的屏幕的信息展示及底层数据模型
        /// </summary>
        public PanelViewModel _selectPanelInfo = new PanelViewModel();

        /// <summary>
        /// DeployMoudle ViewModel
        /// </summary>
        public DeployViewModel deployViewModel = DeployViewModel.GetInstance();

        /// <summary>
        /// Holds the undo and redo history, and the undo and redo buttons bind to it. ClearAllInfo
        /// and OpenSolution empty it, so no step refers to panels of an earlier design.
        /// </summary>
        public CommandManager myCommandManager = new CommandManager();

        /// <summary>
        /// 窗口的缩放值
        /// </summary>
        private static readonly double[] standardZoomValues = new double[]
        {
            25, 30, 40, 50, 60, 70, 80, 90, 100, 120, 140, 160, 180, 200, 250, 300, 400, 500, 600, 700, 800
        };

        /// <summary>
        /// 画板
        /// </summary>
        public VWCanvas _canvas;

        /// <summary>
        /// 全文预览时覆盖在画板上的图片
        /// </summary>
        private VWCanvas _previewImage;

        /// <summary>
        /// 部分预览时，覆盖在画板上的图片
        /// </summary>
        private VWCanvas _previewPart;

        /// <summary>
        /// 微调部署时，覆盖在画板上的图片
        /// </summary>
        private VWCanvas _tuneImage;

        /// <summary>
        /// The four reference markers are 20 by 20 VWCanvas images that InitCoordinate creates.
        /// Their Left, Top and IsEnable are written into saved files, and the timer copies them
        /// into _selectPanelInfo while a panel is focused.
        /// </summary>
        public VWCanvas _coordinateBlack;
        public VWCanvas _coordinateBlue;
        public VWCanvas _coordinateRed;
        public VWCanvas _coordinateGreen;

        /// <summary>
        /// Keeps the markers in the fixed order Black, Blue, Red, Green. save writes them with
        /// Index 1 to 4 in this order, and loadAndRecover pairs file entries with list entries by
        /// the same position, so this order must not change.
        /// </summary>
        private List<VWCanvas> ReferenceCoordinateList = new List<VWCanvas>();

        /// <summary>
        /// Tiled grid brush for the background of _canvas. While it is null, WorkingArea_Loaded
        /// knows setup has not yet run, so a later Loaded event does not build a second canvas or a
        /// second set of markers.
        /// </summary>
        private DrawingBrush _gridBrush;
        /// <summary>
        /// Holds the panels from bottom to top. A panel's index here is its Layer and ZIndex, with
        /// 0 at the bottom, and save writes it as the panel's layer, so every change of order must
        /// be followed by ReArrangeAll. Markers, the background canvas and the overlays never enter
        /// this list.
        /// </summary>
        private List<ICanvasItem> PanelLayerList = new List<ICanvasItem>();

        /// <summary>
        /// Empty while the design has never been saved or opened, in which case Save asks for a
        /// file name; otherwise Save writes straight to this path.
        /// </summary>
        private string SolutionFilePath = string.Empty;
        /// <summary>
        /// Marks unsaved work. A successful save, a successful load and ClearAllInfo clear it, and
        /// ribbon_SelectedTabChanged sets it when panels went missing since the Deploy tab was last
        /// left. It decides whether New, Open, closing and entering Deploy ask to save.
        /// </summary>
        public bool needSaveFlag = false;

        /// <summary>
        /// Panel count recorded by PreviewLeaveDeploy. When the Deploy tab is entered again, a
        /// smaller PanelLayerList count means panels were deleted in between.
        /// </summary>
        private int panelLayerListSize = 0;

        /// <summary>
        /// Modal progress dialog of the current Setup or Tune action. Each click creates a new one,
        /// and the worker task closes it through the dispatcher.
        /// </summary>
        public SubWin.MyProgressBar myProgress;

        /// <summary>
        /// Title given to a fresh design on first load and after New or ClearAllInfo.
        /// </summary>
        static string DefaultName = "New Art Wall";

        /// <summary>
        /// Holds "EN" or "CN". It selects the text of every prompt and menu header built in code,
        /// and doChangeLanguage toggles it.
        /// </summary>
        string language;
        #endregion

        #region 构造函数
        /// <summary>
        /// Builds the window, binds the view models to their controls and starts the timer that
        /// keeps the selected-panel display current.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            // Runs right after InitializeComponent, so the English dictionary, the thread cultures
            // and the language field are set before any handler builds text.
            LanguageChangeInit();

            // The window binds to _selectPanelInfo, the Deploy tab to the deploy singleton, and
            // the undo and redo buttons to the command manager, so each can follow its own source.
            DataContext = _selectPanelInfo;

            Deploy.DataContext = deployViewModel;

            redo.DataContext = myCommandManager;
            undo.DataContext = myCommandManager;

            // A DispatcherTimer created here ticks on the UI thread, so the handler may read focus
            // and panel properties directly. At 100 ms the display trails a click by about a tenth
            // of a second.
            DispatcherTimer MyTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(100)
            };

            MyTimer.Tick += (_, e1) =>
            {
                if (!IsClosed)
                {
                    // The focused element is the item container that a click or Tab last moved to.
                    // Mapping it back through ItemContainerGenerator gives the canvas item behind
                    // it.
                    var focus = FocusManager.GetFocusedElement(this) as DependencyObject;
                    if (focus != null)
                    {
                        // If the focused element is not one of the canvas item containers, the
                        // cast yields no ICanvasItem and the zeroing branch below runs.
                        var panel = WorkingArea.ItemContainerGenerator.ItemFromContainer(focus) as ICanvasItem;
                        if (panel != null)
                        {
                            // The type must match exactly. A focused marker is a VWCanvas: it
                            // passes the null check above but fails this test, so neither branch
                            // runs and the values of the last focused panel stay on show.
                            if (panel.GetType().Equals(typeof(VWPanel)))
                            {
                                VWPanel selectedPanel = (VWPanel)panel;
                                _selectPanelInfo.ID = selectedPanel.ID;
                                _selectPanelInfo.Width = selectedPanel.Width;
                                _selectPanelInfo.Height = selectedPanel.Height;
                                _selectPanelInfo.Left = selectedPanel.BorderThickness.Left;
                                _selectPanelInfo.Top = selectedPanel.BorderThickness.Top;
                                _selectPanelInfo.Right = selectedPanel.BorderThickness.Right;
                                _selectPanelInfo.Bottom = selectedPanel.BorderThickness.Bottom;
                                _selectPanelInfo.Horizontal = selectedPanel.Horizontal;
                                _selectPanelInfo.Vertical = selectedPanel.Vertical;
                                // DPI is taken from the active area, that is the size minus the
                                // bezels, against the panel's pixel resolution; getDPIbyRectangle
                                // traces a worked number.
                                _selectPanelInfo.Dpi = getDPIbyPanel(selectedPanel);
                                // Centre of the unrotated box: Left 100 and Width 400 give 300.
                                // save writes the same point for the panel, so the display and the
                                // file agree.
                                _selectPanelInfo.CenterOffsetX = selectedPanel.Left + selectedPanel.Width / 2;
                                _selectPanelInfo.CenterOffsetY = selectedPanel.Top + selectedPanel.Height / 2;
                                // Offsets after rotation come from the panel itself, since Left
                                // and Top describe the unrotated box.
                                _selectPanelInfo.OffsetX = selectedPanel.LeftAfterRotation();
                                _selectPanelInfo.OffsetY = selectedPanel.TopAfterRotation();

                                // Marker positions are copied on every tick while a panel has
                                // focus, so the display follows a marker that was dragged in the
                                // meantime.
                                _selectPanelInfo.BlackX = _coordinateBlack.Left;
                                _selectPanelInfo.BlackY = _coordinateBlack.Top;
                                _selectPanelInfo.BlueX = _coordinateBlue.Left;
                                _selectPanelInfo.BlueY = _coordinateBlue.Top;
                                _selectPanelInfo.RedX = _coordinateRed.Left;
                                _selectPanelInfo.RedY = _coordinateRed.Top;
                                _selectPanelInfo.GreenX = _coordinateGreen.Left;
                                _selectPanelInfo.GreenY = _coordinateGreen.Top;

                                // The view model stores the enabled state as 1 or 0 rather than as
                                // a bool.
                                _selectPanelInfo.BlackState = _coordinateBlack.IsEnable ? 1 : 0;
                                _selectPanelInfo.BlueState = _coordinateBlue.IsEnable ? 1 : 0;
                                _selectPanelInfo.RedState = _coordinateRed.IsEnable ? 1 : 0;
                                _selectPanelInfo.GreenState = _coordinateGreen.IsEnable ? 1 : 0;

                                _selectPanelInfo.ReferenceCoordinateIndex = selectedPanel.ReferenceIndex;

                                // One full turn is taken off for display, so 360 shows as 0 and
                                // 450 as 90.
                                var angle = selectedPanel.Angle;
                                if (angle >= 360)
                                    angle -= 360;
                                _selectPanelInfo.Rotate = angle;
                            }
                        }
                        else
                        {
                            // Focus lies in the window but not on a canvas item, so every panel
                            // field is zeroed. The marker fields keep their last values.
                            _selectPanelInfo.ID = 0;
                            _selectPanelInfo.Width = 0;
                            _selectPanelInfo.Height = 0;
                            _selectPanelInfo.Left = 0;
                            _selectPanelInfo.Top = 0;
                            _selectPanelInfo.Right = 0;
                            _selectPanelInfo.Bottom = 0;
                            _selectPanelInfo.Horizontal = 0;
                            _selectPanelInfo.Vertical = 0;
                            _selectPanelInfo.Dpi = 0;
                            _selectPanelInfo.CenterOffsetX = 0;
                            _selectPanelInfo.CenterOffsetY = 0;
                            _selectPanelInfo.OffsetX = 0;
                            _selectPanelInfo.OffsetY = 0;
                            _selectPanelInfo.Rotate = 0;
                            _selectPanelInfo.ReferenceCoordinateIndex = 0;
                        }
                    }
                    else
                    {
                        // Nothing in this window has focus: same reset as in the branch above.
                        _selectPanelInfo.ID = 0;
                        _selectPanelInfo.Width = 0;
                        _selectPanelInfo.Height = 0;
                        _selectPanelInfo.Left = 0;
                        _selectPanelInfo.Top = 0;
                        _selectPanelInfo.Right = 0;
                        _selectPanelInfo.Bottom = 0;
                        _selectPanelInfo.Horizontal = 0;
                        _selectPanelInfo.Vertical = 0;
                        _selectPanelInfo.Dpi = 0;
                        _selectPanelInfo.CenterOffsetX = 0;
                        _selectPanelInfo.CenterOffsetY = 0;
                        _selectPanelInfo.OffsetX = 0;
                        _selectPanelInfo.OffsetY = 0;
                        _selectPanelInfo.Rotate = 0;
                        _selectPanelInfo.ReferenceCoordinateIndex = 0;
                    }
                }
            };
            MyTimer.Start();
        }
        #endregion
        #endregion

        #region 主窗口 事件
        /// <summary>
        /// Asks to save unsaved work. Once closing is allowed, it leaves tune mode, destroys the
        /// SDK, closes every other window and ends the process.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            string info, title;
            if(language == "EN")
            {
                info = "Do you want to save the solution?";
                title = "Save";
            }
            else
            {
                info = "是否要保存解决方案?";
                title = "保存";
            }
            // Without unsaved work the window closes with no prompt.
            if (needSaveFlag)
            {
                var result = CustomMessageBox.Show(this, info, title, MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        // The close goes ahead only when save() reports success. A dismissed file
                        // dialog or a failed write keeps the window open, so the work is not lost.
                        if (save())
                            e.Cancel = false;
                        else
                            e.Cancel = true;
                        break;
                    case MessageBoxResult.No:
                        e.Cancel = false;
                        break;
                    case MessageBoxResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            }
            else
            {
                e.Cancel = false;
            }
            // The shutdown steps run only when no branch above cancelled the close.
            if(e.Cancel ==false)
            {
                // Tune mode is left while the SDK still exists. IsClosed is set before closeSDK,
                // so the timer stops touching panel data before the SDK goes away.
                DeployViewModel.GetInstance().ExitTuneMode();
                IsClosed = true;
                closeSDK();
                // Other windows, such as open dialogs or a progress bar, are closed one by one.
                // This window is skipped because it is already closing.
                foreach (Window window in Application.Current.Windows)
                {
                    if (!window.Equals(this))
                    {
                        window.Close();
                    }                    
                }

                // Environment.Exit ends the process at once, including background threads and
                // tasks started by the server and deploy handlers.
                Environment.Exit(0);
            }
        }
        #endregion

        #region Canvas 事件
        /// <summary>
        /// Public entry point that lets other windows have the deploy view model refresh port state
        /// for the current panel list.
        /// </summary>
        public void RefreshPanelPortState()
        {
            DeployViewModel.GetInstance().RefreshPanelPortState(PanelLayerList);
        }
        #endregion

        #region 工作区事件
        /// <summary>
        /// One-time setup of the working area: grid brush, background canvas, preview overlay,
        /// starting zoom, keyboard shortcuts and markers.
        /// </summary>
        private void WorkingArea_Loaded(object sender, RoutedEventArgs e)
        {
            // _gridBrush is created only here, so a second Loaded event, for example after the
            // area is reloaded, skips the whole block and nothing is added twice.
            if (_gridBrush == null)
            {
                //背景格
                _gridBrush = new DrawingBrush(
                new GeometryDrawing(new SolidColorBrush(Colors.AliceBlue), new Pen(new SolidColorBrush(Colors.LightGray), 1),
                    new RectangleGeometry(new Rect(0, 0, 10, 10))))
                {
                    // Each tile is a 10 by 10 AliceBlue square with a 1 px LightGray edge. No
                    // stretch, Tile mode and an absolute 10 by 10 viewport repeat it every 10
                    // canvas units whatever the size of _canvas.
                    Stretch = Stretch.None,
                    TileMode = TileMode.Tile,
                    Viewport = new Rect(0, 0, 10, 10),
                    ViewportUnits = BrushMappingMode.Absolute
                };

                // Title shown for a fresh design until one is loaded or renamed.
                _selectPanelInfo.ArtWallTitle = DefaultName;

                // A default wall size, so the grid shows and the markers start at its centre;
                // Art Wall Configuration or Open resizes it.
                _canvas = new VWCanvas(0, 0, 1920, 1080, "")
                {
                    Angle = 0,
                    BorderThickness = new Thickness(0),
                    Background = _gridBrush
                };

                //添加画板到工作区
                AddPreviewToCanvas(_canvas, -3);

                //全文预览图片备用
                _previewImage = new VWCanvas(0, 0, 0, 0, "")
                {
                    Angle = 0,
                    BorderThickness = new Thickness(0),
                    Background = LoadImageResource("preview.jpg")
                };

                // Starts at 70 percent, a value in standardZoomValues, so ZoomIn and ZoomOut step
                // exactly to its neighbours 80 and 60.
                WorkingArea.Zoom = 70;
                // The Designer tab is selected first, so every Deploy.IsSelected check is false
                // until the user switches tabs.
                Designer.IsSelected = true;
                // The handler is attached to Keyboard.KeyDownEvent on the window, so shortcuts
                // work wherever focus lies inside it. Window_KeyDown removes and adds it again on
                // every key press.
                AddHandler(Keyboard.KeyDownEvent, new KeyEventHandler(HandleKeyDownEvent));

                //初始化参考坐标
                InitCoordinate();
            }
        }

        /// <summary>
        /// Creates four fresh markers and appends them to ReferenceCoordinateList. The caller must
        /// empty that list first, as ClearAllInfo does; otherwise the list grows past four and the
        /// position-based matching in loadAndRecover and save shifts.
        /// </summary>
        private void InitCoordinate()
        {
            // Integer division of the canvas size: the default 1920 by 1080 canvas gives the point
            // (960, 540). All four markers start at this same point and overlap until moved.
            int centerX = (int)(_canvas.Width) / 2;
            int centerY = (int)(_canvas.Height) / 2;
            _coordinateBlack = new VWCanvas(centerX, centerY, 20, 20, "Black")
            {
                Angle = 135,
                BorderThickness = new Thickness(0),
                Background = LoadPointResource("PointBlack.png"),
            };
            // A marker goes onto the canvas only if its IsEnable is set after construction. All
            // four still enter the list below, so a disabled marker is still saved, with State -1.
            if (_coordinateBlack.IsEnable)
                AddReferenceCoordinateToCanvas(_coordinateBlack);

            _coordinateBlue = new VWCanvas(centerX, centerY, 20, 20, "Blue")
            {
                Angle = 135,
                BorderThickness = new Thickness(0),
                Background = LoadPointResource("PointBlue.png"),
            };
            if (_coordinateBlue.IsEnable)
                AddReferenceCoordinateToCanvas(_coordinateBlue);

            _coordinateRed = new VWCanvas(centerX, centerY, 20, 20, "Red")
            {
                Angle = 135,
                BorderThickness = new Thickness(0),
                Background = LoadPointResource("PointRed.png"),
            };
            if (_coordinateRed.IsEnable)
                AddReferenceCoordinateToCanvas(_coordinateRed);

            _coordinateGreen = new VWCanvas(centerX, centerY, 20, 20, "Green")
            {
                Angle = 135,
                BorderThickness = new Thickness(0),
                Background = LoadPointResource("PointGreen.png"),
            };
            if (_coordinateGreen.IsEnable)
                AddReferenceCoordinateToCanvas(_coordinateGreen);

            ReferenceCoordinateList.Add(_coordinateBlack);
            ReferenceCoordinateList.Add(_coordinateBlue);
            ReferenceCoordinateList.Add(_coordinateRed);
            ReferenceCoordinateList.Add(_coordinateGreen);
        }

        /// <summary>
        /// A double-click on a panel opens the output-port dialog, but only on the Deploy tab and
        /// only once a deployment exists (any state other than NOT_CREATE). Clicks on the
        /// background or a marker are ignored.
        /// </summary>
        private void MapPanelPort(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                if (Deploy.IsSelected && DeployViewModel.GetInstance().DeployState != SOLLAVIK_DEPLOY_STATE.NOT_CREATE)
                {
                    DesignerCanvas _designerCanvas = (DesignerCanvas)sender;
                    if (_designerCanvas.IsInBackground(e.OriginalSource as DependencyObject))
                    {
                        return;
                    }
                    else
                    {
                        if (_designerCanvas.SelectedItems.Count > 0)
                        {
                            var focus = FocusManager.GetFocusedElement(this) as DependencyObject;
                            VWPanel panel = WorkingArea.ItemContainerGenerator.ItemFromContainer(focus) as VWPanel;
                            // A marker is no panel and has no port.
                            if (panel == null) return;
                            MapPort mapPort = new MapPort(panel);
                            // The dialog position starts from the panel centre truncated to an int
                            // and then scaled by the zoom percent. A centre of 960.5 at zoom 70
                            // gives 960 × 70 / 100 = 672.
                            mapPort.Left = (int)(panel.Left + panel.Width / 2) * WorkingArea.Zoom/100;
                            mapPort.Top = (int)(panel.Top + panel.Height / 2) * WorkingArea.Zoom / 100;
                            mapPort.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                            mapPort.Owner = this;
                            mapPort.ShowDialog();
                        }
                    }
                }
            }
        }

        #region WorkingArea Mouse Right
        /// <summary>
        /// Replaces the canvas context menu on each right press so that it fits what was hit: the
        /// background, a panel or a marker. The menu object is rebuilt every time, so no handler is
        /// attached twice.
        /// </summary>
        private void WorkingArea_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            DesignerCanvas designerCanvas = (DesignerCanvas)sender;
            // Focus is read before the hit test. The panel and marker branches rely on the right
            // press having focused that item, so that ItemFromContainer returns it.
            var focus = FocusManager.GetFocusedElement(this) as DependencyObject;
            if (designerCanvas.IsInBackground(e.OriginalSource as DependencyObject))
            {
                ContextMenu cmenu = new ContextMenu();
                MenuItem configureArt = new MenuItem();
                if (language == "CN")
                    configureArt.Header = "艺术墙配置";
                else
                    configureArt.Header = "Art Wall Configuration";

                configureArt.Click += configureWorkingArea;

                // While a deployment exists on the Deploy tab, the canvas cannot be reconfigured,
                // so the item is shown greyed out.
                if (Deploy.IsSelected && DeployViewModel.GetInstance().DeployState != SOLLAVIK_DEPLOY_STATE.NOT_CREATE)
                {
                    configureArt.IsEnabled = false;
                }
                else
                    configureArt.IsEnabled = true;

                cmenu.Items.Add(configureArt);
                designerCanvas.ContextMenu = cmenu;
            }
            else
            {
                if (WorkingArea.ItemContainerGenerator.ItemFromContainer(focus).GetType().Equals(typeof(VWPanel)))
                {
                    ContextMenu cmenu = new ContextMenu();
                    MenuItem configurePanel = new MenuItem();
                    if (language == "EN")
                        configurePanel.Header = "Panel Configuration";
                    else
                        configurePanel.Header = "面板配置";


                    configurePanel.Click += this.configurePanel;

                    // Panel Configuration and Select Port are never enabled together. While port
                    // selection is on in the Deploy tab only Select Port works, and at any other
                    // time only Panel Configuration works.
                    if (Deploy.IsSelected && DeployViewModel.GetInstance().BEnableSelectPort)
                    {
                        configurePanel.IsEnabled = false;

                    }
                    else
                        configurePanel.IsEnabled = true;

                    cmenu.Items.Add(configurePanel);
                    
                    MenuItem mapPanel = new MenuItem();
                    if (language == "EN")
                        mapPanel.Header = "Select Port";
                    else
                        mapPanel.Header = "选择输出端口";

                    mapPanel.Click += this.mapPanel;

                    if (Deploy.IsSelected && DeployViewModel.GetInstance().BEnableSelectPort)
                    {
                        mapPanel.IsEnabled = true;
                    }
                    else
                        mapPanel.IsEnabled = false;

                    cmenu.Items.Add(mapPanel);
                    designerCanvas.ContextMenu = cmenu;
                }
                else if (WorkingArea.ItemContainerGenerator.ItemFromContainer(focus).GetType().Equals(typeof(VWCanvas)))
                {
                    // A marker gets its own menu, which opens the same WorkingAreaConfig dialog as
                    // the background menu and is locked the same way during deployment. Its header
                    // is English in both languages.
                    ContextMenu cmenu = new ContextMenu();
                    MenuItem configureRefPoint = new MenuItem();

                    configureRefPoint.Header = "Coordinate Configuration";

                    configureRefPoint.Click += configureWorkingArea;

                    if (Deploy.IsSelected && DeployViewModel.GetInstance().DeployState != SOLLAVIK_DEPLOY_STATE.NOT_CREATE)
                    {
                        configureRefPoint.IsEnabled = false;
                    }
                    else
                        configureRefPoint.IsEnabled = true;

                    cmenu.Items.Add(configureRefPoint);
                    designerCanvas.ContextMenu = cmenu;
                }
            }
        }
        #endregion

        #region WorkingArea Mouse Move
        /// <summary>
        /// Converts the cursor to canvas units for the coordinate display and shows a popup with a
        /// marker's coordinates while the cursor is over one.
        /// </summary>
        private void WorkingArea_MouseMove(object sender, MouseEventArgs e)
        {
            // From view to canvas units, the view position and the scroll offset are each divided
            // by the zoom percent. At zoom 50, X 200 and horizontal offset 100 give 200 / 50 × 100
            // + 100 / 50 × 100 = 400 + 200 = 600.
            _selectPanelInfo.CursorOffsetX = (e.GetPosition(WorkingArea).X / WorkingArea.Zoom * 100)
                + WorkingArea.HorizontalOffset / WorkingArea.Zoom * 100;
            _selectPanelInfo.CursorOffsetY = (e.GetPosition(WorkingArea).Y / WorkingArea.Zoom * 100)
                + WorkingArea.VerticalOffset / WorkingArea.Zoom * 100;

            // The popup is closed first, so it disappears as soon as the cursor leaves every
            // marker.
            Position.IsOpen = false;

            // Markers are tested in the order Black, Blue, Red, Green. Where they overlap, as at
            // start when all four share one spot, the first in that order is reported.
            if (_coordinateBlack.Bounds.Contains(_selectPanelInfo.CursorOffsetX, _selectPanelInfo.CursorOffsetY))
            {
                Position.IsOpen = true;
                txt.Foreground = new SolidColorBrush(Colors.Black);
                // The "f0" format rounds the coordinates to whole units for the popup text.
                txt.Text = "Coordinate Black:[" + _coordinateBlack.Left.ToString("f0") + "," + _coordinateBlack.Top.ToString("f0") + "]";
            }
            else if (_coordinateBlue.Bounds.Contains(_selectPanelInfo.CursorOffsetX, _selectPanelInfo.CursorOffsetY))
            {
                Position.IsOpen = true;
                txt.Foreground = new SolidColorBrush(Colors.Blue);
                txt.Text = "Coordinate Blue:[" + _coordinateBlue.Left.ToString("f0") + "," + _coordinateBlue.Top.ToString("f0") + "]";
            }
            else if (_coordinateRed.Bounds.Contains(_selectPanelInfo.CursorOffsetX, _selectPanelInfo.CursorOffsetY))
            {
                Position.IsOpen = true;
                txt.Foreground = new SolidColorBrush(Colors.Red);
                txt.Text = "Coordinate Red:[" + _coordinateRed.Left.ToString("f0") + "," + _coordinateRed.Top.ToString("f0") + "]";
            }
            else if (_coordinateGreen.Bounds.Contains(_selectPanelInfo.CursorOffsetX, _selectPanelInfo.CursorOffsetY))
            {
                Position.IsOpen = true;
                txt.Foreground = new SolidColorBrush(Colors.Green);
                txt.Text = "Coordinate Green:[" + _coordinateGreen.Left.ToString("f0") + "," + _coordinateGreen.Top.ToString("f0") + "]";
            }
        }
        #endregion

        #region WorkingArea Mouse Down
        /// <summary>
        /// A left press on the background returns early. Neither path sets Handled, so the canvas
        /// still gets the press for its own selection handling.
        /// </summary>
        private void WorkingArea_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                DesignerCanvas _designerCanvas = (DesignerCanvas) sender;
                if (_designerCanvas.IsInBackground(e.OriginalSource as DependencyObject))
                {
                    return;
                }
            }
        }

        #endregion

        /// <summary>
        /// Shared by the background menu and the marker menu.
        /// </summary>
        private void configureWorkingArea(object sender, RoutedEventArgs e)
        {
            showWorkingAreaConfig();            
        }

        /// <summary>
        /// The dialog receives this window and is shown modally, so the designer cannot be edited
        /// until it closes.
        /// </summary>
        private void showWorkingAreaConfig()
        {
            WorkingAreaConfig workingAreaConfig = new WorkingAreaConfig(this);
            workingAreaConfig.ShowDialog();
        }

        /// <summary>
        /// Handler of the Select Port menu item. It opens the same port dialog as a double click,
        /// reached through the context menu instead.
        /// </summary>
        private void mapPanel(object sender, RoutedEventArgs e)
        {
            if (Deploy.IsSelected && DeployViewModel.GetInstance().DeployState != SOLLAVIK_DEPLOY_STATE.NOT_CREATE)
            {
                if (WorkingArea.SelectedItems.Count > 0)
                {
                    var focus = FocusManager.GetFocusedElement(this) as DependencyObject;
                    // The Select Port item is built only in the menu branch for a focused VWPanel,
                    // which is why the focused item is taken as a panel here.
                    VWPanel panel = WorkingArea.ItemContainerGenerator.ItemFromContainer(focus) as VWPanel;
                    MapPort mapPort = new MapPort(panel);
                    mapPort.Left = (int)(panel.Left + panel.Width / 2) * WorkingArea.Zoom/100;
                    mapPort.Top = (int)(panel.Top + panel.Height / 2) * WorkingArea.Zoom / 100;
                    mapPort.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    mapPort.Owner = this;
                    mapPort.ShowDialog();
                }
            }
        }

        private void configurePanel(object sender, RoutedEventArgs e)
        {
            showPanelConfig();
        }

        /// <summary>
        /// Shown modally with this window, like the other configuration dialogs.
        /// </summary>
        private void showPanelConfig()
        {
            PanelConfig panelConfig = new PanelConfig(this);
            panelConfig.ShowDialog();
        }

        /// <summary>
        /// The bezels are subtracted on each side, so only the viewable area counts toward the
        /// density.
        /// </summary>
        private int getDPIbyPanel(VWPanel selectedPanel)
        {
            return getDPIbyRectangle(selectedPanel.Width - selectedPanel.BorderThickness.Left - selectedPanel.BorderThickness.Right,
                selectedPanel.Height - selectedPanel.BorderThickness.Top - selectedPanel.BorderThickness.Bottom,
                selectedPanel.Horizontal, selectedPanel.Vertical);
        }

        /// <summary>
        /// Pixels per inch along the diagonal, from a physical size in millimetres and a pixel
        /// resolution.
        /// </summary>
        private int getDPIbyRectangle(double width, double height, int horizontal, int vertical)
        {
            double diagonalMM = Math.Sqrt(width * width + height * height);
            // Millimetres to inches: divide by 1000 for metres, then multiply by 39.37 inches per
            // metre. Example: 1000 by 562 mm at 1920 by 1080 gives a diagonal of about 1147.1 mm,
            // or 45.16 in; the pixel diagonal is about 2202.9, so the result is 48.78, truncated
            // to 48.
            double diagonalInch = (diagonalMM / 1000) * 39.37;            
            double diagonalPixel = Math.Sqrt(horizontal * horizontal + vertical * vertical);

            return (int)(diagonalPixel / diagonalInch);
        }

        /// <summary>
        /// Physical size at which the maximum input resolution lands at the given pixels-per-unit
        /// ratio on each axis. The results come back through the ref parameters.
        /// </summary>
        private void get8KpicSizeByRatio(ref double width, ref double height, double Ratio_W, double Ratio_H)
        {
            int Horizontal = VideoWall.MaxInputWidth; //8k
            int Vertical   = VideoWall.MaxInputHeight; //8k

            // Each axis is divided separately: a width of 4000 pixels at 2 pixels per unit gives
            // 2000 units.
            width = Horizontal / Ratio_W;
            height = Vertical / Ratio_H;
        }
        /// <summary>
        /// Physical size, in the 16:9 shape, of the maximum input resolution at one given DPI. The
        /// results come back through the ref parameters.
        /// </summary>
        private void get8KpicSize(ref double width, ref double height, int DPI)
        {
            int Horizontal = VideoWall.MaxInputWidth; //8k
            int Vertical = VideoWall.MaxInputHeight; //8k

            // The pixel diagonal divided by DPI gives inches, which are then turned into
            // millimetres with the inverse of the factor used in getDPIbyRectangle.
            double diagonalPixel = Math.Sqrt(Horizontal * Horizontal + Vertical * Vertical);
            double diagonalInch = diagonalPixel / DPI;
            double diagonalMM = diagonalInch * 1000 / 39.37;

            // sqrt(337) is the diagonal of a 16 by 9 rectangle, since 256 + 81 = 337, so these
            // lines split the diagonal into 16:9 sides. A 1000 mm diagonal gives about 871.6 by
            // 490.3.
            width = diagonalMM * 16 / Math.Sqrt(337);
            height = diagonalMM * 9 / Math.Sqrt(337);
        }

        /// <summary>
        /// Sets CanResize on every VWPanel in PanelLayerList to isEnable. Markers and overlays are
        /// not in that list and keep their setting. A value is written only when it differs.
        /// </summary>
        public void enablePanelResize(bool isEnable)
        {
            foreach (ICanvasItem panel in PanelLayerList)
            {
                if (panel.GetType().Equals(typeof(VWPanel)))
                {
                    VWPanel convertedPan = (VWPanel)panel;
                    if (isEnable)
                    {
                        if(convertedPan.CanResize == false)
                            convertedPan.CanResize = true;
                    }
                    else
                    {
                        if (convertedPan.CanResize == true)
                            convertedPan.CanResize = false;
                    }
                }
            }
        }
        #endregion

        #region Ribbon Tab选项改变事件
        /// <summary>
        /// Runs on every ribbon tab change but acts only when Deploy has become the selected tab.
        /// It checks for unsaved work, sets the deploy state, and takes off preview overlays that
        /// would otherwise stay over the canvas during deployment.
        /// </summary>
        private void ribbon_SelectedTabChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Deploy.IsSelected)
            {
                // The panel count fell since Deploy was last left, so the design is marked unsaved
                // even if nothing else set the flag.
                if (PanelLayerList.Count < panelLayerListSize)
                    needSaveFlag = true;
                DeployViewModel myDeploy = DeployViewModel.GetInstance();
                // The deploy view model resets its state before the prompt and before the state
                // decision below.
                myDeploy.InitState();
                if (needSaveFlag)
                {
                    string info, title;
                    if (language == "EN")
                    {
                        info = "Do you want to save the solution before deploy?";
                        title = "Save";
                    }
                    else
                    {
                        info = "是否要在部署前保存解决方案?";
                        title = "保存";
                    }
                    // Only Yes and No are offered, so entering the Deploy tab cannot be cancelled
                    // from here.
                    var result = CustomMessageBox.Show(this, info, title, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                    switch (result)
                    {
                        case MessageBoxResult.Yes:
                            // Yes raises a synthetic left-button-down on the Save icon, so its
                            // handler in the markup saves exactly as a click would. This branch
                            // does not set DeployState.
                            var ev = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left)
                            {
                                RoutedEvent = Image.MouseLeftButtonDownEvent
                            };
                            Save.RaiseEvent(ev);
                            break;
                        case MessageBoxResult.No:
                            // With a server connected, the state follows the selected wall: the
                            // EmptySlot name means nothing is deployed (NOT_CREATE), and any other
                            // name means an existing wall (SETUP). Without a server the state from
                            // InitState stays.
                            if (myDeploy.ActiveServer != null)
                            {
                                if(myDeploy.SelectedWall.Name.Equals(DeployViewModel.EmptySlot))
                                    myDeploy.DeployState = SOLLAVIK_DEPLOY_STATE.NOT_CREATE;
                                else
                                    myDeploy.DeployState = SOLLAVIK_DEPLOY_STATE.SETUP;
                            }
                            break;
                    }
                }
                else
                {
                    if (myDeploy.ActiveServer != null)
                    {
                        if (myDeploy.SelectedWall.Name.Equals(DeployViewModel.EmptySlot))
                            myDeploy.DeployState = SOLLAVIK_DEPLOY_STATE.NOT_CREATE;
                        else
                            myDeploy.DeployState = SOLLAVIK_DEPLOY_STATE.SETUP;
                    }
                }

                // Both preview overlays are removed and their icons turned back to black, matching
                // the off state of the toggles.
                if (WorkingArea.Items.Contains(_previewImage))
                {
                    WorkingArea.Items.Remove(_previewImage);
                    PreviewFullIcon.Foreground = new SolidColorBrush(Colors.Black);
                }

                // Partial preview had turned off hit testing on the panels, so it is turned back
                // on here and the panels can be clicked on the Deploy tab.
                if (WorkingArea.Items.Contains(_previewPart))
                {
                    WorkingArea.Items.Remove(_previewPart);
                    PreviewPartIcon.Foreground = new SolidColorBrush(Colors.Black);
                    foreach (ICanvasItem panel in WorkingArea.Items)
                    {
                        if (panel.GetType().Equals(typeof(VWPanel)))
                        {
                            VWPanel vwPanel = (VWPanel)panel;
                            vwPanel.IsHitTestVisible = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Preview mouse handler for a ribbon tab, with the sender being that RibbonTabItem. Before
        /// Deploy is left while a deployment exists, it asks for confirmation; on Yes it tears down
        /// deploy mode and selects the pressed tab.
        /// </summary>
        private void PreviewLeaveDeploy(object sender, MouseButtonEventArgs e)
        {            
            if (Deploy.IsSelected)
            {
                // The count is recorded on every press while Deploy is selected, confirmed or not.
                // ribbon_SelectedTabChanged compares against it later.
                panelLayerListSize = PanelLayerList.Count;
                // When no deployment was created, leaving Deploy needs no confirmation.
                if (DeployViewModel.GetInstance().DeployState != SOLLAVIK_DEPLOY_STATE.NOT_CREATE)
                {
                    string info, title;
                    if (language == "EN")
                    {
                        info = "Do you want to exit the deploy mode?\n After exiting, you will no longer be able to modify the contents of the art wall!";
                        title = "Exit deploy mode";
                    }
                    else
                    {
                        info = "您要退出部署模式吗？\n退出后，您将无法再修改艺术墙的内容！";
                        title = "退出部署模式";
                    }
                    var result = CustomMessageBox.Show(this, info, title, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                    switch (result)
                    {
                        case MessageBoxResult.Yes:

                            // Port selection is switched off and every panel's mapping is reset
                            // with changeMapInformation(0), so no port assignment carries over
                            // into design mode.
                            DeployViewModel.GetInstance().BEnableSelectPort = false;
                            foreach (ICanvasItem panel in PanelLayerList)
                            {
                                if (panel.GetType().Equals(typeof(VWPanel)))
                                {
                                    VWPanel vwPanel = (VWPanel)panel;
                                    vwPanel.changeMapInformation(0);
                                }
                            }

                            // Tune mode is left before the state is set back to NOT_CREATE below.
                            DeployViewModel.GetInstance().ExitTuneMode();
                            
                            // The pressed tab is selected from here, after the teardown above has
                            // finished.
                            Fluent.RibbonTabItem item = sender as Fluent.RibbonTabItem;
                            item.IsSelected = true;
                            // NOT_CREATE is set last, so the state changes only after the ports
                            // and tune mode are cleared.
                            DeployViewModel.GetInstance().DeployState = SOLLAVIK_DEPLOY_STATE.NOT_CREATE;
                            break;
                        case MessageBoxResult.No:
                            break;
                    }
                }
            }
        }
        #endregion

        #region 快捷键
        /// <summary>
        /// Shortcut dispatcher, attached in WorkingArea_Loaded and again by Window_KeyDown. Each
        /// shortcut only checks that Control is among the modifiers, so Ctrl+Shift+C also copies.
        /// Copy, paste and delete do nothing while the Deploy tab is selected, but Ctrl+A, Ctrl+S,
        /// undo and redo still work there.
        /// </summary>
        void HandleKeyDownEvent(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.C && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                if (WorkingArea.SelectedItems.Count > 0 && !Deploy.IsSelected)
                {
                    // Copy stores references to the selected items, not clones, so a panel changed
                    // after copying is pasted in its new state. Markers in the selection are
                    // stored too, but paste skips anything that is not a VWPanel.
                    _selectPanelInfo.CopyTempList.Clear();
                    foreach (ICanvasItem panel in WorkingArea.SelectedItems)
                    {
                        _selectPanelInfo.CopyTempList.Add(panel);
                    }
                    paste.Foreground = new SolidColorBrush(Colors.Black);
                    paste.IsEnabled = true;
                }
            }
            else if (e.Key == Key.V && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                if (_selectPanelInfo.CopyTempList.Count > 0 && !Deploy.IsSelected)
                {
                    // CopyPanel puts each clone on the canvas at once and appends it to
                    // PasteTempList.
                    _selectPanelInfo.PasteTempList.Clear();
                    foreach (var panel in _selectPanelInfo.CopyTempList)
                    {
                        if (panel.GetType().Equals(typeof(VWPanel)))
                        {
                            VWPanel original = (VWPanel)panel;
                            CopyPanel(original);

                        }
                    }

                    if (_selectPanelInfo.PasteTempList.Count > 0)
                    {
                        foreach (var panel in _selectPanelInfo.PasteTempList)
                        {
                            // The loop body runs once because of the break: one Paste command
                            // covers the whole batch and uses only the first clone's ID in its
                            // name. The array is a snapshot, so clearing PasteTempList later does
                            // not change what undo removes.
                            var panelsNew = _selectPanelInfo.PasteTempList.ToArray();
                            myCommandManager.DoNewCommand("Paste" + (panel as VWPanel).ID.ToString(), new System.Action(() => CommandManager.ActionManager.paste(panelsNew)), new System.Action(() => CommandManager.ActionManager.pasteUndo(panelsNew)));

                            break;
                        }
                    }
                }
            }
            else if (e.Key == Key.A && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                // Select-all picks panels only; markers, the background canvas and overlays stay
                // unselected.
                WorkingArea.SelectedItems.Clear();
                foreach (var panel in WorkingArea.Items)
                {
                    if (panel.GetType().Equals(typeof(VWPanel)))
                    {
                        WorkingArea.SelectedItems.Add(panel);
                    }
                }
            }
            else if (e.Key == Key.S && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                // Ctrl+S raises the same synthetic press on the Save icon as the toolbar and the
                // prompts do.
                var ev = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left)
                {
                    RoutedEvent = Image.MouseLeftButtonDownEvent
                };
                Save.RaiseEvent(ev);
            }
            else if (e.Key == Key.Z && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                myCommandManager.UnDo();
            }
            else if (e.Key == Key.Y && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                myCommandManager.ReDo();
            }
            else if (e.Key == Key.Delete)
            {
                // Markers are taken out of the selection first, so Delete never removes a marker.
                removeReferenceCoordinatefromList();
                if (WorkingArea.SelectedItems.Count > 0 && !Deploy.IsSelected)
                {
                    foreach (var panel in WorkingArea.SelectedItems)
                    {
                        // One Delete command is recorded for a snapshot of the whole selection.
                        // The break means only the first item names the command.
                        ICanvasItem[] panelsNew = new ICanvasItem[WorkingArea.SelectedItems.Count];
                        WorkingArea.SelectedItems.CopyTo(panelsNew, 0);
                        myCommandManager.DoNewCommand("Delete" + (panel as VWPanel).ID.ToString(), new System.Action(() => CommandManager.ActionManager.delete(panelsNew)), new System.Action(() => CommandManager.ActionManager.deleteUndo(panelsNew)));

                        break;
                    }
                    // Each pass removes the first selected item and then reads the collection
                    // afresh, because the removal changes it. The loop ends only if taking an item
                    // off the canvas also drops it from SelectedItems.
                    while (WorkingArea.SelectedItems.Count != 0)
                    {
                        foreach (var panel in WorkingArea.SelectedItems)
                        {
                            DeletePanelFromCanvas(panel);
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region 快捷键
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Removed first so the handler stays attached once, however often this runs.
            RemoveHandler(Keyboard.KeyDownEvent, new KeyEventHandler(HandleKeyDownEvent));
            AddHandler(Keyboard.KeyDownEvent, new KeyEventHandler(HandleKeyDownEvent));
        }
        #endregion

        #region 快捷栏
        /// <summary>
        /// The quick-access New, Open and Save buttons raise a synthetic left-button-down on the
        /// matching ribbon icon, so the icon's own handler runs and the behaviour stays in one
        /// place.
        /// </summary>
        private void QuickNew(object sender, RoutedEventArgs e)
        {
            var ev = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left)
            {
                RoutedEvent = Image.MouseLeftButtonDownEvent
            };
            New.RaiseEvent(ev);
        }

        private void QuickOpen(object sender, RoutedEventArgs e)
        {
            var ev = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left)
            {
                RoutedEvent = Image.MouseLeftButtonDownEvent
            };
            Open.RaiseEvent(ev);
        }

        private void QuickSave(object sender, RoutedEventArgs e)
        {
            var ev = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left)
            {
                RoutedEvent = Image.MouseLeftButtonDownEvent
            };
            Save.RaiseEvent(ev);
        }
        #endregion

        #region 清除画图区域
        /// <summary>
        /// Resets to an empty design. _canvas keeps its current size, and the new markers are
        /// centred on that size.
        /// </summary>
        private void ClearAllInfo()
        {
            // Items.Clear drops panels, markers and overlays together. Both lists are cleared as
            // well, so no list points to a removed item and InitCoordinate then adds exactly four
            // markers.
            WorkingArea.Items.Clear();
            PanelLayerList.Clear();
            ReferenceCoordinateList.Clear();
            AddPreviewToCanvas(_canvas, -3);
            InitCoordinate();

            // The view goes back to 100 percent and the top-left corner, unlike the 70 percent
            // used on first load.
            WorkingArea.Zoom = 100;
            WorkingArea.VerticalScrollOffset = 0;
            WorkingArea.HorizontalScrollOffset = 0;

            _selectPanelInfo.ArtWallTitle = DefaultName; 
            PreviewFullIcon.Foreground = new SolidColorBrush(Colors.Black);
            PreviewPartIcon.Foreground = new SolidColorBrush(Colors.Black);
            SolutionFilePath = string.Empty;
            needSaveFlag = false;
            // Undo steps refer to panels that no longer exist, so the history is cleared too.
            myCommandManager.ClearAll();
        }
        #endregion

        #region 新建解决方案
        /// <summary>
        /// 新建解决方案
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewSolution(object sender, MouseButtonEventArgs e)
        {            
            // The prompt appears only while needSaveFlag is set. Yes saves through the Save icon
            // handler and clears only once the save has cleared needSaveFlag, No clears straight
            // away, and Cancel keeps everything.
            if (needSaveFlag)
            {
                string info, title;
                if(language == "EN")
                {
                    info = "Do you want to save the solution before deploy?";
                    title = "Save";
                }
                else
                {
                    info = "是否要在部署前保存解决方案?";
                    title = "保存";
                }
                
                var result = CustomMessageBox.Show(this, info, title, MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        var ev = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left)
                        {
                            RoutedEvent = Image.MouseLeftButtonDownEvent
                        };
                        Save.RaiseEvent(ev);

                        // RaiseEvent runs the Save handler synchronously, so needSaveFlag already
                        // reflects the save's outcome when it is read here.
                        if (!needSaveFlag)
                            ClearAllInfo();
                        break;
                    case MessageBoxResult.No:
                        ClearAllInfo();
                        break;
                    case MessageBoxResult.Cancel:
                        break;
                }
            }
            else
            {
                ClearAllInfo();
            }
        }
        #endregion

        #region 打开解决方案
        /// <summary>
        /// 加载解决方案
        /// </summary>
        /// <param name="filePath"></param>
        private void loadAndRecover(string filePath)
        {
            // A missing file returns silently, with no message, and the current design stays
            // untouched.
            if (!File.Exists(filePath))
            {
                return;
            }
            else
            {
                shapeDescriptor shape = new shapeDescriptor();
                List<PANEL_INFO> plist = new List<PANEL_INFO>();
                List<REFERENCE_COORDINATE_INFO> rclist = new List<REFERENCE_COORDINATE_INFO>();
                // The SDK fills shape (name, canvas size and panel positions), plist (panel
                // models) and rclist (markers). On failure only a message appears, and the current
                // design stays.
                if (VideoWallAPP.getInstance().loadShapeTemplate(filePath, ref shape, ref plist, ref rclist) != VWSDKError.VW_RETURN.SMIVW_SUCCESS)
                {
                    if(language == "EN")
                        CustomMessageBox.Show(this, "Open file error!");
                    else
                        CustomMessageBox.Show(this, "打开文件失败!");
                }
                else
                {
                    // Existing panels leave both the canvas and the list. The markers stay and are
                    // updated below.
                    if(PanelLayerList.Count > 0)
                    {
                        foreach (ICanvasItem panel in PanelLayerList)
                        {
                            if (panel.GetType().Equals(typeof(VWPanel)))
                            {
                                WorkingArea.Items.Remove(panel);
                            }
                        }
                        PanelLayerList.Clear();
                    }
                    
                    _selectPanelInfo.ArtWallTitle = shape.name;
                    // The canvas takes the file's size. The markers are not re-centred; they take
                    // positions from the file further down.
                    _canvas.ResetSize(shape.CanvasWidth, shape.CanvasHeight);


                    foreach (panelPos panelPos in shape.PanelList)
                    {
                        // Each position is linked to its model through the model string. A
                        // position whose model is missing from plist is skipped, and the panel is
                        // left out.
                        PANEL_INFO panel = plist.Find(p => p.panelModel == panelPos.panelModel);
                        if (panel != null)
                        {
                            // save writes model strings like "ArtWallType:7", so element [1] after
                            // the split is the panel ID, here 7.
                            string[] modelParts = panelPos.panelModel.Split(':');

                            // Files store the panel centre, so Left is centre X minus half the
                            // physical width: a centre of 500 and a width of 200 give 400. Dpi is
                            // fixed at 96 instead of being read from the file.
                            VWPanel panelNormal = new VWPanel(panelPos.PointX-panel.PhysicalWidth/2, panelPos.PointY - panel.PhysicalHeight / 2, panel.PhysicalWidth, panel.PhysicalHeight)
                            {
                                ID = int.Parse(modelParts[1]),
                                Horizontal = panel.PanelWidth,
                                Vertical = panel.PanelHeight,
                                Dpi = 96,
                                Angle = panelPos.RotateDegree,
                                BorderThickness = new Thickness(panel.PanelBezelLeft, panel.PanelBezelTop, panel.PanelBezelRight, panel.PanelBezelBottom),
                                Background = new DrawingBrush(_selectPanelInfo.DrawMyText(modelParts[1], panel.PhysicalWidth, panel.PhysicalHeight)),
                                ReferenceIndex = panelPos.ReferenceCoordinateIndex
                            };

                            // Insert needs a layer between 0 and the current count. save writes
                            // layers 0, 1, 2… in list order, so a file read back in that order
                            // meets this condition at each step.
                            AddPanelToCanvas(panelNormal, panelPos.layer);

                        }
                    }

                    // Marker entries are paired with list entries by index and checked by
                    // Description; an entry whose description differs is ignored.
                    for (int i = 0; i < rclist.Count; i++)
                    {
                        if(rclist[i].Description.Equals(ReferenceCoordinateList[i].Description))
                        {
                            // State 0 means enabled, matching what save writes. The marker is
                            // moved and shown, and any other state takes it off the canvas and
                            // marks it disabled.
                            if(rclist[i].State == 0)
                            {
                                ReferenceCoordinateList[i].ResetReferenceCoordinate(rclist[i].PointX, rclist[i].PointY);
                                if(!WorkingArea.Items.Contains(ReferenceCoordinateList[i]))
                                    AddReferenceCoordinateToCanvas(ReferenceCoordinateList[i]);
                            }
                            else
                            {
                                if(WorkingArea.Items.Contains(ReferenceCoordinateList[i]))
                                    RemoveReferenceCoordinateFromCanvas(ReferenceCoordinateList[i]);
                            }
                        }
                    }

                    // The path and the clean flag are set only after a successful load, so a
                    // failed open leaves the old file as the save target.
                    SolutionFilePath = filePath;
                    needSaveFlag = false;
                }
                
            }
        }
        /// <summary>
        /// 打开解决方案
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenSolution(object sender, MouseButtonEventArgs e)
        {
            // The file is picked first. Cancelling the dialog returns before the save prompt and
            // leaves everything untouched, including unsaved work.
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Filter = "(*.dsr,*.designer)|*.dsr;*.designer";
            // The default folder is "Demo Art Wall" under the application's startup path. It is
            // created when missing so the dialog can open in it.
            string path = System.Windows.Forms.Application.StartupPath + "\\Demo Art Wall";
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            dialog.InitialDirectory = path;
            dialog.Multiselect = false;
            bool? result = dialog.ShowDialog();
            if (result != true) return;



            if (needSaveFlag)
            {
                string info, title;
                if (language == "EN")
                {
                    info = "Do you want to save the solution before deploy?";
                    title = "Save";
                }
                else
                {
                    info = "是否要在部署前保存解决方案?";
                    title = "保存";
                }

                var msg = CustomMessageBox.Show(this, info, title, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                switch (msg)
                {
                    case MessageBoxResult.Yes:
                        var ev = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left)
                        {
                            RoutedEvent = Image.MouseLeftButtonDownEvent
                        };
                        // Saving must come before loadAndRecover. The Save handler writes to the
                        // current SolutionFilePath, which the load then replaces. An unsaved
                        // design (dialog cancelled or write failed) is kept and nothing is loaded.
                        Save.RaiseEvent(ev);
                        if (needSaveFlag) return;
                        break;
                    case MessageBoxResult.No:
                        break;
                }
            }
            // The history is cleared after the load attempt whether or not the load succeeded.
            loadAndRecover(dialog.FileName);
            myCommandManager.ClearAll();
        }
        #endregion

        #region 保存解决方案
        /// <summary>
        /// 保存模板到*.dsr（纯文本格式）
        /// </summary>
        /// <param name="filePath"></param>
        private void save(string filePath)
        {
            // Writes only to an existing file, so callers create an empty file first. A missing
            // file returns with no message, and needSaveFlag stays set.
            if (!File.Exists(filePath))
                return;

            shapeDescriptor shape = new shapeDescriptor();
            List<PANEL_INFO> plist = new List<PANEL_INFO>();
            List<panelPos> ppList = new List<panelPos>();
            List< REFERENCE_COORDINATE_INFO> rclist = new List<REFERENCE_COORDINATE_INFO>();

            shape.name = _selectPanelInfo.ArtWallTitle;
            shape.CanvasWidth = (int)_canvas.Width;
            shape.CanvasHeight = (int)_canvas.Height;

            // Markers are written in list order with a 1-based Index. State is 0 for enabled and
            // -1 for disabled, which loadAndRecover reads back through its State == 0 test.
            for(int i = 0;i< ReferenceCoordinateList.Count;i++)
            {
                REFERENCE_COORDINATE_INFO rc = new REFERENCE_COORDINATE_INFO();
                rc.Index = i + 1;
                rc.Description = ReferenceCoordinateList[i].Description;
                rc.PointX = (int)ReferenceCoordinateList[i].Left;
                rc.PointY = (int)ReferenceCoordinateList[i].Top;
                rc.State = ReferenceCoordinateList[i].IsEnable ? 0 : -1;
                rclist.Add(rc);
            }

            foreach (var layer in PanelLayerList)
            {
                if (layer.GetType().Equals(typeof(VWPanel)))
                {
                    VWPanel selectedPanel = (VWPanel)layer;
                    PANEL_INFO panel = new PANEL_INFO();
                    // The same "ArtWallType:<ID>" string goes into PANEL_INFO and into panelPos;
                    // it links the two lists in the file, and loadAndRecover splits it at ':' to
                    // get the ID back.
                    panel.panelModel = "ArtWallType:" + selectedPanel.ID.ToString();
                    panel.PanelWidth = selectedPanel.Horizontal;
                    panel.PanelHeight = selectedPanel.Vertical;
                    // Sizes and bezels are truncated to int, so a Width of 400.7 is stored as 400.
                    panel.PhysicalWidth = (int)selectedPanel.Width;
                    panel.PhysicalHeight = (int)selectedPanel.Height;
                    panel.PanelBezelLeft = (int)selectedPanel.BorderThickness.Left;
                    panel.PanelBezelTop = (int)selectedPanel.BorderThickness.Top;
                    panel.PanelBezelRight = (int)selectedPanel.BorderThickness.Right;
                    panel.PanelBezelBottom = (int)selectedPanel.BorderThickness.Bottom;
                    plist.Add(panel);

                    panelPos ppanel = new panelPos();
                    ppanel.panelModel = "ArtWallType:" + selectedPanel.ID.ToString();
                    ppanel.PointType = 0;
                    //this is the center of the panel
                    ppanel.PointX = (int)(selectedPanel.Left + selectedPanel.Width / 2);
                    ppanel.PointY = (int)(selectedPanel.Top + selectedPanel.Height / 2);
                    // The angle is truncated as well, so 45.9 degrees is stored as 45.
                    ppanel.RotateDegree = (int)selectedPanel.Angle;
                    ppanel.RefPointX = 0;
                    ppanel.RefPointY = 0;
                    // The layer is the panel's position in PanelLayerList, counting from 0 at the
                    // bottom.
                    ppanel.layer = PanelLayerList.IndexOf(layer);
                    ppanel.ReferenceCoordinateIndex = selectedPanel.ReferenceIndex;
                    ppList.Add(ppanel);
                }
            }


            shape.PanelList = ppList;


            // Only a successful SDK write moves SolutionFilePath and clears the flag. On failure
            // the old path and the unsaved state stay.
            if (VideoWallAPP.getInstance().addShapeTemplate(filePath, shape, plist, rclist)
                    == VWSDKError.VW_RETURN.SMIVW_SUCCESS)
            {
                SolutionFilePath = filePath;
                needSaveFlag = false;
            }
            else
            {
                if (language == "EN")
                    CustomMessageBox.Show(this, "Save file error!");
                else
                    CustomMessageBox.Show(this, "保存文件失败!");
            }

        }

        /// <summary>
        /// 保存解决方案
        /// </summary>
        private bool save()
        {
            // Returns false when the file dialog is dismissed or the write fails. A failed write
            // is reported inside save(string), which clears needSaveFlag only on success.
            if (SolutionFilePath.Equals(string.Empty))
            {
                Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
                dialog.FileName = _selectPanelInfo.ArtWallTitle + ".dsr";
                dialog.DefaultExt = ".dsr";
                dialog.Filter = "(*.dsr,*.designer)|*.dsr;*.designer";
                string path = System.Windows.Forms.Application.StartupPath + "\\Demo Art Wall";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                dialog.InitialDirectory = path;
                bool? result = dialog.ShowDialog();
                if (result != true) return false;
                if (!File.Exists(dialog.FileName))
                {
                    // File.Create makes an empty file and the using block closes its handle at
                    // once, so save(string) passes its existence check and the SDK can open the
                    // file.
                    using (File.Create(dialog.FileName)) { }
                }
                save(dialog.FileName);
            }
            else
            {
                if (!File.Exists(SolutionFilePath))
                {
                    using (File.Create(SolutionFilePath)) { }
                }
                save(SolutionFilePath);
            }
            // The result is read from needSaveFlag, which save(string) clears only on a successful
            // write.
            return !needSaveFlag;
        }

        /// <summary>
        /// Toolbar Save follows the same path as save() but returns nothing. Cancelling the dialog
        /// leaves needSaveFlag set, which callers that raise this icon's event can check
        /// afterwards.
        /// </summary>
        private void SaveSolution(object sender, MouseButtonEventArgs e)
        {
            if (SolutionFilePath.Equals(string.Empty))
            {
                Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
                dialog.FileName = _selectPanelInfo.ArtWallTitle + ".dsr";
                dialog.DefaultExt = ".dsr";
                dialog.Filter = "(*.dsr,*.designer)|*.dsr;*.designer";
                string path = System.Windows.Forms.Application.StartupPath + "\\Demo Art Wall";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                dialog.InitialDirectory = path;
                bool? result = dialog.ShowDialog();
                if (result != true) return;
                if (!File.Exists(dialog.FileName))
                {
                    using (File.Create(dialog.FileName)) { }
                }
                save(dialog.FileName);
            }
            else
            {
                if (!File.Exists(SolutionFilePath))
                {
                    using (File.Create(SolutionFilePath)) { }
                }
                save(SolutionFilePath);
            }
        }

        /// <summary>
        /// Save As always asks for a name. After a successful write, save(string) moves
        /// SolutionFilePath to the new file, so later saves go there.
        /// </summary>
        private void SaveAsSolution(object sender, MouseButtonEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.FileName = _selectPanelInfo.ArtWallTitle + ".dsr";
            dialog.DefaultExt = ".dsr";
            dialog.Filter = "(*.dsr,*.designer)|*.dsr;*.designer";
            string path = System.Windows.Forms.Application.StartupPath + "\\Demo Art Wall";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            dialog.InitialDirectory = path;
            bool? result = dialog.ShowDialog();
            if (result != true) return;
            if (!File.Exists(dialog.FileName))
            {
                using (File.Create(dialog.FileName)) { }
            }
            save(dialog.FileName);
        }
        #endregion

        #region 选择新样式
        /// <summary>
        /// 选择模板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectShapeTemplate(object sender, MouseButtonEventArgs e)
        {            
            // The template dialog is shown modally and gets this window to work on.
            ShapeTemplate dialog = new ShapeTemplate(this);
            dialog.ShowDialog();
        }
        #endregion

        #region 撤销
        /// <summary>
        /// 撤销操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Undo(object sender, MouseButtonEventArgs e)
        {        
            // Toolbar undo, the same step as Ctrl+Z; redo below matches Ctrl+Y.
            myCommandManager.UnDo();
        }
        #endregion

        #region 重做
        /// <summary>
        /// 重做操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Redo(object sender, MouseButtonEventArgs e)
        {        
            myCommandManager.ReDo();
        }
        #endregion

        #region 复制屏幕信息
        /// <summary>
        /// 复制屏幕组信息到剪切板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CopyPanels(object sender, MouseButtonEventArgs e)
        {            
            // Toolbar copy, the same as Ctrl+C but also usable on the Deploy tab. Markers in the
            // selection are stored too, and paste skips them.
            if (WorkingArea.SelectedItems.Count > 0)
            {
                _selectPanelInfo.CopyTempList.Clear();
                foreach (var panel in WorkingArea.SelectedItems)
                {
                    _selectPanelInfo.CopyTempList.Add(panel);
                }
                paste.Foreground = new SolidColorBrush(Colors.Black);
                paste.IsEnabled = true;
            }

        }
        #endregion

        #region 粘贴屏幕
        /// <summary>
        /// 黏贴屏幕
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PastePanels(object sender, MouseButtonEventArgs e)
        {          
            // Toolbar paste, the same as Ctrl+V without the Deploy check. Each paste clones the
            // copied originals again, so pasting twice puts both sets 50 units right of and below
            // the originals, on top of each other.
            if (_selectPanelInfo.CopyTempList.Count > 0)
            {
                _selectPanelInfo.PasteTempList.Clear();
                foreach (var panel in _selectPanelInfo.CopyTempList)
                {
                    if (panel.GetType().Equals(typeof(VWPanel)))
                    {
                        VWPanel original = (VWPanel)panel;
                        CopyPanel(original);

                    }                    
                }

                if (_selectPanelInfo.PasteTempList.Count > 0)
                {
                    foreach (var panel in _selectPanelInfo.PasteTempList)
                    {
                        var panelsNew = _selectPanelInfo.PasteTempList.ToArray();
                        myCommandManager.DoNewCommand("Paste" + (panel as VWPanel).ID.ToString(), new System.Action(() => CommandManager.ActionManager.paste(panelsNew)), new System.Action(() => CommandManager.ActionManager.pasteUndo(panelsNew)));

                        break;
                    }
                }
            }
        }
        #endregion

        #region 添加屏幕
        /// <summary>
        /// 添加屏幕弹框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddPanel(object sender, MouseButtonEventArgs e)
        {          
            // The add-panel dialog is modal and gets this window so it can place the new panel.
            AddPanel dialog = new SubWin.AddPanel(this);
            dialog.ShowDialog();
        }
        #endregion

        #region 屏幕旋转90度
        /// <summary>
        /// 屏幕旋转90度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PanelRotate(object sender, MouseButtonEventArgs e)
        {            
            // Markers are removed from the selection first, so neither the command nor the cast to
            // VWPanel below meets one.
            removeReferenceCoordinatefromList();
            if (WorkingArea.SelectedItems.Count > 0)
            {
                foreach (ICanvasItem panel in WorkingArea.SelectedItems)
                {
                    // One Rotate command with a 90 degree step is recorded for a snapshot of the
                    // selection; the break means only the first panel names it.
                    double deltaAngle = 90;
                    ICanvasItem[] panelsNew = new ICanvasItem[WorkingArea.SelectedItems.Count];
                    WorkingArea.SelectedItems.CopyTo(panelsNew, 0);
                    myCommandManager.DoNewCommand("Rotate" + (panel as VWPanel).ID.ToString(), new System.Action(() => CommandManager.ActionManager.rotate(panelsNew,deltaAngle)), new System.Action(() => CommandManager.ActionManager.rotateUndo(panelsNew, deltaAngle)));
                                        
                    break;
                }

                foreach (ICanvasItem panel in WorkingArea.SelectedItems)
                {
                    VWPanel selectedPanel = (VWPanel)panel;                    
                    // Each selected panel gains 90 degrees, wrapped so that 270 + 90 becomes 0
                    // rather than 360.
                    double Angle = selectedPanel.Angle;
                    Angle += 90;
                    if (Angle >= 360)
                        Angle -= 360;
                    selectedPanel.Angle = Angle;
                }

            }            
        }
        #endregion

        #region 校准缝隙
        /// <summary>
        /// 校准屏幕边缘间隙
        /// Click of the Adsorption button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NarrowGap(object sender, RoutedEventArgs e)
        {            
            // Needs at least two selected panels. Each panel is snapped to the one before it in
            // selection order: (0,1), then (1,2), and so on. No undo step is recorded.
            if (WorkingArea.SelectedItems.Count > 1)
            {
                ICanvasItem[] panelsNew = new ICanvasItem[WorkingArea.SelectedItems.Count];
                WorkingArea.SelectedItems.CopyTo(panelsNew, 0);

                VWPanel panelA, panelB;
                panelA = panelsNew[0] as VWPanel;
                panelB = panelsNew[1] as VWPanel;
                NarrowPanelGap(ref panelA, ref panelB);

                // The chain goes on from index 1, so each panel snaps to a predecessor that has
                // already moved. Items that are not panels become null and NarrowPanelGap skips
                // them.
                for (int i = 1; i < panelsNew.Length - 1; i++)
                {
                    panelA = panelsNew[i] as VWPanel;
                    panelB = panelsNew[i + 1] as VWPanel;
                    NarrowPanelGap(ref panelA, ref panelB);
                }
            }
        }
        #endregion

        #region 放大视图
        /// <summary>
        /// 放大
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ZoomIn(object sender, MouseButtonEventArgs e)
        {
            // BinarySearch returns the index of an exact match, or the bitwise complement of the
            // index of the next larger value. At zoom 75 it returns ~6; zoom in then lands on
            // index 6, which is 80. At 800 the index becomes 21, out of range, and the zoom stays.
            var ind = Array.BinarySearch(standardZoomValues, WorkingArea.Zoom);
            int stepValue = 1;
            if (ind < 0)
            {
                ind = ~ind;
                // For a step of +1 this adds 0, so a zoom between two standard values goes to the
                // next larger one rather than skipping it.
                ind += stepValue > 0 ? stepValue - 1 : stepValue;
            }
            else
            {
                ind += stepValue;
            }
            if (ind >= 0 && ind < standardZoomValues.Length)
            {
                WorkingArea.Zoom = standardZoomValues[ind];
            }
        }
        #endregion

        #region 缩小视图
        /// <summary>
        /// 缩小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ZoomOut(object sender, MouseButtonEventArgs e)
        {
            // Zoom out uses the same search with step -1. At 75 the insertion index 6 minus 1
            // gives 70, an exact 70 gives 60, and at 25 the index would be -1, so the zoom stays.
            var ind = Array.BinarySearch(standardZoomValues, WorkingArea.Zoom);
            int stepValue = -1;
            if (ind < 0)
            {
                ind = ~ind;
                ind += stepValue > 0 ? stepValue - 1 : stepValue;
            }
            else
            {
                ind += stepValue;
            }
            if (ind >= 0 && ind < standardZoomValues.Length)
            {
                WorkingArea.Zoom = standardZoomValues[ind];
            }

        }
        #endregion

        #region 向前布局屏幕

        // re-arrange priority
        /// <summary>
        /// 前移图层
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ArrangeForward(object sender, MouseButtonEventArgs e)
        {
            // Raises each selected panel by one layer. One Layer command keeps the whole order
            // before and after the move, and it is recorded only if something moved.
            bool change = false;
            
            if(WorkingArea.SelectedItems.Count >1) 
            {
                ICanvasItem[] beforeLayerArray = PanelLayerList.ToArray();
                int totalNumber = PanelLayerList.Count;
                VWPanel selectedPanel = null;
                // The walk goes from the top down, so a panel just moved to i+1 is not met again.
                // Example, bottom first: [A,B,C,D] with A and C selected; C goes to the top,
                // giving [A,B,D,C], then A goes above B, giving [B,A,D,C].
                for (int i = totalNumber - 1; i >= 0; i--)
                {
                    selectedPanel = null;
                    foreach (ICanvasItem panel in WorkingArea.SelectedItems)
                    {
                        if (panel.Equals(PanelLayerList[i]))
                        {
                            selectedPanel = panel as VWPanel;                         
                            break;
                        }
                    } 
                    if(selectedPanel!=null)
                    {
                        int index = PanelLayerList.IndexOf(selectedPanel);
                        // A panel already at the top stays where it is.
                        if (index < PanelLayerList.Count - 1)
                        {
                            PanelLayerList.Remove(selectedPanel);
                            PanelLayerList.Insert(index + 1, selectedPanel);   
                            change = true;                     
                        }
                    }                         
                }
                ICanvasItem[] afterLayerArray = PanelLayerList.ToArray();
                // Layer and ZIndex are renumbered from the new order before the command is
                // recorded.
                ReArrangeAll();
                if(change)
                    myCommandManager.DoNewCommand("Layer", new System.Action(() => CommandManager.ActionManager.layer(afterLayerArray)), new System.Action(() => CommandManager.ActionManager.layerUndo(beforeLayerArray)));
            }
            else if(WorkingArea.SelectedItems.Count>0)
            {
                ICanvasItem[] beforeLayerArray = PanelLayerList.ToArray();
                // With one item selected, only that first item is used. An item that is not a
                // panel casts to null, IndexOf gives -1, and nothing moves.
                foreach (ICanvasItem panel in WorkingArea.SelectedItems)
                {
                    VWPanel selectedPanel = panel as VWPanel;
                    int index = PanelLayerList.IndexOf(selectedPanel);
                    if(index >= 0 && index< PanelLayerList.Count-1)
                    {
                        PanelLayerList.Remove(selectedPanel);
                        PanelLayerList.Insert(index + 1, selectedPanel);
                        change = true;
                    }
                    break;
                }
                ICanvasItem[] afterLayerArray = PanelLayerList.ToArray();

                ReArrangeAll();
                if (change)
                    myCommandManager.DoNewCommand("Layer", new System.Action(() => CommandManager.ActionManager.layer(afterLayerArray)), new System.Action(() => CommandManager.ActionManager.layerUndo(beforeLayerArray)));
            }
        }
        #endregion

        #region 向后布局屏幕
        /// <summary>
        /// 后移图层
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ArrangeBackward(object sender, MouseButtonEventArgs e)
        {
            // Lowers each selected panel by one layer, the mirror of ArrangeForward, with the same
            // before and after snapshots and undo rule.
            bool change = false;
            if (WorkingArea.SelectedItems.Count > 1)
            {
                ICanvasItem[] beforeLayerArray = PanelLayerList.ToArray();
                int totalNumber = PanelLayerList.Count;
                VWPanel selectedPanel = null;
                // The walk goes from the bottom up, so a panel just moved to i-1 is not met again.
                // Example: [A,B,C,D] with B and D selected; B goes to the bottom, giving
                // [B,A,C,D], then D drops one, giving [B,A,D,C].
                for (int i = 0; i < totalNumber; i++)
                {
                    selectedPanel = null;
                    foreach (ICanvasItem panel in WorkingArea.SelectedItems)
                    {
                        if (panel.Equals(PanelLayerList[i]))
                        {
                            selectedPanel = panel as VWPanel;
                            break;
                        }
                    }
                    if (selectedPanel != null)
                    {
                        int index = PanelLayerList.IndexOf(selectedPanel);
                        // A panel already at the bottom stays where it is.
                        if (index >0)
                        {
                            PanelLayerList.Remove(selectedPanel);
                            PanelLayerList.Insert(index - 1, selectedPanel);
                            change = true;
                        }
                    }
                }
                ICanvasItem[] afterLayerArray = PanelLayerList.ToArray();
                ReArrangeAll();
                if(change)
                    myCommandManager.DoNewCommand("Layer", new System.Action(() => CommandManager.ActionManager.layer(afterLayerArray)), new System.Action(() => CommandManager.ActionManager.layerUndo(beforeLayerArray)));
            }
            else if (WorkingArea.SelectedItems.Count > 0)
            {
                ICanvasItem[] beforeLayerArray = PanelLayerList.ToArray();
                foreach (ICanvasItem panel in WorkingArea.SelectedItems)
                {
                    VWPanel selectedPanel = panel as VWPanel;
                    int index = PanelLayerList.IndexOf(selectedPanel);
                    if (index >0)
                    {
                        PanelLayerList.Remove(selectedPanel);
                        PanelLayerList.Insert(index - 1, selectedPanel);
                        change = true;
                    }
                    break;
                }
                ICanvasItem[] afterLayerArray = PanelLayerList.ToArray();
                ReArrangeAll();
                if (change)
                    myCommandManager.DoNewCommand("Layer", new System.Action(() => CommandManager.ActionManager.layer(afterLayerArray)), new System.Action(() => CommandManager.ActionManager.layerUndo(beforeLayerArray)));
            }
        }
        #endregion

        #region 全局预览
        /// <summary>
        /// 全文预览
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PreviewFull(object sender, MouseButtonEventArgs e)
        {            
            // Toggle: a shown overlay is removed, otherwise a new one is built and shown.
            if (WorkingArea.Items.Contains(_previewImage))
            {
                WorkingArea.Items.Remove(_previewImage);
                PreviewFullIcon.Foreground = new SolidColorBrush(Colors.Black);
            }
            else
            {
                // Markers are dropped from the selection first, so they do not widen the bounding
                // box used below.
                removeReferenceCoordinatefromList();

                if (WorkingArea.SelectedItems.Count > 0)
                {
                    // With a selection, the overlay covers its bounding box; without one, the
                    // whole canvas from (0, 0).
                    var previewRect = WorkingArea.SelectedItems.Bounds;
                    _previewImage = new VWCanvas(previewRect.Left, previewRect.Top, previewRect.Width, previewRect.Height, "")
                    {
                        Angle = 0,
                        BorderThickness = new Thickness(0),
                        Background = LoadImageResource("preview.jpg")
                    };
                    
                }
                else
                {
                    _previewImage = new VWCanvas(0, 0, _canvas.Width, _canvas.Height, "")
                    {
                        Angle = 0,
                        BorderThickness = new Thickness(0),
                        Background = LoadImageResource("preview.jpg")
                    };                   
                }
                // ZIndex -2 places it above the background canvas (-3) and below the panels, which
                // start at 0; markers share the value -2.
                AddPreviewToCanvas(_previewImage, -2);
                PreviewFullIcon.Foreground = new SolidColorBrush(Colors.Green);
            }

        }

        #endregion

        #region 部分预览
        /// <summary>
        /// 部分预览
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PreviewPart(object sender, MouseButtonEventArgs e)
        {
            // Toggle for a mask that darkens everything outside the chosen panels by leaving
            // transparent holes where they are.
            if (WorkingArea.Items.Contains(_previewPart))
            {
                WorkingArea.Items.Remove(_previewPart);
                PreviewPartIcon.Foreground = new SolidColorBrush(Colors.Black);

                foreach (ICanvasItem panel in WorkingArea.Items)
                {
                    if (panel.GetType().Equals(typeof(VWPanel)))
                    {
                        VWPanel vwPanel = (VWPanel)panel;
                        vwPanel.IsHitTestVisible = true;
                    }
                }
            }
            else
            {
                // The bitmap is as large as the canvas in pixels, with the canvas units truncated
                // to int, and is painted black before holes are cut.
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap((int)_canvas.Width, (int)_canvas.Height);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap);
                g.FillRectangle(System.Drawing.Brushes.Black, new System.Drawing.Rectangle(0, 0, (int)_canvas.Width, (int)_canvas.Height));

                // With a selection, holes are cut for the selected panels only; without one, for
                // every panel on the canvas.
                if (WorkingArea.SelectedItems.Count > 0)
                {
                    // fill in Transparenet.
                    foreach (var panel in WorkingArea.SelectedItems)
                    {
                        if (panel.GetType().Equals(typeof(VWPanel)))
                        {
                            VWPanel vwPanel = (VWPanel)panel;
                            // Angles that are exact multiples of 90 use the axis-aligned Bounds.
                            // Other angles take the four rotated corners from the panel, so the
                            // hole follows the tilted outline.
                            if (vwPanel.Angle == 0 || vwPanel.Angle == 90 || vwPanel.Angle == 180 || vwPanel.Angle == 270)
                            {
                                var rect = vwPanel.Bounds;
                                System.Drawing.Point topleft = new System.Drawing.Point((int)rect.TopLeft.X, (int)rect.TopLeft.Y);
                                System.Drawing.Point bottomleft = new System.Drawing.Point((int)rect.BottomLeft.X, (int)rect.BottomLeft.Y);
                                System.Drawing.Point topright = new System.Drawing.Point((int)rect.TopRight.X, (int)rect.TopRight.Y);
                                System.Drawing.Point bottomright = new System.Drawing.Point((int)rect.BottomRight.X, (int)rect.BottomRight.Y);
                                System.Drawing.Point[] myPoints = new System.Drawing.Point[] { topleft, topright, bottomright, bottomleft };
                                // SourceCopy writes the transparent pixels in place of the black
                                // ones. The default SourceOver would blend a fully transparent
                                // fill and leave the black unchanged.
                                g.CompositingMode = CompositingMode.SourceCopy;
                                g.FillPolygon(System.Drawing.Brushes.Transparent, myPoints, System.Drawing.Drawing2D.FillMode.Alternate);
                            }
                            else
                            {
                                System.Drawing.Point topleft = vwPanel.PointIntAfterRotation(vwPanel.Left, vwPanel.Top);
                                System.Drawing.Point bottomleft = vwPanel.PointIntAfterRotation(vwPanel.Left, vwPanel.Top + vwPanel.Height);
                                System.Drawing.Point topright = vwPanel.PointIntAfterRotation(vwPanel.Left + vwPanel.Width, vwPanel.Top);
                                System.Drawing.Point bottomright = vwPanel.PointIntAfterRotation(vwPanel.Left + vwPanel.Width, vwPanel.Top + vwPanel.Height);
                                System.Drawing.Point[] myPoints = new System.Drawing.Point[] { topleft, topright, bottomright, bottomleft };
                                g.CompositingMode = CompositingMode.SourceCopy;
                                g.FillPolygon(System.Drawing.Brushes.Transparent, myPoints, System.Drawing.Drawing2D.FillMode.Alternate);
                                
                            }
                        }
                    }
                    // The normal blending mode is set back once all holes are cut.
                    g.CompositingMode = CompositingMode.SourceOver;
                    _previewPart = new VWCanvas(0, 0, _canvas.Width, _canvas.Height, "")
                    {
                        Angle = 0,
                        BorderThickness = new Thickness(0),
                        Background = new ImageBrush(BitmapHelpers.ToBitmapImage(bitmap))
                    };
                }
                else
                {
                    // fill in Transparenet.
                    foreach (var panel in WorkingArea.Items)
                    {
                        if (panel.GetType().Equals(typeof(VWPanel)))
                        {
                            VWPanel vwPanel = (VWPanel)panel;
                            if (vwPanel.Angle == 0 || vwPanel.Angle == 90 || vwPanel.Angle == 180 || vwPanel.Angle == 270)
                            {
                                var rect = vwPanel.Bounds;
                                System.Drawing.Point topleft = new System.Drawing.Point((int)rect.TopLeft.X, (int)rect.TopLeft.Y);
                                System.Drawing.Point bottomleft = new System.Drawing.Point((int)rect.BottomLeft.X, (int)rect.BottomLeft.Y);
                                System.Drawing.Point topright = new System.Drawing.Point((int)rect.TopRight.X, (int)rect.TopRight.Y);
                                System.Drawing.Point bottomright = new System.Drawing.Point((int)rect.BottomRight.X, (int)rect.BottomRight.Y);
                                System.Drawing.Point[] myPoints = new System.Drawing.Point[] { topleft, topright, bottomright, bottomleft };
                                g.CompositingMode = CompositingMode.SourceCopy;
                                g.FillPolygon(System.Drawing.Brushes.Transparent, myPoints, System.Drawing.Drawing2D.FillMode.Alternate);
                            }
                            else
                            {
                                System.Drawing.Point topleft = vwPanel.PointIntAfterRotation(vwPanel.Left, vwPanel.Top);
                                System.Drawing.Point bottomleft = vwPanel.PointIntAfterRotation(vwPanel.Left, vwPanel.Top + vwPanel.Height);
                                System.Drawing.Point topright = vwPanel.PointIntAfterRotation(vwPanel.Left + vwPanel.Width, vwPanel.Top);
                                System.Drawing.Point bottomright = vwPanel.PointIntAfterRotation(vwPanel.Left + vwPanel.Width, vwPanel.Top + vwPanel.Height);
                                System.Drawing.Point[] myPoints = new System.Drawing.Point[] { topleft, topright, bottomright, bottomleft };
                                g.CompositingMode = CompositingMode.SourceCopy;
                                g.FillPolygon(System.Drawing.Brushes.Transparent, myPoints, System.Drawing.Drawing2D.FillMode.Alternate);
                            }
                        }
                    }
                    g.CompositingMode = CompositingMode.SourceOver;
                    _previewPart = new VWCanvas(0, 0, _canvas.Width, _canvas.Height, "")
                    {
                        Angle = 0,
                        BorderThickness = new Thickness(0),
                        Background = new ImageBrush(BitmapHelpers.ToBitmapImage(bitmap))
                    };
                }
                // The mask image holds its own copy of the pixels.
                g.Dispose();
                bitmap.Dispose();
                // ZIndex -1 puts the mask above the canvas, the markers and the full preview, and
                // below the panels.
                AddPreviewToCanvas(_previewPart, -1);
                PreviewPartIcon.Foreground = new SolidColorBrush(Colors.Green);
                

                // While the mask is shown, panels ignore hit testing, so they cannot be selected
                // or dragged. They are restored when the mask is toggled off or Deploy is entered.
                foreach (ICanvasItem panel in WorkingArea.Items)
                {
                    if (panel.GetType().Equals(typeof(VWPanel)))
                    {
                        VWPanel vwPanel = (VWPanel)panel;
                        vwPanel.IsHitTestVisible = false;
                    }
                }
            }
        }
        #endregion

        #region 加载图片资源
        /// <summary>
        /// Marker images use a fully opaque brush loaded from the application's Resources/Images
        /// through a pack URI.
        /// </summary>
        private ImageBrush LoadPointResource(string fileName)
        {
            ImageBrush brush = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/Resources/Images/" + fileName, UriKind.Absolute)));
            brush.Opacity = 1;
            return brush;
        }

        /// <summary>
        /// Overlay images load from the same folder at 0.5 opacity, so the grid and the panels show
        /// through them.
        /// </summary>
        private ImageBrush LoadImageResource(string fileName)
        {
            ImageBrush brush = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/Resources/Images/" + fileName, UriKind.Absolute)));
            brush.Opacity = 0.5;
            return brush;
        }
        #endregion

        #region 屏幕添加到画板中
        /// <summary>
        /// 添加屏幕到画板
        /// </summary>
        /// <param name="panel">屏幕</param>
        public void AddPanelToCanvas(ICanvasItem panel)
        {
            // Appends a VWPanel at the top. The exact type check silently ignores any other item.
            // ZIndex is set only if the container already exists; if it does not, the panel keeps
            // the default until ReArrangeAll runs.
            if (panel.GetType().Equals(typeof(VWPanel)))
            {
                PanelLayerList.Add(panel);
                var layer = PanelLayerList.IndexOf(panel);
                panel.Layer = layer;
                WorkingArea.Items.Add(panel);
                var el = WorkingArea.ItemContainerGenerator.ContainerFromItem(panel) as FrameworkElement;
                if (el != null) el.SetValue(System.Windows.Controls.Panel.ZIndexProperty, layer);
            }

        }
        /// <summary>
        /// Inserts at layerIndex, which must lie between 0 and Count or Insert throws. Panels above
        /// the insertion point move up one index but keep their old Layer and ZIndex until
        /// ReArrangeAll runs.
        /// </summary>
        public void AddPanelToCanvas(ICanvasItem panel, int layerIndex)
        {
            if (panel.GetType().Equals(typeof(VWPanel)))
            {
                PanelLayerList.Insert(layerIndex, panel);
                var layer = PanelLayerList.IndexOf(panel);
                panel.Layer = layer;
                WorkingArea.Items.Add(panel);
                var el = WorkingArea.ItemContainerGenerator.ContainerFromItem(panel) as FrameworkElement;
                if (el != null) el.SetValue(System.Windows.Controls.Panel.ZIndexProperty, layer);
            }

        }

        /// <summary>
        /// Adds a VWCanvas overlay at a fixed ZIndex without entering it in PanelLayerList, so
        /// layering, saving and deployment ignore it. The values in use are -3 for the canvas, -2
        /// for the full preview and -1 for the partial preview and the tune image.
        /// </summary>
        public void AddPreviewToCanvas(ICanvasItem previewImage, int layer)
        {
            if (previewImage.GetType().Equals(typeof(VWCanvas)))
            {                
                previewImage.Layer = layer;
                WorkingArea.Items.Add(previewImage);
                var el = WorkingArea.ItemContainerGenerator.ContainerFromItem(previewImage) as FrameworkElement;
                if (el != null) el.SetValue(System.Windows.Controls.Panel.ZIndexProperty, layer);
            }

        }

        /// <summary>
        /// Shows a marker: makes it hit-testable and enabled, the flag that save writes as State,
        /// and places it at ZIndex -2.
        /// </summary>
        public void AddReferenceCoordinateToCanvas(ICanvasItem ReferenceCoordinate)
        {
            if (ReferenceCoordinate.GetType().Equals(typeof(VWCanvas)))
            {
                (ReferenceCoordinate as VWCanvas).IsHitTestVisible = true;
                (ReferenceCoordinate as VWCanvas).IsEnable = true;
                ReferenceCoordinate.Layer = -2;
                WorkingArea.Items.Add(ReferenceCoordinate);
                var el = WorkingArea.ItemContainerGenerator.ContainerFromItem(ReferenceCoordinate) as FrameworkElement;
                if (el != null) el.SetValue(System.Windows.Controls.Panel.ZIndexProperty, ReferenceCoordinate.Layer);
            }
        }
        /// <summary>
        /// Hides a marker: clears both flags and takes it off the canvas. It stays in
        /// ReferenceCoordinateList, so it is still saved, as disabled.
        /// </summary>
        public void RemoveReferenceCoordinateFromCanvas(ICanvasItem ReferenceCoordinate)
        {
            if (ReferenceCoordinate.GetType().Equals(typeof(VWCanvas)))
            {
                (ReferenceCoordinate as VWCanvas).IsHitTestVisible = false;
                (ReferenceCoordinate as VWCanvas).IsEnable = false;
                WorkingArea.Items.Remove(ReferenceCoordinate);
            }
        }
        #endregion

        #region 删除屏幕
        /// <summary>
        /// 删除屏幕
        /// </summary>
        /// <param name="panel">待删除的屏幕</param>
        public void DeletePanelFromCanvas(ICanvasItem panel)
        {
            // Removes a VWPanel from the canvas and from the list. Panels above it keep their old
            // Layer values until ReArrangeAll runs, and no undo step is recorded here.
            if (panel.GetType().Equals(typeof(VWPanel)))
            {
                WorkingArea.Items.Remove(panel);
                PanelLayerList.Remove(panel);
            }
        }

        /// <summary>
        /// Records one Delete undo step covering panelList, or every panel in PanelLayerList when
        /// it is null. The list is copied first, so later changes to the source do not alter the
        /// step. An empty input records nothing, because the loop never runs.
        /// </summary>
        public void AddUndoRedoCommand(List<ICanvasItem> panelList)
        {
            List<ICanvasItem> panels = new List<ICanvasItem>();
            if (panelList == null)
            {
                foreach (var panel in PanelLayerList)
                {
                    panels.Add(panel);
                }

            }
            else
            {
                foreach (var panel in panelList)
                {
                    panels.Add(panel);
                }
            }

            foreach (var panel in panels)
            {
                ICanvasItem[] panelsNew = new ICanvasItem[panels.Count];
                panels.CopyTo(panelsNew, 0);

                myCommandManager.DoNewCommand("Delete" + (panel as VWPanel).ID.ToString(), new System.Action(() => CommandManager.ActionManager.delete(panelsNew)), new System.Action(() => CommandManager.ActionManager.deleteUndo(panelsNew)));

                break;
            }

        }

        /// <summary>
        /// Removes every panel without recording an undo step. It walks a copy, since removing
        /// items from PanelLayerList while enumerating that same list would make the enumerator
        /// throw.
        /// </summary>
        public void DeleteAllPanelFromCanvas()
        {
            List<ICanvasItem> panelLayerListCopy = new List<ICanvasItem>(PanelLayerList);
            foreach (ICanvasItem panel in panelLayerListCopy)
            {
                if (panel.GetType().Equals(typeof(VWPanel)))
                {
                    WorkingArea.Items.Remove(panel);
                    PanelLayerList.Remove(panel);
                }
            }
        }
        #endregion

        #region 复制屏幕
        /// <summary>
        /// 复制屏幕
        /// </summary>
        /// <param name="original">复制的屏幕</param>
        private void CopyPanel(VWPanel original)
        {
            // The new ID comes from the view model, so the clone is labelled and saved under its
            // own number.
            int newID = _selectPanelInfo.getNextPanelID();
            // The clone sits 50 units right of and below the original, with the same size,
            // resolution, DPI, angle and bezels, and a label drawn with the new ID. ReferenceIndex
            // is not copied.
            VWPanel panel = new VWPanel(original.Left + 50, original.Top + 50, original.Width, original.Height) {                
                ID = newID,
                Horizontal = original.Horizontal,
                Vertical = original.Vertical,
                Dpi = original.Dpi,
                Angle = original.Angle,
                BorderThickness = new Thickness(original.BorderThickness.Left, original.BorderThickness.Top, original.BorderThickness.Right, original.BorderThickness.Bottom),
                Background = new DrawingBrush(_selectPanelInfo.DrawMyText(newID.ToString(), original.Width, original.Height))
            };
            AddPanelToCanvas(panel);
            // The clone is already on top of the layer order; PasteTempList collects it for the
            // single Paste command.
            _selectPanelInfo.PasteTempList.Add(panel);            
        }

        

        #endregion

        #region 重新布局
        /// <summary>
        /// 重排图层
        /// </summary>
        private void ReArrangeAll()
        {
            // Sets each panel's Layer and ZIndex from its list position, with 0 at the bottom.
            if (PanelLayerList.Count > 0)
            {                
                foreach (ICanvasItem panel in PanelLayerList)
                {
                    var layer = PanelLayerList.IndexOf(panel);
                    panel.Layer = layer;
                    var el = WorkingArea.ItemContainerGenerator.ContainerFromItem(panel) as FrameworkElement;
                    el.SetValue(System.Windows.Controls.Panel.ZIndexProperty, layer);
                }
            }
        }

        /// <summary>
        /// Undo and redo entry point: the whole order is replaced by a snapshot and then
        /// renumbered.
        /// </summary>
        public void ReArrangeAll(ICanvasItem[] layerArray)
        {
            PanelLayerList.Clear();
            PanelLayerList.AddRange(layerArray);
            ReArrangeAll();
        }
        #endregion

        #region 校准屏幕缝隙、最近点
        /// <summary>
        /// 校准屏幕缝隙
        /// </summary>
        /// <param name="panel1">第一个屏幕</param>
        /// <param name="panel2">第二个屏幕</param>
        private void NarrowPanelGap(ref VWPanel panel1, ref VWPanel panel2)
        {
            // The null check skips selection entries that are not panels.
            if (panel1 != null && panel2 != null)
            {
                // Corners after rotation, in the order top-left, top-right, bottom-right,
                // bottom-left, for both panels.
                Point topleft = panel1.PointDoubleAfterRotation(panel1.Left, panel1.Top);
                Point bottomleft = panel1.PointDoubleAfterRotation(panel1.Left, panel1.Top + panel1.Height);
                Point topright = panel1.PointDoubleAfterRotation(panel1.Left + panel1.Width, panel1.Top);
                Point bottomright = panel1.PointDoubleAfterRotation(panel1.Left + panel1.Width, panel1.Top + panel1.Height);
                Point[] myPoints1 = { topleft, topright, bottomright, bottomleft };
                topleft = panel2.PointDoubleAfterRotation(panel2.Left, panel2.Top);
                bottomleft = panel2.PointDoubleAfterRotation(panel2.Left, panel2.Top + panel2.Height);
                topright = panel2.PointDoubleAfterRotation(panel2.Left + panel2.Width, panel2.Top);
                bottomright = panel2.PointDoubleAfterRotation(panel2.Left + panel2.Width, panel2.Top + panel2.Height);
                Point[] myPoints2 = { topleft, topright, bottomright, bottomleft };

                int pindex, qindex;
                pindex = qindex = -1;
                // Finds the pair of corners, one from each panel, that lie closest together.
                getClosePoint(myPoints1, myPoints2, ref pindex, ref qindex);

                // panel2 is shifted so its corner lands on panel1's: a panel1 corner at (100, 0)
                // and a panel2 corner at (103, 2) move panel2 by (-3, -2). panel1 does not move.
                double deltaX = myPoints1[pindex].X - myPoints2[qindex].X;
                double deltaY = myPoints1[pindex].Y - myPoints2[qindex].Y;
                panel2.Left += deltaX;
                panel2.Top += deltaY;
            }
        }
        /// <summary>
        /// 获取最近的坐标索引
        /// </summary>
        /// <param name="target"></param>
        /// <param name="from"></param>
        /// <param name="targetIndex"></param>
        /// <param name="fromIndex"></param>
        private void getClosePoint(Point[] target, Point[] from, ref int targetIndex, ref int fromIndex)
        {
            // Brute force over all 4 × 4 = 16 pairs. The strict < keeps the first pair found when
            // distances tie.
            double minDistance = double.MaxValue;
            for (int i = 0; i < target.Length; i++)
            {
                for (int j = 0; j < from.Length; j++)
                {
                    double distance = DistanceCalculation.GetDistanceFrom2Points(target[i], from[j]);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        targetIndex = i;
                        fromIndex = j;
                    }
                }
            }
        }



        #endregion
        /// <summary>
        /// Removes each of the four markers from the selection, if present, so bulk operations such
        /// as delete, rotate and preview work on the other items only.
        /// </summary>
        private void removeReferenceCoordinatefromList()
        {
            if (WorkingArea.SelectedItems.Contains(_coordinateBlack))
            {
                WorkingArea.SelectedItems.Remove(_coordinateBlack);
            }
            if (WorkingArea.SelectedItems.Contains(_coordinateBlue))
            {
                WorkingArea.SelectedItems.Remove(_coordinateBlue);
            }
            if (WorkingArea.SelectedItems.Contains(_coordinateRed))
            {
                WorkingArea.SelectedItems.Remove(_coordinateRed);
            }
            if (WorkingArea.SelectedItems.Contains(_coordinateGreen))
            {
                WorkingArea.SelectedItems.Remove(_coordinateGreen);
            }
        }


        #region 同步本机随控服务信息
        /// <summary>
        /// Acts only while the icon shows ServerNetworkOff. The sync runs on a background thread,
        /// leaving the UI responsive while the SDK is queried.
        /// </summary>
        private void Server_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (ServerIcon.Kind.Equals(MaterialDesignThemes.Wpf.PackIconKind.ServerNetworkOff))
            {
                Thread SyncThread = new Thread(syncRegisteredServer);
                SyncThread.IsBackground = true;
                SyncThread.Start();
            }
        }
        #endregion

        #region 双击随控服务
        /// <summary>
        /// Acts only while the icon shows ServerNetwork: asks for confirmation and unregisters the
        /// first registered server.
        /// </summary>
        private void Server_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (ServerIcon.Kind.Equals(MaterialDesignThemes.Wpf.PackIconKind.ServerNetwork))
            {
                // The SDK queries run on a thread-pool task; the prompt and everything after it go
                // back to the UI thread through Dispatcher.Invoke.
                Task.Run(() =>
                {
                    List<ServerInfo> regServerInfo = VideoWallAPP.getInstance().getRegisteredServerInfo();
                    ServerList Servers = VideoWallAPP.getInstance().getServerList();
                    if (Servers.Count > 0)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            string info, title;
                            if(language == "EN")
                            {
                                info = "Are you sure you want to unregister this server?";
                                title = "Unregister server";
                            }
                            else
                            {
                                info = "确认注销已连接的服务?";
                                title = "注销服务";
                            }
                            var result = CustomMessageBox.Show(this, info, title, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                            switch (result)
                            {
                                case MessageBoxResult.Yes:
                                    // The first registered server is looked up by name in the
                                    // server list.
                                    Server server = Servers.getServerByName(regServerInfo[0].Name);
                                    int unregisterResult = server.unRegister("<SERVER_PASSWORD>");
                                    // A return of 0 means success: the message appears and port
                                    // selection is switched off.
                                    if (unregisterResult == 0)
                                    {
                                        MainWindow mainwindow = (MainWindow)Application.Current.MainWindow;
                                        if(mainwindow.GetUIlanguage() == "EN")
                                            CustomMessageBox.Show("Unregister server success!");
                                        else
                                            CustomMessageBox.Show("注销服务成功!");
                                        DeployViewModel.GetInstance().BEnableSelectPort = false;
                                    }
                                    else
                                    {
                                        MainWindow mainwindow = (MainWindow)Application.Current.MainWindow;
                                        if (mainwindow.GetUIlanguage() == "EN")
                                            CustomMessageBox.Show("Unregister server API failed!");
                                        else
                                            CustomMessageBox.Show("注销服务 API 失败!");
                                    }
                                    // Whatever the result, the server is disconnected,
                                    // ActiveServer is cleared and the tooltip removed.
                                    server.disconnect();
                                    DeployViewModel.GetInstance().ActiveServer = null;
                                    ServerIcon.ToolTip = null;
                                    break;
                                case MessageBoxResult.No:
                                    break;
                            }
                        });
                    }
                });
            }
        }
        #endregion

        #region Tune微调
        /// <summary>
        /// Handles the Tune button. It needs a server and at least one panel, then acts on
        /// DeployState: from NOT_CREATE it creates the shape in tune mode, from TUNE it offers to
        /// destroy the shape and leave, and from SETUP it offers to re-create the shape in tune
        /// mode.
        /// </summary>
        private void TuneClick(object sender, MouseButtonEventArgs e)
        {
            int ret = -1;
            if (DeployViewModel.GetInstance().ActiveServer != null)
            {
                // Tune needs a design, so an empty canvas only produces a message.
                if (PanelLayerList.Count == 0)
                {
                    if(language == "EN")
                        CustomMessageBox.Show(this, "No valid design was found!");
                    else
                        CustomMessageBox.Show(this, "无有效设计样式，请先设计艺术墙样式!");
                }
                else
                {
                    // Each click builds a new progress dialog; it is shown in the branch that
                    // starts the work.
                    myProgress = new MyProgressBar();

                    if (DeployViewModel.GetInstance().DeployState == SOLLAVIK_DEPLOY_STATE.NOT_CREATE)
                    {
                        string name = _selectPanelInfo.ArtWallTitle;
                        // The title is made unique among the shape names already on the server,
                        // and the design's title is updated when the name changed.
                        DeployViewModel.GetInstance().GenerateNonDuplicateShapeName(0, ref name, DeployViewModel.GetInstance().ActiveServer._videoWall.getShapeList());
                        if (name != _selectPanelInfo.ArtWallTitle) _selectPanelInfo.ArtWallTitle = name;

                        // The deploy slot is cleared first. A nonzero return aborts before any
                        // dialog is shown.
                        ret = DeployViewModel.GetInstance().ClearDeploySlot();
                        if (ret != 0) return;
                        // Dispatcher.Invoke from the UI thread runs the delegate at once, which
                        // starts the task. The worker's own Invoke back must wait until the UI
                        // thread is free, that is until ShowDialog below pumps messages, so Close
                        // cannot come before the dialog opens.
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate ()
                        {
                            Task.Run(() =>
                            {
                                // ret is a captured variable: the task writes it and the UI-thread
                                // callback reads it.
                                ret = DeployViewModel.GetInstance().Tune(_selectPanelInfo.ArtWallTitle, PanelLayerList, (int)_canvas.Width, (int)_canvas.Height);
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    // The selection is cleared once the shape exists, before the
                                    // tune background appears.
                                    WorkingArea.SelectedItems.Clear();
                                    myProgress.Close();
                                    if (ret == 0)
                                    {
                                        addTuneBackground();
                                    }
                                    else
                                    {
                                        if (language == "EN")
                                            CustomMessageBox.Show(this, "Tune failed in create shape!");
                                        else
                                            CustomMessageBox.Show(this, "微调失败!");
                                    }
                                });
                            });
                        }));
                        // ShowDialog blocks here until the worker closes the dialog.
                        myProgress.ShowDialog();
                    }
                    else if (DeployViewModel.GetInstance().DeployState == SOLLAVIK_DEPLOY_STATE.TUNE)
                    {
                        string info, title;
                        if (language == "EN")
                        {
                            info = "Are you sure you want to exit tune mode?";
                            title = "Exit tune mode";
                        }
                        else
                        {
                            info = "确认退出微调模式?";
                            title = "退出微调模式";
                        }
                        // Leaving tune mode destroys the current shape on the server.
                        var msg = CustomMessageBox.Show(this, info, title, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                        switch (msg)
                        {
                            case MessageBoxResult.Yes:
                                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                                {
                                    Task.Run(() =>
                                    {
                                        // Destroys the shape, goes back to NOT_CREATE, restores
                                        // the wall list and removes the tune image.
                                        // removeTuneBackground marshals itself onto the UI thread.
                                        DeployViewModel.GetInstance().destroyArtWall(DeployViewModel.GetInstance().currentShapeName);
                                        DeployViewModel.GetInstance().DeployState = SOLLAVIK_DEPLOY_STATE.NOT_CREATE;
                                        DeployViewModel.GetInstance().RestoreWallList();
                                        removeTuneBackground();
                                        Application.Current.Dispatcher.Invoke(() => { myProgress.Close(); });
                                    });
                                }));
                                myProgress.ShowDialog();
                                break;
                            case MessageBoxResult.No:
                                break;
                        }
                    }
                    else if (DeployViewModel.GetInstance().DeployState == SOLLAVIK_DEPLOY_STATE.SETUP)
                    {
                        string info, title;
                        if (language == "EN")
                        {
                            info = "Are you sure to switch to tune mode?";
                            title = "Switch to tune mode";
                        }
                        else
                        {
                            info = "确认切换到微调模式?";
                            title = "切换微调模式";
                        }
                        // Switching from SETUP deletes the current shape and creates it again in
                        // tune mode.
                        var msg = CustomMessageBox.Show(this, info, title, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                        switch (msg)
                        {
                            case MessageBoxResult.Yes:
                                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate ()
                                {
                                    Task.Run(() =>
                                    {
                                        // Delete comes before Tune, so the new tune shape does not
                                        // meet the old one on the server.
                                        DeployViewModel.GetInstance().deleteArtWall(DeployViewModel.GetInstance().currentShapeName);
                                        ret = DeployViewModel.GetInstance().Tune(_selectPanelInfo.ArtWallTitle, PanelLayerList, (int)_canvas.Width, (int)_canvas.Height);
                                        Application.Current.Dispatcher.Invoke(() =>
                                        {
                                            myProgress.Close();
                                            if (ret == 0)
                                            {
                                                addTuneBackground();
                                            }
                                            else
                                            {
                                                if (language == "EN")
                                                    CustomMessageBox.Show(this, "Tune failed in create shape!");
                                                else
                                                    CustomMessageBox.Show(this, "微调失败!");
                                            }
                                        });
                                    });
                                }));
                                myProgress.ShowDialog();
                                break;
                            case MessageBoxResult.No:
                                break;
                        }
                    }

                    // Closes a dialog that is still active; when the user answered No, the dialog
                    // was never shown.
                    if (myProgress.IsActive) myProgress.Close();
                    // Port state is refreshed after any outcome, once the dialog has returned.
                    DeployViewModel.GetInstance().RefreshPanelPortState(PanelLayerList);
                }
            }
            else
            {
                if(language == "EN")
                    CustomMessageBox.Show(this, "There is no connection to a valid server!");
                else
                    CustomMessageBox.Show(this, "未连接有效服务!");
            }
        }
        #endregion
        #region Setup开始创建艺术墙

        /// <summary>
        /// Handles the Setup button, the mirror of TuneClick. With no panels it is still allowed
        /// while in SETUP, so that setup mode can be left.
        /// </summary>
        private void SetupClick(object sender, MouseButtonEventArgs e)
        {
            int ret = -1;
            if (DeployViewModel.GetInstance().ActiveServer != null)
            {
                // An empty design is refused unless the action is to leave SETUP.
                if (PanelLayerList.Count == 0 && DeployViewModel.GetInstance().DeployState != SOLLAVIK_DEPLOY_STATE.SETUP)
                {
                    if(language == "EN")
                        CustomMessageBox.Show(this, "No valid design was found!");
                    else
                        CustomMessageBox.Show(this, "无有效设计样式!");
                }
                else
                {
                    myProgress = new MyProgressBar();

                    // From NOT_CREATE the shape is created in setup mode. The canvas keeps its
                    // grid, since no tune image was added.
                    if (DeployViewModel.GetInstance().DeployState == SOLLAVIK_DEPLOY_STATE.NOT_CREATE)
                    {
                        string name = _selectPanelInfo.ArtWallTitle;
                        DeployViewModel.GetInstance().GenerateNonDuplicateShapeName(0, ref name, DeployViewModel.GetInstance().ActiveServer._videoWall.getShapeList());
                        if (name != _selectPanelInfo.ArtWallTitle) _selectPanelInfo.ArtWallTitle = name;

                        ret = DeployViewModel.GetInstance().ClearDeploySlot();
                        if (ret != 0) return;
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate ()
                        {
                            Task.Run(() =>
                            {
                                // Setup runs on the task; a nonzero result shows the failure
                                // message on the UI thread.
                                ret = DeployViewModel.GetInstance().Setup(_selectPanelInfo.ArtWallTitle, PanelLayerList, (int)_canvas.Width, (int)_canvas.Height);
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    WorkingArea.SelectedItems.Clear();
                                    myProgress.Close();
                                    if (ret != 0)
                                    {
                                        if (language == "EN")
                                            CustomMessageBox.Show(this, "Setup failed in create shape!");
                                        else
                                            CustomMessageBox.Show(this, "创建艺术墙失败!");
                                    }
                                    
                                });
                            });
                        }));
                        myProgress.ShowDialog();
                    }
                    else if (DeployViewModel.GetInstance().DeployState == SOLLAVIK_DEPLOY_STATE.TUNE)
                    {
                        string info, title;
                        if (language == "EN")
                        {
                            info = "Are you sure to switch to setup mode?";
                            title = "Switch to setup mode";
                        }
                        else
                        {
                            info = "确认切换到创建模式?";
                            title = "切换模式";
                        }
                        // Switching from TUNE deletes the tune shape and creates it again in setup
                        // mode.
                        var msg = CustomMessageBox.Show(this, info, title, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                        switch (msg)
                        {
                            case MessageBoxResult.Yes:
                                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate ()
                                {
                                    Task.Run(() =>
                                    {
                                        // Delete comes before Setup; on success the tune image is
                                        // removed and the grid canvas comes back.
                                        DeployViewModel.GetInstance().deleteArtWall(DeployViewModel.GetInstance().currentShapeName);
                                        ret = DeployViewModel.GetInstance().Setup(_selectPanelInfo.ArtWallTitle, PanelLayerList, (int)_canvas.Width, (int)_canvas.Height);
                                        Application.Current.Dispatcher.Invoke(() =>
                                        {
                                            myProgress.Close();
                                            if (ret == 0)
                                            {
                                                removeTuneBackground();
                                            }
                                            else
                                            {
                                                if (language == "EN")
                                                    CustomMessageBox.Show(this, "Setup failed in create shape!");
                                                else
                                                    CustomMessageBox.Show(this, "创建艺术墙失败!");
                                            }
                                        });
                                    });
                                }));
                                myProgress.ShowDialog();
                                break;
                            case MessageBoxResult.No:
                                break;
                        }
                    }
                    else if(DeployViewModel.GetInstance().DeployState == SOLLAVIK_DEPLOY_STATE.SETUP)
                    {
                        string info, title;
                        if (language == "EN")
                        {
                            info = "Are you sure you want to exit setup mode?";
                            title = "Exit setup mode";
                        }
                        else
                        {
                            info = "确认退出创建模式?";
                            title = "退出模式";
                        }
                        // Leaving setup mode destroys the current shape on the server.
                        var msg = CustomMessageBox.Show(this, info, title, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                        switch (msg)
                        {
                            case MessageBoxResult.Yes:
                                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                                {
                                    Task.Run(() =>
                                    {
                                        // Destroys the shape, goes back to NOT_CREATE and restores
                                        // the wall list. No background change is needed, since
                                        // setup mode keeps the grid.
                                        DeployViewModel.GetInstance().destroyArtWall(DeployViewModel.GetInstance().currentShapeName);
                                        DeployViewModel.GetInstance().DeployState = SOLLAVIK_DEPLOY_STATE.NOT_CREATE;
                                        DeployViewModel.GetInstance().RestoreWallList();
                                        Application.Current.Dispatcher.Invoke(() => { myProgress.Close(); });
                                    });
                                }));
                                myProgress.ShowDialog();
                                break;
                            case MessageBoxResult.No:
                                break;
                        }
                    }

                    // Same cleanup as in TuneClick: close a dialog still open, then refresh the
                    // port state.
                    if (myProgress.IsActive) myProgress.Close();
                    DeployViewModel.GetInstance().RefreshPanelPortState(PanelLayerList);
                }
            }
            else
            {
                if(language == "EN")
                    CustomMessageBox.Show(this, "There is no connection to a valid server!");
                else
                    CustomMessageBox.Show(this, "未连接有效服务!");
            }
        }
        #endregion
        /// <summary>
        /// Replaces the grid canvas with a tune background image. The body runs through
        /// Dispatcher.Invoke, so this may be called from any thread.
        /// </summary>
        private void addTuneBackground()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // If the tune image is already shown, it is not added a second time.
                if (!WorkingArea.Items.Contains(_tuneImage))
                {
                    double width = 0, height = 0;
                    double ratioWidthMin = int.MaxValue, ratioHeightMin = int.MaxValue;
                    // Without panels no ratio exists, so nothing is added and the grid canvas
                    // stays.
                    if (PanelLayerList.Count > 0)
                    {
                        //遍历找到最小分辨率与物理尺寸比值的方向
                        foreach (ICanvasItem panel in PanelLayerList)
                        {
                            if (panel.GetType().Equals(typeof(VWPanel)))
                            {
                                VWPanel vwPanel = (VWPanel)panel;
                                // Pixels per physical unit on each axis, keeping the smallest.
                                // Panels of 1920 × 1080 px on 960 × 540 (ratio 2) and on 1280 ×
                                // 720 (ratio 1.5) give 1.5 on both axes, so the image measures the
                                // maximum input size divided by 1.5.
                                double ratio_w = vwPanel.Horizontal / vwPanel.Width;
                                ratioWidthMin = (ratio_w < ratioWidthMin ? ratio_w : ratioWidthMin);
                                double ratio_h = vwPanel.Vertical / vwPanel.Height;
                                ratioHeightMin = (ratio_h < ratioHeightMin ? ratio_h : ratioHeightMin);
                            }
                        }
                        //依据分辨率与物理尺寸比值最小的方向，计算真实背景图尺寸（用此尺寸的目的是为了防止设置背景的时候，图片不可见）
                        get8KpicSizeByRatio(ref width, ref height, ratioWidthMin, ratioHeightMin);

                        // The image starts at the canvas origin.
                        _tuneImage = new VWCanvas(0, 0, width, height, "")
                        {
                            Angle = 0,
                            BorderThickness = new Thickness(0),
                            Background = LoadImageResource("TuneBackground.jpg")
                        };
                        AddPreviewToCanvas(_tuneImage, -1);
                        // The grid canvas is taken off, so only the tune image lies behind the
                        // panels; removeTuneBackground puts it back.
                        WorkingArea.Items.Remove(_canvas);
                    }
                }
            });
            
        }

        /// <summary>
        /// Reverses addTuneBackground. The canvas is added again only when the tune image was
        /// present, so it never appears twice.
        /// </summary>
        public void removeTuneBackground()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (WorkingArea.Items.Contains(_tuneImage))
                {
                    WorkingArea.Items.Remove(_tuneImage);
                    AddPreviewToCanvas(_canvas, -3);
                }
            });
        }

        /// <summary>
        /// 同步本机服务状态，并连接
        /// </summary>
        private void syncRegisteredServer()
        {
            // Runs on the background thread started by Server_MouseDown, with UI work going
            // through Dispatcher.Invoke. With no registered server it opens findServer; otherwise
            // the first registered server is connected (its CONNECTED event reaches
            // DeployViewModel) and its address goes into the icon tooltip.
            List<ServerInfo> regServerInfo = VideoWallAPP.getInstance().getRegisteredServerInfo();
            if (regServerInfo.Count == 0)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    findServer findServer = new findServer(this);
                    findServer.ShowDialog();
                });
            }

            else
            {
                ServerList Servers = VideoWallAPP.getInstance().getServerList();
                // connect runs on this background thread, and only the tooltip update goes through
                // the dispatcher.
                Servers.getServerByName(regServerInfo[0].Name).connect();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    ServerIcon.ToolTip = GetUIlanguage()=="EN"?"Connected to "+regServerInfo[0].IpAddress+"\nDouble click to disconnect":"已连接至" + regServerInfo[0].IpAddress + "\n双击断开连接";
                });
            }
        }

        /// <summary>
        /// Destroys the SDK singleton. Window_Closing calls it after leaving tune mode and setting
        /// IsClosed.
        /// </summary>
        public void closeSDK()
        {
            VideoWallAPP.getInstance().Destroy();
        }
        /// <summary>
        /// Returns "EN" or "CN" for windows that build their own messages.
        /// </summary>
        public String GetUIlanguage()
        {
            return language;
        }
        /// <summary>
        /// The window always starts in English: dictionary, language field and thread cultures.
        /// </summary>
        private void LanguageChangeInit()
        {
            language = "EN";
            change("EN");
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("EN");
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("EN", true);
        }
        /// <summary>
        /// Toggles between EN and CN. Any other value leaves everything unchanged. The culture
        /// change applies to the calling thread, which is the UI thread.
        /// </summary>
        public void doChangeLanguage()
        {
            if (language == "CN")
            {
                language = "EN";
                change("EN");
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("EN");
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("EN", true);
            }
            else if (language == "EN")
            {
                language = "CN";
                change("CN");
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("zh-CN");
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("zh-CN", true);
            }
        }

        /// <summary>
        /// Swaps the language dictionary among the application's merged dictionaries. It loads
        /// Language/&lt;name&gt;.xaml from the application assembly, adds it if it is not merged
        /// yet, and then removes the other language dictionaries. Since adding comes first, keys
        /// resolve at every step.
        /// </summary>
        private void change(string resourceName)
        {
            //获取资源文件    
            var rs = new ResourceDictionary() { Source = new Uri("pack://application:,,,/Art Video Wall;component/Language/" + resourceName + ".xaml") };
            // Language dictionaries are recognised by "Language" in their source path. The matches
            // are copied into a list, so removing them from the merged dictionaries does not
            // disturb the loop below.
            var originalResources = Application.Current.Resources.MergedDictionaries.Where(x => x.Source.OriginalString.Contains("Language")).ToList();

            //判断替换资源文件    
            if (!originalResources.Exists(x => x.Source.OriginalString.Contains(resourceName)))
            {
                //如果不存在，则将语言资源加载到Application.Current.Resources中   
                Application.Current.Resources.MergedDictionaries.Add(rs);
            }

            //移除原来的资源文件，重要！否则无法正确加载其他语言资源，即无法去掉上一种语言资源   
            for (int i = originalResources.Count() - 1; i >= 0; i--)
            {
                var rd = originalResources[i];
                // Full source strings are compared, so the dictionary just chosen stays and every
                // other language dictionary is removed.
                if (rd.Source.OriginalString != rs.Source.OriginalString)
                {
                    Application.Current.Resources.MergedDictionaries.Remove(rd);
                }
            }
        }
        /// <summary>
        /// Ribbon handler: toggles the language and passes the new value to the deploy view model
        /// so its tip texts follow.
        /// </summary>
        public void SwitchLanguage(object sender, System.Windows.RoutedEventArgs e)
        {
            doChangeLanguage();
            deployViewModel.toggleTipLanguage(language);
        }
    }
}
