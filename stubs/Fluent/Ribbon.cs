// Stand-in for Ribbon of the outside Fluent ribbon library, written from the designer's XAML and
// code: tabs with their groups, quick-access items, and SelectedTabChanged.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Fluent
{
    /// <summary>
    /// A tab control whose children are RibbonTabItems. It shows the checked quick-access items
    /// in a row above the tab headers and the selected tab's groups below them, and raises
    /// SelectedTabChanged whenever the selected tab changes, by a click or by setting
    /// RibbonTabItem.IsSelected from code.
    /// </summary>
    public class Ribbon : TabControl
    {
        static Ribbon()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Ribbon), new FrameworkPropertyMetadata(typeof(Ribbon)));
        }

        public Ribbon()
        {
            QuickAccessItems = new ObservableCollection<QuickAccessMenuItem>();
        }

        public ObservableCollection<QuickAccessMenuItem> QuickAccessItems { get; }

        public event SelectionChangedEventHandler SelectedTabChanged;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            SelectedTabChanged?.Invoke(this, e);
        }
    }
}
