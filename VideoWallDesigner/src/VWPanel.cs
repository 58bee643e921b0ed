using System;
using System.Windows;
using System.Windows.Media;
using Undefined.DesignerCanvas;

namespace VideoWallDesigner
{
    /// <summary>
    /// One display panel on the designer canvas. Left/Top/Width/Height are in millimetres of the
    /// wall, Angle in degrees (clockwise about the centre). Its look comes from the VWPanel
    /// DataTemplate in App.xaml. A plain CLR object, since deploy threads read it.
    /// Callers test the exact type, so it is not to be subclassed.
    /// </summary>
    public class VWPanel : CanvasItem
    {
        private int _ID;
        private int _Horizontal;
        private int _Vertical;
        private int _Dpi;
        private int _ReferenceIndex;
        private Thickness _BorderThickness;
        private Brush _Background;
        private bool _IsHitTestVisible = true;
        private bool _CanResize = true;
        private string _MapInformation = string.Empty;

        public VWPanel(double left, double top, double width, double height)
            : base(left, top, width, height)
        {
        }

        /// <summary>
        /// Panel ID, also drawn into Background by PanelViewModel.DrawMyText.
        /// </summary>
        public int ID
        {
            get { return _ID; }
            set { _ID = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Resolution in pixels.
        /// </summary>
        public int Horizontal
        {
            get { return _Horizontal; }
            set { _Horizontal = value; OnPropertyChanged(); }
        }

        public int Vertical
        {
            get { return _Vertical; }
            set { _Vertical = value; OnPropertyChanged(); }
        }

        public int Dpi
        {
            get { return _Dpi; }
            set { _Dpi = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 0 = the wall, 1-4 = marker Black/Blue/Red/Green.
        /// </summary>
        public int ReferenceIndex
        {
            get { return _ReferenceIndex; }
            set { _ReferenceIndex = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The bezels in millimetres, drawn as the border.
        /// </summary>
        public Thickness BorderThickness
        {
            get { return _BorderThickness; }
            set { _BorderThickness = value; OnPropertyChanged(); }
        }

        public Brush Background
        {
            get { return _Background; }
            set { _Background = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Bound to the item container by the canvas.
        /// </summary>
        public bool IsHitTestVisible
        {
            get { return _IsHitTestVisible; }
            set { _IsHitTestVisible = value; OnPropertyChanged(); }
        }

        public bool CanResize
        {
            get { return _CanResize; }
            set { _CanResize = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Text of the mapped output port, empty while unmapped; set by changeMapInformation.
        /// </summary>
        public string MapInformation
        {
            get { return _MapInformation; }
            private set { _MapInformation = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 0 clears the mapping; n is the 1-based output port now mapped to this panel.
        /// </summary>
        public void changeMapInformation(int port)
        {
            MapInformation = port == 0 ? string.Empty : "Port " + port.ToString();
        }

        /// <summary>
        /// Left of the top-left corner after rotation; the inverse of
        /// PanelViewModel.LeftBeforeRotation.
        /// </summary>
        public double LeftAfterRotation()
        {
            double angle = Math.PI / 180 * Angle;
            return Left + Width / 2 - Width / 2 * Math.Cos(angle) + Height / 2 * Math.Sin(angle);
        }

        /// <summary>
        /// Top of the top-left corner after rotation; the inverse of
        /// PanelViewModel.TopBeforeRotation.
        /// </summary>
        public double TopAfterRotation()
        {
            double angle = Math.PI / 180 * Angle;
            return Top + Height / 2 - Width / 2 * Math.Sin(angle) - Height / 2 * Math.Cos(angle);
        }

        /// <summary>
        /// The point (x, y) rotated by Angle about the panel centre (clockwise, y down).
        /// </summary>
        public Point PointDoubleAfterRotation(double x, double y)
        {
            double angle = Math.PI / 180 * Angle;
            double centerX = Left + Width / 2;
            double centerY = Top + Height / 2;
            double dx = x - centerX;
            double dy = y - centerY;
            return new Point(centerX + dx * Math.Cos(angle) - dy * Math.Sin(angle),
                             centerY + dx * Math.Sin(angle) + dy * Math.Cos(angle));
        }

        /// <summary>
        /// PointDoubleAfterRotation truncated to whole units, for System.Drawing.
        /// </summary>
        public System.Drawing.Point PointIntAfterRotation(double x, double y)
        {
            Point point = PointDoubleAfterRotation(x, y);
            return new System.Drawing.Point((int)point.X, (int)point.Y);
        }
    }
}
