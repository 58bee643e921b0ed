// Stand-in for the outside MaterialDesignThemes.Wpf library: maps its XAML namespace to the
// stand-in's CLR namespace, as the designer's XAML uses it.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]
