/*
 * Plain data holder for one panel in a template: size, margins, pixel resolution, dpi, placement
 * offsets, rotation and a reference coordinate index, all as public fields.
 */
namespace VideoWallDesigner.Models
{
    public class panelInTemplate
    {
        public double Width;
        public double Height;
        public double Left, Top, Right, Bottom;
        public int Horizontal;
        public int Vertical;
        public int Dpi;

        public double OffsetX, OffsetY;
        public double CenterOffsetX, CenterOffsetY;
        public double CursorOffsetX, CursorOffsetY;

        public double RelativeX, RelativeY;
        public double Rotate;
        public double ReferenceCoordinateIndex;
        /// <summary>
        /// The defaults describe a 650 by 370 panel at 1920 by 1080 pixels and 76 dpi, offset 100
        /// on both axes. The center, cursor and relative offsets and the index stay at zero.
        /// </summary>
        public panelInTemplate()
        {
            Width = 650;
            Height = 370;
            Left = 1;
            Top = 1;
            Right = 1;
            Bottom = 1;
            Horizontal = 1920;
            Vertical = 1080;
            Dpi = 76;
            Rotate = 0; 
            OffsetX = 100 ;
            OffsetY  = 100;
            ReferenceCoordinateIndex = 0;
        }
    }
}
