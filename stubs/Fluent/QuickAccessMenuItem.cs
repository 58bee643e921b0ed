// Stand-in for QuickAccessMenuItem of the outside Fluent ribbon library, written from the
// designer's XAML.
using System.Windows;
using System.Windows.Controls;

namespace Fluent
{
    /// <summary>
    /// An entry of Ribbon.QuickAccessItems. Its content (a Fluent Button) shows in the
    /// quick-access row while IsChecked is true.
    /// </summary>
    public class QuickAccessMenuItem : ContentControl
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
            nameof(IsChecked), typeof(bool), typeof(QuickAccessMenuItem),
            new PropertyMetadata(false, (d, e) => ((UIElement)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        public QuickAccessMenuItem()
        {
            Visibility = Visibility.Collapsed;
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
    }
}
