// Stand-in for the charting toolkit's LineDataPoint: a control that data point styles target.
namespace System.Windows.Controls.DataVisualization.Charting
{
    public class LineDataPoint : Control
    {
    }
}
