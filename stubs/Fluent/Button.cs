// Stand-in for Button of the outside Fluent ribbon library, written from the designer's XAML.
using System.Windows;

namespace Fluent
{
    /// <summary>A push button that shows its Header as its content; Click is the Button's.</summary>
    public class Button : System.Windows.Controls.Button
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof(Header), typeof(object), typeof(Button),
            new PropertyMetadata(null, (d, e) => ((Button)d).Content = e.NewValue));

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }
    }
}
