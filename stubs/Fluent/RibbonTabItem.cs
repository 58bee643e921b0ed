// Stand-in for RibbonTabItem of the outside Fluent ribbon library, written from the designer's
// XAML and code.
using System.Windows.Controls;
using System.Windows.Markup;

namespace Fluent
{
    /// <summary>
    /// A tab of the Ribbon. Its XAML children are RibbonGroupBoxes, shown side by side when the
    /// tab is selected. As a TabItem it selects itself in OnMouseLeftButtonDown, so a
    /// PreviewMouseLeftButtonDown handler on it runs before the selection changes.
    /// </summary>
    [ContentProperty("Groups")]
    public class RibbonTabItem : TabItem
    {
        private readonly StackPanel groupsPanel = new StackPanel { Orientation = Orientation.Horizontal };

        public RibbonTabItem()
        {
            Content = groupsPanel;
        }

        public UIElementCollection Groups => groupsPanel.Children;
    }
}
