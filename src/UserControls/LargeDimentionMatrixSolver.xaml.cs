/*
 * Generates a random large linear system and solves it in the background with an iterative method
 * chosen in a combo box, reporting progress and the answer. A click stores the dimension, accuracy
 * and solver, then starts asynchronous matrix generation. MatrixGenerated builds the right-hand
 * vector and the system, then starts the asynchronous solve, which ends in GotAnswer, GotException
 * or Canceled. Each asynchronous step returns a new CancellationTokenSource that replaces the
 * previous one, so the cancel button stops whichever step is running.
 * ToggleEnablenessParametersPanel flips between the idle and busy layouts. It is called once when
 * a run starts, and once when the run finishes, fails or the cancel button is pressed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using System.Threading;
using System.Diagnostics;

using NumericalData;
using NumericalData.Systems;
using NumericalData.SolvationMethods;
using NumericalData.SolvationMethods.Async;
using Vector = NumericalData.Vector;


using WPFSolution.CommonOperations;

namespace WPFSolution.UserControls
{
    public partial class LargeDimentionMatrixSolver : UserControl
    {
        #region Dependency Properties


        #region StatusString

        /// <summary>
        /// Set only through ChangeStatus, which updates IsBusy at the same time.
        /// </summary>
        public string StatusString
        {
            get { return (string)GetValue(StatusStringProperty); }
            set { SetValue(StatusStringProperty, value); }
        }

        public static readonly DependencyProperty StatusStringProperty =
            DependencyProperty.Register("StatusString", typeof(string), typeof(LargeDimentionMatrixSolver));

        #endregion

        #region IsBusy

        /// <summary>
        /// True whenever the status is anything other than the ready message.
        /// </summary>
        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public static readonly DependencyProperty IsBusyProperty =
            DependencyProperty.Register("IsBusy", typeof(bool), typeof(LargeDimentionMatrixSolver), 
            new PropertyMetadata(false));

        #endregion

        #endregion

        private CancellationTokenSource _cancelSource;
        /// <summary>
        /// Passed as the same argument to both matrix generation and Vector.Generate.
        /// </summary>
        private double _avg = 10;

        /// <summary>
        /// _dimention and _accur are captured on the click, so the later callbacks use the values
        /// from the start of the run.
        /// </summary>
        private int _dimention;
        private double _accur;

        private SLAE _sys;
        /// <summary>
        /// Chosen on click and used later by MatrixGenerated to start the solve.
        /// </summary>
        private IAsyncSolvable<DiagnosticsAnswer> _solveMethod;


        public LargeDimentionMatrixSolver()
        {
            InitializeComponent();

            // An empty status puts the control into its ready, not-busy state.
            ChangeStatus("");
        }

        /// <summary>
        /// Unlike ChangeStatus, this also writes the text into the progress text block.
        /// </summary>
        private void SetCalculationStatus(string status)
        {
            ChangeStatus(status);
            CalculationStatusTextBlock.Text = status;
        }

        private void ChangeStatus(string newStatus)
        {
            // The empty string is the only value that clears IsBusy; any other text, even
            // whitespace, marks the control busy.
            if (newStatus == "")
            {
                StatusString = "Large Matrix Solver Control Is Ready";
                IsBusy = false;
            }
            else
            {
                StatusString = newStatus;
                IsBusy = true;
            }
        }

        private void ToggleEnablenessParametersPanel()
        {
            // Does nothing when the group box is null; otherwise its current IsEnabled value
            // decides which way to switch.
            if (this.MatrixOptionsGroupBox != null)
            {
                //if disabled - do enable
                if (!this.MatrixOptionsGroupBox.IsEnabled)
                {
                    this.MatrixOptionsGroupBox.IsEnabled = true;

                    ChangeStatus("");
                    CalculationStatusTextBlock.Text = "";
                    this.ProcessStatusGroupBox.Visibility = Visibility.Hidden;
                    this.CancelButton.Visibility = Visibility.Hidden;
                    this.SolveButton.Visibility = Visibility.Visible;

                }
                else//make other
                {
                    // Busy layout: parameters locked, progress box and Cancel shown, Solve hidden.
                    this.MatrixOptionsGroupBox.IsEnabled = false;

                    ChangeStatus("Busy, Calculating");
                    this.ProcessStatusGroupBox.Visibility = Visibility.Visible;
                    this.CancelButton.Visibility = Visibility.Visible;
                    this.SolveButton.Visibility = Visibility.Hidden;
                }
            }
        }

        private int GetDimention()
        {
            return GUIManipulator.GetIntValue(DimentionsNumberTextBox, 1000, 10000, 1000);
        }

        private int GetMaximumIterations()
        {
            return GUIManipulator.GetIntValue(maximumIterationsTextBox, 10000, 100000, 1000);
        }

        private double GetAccuracy()
        {
            return GUIManipulator.GetDoubleValue(accuracyTextBox, 0.001, 0.01, 0.001);
        }

        private void AccuracyTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.accuracyTextBox != null)
            {
                // Writing back the parsed value shows the accuracy that will actually be used.
                accuracyTextBox.Text = GetAccuracy().ToString();
            }
        }

        private void MaximumIterationsTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.maximumIterationsTextBox != null)
            {
                maximumIterationsTextBox.Text = GetMaximumIterations().ToString();
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (MethodsComboBox != null)
            {
                _dimention = GetDimention();
                _accur = GetAccuracy();
                // The method is picked by the Name of the selected item. An unrecognised name
                // throws before any generation starts or the panel is toggled.
                string name = ((ListBoxItem)MethodsComboBox.SelectedItem).Name;

                switch (name)
                {
                    case "YakobiMethodItem":
                        {
                            // The YakobiMethodItem case gets a matrix with diagonal dominance,
                            // while both explicit methods get a positive-defined one, each
                            // generated from _dimention and _avg.
                            _solveMethod = new YakobiImplicitMethod();
                            _cancelSource = MatrixGenerators<SquareMatrix>.AsyncMatrixGenerate(_dimention, _avg, MatrixGenerators<SquareMatrix>.GenerateMatrixWithDiagonalDominance, MatrixGenerated, GotException, Canceled);
                        } break;
                    case "SimpleMethodItem":
                        {
                            _solveMethod = new SimpleExplicitSolvationMethod();
                            _cancelSource = MatrixGenerators<SquareMatrix>.AsyncMatrixGenerate(_dimention, _avg, MatrixGenerators<SquareMatrix>.GeneratePositiveDefinedMatrix, MatrixGenerated, GotException, Canceled);
                        } break;
                    case "AdaptiveMethodItem":
                        {
                            _solveMethod = new AdaptiveExplicitSolvationMethod();
                            _cancelSource = MatrixGenerators<SquareMatrix>.AsyncMatrixGenerate(_dimention, _avg, MatrixGenerators<SquareMatrix>.GeneratePositiveDefinedMatrix, MatrixGenerated, GotException, Canceled);
                        } break;
                    default:
                        {
                            throw new Exception("Unknown Method!");
                        }
                }

                // The panel switches to busy only after generation has been started.
                ToggleEnablenessParametersPanel();
                SetCalculationStatus("Generating matrix");
            }
        }

        private void MatrixGenerated(SquareMatrix matr)
        {
            this.SetCalculationStatus("Matrix generated\nGenerating Vector");

            // The vector length matches the matrix dimension stored at click time, so the sizes
            // agree.
            Vector v = Vector.Generate(this._dimention, _avg);

            _sys = new SLAE(matr, v);

            this.SetCalculationStatus("System generated\nCalculating Answer...");

            // This source replaces the generator's, so cancelling from now on stops the solver.
            // The iteration limit is read from its box at this point, not at the click.
            _cancelSource = _solveMethod.AsyncSolve(_sys, _accur, false, GetMaximumIterations(),
                GotAnswer, GotException, Canceled);
        }

        private void GotAnswer(DiagnosticsAnswer ans)
        {
            this.AnswerGroupBox.SetAnswer(ans, false);
            // Returns the layout to idle so a new run can start.
            ToggleEnablenessParametersPanel();
            CalculationStatusTextBlock.Text = "Calculated!";
        }

        private void GotException(Exception exc)
        {
            // The exception text is not shown, and the panel returns to idle.
            MessageBox.Show("Caught exception!", "An error occurred!", MessageBoxButton.OK, MessageBoxImage.Error);

            ToggleEnablenessParametersPanel();
        }

        private void Canceled(OperationCanceledException exc)
        {
            // The message is shown only while a cancellation source is stored; the layout itself
            // is restored by CancelButton_Click, not here.
            if (_cancelSource != null)
            {
                MessageBox.Show("Process Canceled!"+exc.Message, "Process Canceled!", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Cancels the step the stored source belongs to, then flips the layout to idle at
            // once, without waiting for the Canceled callback.
            _cancelSource.Cancel();
            ToggleEnablenessParametersPanel();
        }
    }
}
