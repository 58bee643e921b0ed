// Stand-in for PackIcon of the outside MaterialDesignThemes.Wpf library, written from the
// designer's XAML and code: a clickable icon control showing a plain glyph for its Kind.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>
    /// An icon that is a Control, so it has the mouse events (MouseDoubleClick included) and
    /// Foreground, ToolTip and IsEnabled. It draws a Unicode glyph for its Kind (the kind's name
    /// where there is none) scaled to its size, over a transparent background so the whole box
    /// takes clicks.
    /// </summary>
    public class PackIcon : Control
    {
        public static readonly DependencyProperty KindProperty = DependencyProperty.Register(
            nameof(Kind), typeof(PackIconKind), typeof(PackIcon),
            new FrameworkPropertyMetadata(default(PackIconKind), (d, e) => ((PackIcon)d).UpdateGlyph()));

        private static readonly DependencyPropertyKey GlyphPropertyKey = DependencyProperty.RegisterReadOnly(
            "Glyph", typeof(string), typeof(PackIcon), new PropertyMetadata(null));

        private static readonly DependencyProperty GlyphProperty = GlyphPropertyKey.DependencyProperty;

        private static readonly Dictionary<PackIconKind, string> Glyphs = new Dictionary<PackIconKind, string>
        {
            { PackIconKind.ArrangeBringForward, "\u21E7" },
            { PackIconKind.ArrangeSendBackward, "\u21E9" },
            { PackIconKind.ContentCopy, "\u2750" },
            { PackIconKind.ContentPaste, "\U0001F4CB" },
            { PackIconKind.ContentSave, "\U0001F4BE" },
            { PackIconKind.ContentSaveAll, "\U0001F5AB" },
            { PackIconKind.Eye, "\U0001F441" },
            { PackIconKind.EyeOutline, "\u25CE" },
            { PackIconKind.FileOutline, "\U0001F4C4" },
            { PackIconKind.FolderOpen, "\U0001F4C2" },
            { PackIconKind.MagnifyMinus, "\u2296" },
            { PackIconKind.MagnifyPlus, "\u2295" },
            { PackIconKind.MapMarker, "\U0001F4CD" },
            { PackIconKind.Play, "\u25B6" },
            { PackIconKind.PlusBox, "\u229E" },
            { PackIconKind.Redo, "\u21B7" },
            { PackIconKind.RotateRight, "\u21BB" },
            { PackIconKind.ServerNetwork, "\U0001F5A7" },
            { PackIconKind.ServerNetworkOff, "\u2298" },
            { PackIconKind.Settings, "\u2699" },
            { PackIconKind.ShapePlus, "\u25C8" },
            { PackIconKind.Tune, "\U0001F39A" },
            { PackIconKind.Undo, "\u21B6" },
        };

        static PackIcon()
        {
            // No theme style exists for this key, so the template below stays.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PackIcon), new FrameworkPropertyMetadata(typeof(PackIcon)));

            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, Brushes.Transparent);
            var box = new FrameworkElementFactory(typeof(Viewbox));
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetValue(TextBlock.TextProperty, new TemplateBindingExtension(GlyphProperty));
            text.SetValue(TextBlock.FontFamilyProperty, new FontFamily("Segoe UI Symbol"));
            box.AppendChild(text);
            border.AppendChild(box);
            var template = new ControlTemplate(typeof(PackIcon)) { VisualTree = border };
            template.Seal();
            TemplateProperty.OverrideMetadata(typeof(PackIcon), new FrameworkPropertyMetadata(template));
        }

        public PackIcon()
        {
            UpdateGlyph();
        }

        public PackIconKind Kind
        {
            get { return (PackIconKind)GetValue(KindProperty); }
            set { SetValue(KindProperty, value); }
        }

        private void UpdateGlyph()
        {
            string glyph;
            SetValue(GlyphPropertyKey, Glyphs.TryGetValue(Kind, out glyph) ? glyph : Kind.ToString());
        }
    }
}
