/*
 * Edits one video-wall panel in a dialog through a PanelViewModel bound as the DataContext. On
 * load it copies the focused panel and the main window's four reference markers into the view
 * model, and Reset reloads the panel's values. Apply checks the border sizes, snapshots the old
 * values, writes the new ones onto the panel and registers the change with the main window's
 * command manager so it can be undone. The KeyDown and TextChanged handlers filter keys and clamp
 * or clear text as it is typed; the X/Y handlers clamp against the view model's current reference
 * coordinate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using VideoWallDesigner.ViewModel;
using Undefined.DesignerCanvas;
using ActionManager = VideoWallDesigner.CommandManager.ActionManager;

namespace VideoWallDesigner.SubWin
{
    /// <summary>
    /// PanelConfig.xaml 的交互逻辑
    /// </summary>
    public partial class PanelConfig : Window
    {
        #region Fields

        /// <summary>
        /// Panel edited by this dialog. It is assigned only in PanelConfig_Loaded, and Reset and
        /// Apply read it from there. It stays null when no panel is selected or focused.
        /// </summary>
        private VWPanel selectedPanel;

        /// <summary>
        /// One view model per dialog: it is the binding source and is also captured by the config
        /// delegate registered in Apply.
        /// </summary>
        PanelViewModel _panelViewModel = new PanelViewModel();

        #endregion

        #region Constructors

        /// <summary>
        /// Owner is set before InitializeComponent, and DataContext after it, so the XAML bindings
        /// resolve against this dialog's view model.
        /// </summary>
        public PanelConfig(Window owner)
        {
            Owner = owner;
            InitializeComponent();
            DataContext = _panelViewModel;
        }

        #endregion

        #region CommandHandlers
        /// <summary>
        /// Fills the view model only when the main window has a selection, and takes the focused
        /// container's item rather than the first selected one.
        /// </summary>
        private void PanelConfig_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow mainWin = Application.Current.MainWindow as MainWindow;
            if (mainWin.WorkingArea.SelectedItems.Count > 0)
            {
                DependencyObject focusedObject = FocusManager.GetFocusedElement(mainWin) as DependencyObject;
                // ItemFromContainer maps the focused element back to its data item; the cast gives
                // null when that item is not a VWPanel.
                selectedPanel = mainWin.WorkingArea.ItemContainerGenerator.ItemFromContainer(focusedObject) as VWPanel;
                // Focus off a panel picks none, and the defaults stay as with nothing selected.
                if (selectedPanel == null) return;
                _panelViewModel.ID = selectedPanel.ID;
                _panelViewModel.Width = selectedPanel.Width;
                _panelViewModel.Height = selectedPanel.Height;
                // The four border widths come from BorderThickness, one side per view-model field;
                // Apply writes them back as a new Thickness in the same order.
                _panelViewModel.Left = selectedPanel.BorderThickness.Left;
                _panelViewModel.Top = selectedPanel.BorderThickness.Top;
                _panelViewModel.Right = selectedPanel.BorderThickness.Right;
                _panelViewModel.Bottom = selectedPanel.BorderThickness.Bottom;
                _panelViewModel.Horizontal = selectedPanel.Horizontal;
                _panelViewModel.Vertical = selectedPanel.Vertical;
                // The centre is the top-left plus half the size, e.g. Left 100 and Width 200 give
                // CenterOffsetX 200.
                _panelViewModel.CenterOffsetX = selectedPanel.Left + selectedPanel.Width / 2;
                _panelViewModel.CenterOffsetY = selectedPanel.Top + selectedPanel.Height / 2;
                // The offsets use the panel's after-rotation positions, not its stored Left/Top.
                _panelViewModel.OffsetX = selectedPanel.LeftAfterRotation();
                _panelViewModel.OffsetY = selectedPanel.TopAfterRotation();
                double selectedPanelangle = selectedPanel.Angle;
                // One subtraction folds a full turn, so 360 shows as 0 and 450 as 90; angles below
                // 360 pass unchanged.
                if (selectedPanelangle >= 360) selectedPanelangle -= 360;
                _panelViewModel.Rotate = selectedPanelangle;

                // Marker positions and states are read from the main window only here; Reset does
                // not touch them.
                _panelViewModel.BlackX = mainWin._coordinateBlack.Left;
                _panelViewModel.BlackY = mainWin._coordinateBlack.Top;
                _panelViewModel.BlueX = mainWin._coordinateBlue.Left;
                _panelViewModel.BlueY = mainWin._coordinateBlue.Top;
                _panelViewModel.RedX = mainWin._coordinateRed.Left;
                _panelViewModel.RedY = mainWin._coordinateRed.Top;
                _panelViewModel.GreenX = mainWin._coordinateGreen.Left;
                _panelViewModel.GreenY = mainWin._coordinateGreen.Top;

                // Each marker's enabled flag becomes a 1/0 state in the view model.
                _panelViewModel.BlackState = mainWin._coordinateBlack.IsEnable ? 1 : 0;
                _panelViewModel.BlueState = mainWin._coordinateBlue.IsEnable ? 1 : 0;
                _panelViewModel.RedState = mainWin._coordinateRed.IsEnable ? 1 : 0;
                _panelViewModel.GreenState = mainWin._coordinateGreen.IsEnable ? 1 : 0;

                // A disabled marker's radio button is disabled, so it cannot be chosen as the
                // reference.
                RadioBlack.IsEnabled = mainWin._coordinateBlack.IsEnable ? true : false;
                RadioBlue.IsEnabled = mainWin._coordinateBlue.IsEnable ? true : false;
                RadioRed.IsEnabled = mainWin._coordinateRed.IsEnable ? true : false;
                RadioGreen.IsEnabled = mainWin._coordinateGreen.IsEnable ? true : false;

                //变量名过长，直接赋值
                _panelViewModel.ReferenceCoordinateIndex = selectedPanel.ReferenceIndex;
            }
        }


        #endregion

        /// <summary>
        /// Reloads the panel's own values and drops any edits. Marker coordinates and states are
        /// not reloaded; they were read once on load. With no panel there is nothing to reload.
        /// </summary>
        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            if (selectedPanel == null) return;
            _panelViewModel.ID = selectedPanel.ID;
            _panelViewModel.Width = selectedPanel.Width;
            _panelViewModel.Height = selectedPanel.Height;
            _panelViewModel.Left = selectedPanel.BorderThickness.Left;
            _panelViewModel.Top = selectedPanel.BorderThickness.Top;
            _panelViewModel.Right = selectedPanel.BorderThickness.Right;
            _panelViewModel.Bottom = selectedPanel.BorderThickness.Bottom;
            _panelViewModel.Horizontal = selectedPanel.Horizontal;
            _panelViewModel.Vertical = selectedPanel.Vertical;
            // Same derivation as on load, so Reset shows exactly what the dialog first showed.
            _panelViewModel.CenterOffsetX = selectedPanel.Left + selectedPanel.Width/2;
            _panelViewModel.CenterOffsetY = selectedPanel.Top + selectedPanel.Height/2;
            _panelViewModel.OffsetX = selectedPanel.LeftAfterRotation();
            _panelViewModel.OffsetY = selectedPanel.TopAfterRotation();
            double selectedPanelangle = selectedPanel.Angle;
            if (selectedPanelangle >= 360) selectedPanelangle -= 360;
            _panelViewModel.Rotate = selectedPanelangle;

            //变量名过长，直接赋值
            _panelViewModel.ReferenceCoordinateIndex = selectedPanel.ReferenceIndex;
        }

        /// <summary>
        /// Validates, records the previous state, applies the edit to the panel, registers an
        /// undoable command and closes; invalid borders show a message and leave the dialog open.
        /// </summary>
        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            // With no panel there is nothing to apply, and the dialog just closes.
            if (selectedPanel == null)
            {
                Close();
                return;
            }
            // Borders must be strictly smaller than the size on both axes, e.g. Width 100 with
            // Left 40 and Right 60 sums to 100 and is rejected.
            if (_panelViewModel.Left + _panelViewModel.Right < _panelViewModel.Width
                && _panelViewModel.Top + _panelViewModel.Bottom < _panelViewModel.Height)
            {
                //记录上一条命令
                PanelViewModel beforeParameters = new PanelViewModel();
                // The snapshot is taken before any panel property is changed, so the undo delegate
                // gets the true prior values.
                beforeParameters.Width = selectedPanel.Width;
                beforeParameters.Height = selectedPanel.Height;
                beforeParameters.Left = selectedPanel.BorderThickness.Left;
                beforeParameters.Top = selectedPanel.BorderThickness.Top;
                beforeParameters.Right = selectedPanel.BorderThickness.Right;
                beforeParameters.Bottom = selectedPanel.BorderThickness.Bottom;
                beforeParameters.Horizontal = selectedPanel.Horizontal;
                beforeParameters.Vertical = selectedPanel.Vertical;
                beforeParameters.OffsetX = selectedPanel.LeftAfterRotation();
                beforeParameters.OffsetY = selectedPanel.TopAfterRotation();
                // The raw Angle is stored here, without the 360 fold used for display.
                beforeParameters.Rotate = selectedPanel.Angle;

                // The edit is applied to the panel directly here, before the command is
                // registered.
                selectedPanel.Width = _panelViewModel.Width;
                selectedPanel.Height = _panelViewModel.Height;
                selectedPanel.BorderThickness = new Thickness(
                    _panelViewModel.Left,
                    _panelViewModel.Top,
                    _panelViewModel.Right,
                    _panelViewModel.Bottom);
                selectedPanel.Horizontal = _panelViewModel.Horizontal;
                selectedPanel.Vertical = _panelViewModel.Vertical;
                //变量名过长，直接赋值
                selectedPanel.ReferenceIndex = _panelViewModel.ReferenceCoordinateIndex;

                // Left and Top are computed by the view model from the offsets and rotation rather
                // than copied, because the dialog holds after-rotation offsets.
                selectedPanel.Left = _panelViewModel.LeftBeforeRotation();
                selectedPanel.Top = _panelViewModel.TopBeforeRotation();
                selectedPanel.Angle = _panelViewModel.Rotate;
                // The command is named "Config" plus the panel ID; the first delegate re-applies
                // the view model and the second restores the snapshot.
                MainWindow mainWin = Application.Current.MainWindow as MainWindow;
                //添加指令
                mainWin.myCommandManager.DoNewCommand(
                    "Config" + selectedPanel.ID.ToString(),
                    delegate()
                    {
                        ActionManager.config(selectedPanel, _panelViewModel);

                    },
                    delegate()
                    {
                        ActionManager.configUndo(selectedPanel, beforeParameters);
                    });
                Close();
            }
            else
            {
                MainWindow mainWin = Application.Current.MainWindow as MainWindow;
                // The message language follows the main window's UI language setting.
                if (mainWin.GetUIlanguage() == "EN")
                    CustomMessageBox.Show("Panel edge doesn't matched with the panel size.");
                else
                    CustomMessageBox.Show("面板边框尺寸设置异常！");

            }
        }
        //自建函数
        private void NumberTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only digit keys, unshifted top row or numpad, are left unhandled. Any other key is
            // marked handled here.
            if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
            {
                e.Handled = false;

            }
            else if (e.Key >= Key.D0 && e.Key <= Key.D9 && (Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }
        //新添加数字类型调整，包括负数
        private void RealNumberTextBox_KeyDown(object sender, KeyEventArgs e)
        {

            // Like NumberTextBox_KeyDown, but the numpad Subtract key and the main-keyboard minus
            // key are also let through, so negative values can be typed.
            if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
            {
                e.Handled = false;

            }
            else if (e.Key >= Key.D0 && e.Key <= Key.D9 && (Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift)
            {
                e.Handled = false;
            }
            else if (e.Key == Key.Subtract || e.Key == Key.OemMinus)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;

            }
        }
        /// <summary>
        /// Keeps an integer in 1..9999. An empty box is allowed so the user can clear it and
        /// retype.
        /// </summary>
        private void NumberOneTo9999TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try {
                TextBox txt = sender as TextBox;
                string strText = txt.Text;
                // 判断我们输入的内容是否为空
                if ("" == strText || null == strText)
                {
                    return;  // 如果为空，不做事情返回
                }
                else
                {
                    // Non-numeric or overflowing text makes int.Parse throw, and the catch below
                    // shows the exception text.
                    int number = int.Parse(txt.Text);  // 把输入的字符串强制转换为数字
                    // Writing the parsed number back normalises the text, e.g. "0012" becomes
                    // "12".
                    txt.Text = number.ToString();     
                    // The range excludes zero, so "0" is cleared as well as "10000".
                    if (0 < number && number <= 9999)
                    {
                        return;
                    }
                    else
                    {
                        txt.Text = txt.Text.Remove(0);           // 如果超出范围，清空输入
                        txt.SelectionStart = txt.Text.Length;  // 光标移动到末尾
                        return;
                    }
                }
            }catch (Exception exeption) {
                CustomMessageBox.Show(exeption.ToString());
            }
        }

        /// <summary>
        /// Like the 1..9999 handler, but zero is allowed and the text parses as a double, so "5.50"
        /// is rewritten as "5.5".
        /// </summary>
        private void NumberZeroTo9999TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                TextBox txt = sender as TextBox;
                string strText = txt.Text;
                // 判断我们输入的内容是否为空
                if ("" == strText || null == strText)
                {
                    return;  // 如果为空，不做事情返回
                }
                else
                {
                    double number = double.Parse(txt.Text);  // 把输入的字符串强制转换为数字
                    txt.Text = number.ToString();
                    if (0d <= number && number <= 9999d)
                    {
                        return;
                    }
                    else
                    {
                        txt.Text = txt.Text.Remove(0);           // 如果超出范围，清空输入
                        txt.SelectionStart = txt.Text.Length;  // 光标移动到末尾
                        return;
                    }
                }
            }
            catch (Exception exeption)
            {
                CustomMessageBox.Show(exeption.ToString());
            }
        }

        /// <summary>
        /// Keeps an integer angle in 0..360; int.Parse means text with a decimal point throws and
        /// is reported.
        /// </summary>
        private void NumberZeroTo360TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                TextBox txt = sender as TextBox;
                string strText = txt.Text;
                // 判断我们输入的内容是否为空
                if ("" == strText || null == strText)
                {
                    return;  // 如果为空，不做事情返回
                }
                else
                {
                    double number = int.Parse(txt.Text);  // 把输入的字符串强制转换为数字
                    txt.Text = number.ToString();
                    if (0d <= number && number <= 360d)
                    {
                        return;
                    }
                    else
                    {
                        // E.g. "400" becomes "40", so the user can go on typing rather than lose
                        // the whole entry.
                        txt.Text = txt.Text.Remove(2);           // 如果超出范围，只保留前两位
                        txt.SelectionStart = txt.Text.Length;  // 光标移动到末尾
                        return;
                    }
                }
            }
            catch (Exception exeption)
            {
                CustomMessageBox.Show(exeption.ToString());
            }
        }

        /// <summary>
        /// Counts non-overlapping occurrences by the length drop after removing them all, e.g.
        /// "-1-2" with "-" gives (4 - 2) / 1 = 2.
        /// </summary>
        static int SubstringCount(string str, string substring)
        {
            if (str.Contains(substring))
            {
                string strReplaced = str.Replace(substring, "");
                return (str.Length - strReplaced.Length) / substring.Length;
            }
            return 0;
        }

        /// <summary>
        /// Keeps an X offset integral and such that the offset plus the current reference X stays
        /// within 0..9999.
        /// </summary>
        private void XNumberNegativeTo9999TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                TextBox txt = sender as TextBox;
                string strText = txt.Text;
                // 判断我们输入的内容是否为空
                if ("" == strText || null == strText)
                {
                    return;  // 如果为空，不做事情返回
                }
                else
                {
                    double number = 0;
                    // The caret position is taken as just after the character last typed, so a
                    // stray minus is removed at selection - 1.
                    int selection = txt.SelectionStart;
                    // A second minus is undone, e.g. typing "-" into "-12" at index 2 gives "-1-2"
                    // with caret 3, and removing index 2 restores "-12".
                    if (SubstringCount(txt.Text, "-") > 1)
                    {
                        txt.Text = txt.Text.Remove(selection - 1, 1);
                        txt.SelectionStart = selection - 1;
                        return;
                    }
                    // A single minus anywhere but the start is removed the same way, e.g. "12-"
                    // becomes "12".
                    if (SubstringCount(txt.Text, "-") > 0 && !txt.Text.StartsWith("-"))
                    {
                        txt.Text = txt.Text.Remove(selection - 1, 1);
                        txt.SelectionStart = selection - 1;
                        return;
                    }
                    // A lone "-" is left as is so a negative number can still be typed after it.
                    if (txt.Text.StartsWith("-") && txt.Text.Length == 1)
                        return;
                    
                    number = double.Parse(txt.Text);  // 把输入的字符串强制转换为数字
                    // The value is checked as an absolute position: with reference X 100, "-150"
                    // gives -50 and is clamped to -100, and "9950" gives 10050 and is clamped to
                    // 9899.
                    double currentX = number + _panelViewModel.GetCurrentReferenceCoordinateX();
                    if (currentX < 0)
                        number = 0 - _panelViewModel.GetCurrentReferenceCoordinateX();
                    else if (currentX > 9999)
                        number = 9999 - _panelViewModel.GetCurrentReferenceCoordinateX();
                    // "f0" writes the value with no decimals, and the caret moves to the end
                    // because the text may have changed.
                    txt.Text = number.ToString("f0");
                    txt.SelectionStart = txt.Text.Length;  // 光标移动到末尾
                    return;
                }
            }
            catch(Exception exeption)
            {
                CustomMessageBox.Show(exeption.ToString());
            }
        }

        /// <summary>
        /// Same rules as the X handler, checked against the current reference Y instead.
        /// </summary>
        private void YNumberNegativeTo9999TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                TextBox txt = sender as TextBox;
                string strText = txt.Text;
                // 判断我们输入的内容是否为空
                if ("" == strText || null == strText)
                {
                    return;  // 如果为空，不做事情返回
                }
                else
                {
                    double number = 0;
                    int selection = txt.SelectionStart;
                    if (SubstringCount(txt.Text, "-") > 1)
                    {
                        txt.Text = txt.Text.Remove(selection - 1, 1);
                        txt.SelectionStart = selection - 1;
                        return;
                    }
                    if (SubstringCount(txt.Text, "-") > 0 && !txt.Text.StartsWith("-"))
                    {
                        txt.Text = txt.Text.Remove(selection - 1, 1);
                        txt.SelectionStart = selection - 1;
                        return;
                    }
                    if (txt.Text.StartsWith("-") && txt.Text.Length == 1)
                        return;

                    number = double.Parse(txt.Text);  // 把输入的字符串强制转换为数字
                    // E.g. with reference Y 50, "-80" gives -30 and becomes -50, so the absolute Y
                    // stays at 0.
                    double currentY = number + _panelViewModel.GetCurrentReferenceCoordinateY();
                    if (currentY < 0)
                        number = 0 - _panelViewModel.GetCurrentReferenceCoordinateY();
                    else if (currentY > 9999)
                        number = 9999 - _panelViewModel.GetCurrentReferenceCoordinateY();
                    txt.Text = number.ToString("f0");
                    txt.SelectionStart = txt.Text.Length;  // 光标移动到末尾
                    return;
                }
            }
            catch (Exception exeption)
            {
                CustomMessageBox.Show(exeption.ToString());
            }
        }
    }
}
