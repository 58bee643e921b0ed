// Stand-in for the outside Fluent ribbon library: maps its XAML namespace to the stand-in's CLR
// namespace, and points WPF at Themes/Generic.xaml for the controls' default looks.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("urn:fluent-ribbon", "Fluent")]
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
