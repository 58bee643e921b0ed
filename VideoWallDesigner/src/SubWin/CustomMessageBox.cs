using System.Windows;

namespace VideoWallDesigner.SubWin
{
    /// <summary>
    /// MessageBox-like front of CustomMessageBoxWindow: shows it modally and returns the button
    /// pressed (None when closed with X).
    /// </summary>
    public static class CustomMessageBox
    {
        /// <summary>
        /// OK box owned by the main window once that is shown.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText)
        {
            Window owner = Application.Current.MainWindow;
            return Show(owner != null && owner.IsLoaded ? owner : null, messageBoxText);
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText)
        {
            CustomMessageBoxWindow msg = new CustomMessageBoxWindow(messageBoxText);
            msg.Owner = owner;
            msg.ShowDialog();
            return msg.Result;
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            CustomMessageBoxWindow msg = new CustomMessageBoxWindow(messageBoxText, caption, button, icon);
            msg.Owner = owner;
            msg.ShowDialog();
            return msg.Result;
        }
    }
}
