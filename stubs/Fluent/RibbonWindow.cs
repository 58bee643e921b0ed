// Stand-in for RibbonWindow of the outside Fluent ribbon library: the main window's base class.
using System.Windows;

namespace Fluent
{
    /// <summary>A plain Window that hosts a Ribbon in its content.</summary>
    public class RibbonWindow : Window
    {
    }
}
