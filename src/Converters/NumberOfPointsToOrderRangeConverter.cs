/*
 * Turns a bound value into an int by parsing its string form, returning the same whole number.
 * Text that is not an integer, such as "2.5", makes int.Parse throw.
 */
using System;
using System.Windows.Data;

namespace WPFSolution.Converters
{
    class NumberOfPointsToOrderRangeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var val = int.Parse(value.ToString());
            if (val % 1 > 0)
                return string.Empty;
            else return val;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
