/*
 * Shows one component of a solved ODE system and lets the user check it against a typed
 * closed-form expression. The constructor copies that component's (t, y) pairs out of the answer,
 * plots them in green and binds the tab control to this control's dependency properties. One
 * comparison evaluates the typed expression at every solution time and adds the result as a red
 * second series. The other reads a single t and interpolates the numerical solution there with a
 * Stirling function built on first use. It then shows that value next to the expression's value at
 * the same t.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NumericalData.DifferentialEquations.Data;
using GraphEntities;
using System.Windows.Media;
using System.Windows.Controls.DataVisualization.Charting;
using NumericalData.Interpolation.Data.Methods;
using NumericalData.Interpolation.Data;
using Point = GraphEntities.Point;

namespace WPFSolution.UserControls
{
    /// <summary>
    /// Interaction logic for ODESystemEquationManipulatorControl.xaml
    /// </summary>
    public partial class ODESystemEquationManipulatorControl : UserControl
    {
        public static readonly DependencyProperty EquationStringProperty =
            DependencyProperty.Register("EquationString", typeof(string), typeof(ODESystemEquationManipulatorControl));
        public static readonly DependencyProperty EquationIndexProperty =
            DependencyProperty.Register("EquationIndex", typeof(int), typeof(ODESystemEquationManipulatorControl), new PropertyMetadata(0));
        public static readonly DependencyProperty TimeIntervalStartProperty =
            DependencyProperty.Register("TimeIntervalStart", typeof(double), typeof(ODESystemEquationManipulatorControl), new PropertyMetadata(0d));
        public static readonly DependencyProperty TimeIntervalStopProperty =
            DependencyProperty.Register("TimeIntervalStop", typeof(double), typeof(ODESystemEquationManipulatorControl), new PropertyMetadata(0d));

        /// <summary>
        /// Holds the plotted solution in answer order. _comparePoints is set to a non-null value
        /// only when a comparison series has actually been added, and ClearPreviousGraph relies on
        /// that.
        /// </summary>
        private Points _systemPoints;
        private Points _comparePoints;
        private Style _solvationPointStyle;
        private Style _comparePointStyle;

        /// <summary>
        /// Built on the first point comparison, and stays null when the expression container is
        /// invalid.
        /// </summary>
        private StirlingFunction _interpolFunc;

        public string EquationString
        {
            get { return (string)GetValue(EquationStringProperty); }
            set { SetValue(EquationStringProperty, value); }
        }

        public int EquationIndex
        {
            get { return (int)GetValue(EquationIndexProperty); }
            set { SetValue(EquationIndexProperty, value); }
        }

        public double TimeIntervalStart
        {
            get { return (double)GetValue(TimeIntervalStartProperty); }
            set { SetValue(TimeIntervalStartProperty, value); }
        }

        public double TimeIntervalStop
        {
            get { return (double)GetValue(TimeIntervalStopProperty); }
            set { SetValue(TimeIntervalStopProperty, value); }
        }

        public ODESystemEquationManipulatorControl(ODEAnswer answer, int equationIndex, 
            double timeStart, double timeStop, string initialEquation)
        {
            InitializeComponent();

            InitializeFieldsAndProperties(answer, equationIndex, timeStart, timeStop, initialEquation);

            mainTabControl.DataContext = this;

            BuildSolvationGraph();
        }

        private void BuildSolvationGraph()
        {
            CommonOperations.GUIManipulator.AddLineToGraph(compareChart, _systemPoints,
                EquationString + "\nSolvation", _solvationPointStyle);
        }

        private void InitializeFieldsAndProperties(ODEAnswer answer, int equationIndex,
            double timeStart, double timeStop, string initialEquation)
        {
            // The index must be set before FillPoints, which reads EquationIndex to pick the
            // component.
            InitializeEquationIndex(equationIndex);

            InitializeLinesStyles();
            FillPoints(answer);

            EquationString = initialEquation;
            TimeIntervalStart = timeStart;
            TimeIntervalStop = timeStop;
        }

        private void InitializeEquationIndex(int equationIndex)
        {
            // Stored 1-based for display: an equationIndex of 0 gives an EquationIndex of 1 and
            // the prefix "Y1(t) = ". FillPoints subtracts one again to index Y.
            EquationIndex = equationIndex + 1;
            string prefix = "Y" + EquationIndex + "(t) = ";
            intervalComparatorExpressionEvaluator.ExpressionPrefix = prefix;
            valueComparatorExpressionEvaluator.ExpressionPrefix = prefix;
        }

        private void InitializeLinesStyles()
        {
            Style dataPoinStyle = (Style)FindResource("chartLineDataEmptyPoint");

            // Both styles derive from the shared empty-point style and differ only in background:
            // green for the solution and red for the comparison.
            _solvationPointStyle = new Style(typeof(LineDataPoint), dataPoinStyle);
            _solvationPointStyle.Setters.Add(new Setter(LineDataPoint.BackgroundProperty, Brushes.Green));
            _comparePointStyle = new Style(typeof(LineDataPoint), dataPoinStyle);
            _comparePointStyle.Setters.Add(new Setter(LineDataPoint.BackgroundProperty, Brushes.Red));
        }

        private void FillPoints(ODEAnswer answer)
        {
            _systemPoints = new Points();
            // Each OdeValues entry contributes its time and this equation's component. For
            // example, T = 0.1 and Y = [2, 5] with an EquationIndex of 2 give the point (0.1, 5).
            for (int i = 0; i < answer.OdeValues.Count; ++i)
            {
                double t = answer.OdeValues[i].T;
                double y = answer.OdeValues[i].Y[EquationIndex - 1];
                _systemPoints.Add(new Point(t, y));
            }
        }

        private double GetComparationPointValue()
        {
            // Reads t from the text box through the shared helper, passing the interval start
            // twice and the stop once. In the argument order described in ODESystemEvaluator, the
            // start acts as both the fallback and the lower bound, and the stop as the upper
            // bound.
            return CommonOperations.GUIManipulator.GetDoubleValue(comparePointValue, TimeIntervalStart, TimeIntervalStop, TimeIntervalStart);
        }

        private void comparePointValue_LostFocus(object sender, RoutedEventArgs e)
        {
            // Rewriting the box when it loses focus and when the mouse leaves keeps the shown text
            // equal to the value that a comparison will use.
            comparePointValue.Text = GetComparationPointValue().ToString();
        }

        private void comparePointValue_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            comparePointValue.Text = GetComparationPointValue().ToString();
        }

        private void compareWithValueButton_Click(object sender, RoutedEventArgs e)
        {
            // If creation fails, the tab is disabled and _interpolFunc stays null, so later clicks
            // do nothing.
            if(null == _interpolFunc) TryCreateInterpolationFunction();

            try
            {
                if (null != _interpolFunc)
                {
                    var t = GetComparationPointValue();
                    comparePointTextBox.Text = t.ToString();
                    solutionValueTextBox.Text = _interpolFunc.Invoke(t).ToString();
                    var etc = valueComparatorExpressionEvaluator.Evaluate(t);
                    // A null from the evaluator is shown as "NAN" instead of a number.
                    expressionValueTextBox.Text = etc.HasValue ? etc.Value.ToString() : "NAN";
                }
            }
            catch (Exception exc)
            {
                // Exceptions from interpolation or evaluation are reported in a dialog, and the
                // tab stays enabled.
                MessageBox.Show(
                    "Operation failed:\n" + exc.Message,
                    "An error occurred!",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }

        private void TryCreateInterpolationFunction()
        {
            // The interpolation grid is built from the solution points, over the same time
            // interval that the chart shows.
            var container = new ExpressionContainer(EquationString, "t", TimeIntervalStart, TimeIntervalStop, 
                new EquidistantPointsGrid(_systemPoints), 5);

            if (container.IsValid == false)
            {
                // An invalid container puts its status text into the tab header, so the reason
                // stays visible after the tab is disabled.
                valuesComparatorTabItem.Header = container.Status;
                valuesComparatorTabItem.IsEnabled = false;
            }
            else
                _interpolFunc = new StirlingFunction(container);
        }

        private void compareWithExpressionButton_Click(object sender, RoutedEventArgs e)
        {
            // The old series is removed first, so at most one comparison series exists at a time.
            // A new one is added only if every point evaluated.
            ClearPreviousGraph();
            _comparePoints = CreateCompareGraphPoints();
            BuildCompareGraph();
        }

        private void BuildCompareGraph()
        {
            if (null != _comparePoints)
                CommonOperations.GUIManipulator.AddLineToGraph(compareChart, _comparePoints,
                    intervalComparatorExpressionEvaluator.Expression, _comparePointStyle);
        }

        private Points CreateCompareGraphPoints()
        {
            var points = new Points();
            foreach (Point point in _systemPoints)
            {
                double? value = intervalComparatorExpressionEvaluator.Evaluate(point.X);
                // One undefined value at any solution time drops the whole comparison, so no
                // partial line is drawn.
                if (!value.HasValue) return null;
                points.Add(new Point(point.X, value.Value));
            }

            return points;
        }

        private void ClearPreviousGraph()
        {
            if (null == _comparePoints) return;
            _comparePoints = null;
            // Index 1 is the comparison series, because the constructor adds the solution series
            // first.
            compareChart.Series.RemoveAt(1);   
        }
    }
}
