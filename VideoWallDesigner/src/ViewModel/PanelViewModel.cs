using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Undefined.DesignerCanvas;

namespace VideoWallDesigner.ViewModel
{
    /// <summary>
    /// View model for one wall panel. Position is held twice: OffsetX/OffsetY in wall coordinates,
    /// and RelativeX/RelativeY measured from the reference chosen by ReferenceCoordinateIndex.
    /// Index 0 and any unknown index mean the wall itself. Indexes 1 to 4 mean the black, blue, red
    /// and green stream points, and each counts only while its State is non-zero.
    /// </summary>
    public class PanelViewModel : INotifyPropertyChanged
    {
        /// <summary>
		/// Initializes a new instance of the PanelViewModel class.
		/// </summary>
        public PanelViewModel()
        {
        }

        private int _ID;
        private double _Width;
        private double _Height;
        private double _Left;
        private double _Top;
        private double _Right;
        private double _Bottom;
        private int _Horizontal;
        private int _Vertical;
        private int _Dpi;
        private double _OffsetX;
        private double _OffsetY;
        private double _CenterOffsetX;
        private double _CenterOffsetY;
        private double _CursorOffsetX;
        private double _CursorOffsetY;

        private double _RelativeX;
        private double _RelativeY;

        private double _Rotate;
        private List<ICanvasItem> copyTempList = new List<ICanvasItem>();
        private List<ICanvasItem> pasteTempList = new List<ICanvasItem>();
        private string _ArtWallTitle;

        private double _BlackX;
        private double _BlackY;
        private double _BlueX;
        private double _BlueY;
        private double _RedX;
        private double _RedY;
        private double _GreenX;
        private double _GreenY;

        private int _blackState;
        private int _blueState;
        private int _redState;
        private int _greenState;

        /// <summary>
        /// when this value changed, coordinates changes
        /// first record it for coordinates calculation , then raise property changed
        /// </summary>
        private int _referenceCoordinateIndex = 0;
        public int ReferenceCoordinateIndex
        {
            get { return _referenceCoordinateIndex; }
            set
            {
                _referenceCoordinateIndex = value;
                RaisePropertyChanged("ReferenceCoordinateIndex");
                // This runs after the change is raised, so listeners see the new index before
                // RelativeX/RelativeY are recomputed. Recomputing goes through the
                // RelativeX/RelativeY setters, which write OffsetX/OffsetY back. Because the
                // relative value was just derived from the same offset and reference, the offset
                // keeps its value, but change events for it are still raised.
                CalculateRelativeCoordinates(_referenceCoordinateIndex);
            }
        }

