/*
 * Maps a bool busy flag to Visible when true and Collapsed when false, and back.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace WPFSolution.Converters
{
    internal class BusyStatusToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (bool)value ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Hidden as well as Collapsed converts back to false.
            return (Visibility)value == Visibility.Visible;
        }
    }
}
