// Stand-in for ICanvasItem of the outside DesignerCanvas library (namespace Undefined.DesignerCanvas),
// written from the designer's calls.
using System.ComponentModel;
using System.Windows;

namespace Undefined.DesignerCanvas
{
    /// <summary>
    /// An item on the designer canvas, in canvas units. Angle is in degrees, clockwise about the
    /// item's centre. Bounds is the axis-aligned box of the rotated item.
    /// </summary>
    public interface ICanvasItem : INotifyPropertyChanged
    {
        double Left { get; set; }
        double Top { get; set; }
        double Width { get; set; }
        double Height { get; set; }
        double Angle { get; set; }
        Rect Bounds { get; }
        int Layer { get; set; }
    }
}
