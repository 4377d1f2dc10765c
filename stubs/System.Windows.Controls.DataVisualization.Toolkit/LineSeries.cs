// Stand-in for the charting toolkit's LineSeries: keeps its points and how to read them.
using System.Collections;
using System.Windows;
using System.Windows.Data;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public class LineSeries
    {
        public IEnumerable ItemsSource { get; set; }

        public string DependentValuePath { get; set; }

        public string IndependentValuePath { get; set; }

        public Binding DependentValueBinding { get; set; }

        public Binding IndependentValueBinding { get; set; }

        public object Title { get; set; }

        public Style DataPointStyle { get; set; }
    }
}