        public int ID //binding from property window
        {
            get { return _ID; }
            set
            {
                _ID = value;
                RaisePropertyChanged("ID");
            }
        }
        public double Width//binding from property window
        {
            get { return _Width; }
            set
            {
                _Width = value;
                RaisePropertyChanged("Width");
            }
        }
        public double Height//binding from property window
        {
            get { return _Height; }
            set
            {
                _Height = value;
                RaisePropertyChanged("Height");
            }
        }
        public double Left//binding from property window
        {
            get { return _Left; }
            set
            {
                _Left = value;
                RaisePropertyChanged("Left");
            }
        }
        public double Top//binding from property window
        {
            get { return _Top; }
            set
            {
                _Top = value;
                RaisePropertyChanged("Top");
            }
        }
        public double Right//binding from property window
        {
            get { return _Right; }
            set
            {
                _Right = value;
                RaisePropertyChanged("Right");
            }
        }
        public double Bottom//binding from property window
        {
            get { return _Bottom; }
            set
            {
                _Bottom = value;
                RaisePropertyChanged("Bottom");
            }
        }
        public int Horizontal//binding from property window
        {
            get { return _Horizontal; }
            set
            {
                _Horizontal = value;
                RaisePropertyChanged("Horizontal");
            }
        }
        public int Vertical//binding from property window
        {
            get { return _Vertical; }
            set
            {
                _Vertical = value;
                RaisePropertyChanged("Vertical");
            }
        }
        public int Dpi//binding from property window
        {
            get { return _Dpi; }
            set
            {
                _Dpi = value;
                RaisePropertyChanged("Dpi");
            }
        }
        public double OffsetX//binding from property window
        {
            get { return _OffsetX; }
            set
            {
                _OffsetX = value;
                RaisePropertyChanged("OffsetX");
            }
        }
        public double OffsetY//binding from property window
        {
            get { return _OffsetY; }
            set
            {
                _OffsetY = value;
                RaisePropertyChanged("OffsetY");
            }
        }
        public double CenterOffsetX//binding from property window
        {
            get { return _CenterOffsetX; }
            set
            {
                _CenterOffsetX = value;
                RaisePropertyChanged("CenterOffsetX");
            }
        }
        public double CenterOffsetY//binding from property window
        {
            get { return _CenterOffsetY; }
            set
            {
                _CenterOffsetY = value;
                RaisePropertyChanged("CenterOffsetY");
            }
        }
        public double CursorOffsetX//binding from property window
        {
            get { return _CursorOffsetX; }
            set
            {
                _CursorOffsetX = value;
                RaisePropertyChanged("CursorOffsetX");
            }
        }
        public double CursorOffsetY//binding from property window
        {
            get { return _CursorOffsetY; }
            set
            {
                _CursorOffsetY = value;
                RaisePropertyChanged("CursorOffsetY");
            }
        }
        public double Rotate//binding from property window
        {
            get { return _Rotate; }
            set
            {
                _Rotate = value;
                RaisePropertyChanged("Rotate");
            }
        }
        public List<ICanvasItem> CopyTempList
        {
            // Both temp lists start out as empty lists. A setter can replace them with any value,
            // including null.
            get { return copyTempList; }
            set
            {
                copyTempList = value;
                RaisePropertyChanged("CopyTempList");
            }
        }

        public List<ICanvasItem> PasteTempList
        {
            get { return pasteTempList; }
            // Unlike CopyTempList, replacing this list raises no change notification.
            set { pasteTempList = value; }
        }

        public string ArtWallTitle
        {
            get { return _ArtWallTitle; }
            set
            {
                _ArtWallTitle = value;
                RaisePropertyChanged("ArtWallTitle");
            }
        }

        public double BlackX//binding from property window
        {
            get { return _BlackX; }
            set
            {
                _BlackX = value;
                RaisePropertyChanged("BlackX");
            }
        }
        public double BlackY//binding from property window
        {
            get { return _BlackY; }
            set
            {
                _BlackY = value;
                RaisePropertyChanged("BlackY");
            }
        }
        public double BlueX//binding from property window
        {
            get { return _BlueX; }
            set
            {
                _BlueX = value;
                RaisePropertyChanged("BlueX");
            }
        }
        public double BlueY//binding from property window
        {
            get { return _BlueY; }
            set
            {
                _BlueY = value;
                RaisePropertyChanged("BlueY");
            }
        }

        public double RedX//binding from property window
        {
            get { return _RedX; }
            set
            {
                _RedX = value;
                RaisePropertyChanged("RedX");
            }
        }
        public double RedY//binding from property window
        {
            get { return _RedY; }
            set
            {
                _RedY = value;
                RaisePropertyChanged("RedY");
            }
        }
        public double GreenX//binding from property window
        {
            get { return _GreenX; }
            set
            {
                _GreenX = value;
                RaisePropertyChanged("GreenX");
            }
        }
        public double GreenY//binding from property window
        {
            get { return _GreenY; }
            set
            {
                _GreenY = value;
                RaisePropertyChanged("GreenY");
            }
        }

        public int BlackState //binding from property window
        {
            get { return _blackState; }
            set
            {
                _blackState = value;
                RaisePropertyChanged("BlackState");
            }
        }
        public int BlueState //binding from property window
        {
            get { return _blueState; }
            set
            {
                _blueState = value;
                RaisePropertyChanged("BlueState");
            }
        }
        public int RedState //binding from property window
        {
            get { return _redState; }
            set
            {
                _redState = value;
                RaisePropertyChanged("RedState");
            }
        }
        public int GreenState //binding from property window
        {
            get { return _greenState; }
            set
            {
                _greenState = value;
                RaisePropertyChanged("GreenState");
            }
        }


