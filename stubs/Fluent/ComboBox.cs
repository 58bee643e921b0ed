// Stand-in for ComboBox of the outside Fluent ribbon library, written from the designer's XAML.
using System.Windows;

namespace Fluent
{
    /// <summary>A combo box with its Header shown to the left of it (look in Themes/Generic.xaml).</summary>
    public class ComboBox : System.Windows.Controls.ComboBox
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof(Header), typeof(object), typeof(ComboBox), new PropertyMetadata(null));

        static ComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ComboBox), new FrameworkPropertyMetadata(typeof(ComboBox)));
        }

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }
    }
}
