/*
 * Blanks chart axis labels that fall between whole numbers and passes whole ones through
 * unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Data;

namespace WPFSolution.Converters
{
    class NumericAxisLabelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The text is parsed with the current culture rather than the culture argument, so an
            // axis value must print and parse back in that culture.
            var val = double.Parse(value.ToString());
            // Labels with a fractional part are blanked: 2.5 and -2.5 give an empty string and 3
            // gives 3.
            if (val % 1 != 0)
                return string.Empty;
            else return val;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
