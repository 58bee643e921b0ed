/*
 * A WPF window used as a message box. The chosen constructor sets the message, an optional
 * caption, which buttons appear and an optional system icon. A button click stores the matching
 * MessageBoxResult in Result and closes the window. Button label setters prefix the text with an
 * underscore unless it already contains one. The image is collapsed unless DisplayImage runs,
 * which shows it.
 */
using System.Windows;

namespace VideoWallDesigner.SubWin
{
    /// <summary>
    /// Interaction logic for CustomMessageBoxWindow.xaml
    /// </summary>
    internal partial class CustomMessageBoxWindow : Window
    {
        /// <summary>
        /// Public properties  to access message box window only.
        /// </summary>
        internal string Caption
        {
            get
            {
                return this.Title;
            }

            set
            {
                this.Title = value;
            }
        }

        internal string Message
        {
            get
            {
                return this.TextBlock_Message.Text;
            }

            set
            {
                this.TextBlock_Message.Text = value;
            }
        }

        internal string OkButtonText
        {
            get
            {
                // The getter returns the label content as text, including the underscore added by
                // the setter, so setting "OK" reads back as "_OK".
                return this.Label_Ok.Content.ToString();
            }
            set
            {
                // The label text gets a "_" prefix unless it already contains an underscore, so
                // "Cancel" is stored as "_Cancel".
                this.Label_Ok.Content = value.TryAddKeyboardAccellerator();
            }
        }

        internal string CancelButtonText
        {
            get
            {
                return this.Label_Cancel.Content.ToString();
            }
            set
            {
                this.Label_Cancel.Content = value.TryAddKeyboardAccellerator();
            }
        }

        internal string YesButtonText
        {
            get
            {
                return this.Label_Yes.Content.ToString();
            }
            set
            {
                this.Label_Yes.Content = value.TryAddKeyboardAccellerator();
            }
        }

        internal string NoButtonText
        {
            get
            {
                return this.Label_No.Content.ToString();
            }
            set
            {
                this.Label_No.Content = value.TryAddKeyboardAccellerator();
            }
        }

        /// <summary>
        /// Holds result of message box which getter we query in 
        /// other classes
        /// </summary>
        public MessageBoxResult Result { get; set; }

        /// <summary>
        /// Builds a message-only box with no caption, the image collapsed and only the OK button.
        /// </summary>
        internal CustomMessageBoxWindow(string message)
        {
            this.InitializeComponent();
            this.Message = message;
            this.Image_MessageBox.Visibility = Visibility.Collapsed;
            this.DisplayButtons(MessageBoxButton.OK);
        }

        internal CustomMessageBoxWindow(string message, string caption)
        {
            this.InitializeComponent();
            this.Message = message;
            this.Caption = caption;
            this.Image_MessageBox.Visibility = Visibility.Collapsed;
            this.DisplayButtons(MessageBoxButton.OK);
        }

        internal CustomMessageBoxWindow(string message, string caption, MessageBoxButton button)
        {
            this.InitializeComponent();
            this.Message = message;
            this.Caption = caption;
            this.Image_MessageBox.Visibility = Visibility.Collapsed;
            this.DisplayButtons(button);
        }

        /// <summary>
        /// This is one of the two constructors that call DisplayImage and so show the icon; the
        /// other constructors collapse it.
        /// </summary>
        internal CustomMessageBoxWindow(string message, string caption, MessageBoxImage image)
        {
            this.InitializeComponent();
            this.Message = message;
            this.Caption = caption;
            this.DisplayImage(image);
            this.DisplayButtons(MessageBoxButton.OK);
        }

        internal CustomMessageBoxWindow(string message, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            this.InitializeComponent();
            this.Message = message;
            this.Caption = caption;
            // The image is collapsed here and then made visible again by DisplayImage below, so
            // this constructor ends with the icon shown.
            this.Image_MessageBox.Visibility = Visibility.Collapsed;
            this.DisplayButtons(button);
            this.DisplayImage(image);
        }

        /// <summary>
        /// Displays buttons based on which message box static method was called
        /// </summary>
        /// <param name="button"></param>
        private void DisplayButtons(MessageBoxButton button)
        {
            // Each case sets the visibility of all four buttons and focuses the first visible one,
            // either OK or Yes, so the keyboard starts there. Any value not listed, including OK,
            // falls to the default and shows OK alone.
            switch (button)
            {
                case MessageBoxButton.OKCancel:
                    this.Button_OK.Visibility = Visibility.Visible;
                    this.Button_OK.Focus();
                    this.Button_Cancel.Visibility = Visibility.Visible;
                    this.Button_Yes.Visibility = Visibility.Collapsed;
                    this.Button_No.Visibility = Visibility.Collapsed;
                    break;
                case MessageBoxButton.YesNo:
                    this.Button_Yes.Visibility = Visibility.Visible;
                    this.Button_Yes.Focus();
                    this.Button_No.Visibility = Visibility.Visible;
                    this.Button_OK.Visibility = Visibility.Collapsed;
                    this.Button_Cancel.Visibility = Visibility.Collapsed;
                    break;
                case MessageBoxButton.YesNoCancel:
                    this.Button_Yes.Visibility = Visibility.Visible;
                    this.Button_Yes.Focus();
                    this.Button_No.Visibility = Visibility.Visible;
                    this.Button_Cancel.Visibility = Visibility.Visible;
                    this.Button_OK.Visibility = Visibility.Collapsed;
                    break;
                default:
                    this.Button_OK.Visibility = Visibility.Visible;
                    this.Button_OK.Focus();
                    this.Button_Yes.Visibility = Visibility.Collapsed;
                    this.Button_No.Visibility = Visibility.Collapsed;
                    this.Button_Cancel.Visibility = Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// Displays icons based on which message box static method was called.
        /// </summary>
        /// <param name="image"></param>
        private void DisplayImage(MessageBoxImage image)
        {
            System.Drawing.Icon windowIcon;
            // The MessageBoxImage aliases share values, so Information, Warning and Error or Stop
            // land in the Asterisk, Exclamation and Hand cases. None, and any other unlisted
            // value, falls to the Information icon.
            switch (image)
            {
                case MessageBoxImage.Asterisk:
                    windowIcon = System.Drawing.SystemIcons.Information;
                    break;
                case MessageBoxImage.Exclamation:
                    windowIcon = System.Drawing.SystemIcons.Exclamation;
                    break;
                case MessageBoxImage.Hand:
                    windowIcon = System.Drawing.SystemIcons.Hand;
                    break;
                case MessageBoxImage.Question:
                    windowIcon = System.Drawing.SystemIcons.Question;
                    break;
                default:
                    windowIcon = System.Drawing.SystemIcons.Information;
                    break;
            }

            // ToImageSource turns the GDI icon handle into a WPF ImageSource.
            this.Image_MessageBox.Source = windowIcon.ToImageSource();
            this.Image_MessageBox.Visibility = Visibility.Visible;
        }

        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            // Result keeps its default of None unless one of the four buttons is clicked; closing
            // the window any other way leaves it unchanged.
            this.Result = MessageBoxResult.OK;
            this.Close();
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.Cancel;
            this.Close();
        }

        private void Button_Yes_Click(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.Yes;
            this.Close();
        }

        private void Button_No_Click(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.No;
            this.Close();
        }
    }

}
