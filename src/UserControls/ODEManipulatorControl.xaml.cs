/*
 * Runs a numerical solve of one Cauchy problem on a BackgroundWorker supplied by the caller, then
 * turns the answer into one comparison tab per equation. The constructor lists the system's
 * equations and builds a single SevenOrderFelbergMethod object that serves as both the fixed-step
 * and the adaptive solver. It then attaches progress and completion handlers and starts the worker
 * in one of the two modes. DoWork runs the solver off the UI thread, and progress reports update
 * the current-step text. On completion, or when the solver throws, every handler this control
 * attached is removed from the shared worker.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using NumericalData.DifferentialEquations.Data;
using NumericalData.DifferentialEquations.Methods;
using NumericalData.Interpolation.Data;

namespace WPFSolution.UserControls
{
    /// <summary>
    /// Interaction logic for ODEManipulatorControl.xaml
    /// </summary>
    public partial class ODEManipulatorControl : UserControl
    {
        private CauchyProblemContainer _container;
        private IAsyncSolvable _asyncSolvable;
        private IAdaptiveAsyncSolvable _adaptiveAsyncSolvable;
        private BackgroundWorker _worker;
        /// <summary>
        /// Step size handed to the solver in either mode.
        /// </summary>
        private double _h;
        private double _epsilon;
        private ODEAnswer _answer;

        public ODEManipulatorControl(double h, double epsilon, CauchyProblemContainer container, BackgroundWorker worker)
        {
            InitializeComponent();

            _h = h;
            _epsilon = epsilon;
            _container = container;

            InitializeGUIBindings();
            InitializeSolveMethod(container);
            InitializeWorker(worker);

            // The container decides the mode: the adaptive solve receives both _h and _epsilon,
            // while the fixed-step solve receives only _h.
            if (container.IsAdaptive) RunAsyncAdaptiveSolvation();
            else RunAsyncSolvation();
        }

        private void InitializeSolveMethod(CauchyProblemContainer container)
        {
            // Both fields refer to the same object, so whichever mode the constructor picks runs
            // on the same method class.
            _asyncSolvable = _adaptiveAsyncSolvable = new SevenOrderFelbergMethod(container);
        }

        private void InitializeGUIBindings()
        {
            var presenter = new SystemPresenter(_container);
            systemListBox.ItemsSource = presenter.Equations;
        }

        private void InitializeWorker(BackgroundWorker worker)
        {
            _worker = worker;
            _worker.RunWorkerCompleted += WorkerRunWorkerCompleted;
            _worker.ProgressChanged += WorkerProgressChanged;
        }

        private void WorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The solver must report a boxed double as UserState, because any other type makes
            // this unboxing cast throw. The step panel that holds this text is made visible only
            // in adaptive mode.
            currentStep.Text = ((double)e.UserState).ToString();
        }

        private void WorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var answer = e.Result as ODEAnswer;

            // This control's handlers are detached first so the shared worker can be started again
            // without running this control's solver or handlers twice.
            ReNewWorker();

            // A null result, or one that is not an ODEAnswer, leaves the control without tabs.
            if (null != answer && !e.Cancelled)
            {
                GotResult(answer);
            }
        }

        private void WorkerDoSimpleAsync(object sender, DoWorkEventArgs e)
        {
            try
            {
                e.Result = _asyncSolvable.AsyncSolve(_h, _worker);
            }
            catch (Exception exc)
            {
                // A failing solve is reported here, on the worker thread. SupressCalculation
                // detaches this control's completion handler before DoWork returns, so no tabs are
                // built for that run.
                SupressCalculation(exc);
            }
        }

        private void WorkerDoAdaptiveAsync(object sender, DoWorkEventArgs e)
        {
            try
            {
                e.Result = _adaptiveAsyncSolvable.AsyncAdaptiveSolve(_h, _worker, _epsilon);
            }
            catch (Exception exc)
            {
                SupressCalculation(exc);
            }
        }

        private void SupressCalculation(Exception exc)
        {
            MessageBox.Show(
                "Operation failed:\n" + exc.Message,
                "An error occurred!",
                MessageBoxButton.OK,
                MessageBoxImage.Error);
                
            _worker.CancelAsync();
            ReNewWorker();
        }

        private void ReNewWorker()
        {
            _worker.DoWork -= WorkerDoSimpleAsync;
            _worker.DoWork -= WorkerDoAdaptiveAsync;
            _worker.RunWorkerCompleted -= WorkerRunWorkerCompleted;
            _worker.ProgressChanged -= WorkerProgressChanged;
        }

        private void RunAsyncSolvation()
        {
            _worker.DoWork += WorkerDoSimpleAsync;
            _worker.RunWorkerAsync();
        }

        private void RunAsyncAdaptiveSolvation()
        {
            _worker.DoWork += WorkerDoAdaptiveAsync;
            _worker.RunWorkerAsync();

            stepPanel.Visibility = Visibility.Visible;
        }

        private void GotResult(ODEAnswer answer)
        {
            _answer = answer;

            CreateCompareTabs(answer);
        }

        private void CreateCompareTabs(ODEAnswer answer)
        {
            // Builds one tab for each index from 0 to Dimensionality-1, so Expressions must hold
            // at least Dimensionality entries. For i = 0 and the expression "y2", the child's
            // title is "y1' = y2" while the tab header is just "y2".
            for (int i = 0; i < _container.Dimensionality; ++i)
            {
                var equationComparer = new ODESystemEquationManipulatorControl(answer,
                    i, _container.TimeIntervalStart, _container.TimeIntervalStop,
                    "y" + (i + 1) + "' = " + _container.Expressions[i]);

                var newTab = new TabItem
                {
                    Header = _container.Expressions[i],
                    Content = equationComparer
                };

                mainTabControl.Items.Add(newTab);
            }
        }
    }
}
