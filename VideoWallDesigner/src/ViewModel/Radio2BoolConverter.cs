/*
 * Maps a bound value to true when its string form equals the converter parameter, and maps a
 * checked state back to that parameter, letting radio buttons pick an option.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoWallDesigner.ViewModel
{
    public class Radio2BoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && value.ToString()?.Equals(parameter) == true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unchecking returns Binding.DoNothing, so the radio button that loses its check
            // leaves the shared source value alone.
            return value != null && value.Equals(true) ? parameter : Binding.DoNothing;
        }
    }
}
