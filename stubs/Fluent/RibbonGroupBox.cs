// Stand-in for RibbonGroupBox of the outside Fluent ribbon library, written from the designer's XAML.
using System.Windows;
using System.Windows.Controls;

namespace Fluent
{
    /// <summary>A group on a ribbon tab: its one child above its Header (look in Themes/Generic.xaml).</summary>
    public class RibbonGroupBox : HeaderedContentControl
    {
        static RibbonGroupBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RibbonGroupBox), new FrameworkPropertyMetadata(typeof(RibbonGroupBox)));
        }
    }
}