        /// <summary>
        /// when this value changed ,it maens x coordinates relate to current reference changed 
        /// so you should reset offsetx by x , and we should recalculate centeroffsetx 
        /// </summary>
        public double RelativeX//binding from property window
        {
            get { return _RelativeX; }
            set
            {
                _RelativeX = value;
                RaisePropertyChanged("RelativeX");

                // This must follow the assignment above, because the reset reads the new relative
                // value together with the current ReferenceCoordinateIndex.
                ResetOffsetXByRelativeCoordinates(_RelativeX);
            }
        }

        /// <summary>
        /// when this value changed ,it maens Y coordinates relate to current reference changed 
        /// so you should reset offsetY by Y , and we should recalculate centeroffsetY 
        /// </summary>
        public double RelativeY//binding from property window
        {
            get { return _RelativeY; }
            set
            {
                _RelativeY = value;
                RaisePropertyChanged("RelativeY");

                // Same ordering rule as RelativeX, for the Y axis.
                ResetOffsetYByRelativeCoordinates(_RelativeY);
            }
        }


        /// <summary>
        /// get real left value of panel 
        /// </summary>
        /// <returns></returns>
        public double LeftBeforeRotation()
        {
            double offsetx = this.OffsetX;
            double angle = this.Rotate;
            double Pi = Math.PI;
            // Rotate is in degrees and is converted to radians here. The formula treats OffsetX as
            // the left edge with the half-width and half-height rotated by the angle. Example:
            // Width 200, Height 100 and Rotate 0 give OffsetX. At Rotate 90 the result is OffsetX
            // + 0 - 50 - 100, which is OffsetX - 150.
            return offsetx + this.Width / 2 * Math.Cos(Pi / 180 * angle) - this.Height / 2 * Math.Sin((Pi / 180) * angle) - this.Width / 2;
        }

        /// <summary>
        /// get real top value of panel 
        /// </summary>
        /// <returns></returns>
        public double TopBeforeRotation()
        {
            double offsety = this.OffsetY;
            double angle = this.Rotate;
            double Pi = Math.PI;
            // Pairs with LeftBeforeRotation, using sine for the width term and cosine for the
            // height term. Example: Width 200, Height 100 and Rotate 90 give OffsetY + 100 + 0 -
            // 50, which is OffsetY + 50. At Rotate 0 the result is OffsetY.
            return offsety + this.Width / 2 * Math.Sin(Pi / 180 * angle) + this.Height / 2 * Math.Cos((Pi / 180) * angle) - this.Height / 2;
        }

        /// <summary>
        /// current reference coordinates changed ,so the offsetX and offsetY should be recalculate
        /// </summary>
        /// <param name="CoordinatesIndex"></param>
        public void CalculateRelativeCoordinates(int CoordinatesIndex)
        {
            // For streams 1 to 4 the relative position is the wall offset minus that stream's
            // point. Example: OffsetX 500, BlueX 120 and BlueState 1 give RelativeX 380 at index
            // 2. If the chosen stream's State is 0, RelativeX and RelativeY keep whatever values
            // they had before.
            switch (CoordinatesIndex)
            {
                case 0: // main art video wall coordinates
                    this.RelativeX = this.OffsetX;
                    this.RelativeY = this.OffsetY;
                    break;
                case 1: // black stream coordinates
                    if (this.BlackState != 0)
                    {
                        this.RelativeX = this.OffsetX - this.BlackX;
                        this.RelativeY = this.OffsetY - this.BlackY;
                    }
                    break;
                case 2: // blue stream coordinates
                    if (this.BlueState != 0)
                    {
                        this.RelativeX = this.OffsetX - this.BlueX;
                        this.RelativeY = this.OffsetY - this.BlueY;
                    }
                    break;
                case 3: // red stream coordinates
                    if (this.RedState != 0)
                    {
                        this.RelativeX = this.OffsetX - this.RedX;
                        this.RelativeY = this.OffsetY - this.RedY;
                    }
                    break;
                case 4: // green stream coordinates
                    if (this.GreenState != 0)
                    {
                        this.RelativeX = this.OffsetX - this.GreenX;
                        this.RelativeY = this.OffsetY - this.GreenY;
                    }
                    break;
                default:
                    this.RelativeX = this.OffsetX;
                    this.RelativeY = this.OffsetY;
                    break;
            }
        }

