// Stand-in for the charting toolkit's LinearAxis and AxisOrientation: keeps the axis settings.
using System.Windows;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public enum AxisOrientation
    {
        X,
        Y
    }

    public class LinearAxis
    {
        public AxisOrientation Orientation { get; set; }

        public object Title { get; set; }

        public bool ShowGridLines { get; set; }

        public Style AxisLabelStyle { get; set; }
    }
}
