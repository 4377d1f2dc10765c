/*
 * Shows an interpolated function next to the data it was built from, in up to three chart tabs.
 * The constructor asks the interpolation method for a function from the container. When a grid
 * exists, it fills the by-points chart with interpolated values on the trimmed grid and the
 * natural chart with exact and interpolated values on a denser or the loaded grid. For regenerated
 * expressions it also fills the mistake chart with their absolute difference. Every builder
 * evaluates the stored function, so that function must be set before BuildGraphics runs. Without a
 * grid the charts stay empty and the name shows a placeholder text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;


using System.Windows.Controls.DataVisualization.Charting;


using GraphEntities;
using Point = GraphEntities.Point;

using NumericalData.Interpolation.Data;
using NumericalData.Interpolation.Data.Methods;

using WPFSolution.CommonOperations;

namespace WPFSolution.UserControls
{
    public partial class FunctionsDrawer : UserControl
    {
        #region Dependency Properties

        #region ExpressionName

        public string ExpressionName
        {
            get { return (string)GetValue(ExpressionNameProperty); }
            set { SetValue(ExpressionNameProperty, value); }
        }

        public static readonly DependencyProperty ExpressionNameProperty =
            DependencyProperty.Register("ExpressionName", typeof(string), typeof(FunctionsDrawer));

        #endregion

        #region ValuesGrid

        public EquidistantPointsGrid ValuesGrid
        {
            get { return (EquidistantPointsGrid)GetValue(ValuesGridProperty); }
            set { SetValue(ValuesGridProperty, value); }
        }

        public static readonly DependencyProperty ValuesGridProperty =
            DependencyProperty.Register("ValuesGrid", typeof(EquidistantPointsGrid), typeof(FunctionsDrawer));

        #endregion

        #endregion

        private ExpressionContainer _innerExpression;
        private InterpolatedFunction _function;
        private InterpolationMethod _method;
        private Style _natDataPointStyle;
        private Style _interpolDataPointStyle;


        public FunctionsDrawer(ExpressionContainer exp, InterpolationMethod method)
        {
            this.InitializeComponent();

            // The styles must exist before BuildGraphics, which passes them to every line it adds;
            // FindResource inside relies on the resources loaded by InitializeComponent.
            InitializeLinesStyles();

            // When exp or its grid is null, neither the method nor the function is stored and no
            // builder runs, so the charts stay empty.
            if (exp != null && exp.Grid != null)
            {
                _method = method;
                // The function is created once here and reused by all three charts.
                _function = _method.ExecuteFunction(exp);

                this.BuildGraphics(exp);
            }
            else
            {
                ValuesGrid = null;
                this.ExpressionName = "No Data To Show";
            }
        }

        /// <summary>
        /// Both styles derive from the chartLineDataEmptyPoint resource and differ only in
        /// background: green for exact values, red for interpolated ones. The mistake line also
        /// reuses the red style.
        /// </summary>
        private void InitializeLinesStyles()
        {
            Style baseStyle = (Style)this.FindResource("chartLineDataEmptyPoint");

            //Initializing natural data style
            _natDataPointStyle = new Style(typeof(LineDataPoint), baseStyle);
            _natDataPointStyle.Setters.Add(new Setter(Control.BackgroundProperty, Brushes.Green));

            //Initializing interpolated data style
            _interpolDataPointStyle =
                new Style(typeof(LineDataPoint), baseStyle);
            _interpolDataPointStyle.Setters.Add(new Setter(Control.BackgroundProperty, Brushes.Red));
        }

        private void BuildGraphics(ExpressionContainer exp)
        {
            _innerExpression = exp;

            ValuesGrid = exp.Grid;
            this.ExpressionName = exp.Expression;

            BuildInterpolatedByGrid(exp);
            
            // With 5, a regenerated expression is drawn on a grid with five times as many points
            // as the source grid.
            BuildExpandedGraphic(exp, 5);
        }

        private void BuildInterpolatedByGrid(ExpressionContainer exp)
        {
            //Building points to draw
            Points pointsGraph = GetCalculateablePointsList(exp.Grid.Values.PointList, exp.MethodOrder);
            // Values are computed only at the X coordinates of the trimmed points; their Y values
            // are not used here.
            Points results = _function.CalculateValues(pointsGraph.GetXValues());

            GUIManipulator.AddLineToGraph(this.graphByPoints, results, "Interpolated "+exp.Expression, _interpolDataPointStyle);
        }


        private void BuildExpandedGraphic(ExpressionContainer exp, int additionalPointsNumber)
        {
            Points naturalValues, interpolValues;

            GetExpandedPoints(exp, additionalPointsNumber, out naturalValues, out interpolValues);

            GUIManipulator.AddLineToGraph(naturalGraphic, naturalValues, exp.Expression, _natDataPointStyle);
            GUIManipulator.AddLineToGraph(naturalGraphic, interpolValues, "Interpolated " + exp.Expression, _interpolDataPointStyle);

            // A file-loaded grid is drawn at its own points, so its mistake tab is removed from
            // the tabs instead of being filled.
            if (exp.LoadedFromFile)
                tabsControl.Items.Remove(this.mistakeGraphItem);
            else
                BuildMistakeGraphic(naturalValues, interpolValues);
        }

        private void GetExpandedPoints(ExpressionContainer initialContainer, int additionalPointsNumber, out Points naturalPoints, out Points interpolationPoints)
        {
            //If Expression grid was generated from the sourse 
            if (!initialContainer.LoadedFromFile)
            {
                // The new container has Grid.Count * additionalPointsNumber points over the same
                // interval. For example, 101 * 5 = 505 points. It then trims MethodOrder *
                // additionalPointsNumber * 2 points from each end: with order 3 that is 30 points
                // at a step about five times smaller, close to the span of the 6 points trimmed
                // from the source grid.
                ExpressionContainer expandedContainer = new ExpressionContainer(initialContainer.Expression,
                                                initialContainer.VariableName,
                                                initialContainer.IntervalStart,
                                                initialContainer.IntervalStop,
                                                initialContainer.Grid.Count * additionalPointsNumber,
                                                initialContainer.MethodOrder);

                naturalPoints = GetCalculateablePointsList(expandedContainer.Grid.Values.PointList, initialContainer.MethodOrder * additionalPointsNumber);

                interpolationPoints = _function.CalculateValues(naturalPoints.GetXValues());
            }
            else//generating from file
            {
                // A loaded grid has no expression to regenerate, so the natural points are the
                // trimmed file points themselves.
                naturalPoints = GetCalculateablePointsList(initialContainer.Grid.Values.PointList, initialContainer.MethodOrder);
                interpolationPoints = _function.CalculateValues(naturalPoints.GetXValues());
            }
        }

        private void BuildMistakeGraphic(Points naturalValues, Points interpolValues)
        {
            Points mistakesGraphic = new Points();

            // Points are paired by index. This holds because interpolValues were evaluated at
            // exactly the X values of naturalValues, so both lists have the same count and order.
            for (int i = 0; i < naturalValues.Count; i++)
            {

                double X = naturalValues[i].X;
                double Y = Math.Abs(naturalValues[i].Y - interpolValues[i].Y);
                mistakesGraphic.Add(new Point(X, Y));
            }

            GUIManipulator.AddLineToGraph(mistakeGraphic, mistakesGraphic, "Mistake", _interpolDataPointStyle);
        }

        /// <summary>
        /// Drops 2 * order points from each end. For 101 points and order 3, count = 101 - 12 = 89
        /// and the range starts at index 6, keeping indices 6 through 94. With fewer than 4 * order
        /// points the count is negative and GetRange throws ArgumentOutOfRangeException; exactly 4
        /// * order points give an empty list.
        /// </summary>
        private Points GetCalculateablePointsList(List<Point> points, int order)
        {
            int count = points.Count - order * 4;

            return new Points(points.GetRange(order * 2, count));
        }
    }
}
