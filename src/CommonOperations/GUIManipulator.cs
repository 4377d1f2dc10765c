/*
 * Reads numbers from text boxes with a fallback value, and adds line series to a chart.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;

namespace WPFSolution.CommonOperations
{
    public class GUIManipulator
    {
        /// <summary>
        /// Returns errorValue when the box is null, when the text doesn't parse in the current
        /// culture, or when the value lies outside the inclusive range. In the last two cases the
        /// box text is also reset to errorValue. Example: "15" with maxValue 10 yields errorValue.
        /// The maximum comes before the minimum in the parameters.
        /// </summary>
        public static double GetDoubleValue(TextBox source, double errorValue, double maxValue, double minValue)
        {
            if (source != null)
            {
                double value;
                bool parseSuccess = double.TryParse(source.Text, out value);
                if (!parseSuccess || value > maxValue || value < minValue)
                {
                    source.Text = errorValue.ToString();
                    return errorValue;
                }
                else return value;
            }
            else return errorValue;
        }

        /// <summary>
        /// Same rules as GetDoubleValue for whole numbers; "2.5" fails int parsing and yields
        /// errorValue.
        /// </summary>
        public static int GetIntValue(TextBox source, int errorValue, int maxValue, int minValue)
        {
            if (source != null)
            {
                int value;
                bool parseSuccess = int.TryParse(source.Text, out value);
                if (!parseSuccess || value > maxValue || value < minValue)
                {
                    source.Text = errorValue.ToString();
                    return errorValue;
                }
                else return value;
            }
            else return errorValue;
        }

        /// <summary>
        /// Each item in points must expose X and Y properties, bound as the independent and
        /// dependent values.
        /// </summary>
        public static void AddLineToGraph(Chart chart, IEnumerable points, string legend, Style pointStyle)
        {
            LineSeries lineSeries = new LineSeries()
            {
                ItemsSource = points,
                DependentValuePath = "Y",
                IndependentValuePath = "X",
                Title = legend,
                DataPointStyle = pointStyle
            };
            chart.Series.Add(lineSeries);
        }
    }
}
