using System.Windows;

namespace VideoWallDesigner.SubWin
{
    /// <summary>
    /// Modal "busy" window shown during Tune and Setup; the worker closes it when done.
    /// </summary>
    public partial class MyProgressBar : Window
    {
        public MyProgressBar()
        {
            InitializeComponent();
        }
    }
}
