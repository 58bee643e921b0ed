/*
 * A dialog that collects the settings for a new video-wall panel in a PanelViewModel bound as
 * DataContext. It checks that the border widths fit inside the panel size, then passes a VWPanel
 * built from those settings to the main window's canvas and undo history. On load it fills in
 * defaults and copies the four reference points' positions and enabled states from the main
 * window. Reset restores the same defaults but leaves those reference values alone. KeyDown
 * handlers filter keystrokes, and TextChanged handlers normalize and range-check the typed text,
 * rewriting it in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Undefined.DesignerCanvas;
using VideoWallDesigner.ViewModel;
using ActionManager = VideoWallDesigner.CommandManager.ActionManager;
namespace VideoWallDesigner.SubWin
{
    /// <summary>
    /// Interaction logic for AddPanel.xaml
    /// </summary>
    public partial class AddPanel : Window
    {
        /// <summary>
        /// One view model serves the whole life of the dialog; every handler reads or writes it,
        /// and Add_Click builds the panel from its values at that moment.
        /// </summary>
        private PanelViewModel _panelViewModel = new PanelViewModel();

        public AddPanel(Window owner)
        {
            Owner = owner;
            InitializeComponent();
            this.DataContext = _panelViewModel;
        }

        private void AddPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // Defaults are a 650 x 370 panel with a border of 5 on every side, 1920 x 1080
            // resolution, 76 dpi and reference point index 0, with the ID taken from
            // getNextPanelID.
            _panelViewModel.ID = _panelViewModel.getNextPanelID();
            _panelViewModel.Width = 650;
            _panelViewModel.Height = 370;
            _panelViewModel.Left = 5;
            _panelViewModel.Top = 5;
            _panelViewModel.Right = 5;
            _panelViewModel.Bottom = 5;
            _panelViewModel.Horizontal = 1920;
            _panelViewModel.Vertical = 1080;
            _panelViewModel.Dpi = 76;
            _panelViewModel.ReferenceCoordinateIndex = 0;

            // The reference point positions come from the main window. If the current main window
            // is not a MainWindow, the view model keeps whatever reference values it already had
            // and the radio buttons stay as declared.
            MainWindow mainWindow = System.Windows.Application.Current.MainWindow as MainWindow;
            if (null != mainWindow)
            {
                _panelViewModel.BlackX = mainWindow._coordinateBlack.Left;
                _panelViewModel.BlackY = mainWindow._coordinateBlack.Top;
                _panelViewModel.BlueX = mainWindow._coordinateBlue.Left;
                _panelViewModel.BlueY = mainWindow._coordinateBlue.Top;
                _panelViewModel.RedX = mainWindow._coordinateRed.Left;
                _panelViewModel.RedY = mainWindow._coordinateRed.Top;
                _panelViewModel.GreenX = mainWindow._coordinateGreen.Left;
                _panelViewModel.GreenY = mainWindow._coordinateGreen.Top;
                // Enabled flags are stored in the view model as 1 or 0 rather than as booleans.
                _panelViewModel.BlackState = (mainWindow._coordinateBlack.IsEnable) ? 1 : 0;
                _panelViewModel.BlueState = (mainWindow._coordinateBlue.IsEnable) ? 1 : 0;
                _panelViewModel.RedState = (mainWindow._coordinateRed.IsEnable) ? 1 : 0;
                _panelViewModel.GreenState = (mainWindow._coordinateGreen.IsEnable) ? 1 : 0;

                // A disabled reference point gets its radio button disabled, so it cannot be
                // chosen in this dialog.
                RadioBlack.IsEnabled = (mainWindow._coordinateBlack.IsEnable) ? true : false;
                RadioBlue.IsEnabled = (mainWindow._coordinateBlue.IsEnable) ? true : false;
                RadioRed.IsEnabled = (mainWindow._coordinateRed.IsEnable) ? true : false;
                RadioGreen.IsEnabled = (mainWindow._coordinateGreen.IsEnable) ? true : false;
            }
               
            // Offsets and rotation start at zero, so the new panel begins at the selected
            // reference point without rotation.
            _panelViewModel.OffsetX = 0;
            _panelViewModel.OffsetY = 0;
            _panelViewModel.Rotate = 0;
        }

        /// <summary>
        /// Restores the same defaults as AddPanel_Loaded and draws a new ID. It does not re-read
        /// the reference coordinates or radio-button states from the main window, so those keep the
        /// values set at load.
        /// </summary>
        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            _panelViewModel.ID = _panelViewModel.getNextPanelID();
            _panelViewModel.Width = 650;
            _panelViewModel.Height = 370;
            _panelViewModel.Left = 5;
            _panelViewModel.Top = 5;
            _panelViewModel.Right = 5;
            _panelViewModel.Bottom = 5;
            _panelViewModel.Horizontal = 1920;
            _panelViewModel.Vertical = 1080;
            _panelViewModel.Dpi = 76;
            _panelViewModel.OffsetX = 0;
            _panelViewModel.OffsetY = 0;
            _panelViewModel.ReferenceCoordinateIndex = 0;
            _panelViewModel.Rotate = 0;
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            // The borders must leave room inside the panel: left plus right must be less than
            // Width, and top plus bottom less than Height. The defaults give 5 + 5 = 10 < 650,
            // which passes. Left 400 and Right 300 give 700, which is not below 650, so the error
            // message is shown and the dialog stays open.
            if ((_panelViewModel.Left + _panelViewModel.Right < _panelViewModel.Width) &&
                (_panelViewModel.Top + _panelViewModel.Bottom< _panelViewModel.Height))
            {
                // The position passed to VWPanel comes from LeftBeforeRotation and
                // TopBeforeRotation. The four border widths become BorderThickness, and the
                // background is a drawing of the ID text sized to the panel.
                VWPanel panelItem = new VWPanel(_panelViewModel.LeftBeforeRotation(), _panelViewModel.TopBeforeRotation(), _panelViewModel.Width, _panelViewModel.Height)
                {
                    ID = _panelViewModel.ID,
                    Horizontal = _panelViewModel.Horizontal,
                    Vertical = _panelViewModel.Vertical,
                    Dpi = _panelViewModel.Dpi,
                    Angle = _panelViewModel.Rotate,
                    BorderThickness = new Thickness(_panelViewModel.Left, _panelViewModel.Top, _panelViewModel.Right, _panelViewModel.Bottom),
                    Background = new DrawingBrush(_panelViewModel.DrawMyText(_panelViewModel.ID.ToString(), _panelViewModel.Width, _panelViewModel.Height)),
                    ReferenceIndex = _panelViewModel.ReferenceCoordinateIndex
                };
                MainWindow mainwindow = System.Windows.Application.Current.MainWindow as MainWindow;
                // The panel is placed on the canvas here. The command registered next is named
                // "Add" plus the ID, so ID 3 gives "Add3". Both of its lambdas capture this same
                // panelItem instance.
                mainwindow.AddPanelToCanvas(panelItem);

                #region  Undo and Redo 命令初始化
                mainwindow.myCommandManager.DoNewCommand(
                    "Add"+panelItem.ID.ToString(),           // name
                    () => ActionManager.add(panelItem),     // do
                    () => ActionManager.addUndo(panelItem));// undo
                #endregion
                // The dialog closes only when validation succeeds; on failure it stays open with
                // the entered values so they can be corrected.
                this.Close();
            }
            else
            {
                MainWindow mainwindow = System.Windows.Application.Current.MainWindow as MainWindow;
                // The message language follows GetUIlanguage: "EN" selects the English text, and
                // any other value selects the Chinese text.
                if(mainwindow.GetUIlanguage()=="EN")
                    CustomMessageBox.Show("Panel edge doesn't matched with the panel size.");
                else
                    CustomMessageBox.Show("面板边框尺寸设置异常！");// Panel size error

            }
 
        }

        /***********************************************
         * 修改文本框中的的数字
         *********************************************/
        private void NumberTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only unshifted main-row or keypad digit keys pass. Every other key is marked
            // handled.
            if ((e.Key >= Key.D0 && e.Key <= Key.D9 && (Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))   //数字键盘，大键盘
            {
                e.Handled = false;    //当e.Handled=false表示该事件将会在后续路由中传递到目标源
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Uses the same digit filter as NumberTextBox_KeyDown and also lets through the keypad
        /// minus and the main-row minus key, with or without Shift, so negative offsets can be
        /// typed. The position of the sign is checked afterwards by the TextChanged handlers.
        /// </summary>
        private void RealNumberTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key >= Key.D0 && e.Key <= Key.D9 && (Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))   //数字键盘，大键盘
            {
                e.Handled = false;    //当e.Handled=false表示该事件将会在后续路由中传递到目标源
            }
            else if (e.Key == Key.Subtract || e.Key == Key.OemMinus)   //打负号
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Accepts integers from 1 to 9999. Parsing and writing the text back normalizes it, so
        /// "007" becomes "7". Assigning Text raises TextChanged again; on that second pass the
        /// value is in range and the handler returns. A value such as 0 or 12345 empties the box,
        /// because Remove(0) leaves an empty string, and the empty text returns on re-entry. Text
        /// that int.Parse rejects ends in a message box showing the exception text.
        /// </summary>
        private void NumberOneTo9999TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                TextBox currentItem = sender as TextBox;
                string str = currentItem.Text;
                if (("" == str) || (null == str))//null == str 表示为空
                {
                    return;
                }

                int number = int.Parse(currentItem.Text);
                currentItem.Text = number.ToString();
                if ((0 < number) && (number <= 9999))
                {
                    return;
                }

                currentItem.Text = currentItem.Text.Remove(0);//去掉超出范围的数值
                currentItem.SelectionStart = currentItem.Text.Length;        //输入焦点移动到末尾
            }
            catch (Exception ce)
            {
                CustomMessageBox.Show(ce.ToString());
            }
        }

        /// <summary>
        /// Follows the same steps as the 1-to-9999 handler but parses as double and allows 0, so
        /// "0" is kept and "05" becomes "5".
        /// </summary>
        private void NumberZeroTo9999TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                TextBox currentItem = sender as TextBox;
                string str = currentItem.Text;
                if (("" == str) || (null == str))//null == str 表示为空
                {
                    return;
                }

                double number = double.Parse(currentItem.Text);
                currentItem.Text = number.ToString();
                if ((0 <= number) && (number <= 9999))
                {
                    return;
                }

                currentItem.Text = currentItem.Text.Remove(0);//去掉超出范围的数值
                currentItem.SelectionStart = currentItem.Text.Length;
            }
            catch (Exception ce)
            {
                CustomMessageBox.Show(ce.ToString());
            }
        }

        /// <summary>
        /// Accepts whole numbers from 0 to 360. Because int.Parse is used, a decimal point ends in
        /// the exception message. Text out of range is cut to its first two characters: "400"
        /// becomes "40", which is in range on the next pass.
        /// </summary>
        private void NumberZeroTo360TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                TextBox currentItem = sender as TextBox;
                string str = currentItem.Text;
                if (("" == str) || (null == str))//null == str 表示为空
                {
                    return;
                }

                double number = int.Parse(currentItem.Text);
                currentItem.Text = number.ToString();
                if ((0 <= number) && (number <= 360))
                {
                    return;
                }

                currentItem.Text = currentItem.Text.Remove(2);//去掉超出范围的数值
                currentItem.SelectionStart = currentItem.Text.Length;
            }
            catch (Exception ce)
            {
                CustomMessageBox.Show(ce.ToString());
            }
        }

        /// <summary>
        /// 计算出字符串里特定子字符串的个数
        /// </summary>
        /// <param name="str"></param>
        /// <param name="substring"></param>
        /// <returns></returns>
        private static int SubstringCount(string str, string substring)
        {
            // Counts occurrences by how much removing them all shortens the string. For example,
            // "1--2" with "-" loses 2 characters, and 2 / 1 = 2.
            if (str.Contains(substring))
            {
                string strReplaced = str.Replace(substring, "");
                return (str.Length - strReplaced.Length) / substring.Length;
            }
            return 0;
        }

        /// <summary>
        /// Handles the X offset from the selected reference point as a whole number. A second minus
        /// sign, or a minus anywhere but the start, is removed by deleting the character just
        /// before the caret, which is the one just typed. For example, typing "-" after "12" gives
        /// "12-" with the caret at 3, so index 2 is removed and "12" remains.
        /// </summary>
        private void XNumberNegativeTo9999TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                TextBox currentItem = sender as TextBox;
                string str = currentItem.Text;
                if (("" == str) || (null == str))//null == str 表示为空
                {
                    return;
                }
                double number = 0;
                int index = currentItem.SelectionStart;
                if (SubstringCount(currentItem.Text, "-") > 1)   //多个"-"
                {
                    currentItem.Text = currentItem.Text.Remove(index - 1, 1);
                    currentItem.SelectionStart = index - 1; 
                }
                else if (SubstringCount(currentItem.Text, "-") > 0 && !currentItem.Text.StartsWith("-")) //"-"存在，但又不是以"-"开头
                {
                    currentItem.Text = currentItem.Text.Remove(index - 1, 1);
                    currentItem.SelectionStart = index - 1;
                }
                else
                {
                    // A lone "-" is left in place so the digits can follow; parsing it alone would
                    // throw.
                    if (currentItem.Text.StartsWith("-") && currentItem.Text.Length == 1)//在此处如果%d修改，则会计算出错误
                    {
                        return;
                    }
                    number = double.Parse(currentItem.Text);

                    // Clamps the offset so the absolute position, reference X plus offset, stays
                    // within 0 to 9999. With reference X at 100, an entry of -150 becomes -100 and
                    // 9950 becomes 9899.
                    double coordinateValue = number + _panelViewModel.GetCurrentReferenceCoordinateX();
                    if (coordinateValue < 0)
                    {
                        number = 0-_panelViewModel.GetCurrentReferenceCoordinateX();
                    }
                    else if (coordinateValue > 9999)
                    {
                        number = 9999-_panelViewModel.GetCurrentReferenceCoordinateX();
                    }
                    // The "f0" format rounds to a whole number, so 12.6 shows as 13, and the caret
                    // is then moved to the end.
                    currentItem.Text = number.ToString("f0");
                    currentItem.SelectionStart = currentItem.Text.Length;
                }
            }
            catch (Exception ce)
            {
                CustomMessageBox.Show(ce.ToString());
            }
        }

        /// <summary>
        /// Works like the X handler but clamps against GetCurrentReferenceCoordinateY instead.
        /// </summary>
        private void YNumberNegativeTo9999TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                TextBox currentItem = sender as TextBox;
                string str = currentItem.Text;
                if (("" == str) || (null == str))//null == str 表示为空
                {
                    return;
                }
                double number = 0;
                int index = currentItem.SelectionStart;
                if (SubstringCount(currentItem.Text, "-") > 1)   //多个"-"
                {
                    currentItem.Text = currentItem.Text.Remove(index - 1, 1);
                    currentItem.SelectionStart = index - 1; 
                }
                else if (SubstringCount(currentItem.Text, "-") > 0 && !currentItem.Text.StartsWith("-")) //"-"存在，但又不是以"-"开头
                {
                    currentItem.Text = currentItem.Text.Remove(index - 1, 1);
                    currentItem.SelectionStart = index - 1;
                }
                else
                {
                    if (currentItem.Text.StartsWith("-") && currentItem.Text.Length == 1)//在此处如果%d修改，则会计算出错误
                    {
                        return;
                    }
                    number = double.Parse(currentItem.Text);

                    double coordinateValue = number + _panelViewModel.GetCurrentReferenceCoordinateY();
                    if (coordinateValue < 0)
                    {
                        number = 0-_panelViewModel.GetCurrentReferenceCoordinateY();
                    }
                    else if (coordinateValue > 9999)
                    {
                        number = 9999-_panelViewModel.GetCurrentReferenceCoordinateY();
                    }
                    
                    currentItem.Text = number.ToString("f0");
                    currentItem.SelectionStart = currentItem.Text.Length;
                }
            }
            catch (Exception ce)
            {
                CustomMessageBox.Show(ce.ToString());
            }
        }

    }
}
