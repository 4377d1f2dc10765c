/*
 * Lets the user compare iterative solvers: it reads run parameters from the form, starts a
 * background statistics run over the selected methods and a range of matrix dimensions, and then
 * draws one chart tab per statistic. ProcessCalculationResult disables the parameter panel and
 * passes its own methods as callbacks for progress, results, errors and cancellation. Those
 * callbacks report progress on the UI thread and re-enable the panel. The shared state is
 * _cancelSource, which is replaced on each run, and the enabled flag of the options group box,
 * which decides the idle or busy state. The first tab of StatisticsTabControl is permanent, and
 * chart tabs are appended after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Input;
using System.Windows.Media;

using WPFSolution.CommonOperations;
using NumericalData.SolvationMethods;
using NumericalData.Statistics;
using GraphEntities;
using System.Windows.Media.Effects;
using System.Threading;


namespace WPFSolution.UserControls
{
    public partial class Statistics : System.Windows.Controls.UserControl
    {
        #region CancelSource

        /// <summary>
        /// Holds the cancellation source that the statistics run returns; CancelButton_Click
        /// cancels it, and RefreshCalculationStatus and Canceled check it for null.
        /// </summary>
        private CancellationTokenSource _cancelSource;

        #endregion

        #region Status Property   

            /// <summary>
            /// Bindable status text; only ChangeStatus writes it, keeping it in step with IsBusy.
            /// </summary>
            public string StatusString
            {
                get { return (string)GetValue(StatusStringProperty); }
                set { SetValue(StatusStringProperty, value); }
            }
            public static readonly DependencyProperty StatusStringProperty = 
                                   DependencyProperty.Register("StatusString", typeof(string), typeof(Statistics), new PropertyMetadata(null));

            /// <summary>
            /// True while a run is in progress; ChangeStatus sets it together with StatusString.
            /// </summary>
            public bool IsBusy
            {
                get { return (bool)GetValue(IsBusyProperty); }
                set { SetValue(IsBusyProperty, value); }
            }
            public static readonly DependencyProperty IsBusyProperty =
                                   DependencyProperty.Register("IsBusy", typeof(bool), typeof(Statistics), new PropertyMetadata(false));

        #endregion

        /// <summary>
        /// ChangeStatus("") starts the control in the idle state, with the ready text and IsBusy
        /// false.
        /// </summary>
        public Statistics()
        {
            InitializeComponent();
            ChangeStatus("");
        }

        #region Common

        /// <summary>
        /// Writes straight to WPF controls, so it must run on the UI thread; this is why progress
        /// updates are marshalled through SynchronizationContext.Send.
        /// </summary>
        private void SetCalculationStatus(string status, int progress)
        {
            CalculationProgressBar.Value = progress;
            CalculationStatusTextBlock.Text = status;
        }

        /// <summary>
        /// An empty string means idle and shows the ready text; any other text is shown as given
        /// and marks the control busy.
        /// </summary>
        private void ChangeStatus(string newStatus)
        {
            if (newStatus == "")
            {
                StatusString = "Statistics Control Is Ready";
                IsBusy = false;
            }
            else
            {
                StatusString = newStatus;
                IsBusy = true;
            }
        }

        /// <summary>
        /// Flips between idle and busy based on the group box's current IsEnabled, so calls must
        /// pair up: one when a run starts, one when it ends through results, error or cancel. It
        /// does nothing while the group box is null.
        /// </summary>
        private void ToggleEnablenessParametersPanel()
        {
            if (CompareOptionsGroupBox != null)
            {
                if (CompareOptionsGroupBox.IsEnabled == false)
                {
                    CompareOptionsGroupBox.IsEnabled = true;
                    ChangeStatus("");
                    // Runs on every re-enable, including after an error or cancel; only a
                    // completed run then reads "Calculated!".
                    SetCalculationStatus("", 0);
                    CancelButton.Visibility = Visibility.Hidden;
                }
                else
                {
                    CompareOptionsGroupBox.IsEnabled = false;
                    ChangeStatus("Busy, Calculating");
                    CancelButton.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Progress callback for the run; context is the SynchronizationContext captured in
        /// ProcessCalculationResult, and Send blocks the worker until the UI update is done.
        /// Progress is the position of currentDim within the dimension range, re-read from the text
        /// boxes: with min 3, max 20 and currentDim 10, that is (10 - 3) * 100 / 17 = 41%.
        /// </summary>
        private void RefreshCalculationStatus(int currentDim, int currentIteration, object context)
        {
            if (context != null)
            {
                SynchronizationContext syncContext = context as SynchronizationContext;

                if (_cancelSource == null) System.Threading.Thread.CurrentThread.Abort();

                if (syncContext != null)
                {
                    syncContext.Send((_d) =>
                    {
                        double dimRange = GetMaxDimention() - GetMinDimention();
                        double currentDimDelta = currentDim - GetMinDimention();
                        int progress = (int)((currentDimDelta * 100) / dimRange);
                        String message = "Calculating:\t\nCurrent Dimention:\t" + currentDim +
                           "\nCurrent Iteration:\t" + currentIteration +
                           "\nCurrent Progress:\t" + progress + "%";
                        SetCalculationStatus(message, progress);
                    }, null);
                }
            }
        }

        #endregion

        #region GetValuesFrom Controls

        /// <summary>
        /// Each getter converts its control's text through GUIManipulator with three fixed numbers,
        /// so the run, the progress callback and the LostFocus handlers all see values from the
        /// same rule.
        /// </summary>
        private double GetAccuracy()
        {
            return GUIManipulator.GetDoubleValue(accuracyTextBox, 1E-3, 1E-2, 1E-6);
        }
        private Int32 GetMaximumIterations()
        {
            return GUIManipulator.GetIntValue(maximumIterationsTextBox, 10000, 100000, 1000);
        }
        private Int32 GetMinDimention()
        {
            return GUIManipulator.GetIntValue(minDimentionTextBox, 3, 99, 3);
        }
        private Int32 GetMaxDimention()
        {
            return GUIManipulator.GetIntValue(maxDimentionTextBox, 20, 100, 4);
        }
        private Int32 GetIterationsPerDimention()
        {
            return GUIManipulator.GetIntValue(IterationsPerDimTextBox, 5, 20, 1);
        }

        #endregion

        #region Control Events

        /// <summary>
        /// Replaces the typed text with the value GetAccuracy produces, so the box shows what a run
        /// would actually use.
        /// </summary>
        private void AccuracyTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (accuracyTextBox != null)
            {
                accuracyTextBox.Text = GetAccuracy().ToString();
            }
        }
        /// <summary>
        /// Same normalisation as for accuracy, applied to the iteration limit.
        /// </summary>
        private void MaximumIterationsTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (maximumIterationsTextBox != null)
            {
                maximumIterationsTextBox.Text = GetMaximumIterations().ToString();
            }
        }

        /// <summary>
        /// Limits the iteration count for large matrices: with 8 iterations per dimension and a
        /// maximum dimension of 40, the slider is reset to 5 and a warning is shown. A maximum of
        /// exactly 30, or 5 iterations, is left alone.
        /// </summary>
        private void IterationsPerDimSlider_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (IterationsPerDimSlider != null)
            {
                int iterPerDim = GetIterationsPerDimention();
                int maxDim = GetMaxDimention();

                if ((iterPerDim > 5) && (maxDim > 30))
                {
                    IterationsPerDimSlider.Value = 5;
                    MessageBox.Show("Computation On Matrices Of Large Dimension Can Lead To Large Delays.\nNumber Of Iterations Per Dimention Reduced",
                                    "Attention", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        private void BuldStatisticsButton_Click(object sender, RoutedEventArgs e)
        {
            ProcessCalculationResult();
        }

        /// <summary>
        /// Only requests cancellation; the panel is restored later by the Canceled callback, not
        /// here.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            if (_cancelSource != null)
            {
                _cancelSource.Cancel();
            }
        }

        #endregion

        #region Process Solv Functions

            #region Get Functions List

            /// <summary>
            /// Maps each selected ListBoxItem, by its element Name, to a new solver instance, in
            /// SelectedItems order. It returns null when the list box does not exist.
            /// </summary>
            private List<TraceableIterationMethod> GetFunctionsListFromListBox()
            {
                if (MethodsListBox != null)
                {
                    return MethodsListBox.SelectedItems.Cast<ListBoxItem>().
                                                        Select(item => GetFunctionByMethodName(item.Name)).ToList();
                }
                else return null;
            }

            /// <summary>
            /// Any item name other than the three handled here throws, which ends the whole
            /// selection query.
            /// </summary>
            private static TraceableIterationMethod GetFunctionByMethodName(string name)
            {
                switch (name)
                {
                    case "YakobiMethodItem":
                        return new YakobiImplicitMethod();
                    case "SimpleMethodItem":
                        return new SimpleExplicitSolvationMethod();
                    case "AdaptiveMethodItem":
                        return new AdaptiveExplicitSolvationMethod();
                    default:
                        throw new Exception("Unknown Method!");
                }
            }

            #endregion

            #region Process Calculation Results

            /// <summary>
            /// Reads every parameter before the panel is disabled. SynchronizationContext.Current
            /// is captured here, on the UI thread, so that the progress callback can marshal back
            /// to it. Each run replaces _cancelSource with the source it returns.
            /// </summary>
            private void ProcessCalculationResult()
            {
                int minDim = GetMinDimention();
                int maxDim = GetMaxDimention();
                int iterPerDim = GetIterationsPerDimention();
                int maxIters = GetMaximumIterations();
                double accuracy = GetAccuracy();

                var methodsToTest = GetFunctionsListFromListBox();
                // With no list box or no selected method there is nothing to run and the panel
                // stays enabled.
                if (methodsToTest == null || methodsToTest.Count == 0) return;

                // Must come before the run starts, because the completion, error and cancel
                // callbacks each toggle the panel back.
                ToggleEnablenessParametersPanel();

                _cancelSource = SystemsSolvationsStatistics.AsyncGetStatisticsForFunctions(
                                          minDim, maxDim, iterPerDim, accuracy, maxIters,
                                          false,
                                          RefreshCalculationStatus, SynchronizationContext.Current,
                                          methodsToTest.ToArray(),
                                          BuildChartsForResult,
                                          GotException,
                                          Canceled);
            }

            /// <summary>
            /// Shows a generic error without the exception details and returns the panel to idle.
            /// </summary>
            private void GotException(Exception exc)
            {
                MessageBox.Show("Caught exception!", "An error occurred!", MessageBoxButton.OK, MessageBoxImage.Error);
                ToggleEnablenessParametersPanel();
            }
            /// <summary>
            /// The panel is restored only while a cancellation source exists. In that case the
            /// exception's message is appended to the notice.
            /// </summary>
            private void Canceled(OperationCanceledException exc)
            {
                if (_cancelSource != null)
                {
                    MessageBox.Show("Process Canceled!" + exc.Message, "Process Canceled!", MessageBoxButton.OK, MessageBoxImage.Information);
                    ToggleEnablenessParametersPanel();
                }            
            }

            #endregion

        #endregion

        #region Chart Building & Drawing

        /// <summary>
        /// Draws first and then re-enables. The status is set after the toggle, because the toggle
        /// resets the status to empty.
        /// </summary>
        private void BuildChartsForResult(StatisticsContainer[] allstats)
        {
            BuildGraphics(allstats);
            ToggleEnablenessParametersPanel();
            SetCalculationStatus("Calculated!", 0);
        }

        /// <summary>
        /// Rebuilds all chart tabs from scratch, one per statistic index, and then shows the first
        /// chart.
        /// </summary>
        private void BuildGraphics(StatisticsContainer[] allstats)
        {
            ClearAllCharts();

            // Every container is assumed to have the same number of parameters as the first; a run
            // is only started with at least one method, so the array is never empty.
            int dimLevels = allstats[0].NumberOfParameters;
            for (int i = 0; i < dimLevels; i++)
            {
                TabItem item = BuildChartTab(allstats, i);

                StatisticsTabControl.Items.Add(item);
            }

            // Index 1 is the first chart tab, because tab 0 is the permanent tab that
            // ClearAllCharts keeps.
            StatisticsTabControl.SelectedIndex = 1;
        }

        /// <summary>
        /// The tab and chart are named after the statistic at this index in the first container;
        /// the same index is then read from every container.
        /// </summary>
        private TabItem BuildChartTab(StatisticsContainer[] allstats, int viewingPropertyIndex)
        {
            string name = StatisticsContainer.GetPropNameFromStatTuple(allstats[0][viewingPropertyIndex]);

            TabItem item = CreateNewTabWithChart(name);
            Chart chart = (Chart)item.Content;

            FillChartWithStatistics(chart, allstats, viewingPropertyIndex);

            return item;
        }

        /// <summary>
        /// Builds an empty chart with a linear X axis for dimension and a Y axis for the average.
        /// Series are added later by FillChartWithStatistics.
        /// </summary>
        private TabItem CreateNewTabWithChart(string name)
        {
            TabItem item = new TabItem();
            item.Header = name;

            Chart chart = new Chart();

            // Resources are looked up by key; a key that is not defined leaves the default.
            chart.Background = (Brush)this.TryFindResource("chartGraphBackGroundBrush");
            chart.ChartAreaStyle = (Style)this.TryFindResource("chartAreaStyle");
            
            chart.Title = name + "/Dimention Dependence";

            chart.Axes.Add(new LinearAxis() // Horizontal axis for dimention values 
            {
                AxisLabelStyle = (Style)this.TryFindResource("NumericAxisLabel"),
                Orientation = AxisOrientation.X,
                Title = "Dimentions",
                ShowGridLines = true
            });

            chart.Axes.Add(new LinearAxis() // vertical axis for average values
            {
                Orientation = AxisOrientation.Y,
                ShowGridLines = true,
                Title = "Average " + name
            });

            item.Content = chart;

            return item;
        }

        /// <summary>
        /// Puts every method's line for one statistic on the same chart, so the methods can be
        /// compared directly.
        /// </summary>
        private void FillChartWithStatistics(Chart chart, StatisticsContainer[] allstats, int viewingPropertyIndex)
        {
            foreach (StatisticsContainer statisticsContainer in allstats)
            {
                DrawLines(chart, statisticsContainer, viewingPropertyIndex);
            }
        }

        /// <summary>
        /// Removes every tab after index 0, keeping the first tab in place.
        /// </summary>
        private void ClearAllCharts()
        {
            while (StatisticsTabControl.Items.Count > 1)
            {
                StatisticsTabControl.Items.RemoveAt(1);
            }
        }

        #region Lines Drawing

            /// <summary>
            /// Adds the average line, labelled with the method name. It adds variance bands only
            /// when the check box is explicitly checked; a null IsChecked counts as off.
            /// </summary>
            private void DrawLines(Chart chart, StatisticsContainer statisticsContainer, int viewingPropertyIndex)
            {

                Points avgValues = StatisticsContainer.GetAvgValuesFromStatTuple(statisticsContainer[viewingPropertyIndex]);
                AddLineToTheChart(chart, avgValues, statisticsContainer.MethodName);

                if ((ShowVarianceLines.IsChecked.HasValue) && (ShowVarianceLines.IsChecked.Value))
                {
                    Points dispValues = StatisticsContainer.GetDispValuesFromStatTuple(statisticsContainer[viewingPropertyIndex]);
                    AddVarianceLines(chart, avgValues, dispValues, statisticsContainer.MethodName);
                }
            }

            /// <summary>
            /// Draws an upper and a lower band at the average plus and minus the variance value: an
            /// average Y of 12 with a variance Y of 3 gives 15 and 9. Both bands share one legend
            /// title, and dispValues must have at least as many points as avgValues.
            /// </summary>
            private void AddVarianceLines(Chart chart, Points avgValues, Points dispValues, string propertyName)
            {
                Points ups = new Points();
                Points downs = new Points();

                // One band point per dimension, the last one included.
                for (int dimIndex = 0; dimIndex < avgValues.Count; dimIndex++)
                {
                    ups.Add(new GraphEntities.Point(avgValues[dimIndex].X, avgValues[dimIndex].Y + dispValues[dimIndex].Y));
                    downs.Add(new GraphEntities.Point(avgValues[dimIndex].X, avgValues[dimIndex].Y - dispValues[dimIndex].Y));
                }

                AddLineToTheChart(chart, ups, propertyName + " Variance");
                AddLineToTheChart(chart, downs, propertyName + " Variance");
            }

            /// <summary>
            /// Binds the series to the X and Y properties of each GraphEntities.Point by path name.
            /// The Points collection is used directly as ItemsSource.
            /// </summary>
            private void AddLineToTheChart(Chart chart, Points data, string legend)
            {
                LineSeries ser = new LineSeries()
                {
                    Title = legend,
                    IndependentValueBinding = new System.Windows.Data.Binding("X"),
                    DependentValueBinding = new System.Windows.Data.Binding("Y"),
                    ItemsSource = data
                };

                chart.Series.Add(ser);
            }

            #endregion

        #endregion

        /// <summary>
        /// Selecting more than one method unchecks the variance option, which keeps the bands off
        /// multi-method charts. The user can still check it again afterwards.
        /// </summary>
        private void MethodsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (MethodsListBox.SelectedItems.Count > 1)
            {
                ShowVarianceLines.IsChecked = false;
            }
        }

    }
}
