// Part of the stand-in for the DesignerCanvas control of the outside DesignerCanvas library: the
// container each item is shown in. Written from the designer's calls.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Undefined.DesignerCanvas.Controls
{
    /// <summary>
    /// Container of one item. Its Content is the item itself, so DataTemplates keyed by the item's
    /// type give the look. Place and size follow Left/Top/Width/Height, it turns by Angle about
    /// its centre, and IsHitTestVisible and CanResize follow the item's properties of those names
    /// where the item has them. It is focusable and takes keyboard focus on a click.
    /// </summary>
    internal class DesignerCanvasItem : ContentControl
    {
        public static readonly DependencyProperty CanResizeProperty = DependencyProperty.Register(
            "CanResize", typeof(bool), typeof(DesignerCanvasItem),
            new PropertyMetadata(false, (d, e) => ((DesignerCanvasItem)d).UpdateChrome()));

        private static readonly ControlTemplate ContainerTemplate = BuildTemplate();

        private bool isSelected;
        private UIElement outline;
        private UIElement grip;

        public DesignerCanvasItem(DesignerCanvas owner, ICanvasItem item)
        {
            Owner = owner;
            Item = item;
            Template = ContainerTemplate;
            Focusable = true;
            Content = item;

            SetBinding(Canvas.LeftProperty, new Binding(nameof(ICanvasItem.Left)) { Source = item });
            SetBinding(Canvas.TopProperty, new Binding(nameof(ICanvasItem.Top)) { Source = item });
            SetBinding(WidthProperty, new Binding(nameof(ICanvasItem.Width)) { Source = item });
            SetBinding(HeightProperty, new Binding(nameof(ICanvasItem.Height)) { Source = item });
            var rotate = new RotateTransform();
            BindingOperations.SetBinding(rotate, RotateTransform.AngleProperty, new Binding(nameof(ICanvasItem.Angle)) { Source = item });
            RenderTransform = rotate;
            RenderTransformOrigin = new Point(0.5, 0.5);

            if (item.GetType().GetProperty("IsHitTestVisible") != null)
                SetBinding(IsHitTestVisibleProperty, new Binding("IsHitTestVisible") { Source = item });
            if (item.GetType().GetProperty("CanResize") != null)
                SetBinding(CanResizeProperty, new Binding("CanResize") { Source = item });

            AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(OnGripDragDelta));
        }

        public DesignerCanvas Owner { get; private set; }

        public ICanvasItem Item { get; private set; }

        public bool CanResize
        {
            get { return (bool)GetValue(CanResizeProperty); }
            set { SetValue(CanResizeProperty, value); }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected == value)
                    return;
                isSelected = value;
                UpdateChrome();
            }
        }

        /// <summary>Drops the bindings to the item once the item has left the canvas.</summary>
        public void Detach()
        {
            BindingOperations.ClearAllBindings(this);
            BindingOperations.ClearAllBindings(RenderTransform);
            Owner = null;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            outline = GetTemplateChild("PART_Outline") as UIElement;
            grip = GetTemplateChild("PART_Grip") as UIElement;
            UpdateChrome();
        }

        private void UpdateChrome()
        {
            if (outline != null)
                outline.Visibility = isSelected ? Visibility.Visible : Visibility.Collapsed;
            if (grip != null)
                grip.Visibility = isSelected && CanResize ? Visibility.Visible : Visibility.Collapsed;
        }

        // The grip's changes are in the item's own (unturned, unscaled) units; sizes stay whole
        // units, as the designer reads them back as integers.
        private void OnGripDragDelta(object sender, DragDeltaEventArgs e)
        {
            if (!CanResize)
                return;
            Item.Width = Math.Max(1, Math.Round(Item.Width + e.HorizontalChange));
            Item.Height = Math.Max(1, Math.Round(Item.Height + e.VerticalChange));
            e.Handled = true;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (Owner != null)
                Owner.OnContainerMouseLeftButtonDown(this, e);
        }

        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonDown(e);
            if (Owner != null)
                Owner.OnContainerMouseRightButtonDown(this);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (Owner != null)
                Owner.OnContainerMouseMove(this, e);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (Owner != null)
                Owner.OnContainerMouseUp(this);
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            if (Owner != null && e.OriginalSource == this)
                Owner.OnContainerLostMouseCapture(this);
        }

        // Content, then a selection outline and a resize grip at the bottom-right corner.
        private static ControlTemplate BuildTemplate()
        {
            var root = new FrameworkElementFactory(typeof(Grid));
            root.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));

            var outline = new FrameworkElementFactory(typeof(Rectangle), "PART_Outline");
            outline.SetValue(Shape.StrokeProperty, Brushes.DodgerBlue);
            outline.SetValue(Shape.StrokeThicknessProperty, 2.0);
            outline.SetValue(IsHitTestVisibleProperty, false);
            outline.SetValue(VisibilityProperty, Visibility.Collapsed);
            root.AppendChild(outline);

            var grip = new FrameworkElementFactory(typeof(Thumb), "PART_Grip");
            grip.SetValue(WidthProperty, 12.0);
            grip.SetValue(HeightProperty, 12.0);
            grip.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Right);
            grip.SetValue(VerticalAlignmentProperty, VerticalAlignment.Bottom);
            grip.SetValue(CursorProperty, Cursors.SizeNWSE);
            grip.SetValue(VisibilityProperty, Visibility.Collapsed);
            root.AppendChild(grip);

            var template = new ControlTemplate(typeof(DesignerCanvasItem)) { VisualTree = root };
            template.Seal();
            return template;
        }
    }
}
