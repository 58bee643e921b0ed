/*
 * Dialog that edits the main window's canvas size, wall title and the positions of four colored
 * reference coordinates through a PanelViewModel copy. On load, the values are copied out of the
 * main window, and edits stay in the view model. Apply writes back only what differs and sets the
 * save flag, while Reset copies the main window's values in again. Clicking a color toggles that
 * coordinate on the canvas at once, without Apply, and enables its X/Y boxes to match. Key and
 * text handlers limit the numeric boxes to digits and to ranges capped at 9999.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using VideoWallDesigner.Models;
using VideoWallDesigner.SubWin;
using VideoWallDesigner.ViewModel;

namespace VideoWallDesigner.SubWin
{
    /// <summary>
    /// Interaction logic for WorkingAreaConfig.xaml
    /// </summary>
    public partial class WorkingAreaConfig : System.Windows.Window
    {
        /// <summary>
        /// The dialog's data context holds the edited copy, so the main window changes only through
        /// Apply or the color toggles.
        /// </summary>
        private ViewModel.PanelViewModel _panelViewModel = new ViewModel.PanelViewModel();

        /// <summary>
        /// Owner is assigned before the XAML is built, and DataContext after it, so bindings
        /// resolve against _panelViewModel.
        /// </summary>
        public WorkingAreaConfig(System.Windows.Window owner)
        {
            Owner = owner;
            InitializeComponent();
            this.DataContext = _panelViewModel;
        }

        private void WorkingAreaCfg_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow mv = System.Windows.Application.Current.MainWindow as MainWindow;
            // The title, the four coordinates and their enable states are all read under this
            // single canvas check.
            if (mv._canvas != null)
            {
                _panelViewModel.ArtWallTitle = mv._selectPanelInfo.ArtWallTitle;
                _panelViewModel.Width = mv._canvas.Width;
                _panelViewModel.Height = mv._canvas.Height;
                _panelViewModel.BlackX = mv._coordinateBlack.Left;
                _panelViewModel.BlackY = mv._coordinateBlack.Top;
                _panelViewModel.BlueX = mv._coordinateBlue.Left;
                _panelViewModel.BlueY = mv._coordinateBlue.Top;
                _panelViewModel.RedX = mv._coordinateRed.Left;
                _panelViewModel.RedY = mv._coordinateRed.Top;
                _panelViewModel.GreenX = mv._coordinateGreen.Left;
                _panelViewModel.GreenY = mv._coordinateGreen.Top;

                // States are stored as 1 for enabled and 0 for disabled, e.g. a black coordinate
                // that is shown gives BlackState 1.
                _panelViewModel.BlackState = mv._coordinateBlack.IsEnable ? 1 : 0;
                _panelViewModel.BlueState = mv._coordinateBlue.IsEnable ? 1 : 0;
                _panelViewModel.RedState = mv._coordinateRed.IsEnable ? 1 : 0;
                _panelViewModel.GreenState = mv._coordinateGreen.IsEnable ? 1 : 0;

                // The X/Y boxes of a coordinate that is not on the canvas are disabled, so its
                // position can't be typed until it is toggled on.
                BlackX.IsEnabled = BlackY.IsEnabled = mv._coordinateBlack.IsEnable;
                BlueX.IsEnabled = BlueY.IsEnabled = mv._coordinateBlue.IsEnable;
                RedX.IsEnabled = RedY.IsEnabled = mv._coordinateRed.IsEnable;
                GreenX.IsEnabled = GreenY.IsEnabled = mv._coordinateGreen.IsEnable;
            }
            else
            {
                // Without a canvas, the size fields show 0, and the title and coordinate fields
                // keep their view-model values.
                _panelViewModel.Width = 0;
                _panelViewModel.Height = 0;
            }
        }

        /// <summary>
        /// Only values that differ from the main window are written back. needSaveFlag is set only
        /// when something changed, so an unchanged Apply leaves the document unmarked. With no
        /// canvas there is nothing to write back, and the dialog just closes.
        /// </summary>
        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mv = System.Windows.Application.Current.MainWindow as MainWindow;
            if (mv._canvas == null)
            {
                this.Close();
                return;
            }
            // Size and title are compared together, so a change to either one both renames the
            // wall and calls ResetSize with the edited width and height. Equals is called on the
            // edited title, so that string must not be null here.
            if ((_panelViewModel.Width != mv._canvas.Width || _panelViewModel.Height != mv._canvas.Height) ||
                (!_panelViewModel.ArtWallTitle.Equals(mv._selectPanelInfo.ArtWallTitle)))
            {
                mv._selectPanelInfo.ArtWallTitle = _panelViewModel.ArtWallTitle;
                mv._canvas.ResetSize(_panelViewModel.Width, _panelViewModel.Height);
                mv.needSaveFlag = true;
            }

            // Each coordinate moves only when its Left or Top differs from the edited X or Y. The
            // check runs whether or not the coordinate is enabled.
            if (_panelViewModel.BlackX != mv._coordinateBlack.Left ||
                _panelViewModel.BlackY != mv._coordinateBlack.Top)
            {
                mv._coordinateBlack.ResetReferenceCoordinate(_panelViewModel.BlackX, _panelViewModel.BlackY);
                mv.needSaveFlag = true;
            }
            if (_panelViewModel.BlueX != mv._coordinateBlue.Left ||
                _panelViewModel.BlueY != mv._coordinateBlue.Top)
            {
                mv._coordinateBlue.ResetReferenceCoordinate(_panelViewModel.BlueX, _panelViewModel.BlueY);
                mv.needSaveFlag = true;
            }
            if (_panelViewModel.RedX != mv._coordinateRed.Left ||
                _panelViewModel.RedY != mv._coordinateRed.Top)
            {
                mv._coordinateRed.ResetReferenceCoordinate(_panelViewModel.RedX, _panelViewModel.RedY);
                mv.needSaveFlag = true;
            }
            if (_panelViewModel.GreenX != mv._coordinateGreen.Left ||
                _panelViewModel.GreenY != mv._coordinateGreen.Top)
            {
                mv._coordinateGreen.ResetReferenceCoordinate(_panelViewModel.GreenX, _panelViewModel.GreenY);
                mv.needSaveFlag = true;
            }
            // Closing right after the write-back means one click both applies and dismisses.
            this.Close();
        }

        /// <summary>
        /// Reloads only size and coordinate positions from the main window. Unlike Loaded, it
        /// leaves the title, the enable states and the box enabling as they are.
        /// </summary>
        private void Reset_Click(object sender,RoutedEventArgs e)
        {
            MainWindow mv = System.Windows.Application.Current.MainWindow as MainWindow;
            if (mv._canvas != null)
            {
                _panelViewModel.Width = mv._canvas.Width;
                _panelViewModel.Height = mv._canvas.Height;
                _panelViewModel.BlackX = mv._coordinateBlack.Left;
                _panelViewModel.BlackY = mv._coordinateBlack.Top;
                _panelViewModel.BlackX = mv._coordinateBlack.Left;
                _panelViewModel.BlackY = mv._coordinateBlack.Top;
                _panelViewModel.BlueX = mv._coordinateBlue.Left;
                _panelViewModel.BlueY = mv._coordinateBlue.Top;
                _panelViewModel.RedX = mv._coordinateRed.Left;
                _panelViewModel.RedY = mv._coordinateRed.Top;
                _panelViewModel.GreenX = mv._coordinateGreen.Left;
                _panelViewModel.GreenY = mv._coordinateGreen.Top;
            }
            else
            {
                _panelViewModel.Width = 0;
                _panelViewModel.Height = 0;
            }
        }

        /// <summary>
        /// Toggles the black coordinate directly on the main window's canvas, so the change takes
        /// effect at once; Reset does not undo it, and it needs no Apply.
        /// </summary>
        private void Black_Click(object sender, MouseButtonEventArgs e)
        {
            MainWindow mv = System.Windows.Application.Current.MainWindow as MainWindow;
            if (mv._coordinateBlack != null)
            {
                // IsEnable is read before acting and read again afterwards, so the state and the
                // boxes show whatever Add or Remove actually left.
                if (mv._coordinateBlack.IsEnable)
                {
                    mv.RemoveReferenceCoordinateFromCanvas(mv._coordinateBlack);
                }
                else
                {
                    mv.AddReferenceCoordinateToCanvas(mv._coordinateBlack);
                }
                _panelViewModel.BlackState = mv._coordinateBlack.IsEnable ? 1 : 0;
                BlackX.IsEnabled = BlackY.IsEnabled = mv._coordinateBlack.IsEnable;
            }
        }

        /// <summary>
        /// Same toggle as Black_Click, for the blue coordinate.
        /// </summary>
        private void Blue_Click(object sender, MouseButtonEventArgs e)
        {
            MainWindow mv = System.Windows.Application.Current.MainWindow as MainWindow;
            if (mv._coordinateBlue != null)
            {
                if (mv._coordinateBlue.IsEnable)
                {
                    mv.RemoveReferenceCoordinateFromCanvas(mv._coordinateBlue);
                }
                else
                {
                    mv.AddReferenceCoordinateToCanvas(mv._coordinateBlue);
                }
                _panelViewModel.BlueState = mv._coordinateBlue.IsEnable ? 1 : 0;
                BlueX.IsEnabled = BlueY.IsEnabled = mv._coordinateBlue.IsEnable;
            }
        }

        /// <summary>
        /// Same toggle as Black_Click, for the red coordinate.
        /// </summary>
        private void Red_Click(object sender, MouseButtonEventArgs e)
        {
            MainWindow mv = System.Windows.Application.Current.MainWindow as MainWindow;
            if (mv._coordinateRed != null)
            {
                if (mv._coordinateRed.IsEnable)
                {
                    mv.RemoveReferenceCoordinateFromCanvas(mv._coordinateRed);
                }
                else
                {
                    mv.AddReferenceCoordinateToCanvas(mv._coordinateRed);
                }
                _panelViewModel.RedState = mv._coordinateRed.IsEnable ? 1 : 0;
                RedX.IsEnabled = RedY.IsEnabled = mv._coordinateRed.IsEnable;
            }
        }

        /// <summary>
        /// Same toggle as Black_Click, for the green coordinate.
        /// </summary>
        private void Green_Click(object sender, MouseButtonEventArgs e)
        {
            MainWindow mv = System.Windows.Application.Current.MainWindow as MainWindow;
            if (mv._coordinateGreen != null)
            {
                if (mv._coordinateGreen.IsEnable)
                {
                    mv.RemoveReferenceCoordinateFromCanvas(mv._coordinateGreen);
                }
                else
                {
                    mv.AddReferenceCoordinateToCanvas(mv._coordinateGreen);
                }
                _panelViewModel.GreenState = mv._coordinateGreen.IsEnable ? 1 : 0;
                GreenX.IsEnabled = GreenY.IsEnabled = mv._coordinateGreen.IsEnable;
            }
        }

        /// <summary>
        /// Only keypad and unshifted top-row digit keys are left unhandled; every other key is
        /// marked handled.
        /// </summary>
        private void NumberTextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // 限制输入:仅限0-9数字类型
            if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
            {
                // Leaving Handled false lets the digit reach the box.
                e.Handled = false;
            }
            // 限制输入:仅限0-9数字类型
            else if ((e.Key >= Key.D0 && e.Key <= Key.D9) && (Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift)
            {
                // Reached for top-row digits with Shift up. Shift plus a digit key, e.g. Shift+1,
                // falls to the handled branch instead.
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Parses the text as an integer and writes it back in canonical form, which strips leading
        /// zeros, e.g. 007 becomes 7.
        /// </summary>
        private void NumberOneTo9999TextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            try
            {
                TextBox textBox = sender as TextBox;
                var tmpStr = textBox.Text;
                // An empty box is allowed and left alone, which also ends the nested call raised
                // when the box is cleared below.
                if ("" == tmpStr || tmpStr == null)
                {
                    return;
                }
                // Int32.Parse throws on text that is not an integer or is outside int range. The
                // catch below shows the exception text in a message box.
                int num = Int32.Parse(textBox.Text);
                // Writing Text re-enters this handler when the string changes: 007 becomes 7, and
                // the nested call sees 7 unchanged and returns.
                textBox.Text = num.ToString();
                // The accepted range is 1 to 9999, so 0 or 10000 fall through to be cleared.
                if ((0 < num) && (num <= 9999))
                {
                    return;
                }
                // Remove(0) deletes from index 0 to the end, so an out-of-range value empties the
                // box, and the caret goes to the end.
                textBox.Text = textBox.Text.Remove(0);
                textBox.SelectionStart = textBox.Text.Length;

            }
            catch (System.Exception ex)
            {
                CustomMessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Same flow as the integer handler, but parsed as a double and allowing 0 to 9999, e.g.
        /// 12.5 stays and 10000 clears the box. With a period decimal separator, typing 1.
        /// reformats to 1, so the point is dropped before a fraction digit can follow.
        /// </summary>
        private void NumberZeroTo9999TextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            try
            {
                TextBox textBox = sender as TextBox;
                var tmpStr = textBox.Text;
                if ("" == tmpStr || tmpStr == null)
                {
                    return;
                }
                double num = Double.Parse(textBox.Text);
                textBox.Text = num.ToString();
                if ((0 <= num) && (num <= 9999))
                {
                    return;
                }
                // Out-of-range values empty the box, as in the integer handler.
                textBox.Text = textBox.Text.Remove(0);
                textBox.SelectionStart = textBox.Text.Length;

            }
            catch (System.Exception ex)
            {
                CustomMessageBox.Show(ex.ToString());
            }
        }
    }
}
