// Stand-in for the charting toolkit's Chart. A chart is a renderer: this one only keeps the
// series, axes, title and styles it is given and draws nothing.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public class Chart : Control
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(object), typeof(Chart));

        public Chart()
        {
            Series = new Collection<LineSeries>();
            Axes = new Collection<LinearAxis>();
        }

        public object Title
        {
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public Style ChartAreaStyle { get; set; }

        public Collection<LineSeries> Series { get; private set; }

        public Collection<LinearAxis> Axes { get; private set; }
    }
}
