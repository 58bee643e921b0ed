/*
 * Binding converter that yields true only when the int value is strictly greater than Cutoff, so
 * with Cutoff 3 an input of 3 gives false and 4 gives true.
 */
using System;
using System.Windows.Data;

namespace VideoWallDesigner.ViewModel {
    public class CutoffConverter : IValueConverter // for port Mapping
    {
        public int Cutoff { get; set; }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            return (int)value > Cutoff;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Only one-way bindings are supported.
            throw new NotSupportedException();
        }
    }
}