        /// <summary>
        /// relative coordinates changed
        /// </summary>
        /// <param name="X"></param>
        public void ResetOffsetXByRelativeCoordinates(double X)
        {
            // This is the inverse of CalculateRelativeCoordinates. With index 2, BlueX 120 and a
            // new RelativeX of 400, OffsetX becomes 520. If the chosen stream's State is 0,
            // OffsetX is left unchanged, so editing RelativeX does not move the panel.
            switch (ReferenceCoordinateIndex)
            {
                case 0: // main art video wall coordinates
                    this.OffsetX = X;
                    break;
                case 1: // black stream coordinates
                    if (this.BlackState != 0)
                    {
                        this.OffsetX = X + this.BlackX;
                    }
                    break;
                case 2: // blue stream coordinates
                    if (this.BlueState != 0)
                    {
                        this.OffsetX = X + this.BlueX;
                    }
                    break;
                case 3: // red stream coordinates
                    if (this.RedState != 0)
                    {
                        this.OffsetX = X + this.RedX;
                    }
                    break;
                case 4: // green stream coordinates
                    if (this.GreenState != 0)
                    {
                        this.OffsetX = X + this.GreenX;
                    }
                    break;
                default:
                    this.OffsetX = X;
                    break;
            }
        }


        /// <summary>
        /// relative coordinates changed
        /// </summary>
        /// <param name="Y"></param>
        public void ResetOffsetYByRelativeCoordinates(double Y)
        {
            // Same rule as the X version, using the Y point of the chosen stream.
            switch (ReferenceCoordinateIndex)
            {
                case 0: // main art video wall coordinates
                    this.OffsetY = Y;
                    break;
                case 1: // black stream coordinates
                    if (this.BlackState != 0)
                    {
                        this.OffsetY = Y + this.BlackY;
                    }
                    break;
                case 2: // blue stream coordinates
                    if (this.BlueState != 0)
                    {
                        this.OffsetY = Y + this.BlueY;
                    }
                    break;
                case 3: // red stream coordinates
                    if (this.RedState != 0)
                    {
                        this.OffsetY = Y + this.RedY;
                    }
                    break;
                case 4: // green stream coordinates
                    if (this.GreenState != 0)
                    {
                        this.OffsetY = Y + this.GreenY;
                    }
                    break;
                default:
                    this.OffsetY = Y;
                    break;
            }
        }


        /// <summary>
        /// attention , some coordinates has zero value ! like all coordinates, art video wall screen
        /// </summary>
        /// <returns></returns>
        public double GetCurrentReferenceCoordinateX()
        {
            // A result of 0 can mean the wall frame, an unknown index, a stream whose State is 0,
            // or a stream point that really is at 0. Callers cannot tell these apart from the
            // value alone.
            double coordinateX = 0;
            switch (ReferenceCoordinateIndex)
            {
                case 0: // main art video wall coordinates
                    coordinateX = 0;
                    break;
                case 1: // black stream coordinates
                    if (this.BlackState != 0)
                    {
                        coordinateX = this.BlackX;
                    }
                    break;
                case 2: // blue stream coordinates
                    if (this.BlueState != 0)
                    {
                        coordinateX = this.BlueX;
                    }
                    break;
                case 3: // red stream coordinates
                    if (this.RedState != 0)
                    {
                        coordinateX = this.RedX;
                    }
                    break;
                case 4: // green stream coordinates
                    if (this.GreenState != 0)
                    {
                        coordinateX = this.GreenX;
                    }
                    break;
                default:
                    coordinateX = 0;
                    break;
            }
            return coordinateX;
        }

