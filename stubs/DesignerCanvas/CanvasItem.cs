// Stand-in for CanvasItem of the outside DesignerCanvas library (namespace Undefined.DesignerCanvas),
// written from the designer's calls.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Undefined.DesignerCanvas
{
    /// <summary>
    /// Plain CLR canvas item (not a DependencyObject, so it can be read on worker threads) that
    /// notifies every change. A change of place, size or angle also notifies Bounds.
    /// </summary>
    public class CanvasItem : ICanvasItem
    {
        private double left, top, width, height, angle;
        private int layer;

        public event PropertyChangedEventHandler PropertyChanged;

        public CanvasItem(double left, double top, double width, double height)
        {
            this.left = left;
            this.top = top;
            this.width = width;
            this.height = height;
        }

        public double Left
        {
            get { return left; }
            set { left = value; OnPropertyChanged(); OnPropertyChanged(nameof(Bounds)); }
        }

        public double Top
        {
            get { return top; }
            set { top = value; OnPropertyChanged(); OnPropertyChanged(nameof(Bounds)); }
        }

        public double Width
        {
            get { return width; }
            set { width = value; OnPropertyChanged(); OnPropertyChanged(nameof(Bounds)); }
        }

        public double Height
        {
            get { return height; }
            set { height = value; OnPropertyChanged(); OnPropertyChanged(nameof(Bounds)); }
        }

        /// <summary>Degrees, clockwise about the centre.</summary>
        public double Angle
        {
            get { return angle; }
            set { angle = value; OnPropertyChanged(); OnPropertyChanged(nameof(Bounds)); }
        }

        public int Layer
        {
            get { return layer; }
            set { layer = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Axis-aligned box of the item rotated by Angle about its centre. At 0° it is
        /// (Left, Top, Width, Height); at 90° a 100×50 item at 0,0 gives (25, -25, 50, 100).
        /// </summary>
        public Rect Bounds
        {
            get
            {
                var rad = angle * Math.PI / 180;
                // Rounded so that quarter turns give exact boxes (cos 90° is 6e-17, not 0).
                var cos = Math.Round(Math.Abs(Math.Cos(rad)), 15);
                var sin = Math.Round(Math.Abs(Math.Sin(rad)), 15);
                var halfW = (width * cos + height * sin) / 2;
                var halfH = (width * sin + height * cos) / 2;
                var cx = left + width / 2;
                var cy = top + height / 2;
                return new Rect(cx - halfW, cy - halfH, halfW * 2, halfH * 2);
            }
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
