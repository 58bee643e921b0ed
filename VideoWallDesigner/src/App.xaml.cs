using System.Windows;
using VWSDK;

namespace VideoWallDesigner
{
    /// <summary>
    /// Entry of the designer: starts the SDK, then opens MainWindow (StartupUri).
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // Must run before anything calls VideoWallAPP.getInstance(), which is null until
            // then; the designer is the configure tool of the video-wall product.
            VideoWallAPP.initializeAPP(PRODUCT_TYPE.VIDEOWALL, SUB_TYPE.CONFIGURE_TOOL);
            base.OnStartup(e);
        }
    }
}
