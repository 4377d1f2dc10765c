/*
 * Converts a boxed double to int by truncating toward zero, so 2.9 gives 2 and -2.9 gives -2.
 */
using System;
using System.Windows.Data;

namespace WPFSolution.Converters
{
    public class DoubleToIntegerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (int)(double)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // value must already be a boxed double, since unboxing to double fails for other boxed
            // types.
            return (double)value;
        }
    }
}
