using System.Windows;
using System.Windows.Media;
using Undefined.DesignerCanvas;

namespace VideoWallDesigner
{
    /// <summary>
    /// A non-panel item of the designer canvas: the grid canvas (the wall), the four reference
    /// markers ("Black", "Blue", "Red", "Green") and the preview and tune overlays. Its look comes
    /// from the VWCanvas DataTemplate in App.xaml. A plain CLR object, since deploy threads read
    /// it.
    /// </summary>
    public class VWCanvas : CanvasItem
    {
        private Thickness _BorderThickness;
        private Brush _Background;
        // Only the markers take hits (AddReferenceCoordinateToCanvas turns it on); the grid
        // canvas and overlays must leave clicks to the background.
        private bool _IsHitTestVisible = false;
        private bool _IsEnable = true;

        public VWCanvas(double left, double top, double width, double height, string description)
            : base(left, top, width, height)
        {
            Description = description;
        }

        /// <summary>
        /// Marker name, saved with the solution; empty for the canvas and overlays.
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// A marker is enabled while it is on the canvas; markers start enabled.
        /// </summary>
        public bool IsEnable
        {
            get { return _IsEnable; }
            set { _IsEnable = value; OnPropertyChanged(); }
        }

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

        /// <summary>
        /// Resizes the wall.
        /// </summary>
        public void ResetSize(double width, double height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Moves a marker so that Left and Top equal x and y.
        /// </summary>
        public void ResetReferenceCoordinate(double x, double y)
        {
            Left = x;
            Top = y;
        }
    }
}
