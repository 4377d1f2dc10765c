/*
 * Opens one closeable tab per solved differential system, each with its own BackgroundWorker and a
 * progress bar in the tab header. solveSystemButton_Click validates the builder's container,
 * builds the header through CreateTabHeaderContent and hands the worker to an
 * ODEManipulatorControl. Progress bars are stored in _progressBarDictionary under the worker's
 * hash code, so the worker event handlers and the close handler can find the bar for a given
 * worker. Closing a tab cancels a running worker, drops its entry and disposes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using NumericalData.DifferentialEquations.Data;

namespace WPFSolution
{
    /// <summary>
    /// Interaction logic for DifferentialEquationsWindow.xaml
    /// </summary>
    public partial class DifferentialEquationsWindow : Window
    {
        /// <summary>
        /// Keyed by BackgroundWorker.GetHashCode(). Entries are added in CreateTabHeaderContent and
        /// removed in CloseableTabClose.
        /// </summary>
        Dictionary<int, ProgressBar> _progressBarDictionary = new Dictionary<int, ProgressBar>();
        public DifferentialEquationsWindow()
        {
            InitializeComponent();
        }

        public void CloseableTabClose(object sender, RoutedEventArgs e)
        {
            var closedTab = (UserControls.CloseableTabItem)sender;
            // Index 1 is the progress bar because CreateTabHeaderContent adds the label first and
            // the bar second; changing that order breaks this cast.
            var progress = (ProgressBar)((StackPanel)closedTab.Header).Children[1];
            var worker = progress.Tag as BackgroundWorker;
            if (worker != null)
            {
                // The bar is collapsed when the worker completes, so a visible bar means the work
                // has not finished, and only then is cancellation requested.
                if (progress.Visibility == Visibility.Visible)
                    if (worker.WorkerSupportsCancellation)
                        worker.CancelAsync();
                var hash = worker.GetHashCode();
                _progressBarDictionary.Remove(hash);
                worker.Dispose();
            }
            this.mainTab.Items.Remove(closedTab);
        }

        #region Solve System
        private void solveSystemButton_Click(object sender, RoutedEventArgs e)
        {
            var container = systemBuilder.GetCauchyProblemContainer();
            // An invalid system only shows the container's message; no tab or worker is created.
            if (!container.SystemIsValid)
                createdSystemError.Text = container.StateMessage;
            else
            {
                container.IsAdaptive = systemBuilder.AdaptiveStepUsed;
                createdSystemError.Text = "";
                var worker = new BackgroundWorker() { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
                // Header is evaluated before Content, so the progress bar is registered and the
                // worker's handlers are attached before the control receives the worker.
                UserControls.CloseableTabItem tab = new UserControls.CloseableTabItem()
                {
                    Header = CreateTabHeaderContent(container, worker),
                    Content = new UserControls.ODEManipulatorControl(
                        systemBuilder.StartStep,
                        systemBuilder.Epsilon,
                        container,
                        worker)
                };
                tab.CloseTab += CloseableTabClose;
                mainTab.Items.Add(tab);
            }
        }

        private StackPanel CreateTabHeaderContent(CauchyProblemContainer container, BackgroundWorker worker)
        {
            StackPanel panel = new StackPanel();
            Label label = new Label()
            {
                Content = String.Format("dimensity: {0}\nfrom {1} to {2}\nIsAdaptive {3}"
                , container.Expressions.Count
                , container.TimeIntervalStart
                , container.TimeIntervalStop
                , container.IsAdaptive),
            };
            ProgressBar progress = new ProgressBar()
            {
                IsIndeterminate = false,
                Maximum = 100,
                Minimum = 0,
                Width = 100,
                Height = 10,
                Tag = worker
            };
            _progressBarDictionary.Add(worker.GetHashCode(), progress);
            worker.ProgressChanged += worker_ProgressChanged;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            panel.Children.Add(label);
            panel.Children.Add(progress);

            return panel;
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var id = sender.GetHashCode();
            ProgressBar pb;
            var result = _progressBarDictionary.TryGetValue(id, out pb);
            if (result)
                pb.Visibility = Visibility.Collapsed;
        }

        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            var id = sender.GetHashCode();
            ProgressBar pb;
            var result = _progressBarDictionary.TryGetValue(id, out pb);
            if (result)
            {
                // A bar collapsed earlier is shown again on new progress. ProgressPercentage is
                // expected within the bar's 0 to 100 range.
                if (pb.Visibility == Visibility.Collapsed)
                    pb.Visibility = Visibility.Visible;
                pb.Value = e.ProgressPercentage;
            }
        }
        #endregion
    }
}