        /// <summary>
        /// attention , some coordinates has zero value like all coordinates , art video wall screen
        /// </summary>
        /// <returns></returns>
        public double GetCurrentReferenceCoordinateY()
        {
            double coordinateY = 0;
            switch (ReferenceCoordinateIndex)
            {
                case 0: // main art video wall coordinates
                    coordinateY = 0;
                    break;
                case 1: // black stream coordinates
                    if (this.BlackState != 0)
                    {
                        coordinateY = this.BlackY;
                    }
                    break;
                case 2: // blue stream coordinates
                    if (this.BlueState != 0)
                    {
                        coordinateY = this.BlueY;
                    }
                    break;
                case 3: // red stream coordinates
                    if (this.RedState != 0)
                    {
                        coordinateY = this.RedY;
                    }
                    break;
                case 4: // green stream coordinates
                    if (this.GreenState != 0)
                    {
                        coordinateY = this.GreenY;
                    }
                    break;
                default:
                    coordinateY = 0;
                    break;
            }
            return coordinateY;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propertyName)
        {
            // The handler is copied to a local so that a subscriber removed between the null check
            // and the call cannot make the call throw.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }

        }

        /// <summary>
        /// 找到panel下一个合适的ID，比如现在的panel个数是10个，那就在1-9里找空的ID，如果没找到，就id=10
        /// </summary>
        /// <returns></returns>
        public int getNextPanelID()
        {
            // Assumes the application's main window is a MainWindow. Otherwise mw is null and the
            // next line throws.
            MainWindow mw = System.Windows.Application.Current.MainWindow as MainWindow;
            // This counts every item on the canvas, not only panels, so it sets both the search
            // range and the fallback ID.
            int number = mw.WorkingArea.Items.Count;
            // An empty canvas always gets ID 1.
            if (number > 0)
            {
                int[] usedIds = new int[number];
                for (int i = 0; i < number; i++)
                {
                    usedIds[i] = 0;
                }
                foreach (ICanvasItem item in mw.WorkingArea.Items)
                {
                    // An exact type match, so items of types derived from VWPanel are not counted
                    // as using an ID.
                    if (item.GetType().Equals(typeof(VWPanel)))
                    {
                        VWPanel itemX = item as VWPanel;
                        // Each ID is used directly as an index into the array. IDs of number or
                        // more lie beyond the search below and are skipped. Slot 0 is never
                        // checked, so a panel with ID 0 reserves nothing.
                        if (itemX.ID < number)
                            usedIds[itemX.ID] = itemX.ID;
                    }
                }
                // Only IDs 1 to number-1 are searched. Example: with 10 items and panels numbered
                // 1, 2 and 4, the result is 3. If 1 to 9 are all taken, the result is 10.
                for (int i = 1; i < number; i++)
                {
                    if (usedIds[i] == 0)
                    {
                        return i;
                    }
                }
                return number;
            }

            return 1;
        }


        /// <summary>
        /// draws the text on a light blue background
        /// </summary>
        /// <param name="textString">文字</param>
        /// <param name="width"></param>
        /// <param name="height">文字高度</param>
        /// <returns></returns>
        public Drawing DrawMyText(string textString, double width, double height)
        {
            DrawingGroup Group = new DrawingGroup();
            // WPF font sizes are in 1/96-inch units, so the text height scales with the panel
            // height. Example: height 370 gives size 96, and height 185 gives size 48. The width
            // only sizes the background, so long text is neither scaled nor clipped to it.
            double FontSize = (height * 96) / 370;

            //在DrawingGroup里面嵌套DrawingContext
            using (DrawingContext Context = Group.Open())
            {
                // The culture is fixed rather than taken from the machine, so labels are shaped
                // the same on every system. Text is built as geometry at (0,0), so it sits at the
                // top-left of the background. The background is LightBlue at alpha 127, about half
                // transparent, with corner radius 0.
                FormattedText FText = new FormattedText(textString,
                    System.Globalization.CultureInfo.GetCultureInfo("en-us"),
                    FlowDirection.LeftToRight, new Typeface("Verdana"),
                    FontSize, Brushes.Black);

                //Convert string to geometry
                Geometry Geometry = FText.BuildGeometry(new Point(0, 0));


                //背景
                Context.DrawRoundedRectangle(new SolidColorBrush(Color.FromArgb(127, 173, 216, 230)),
                    null, new Rect(new Size(width, height)), 0, 0);
                //front
                Context.DrawGeometry(Brushes.Black, new Pen(Brushes.Black, 0.5), Geometry);

                // Returning inside the using block still disposes the DrawingContext before the
                // caller gets the group. That close is what commits the drawn content into the
                // group.
                return Group;

            }
        }
    }
}
