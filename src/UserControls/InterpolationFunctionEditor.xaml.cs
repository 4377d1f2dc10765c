/*
 * Collects the settings for an interpolation task: interval ends, number of points, method order,
 * and optionally a grid loaded from a CSV file. The embedded funcEvaluator does the evaluation.
 * This control forwards each container it produces through FunctionDataCreated, and copies
 * containers picked from its history or loaded from file back into the fields. Field edits are
 * parsed through GUIManipulator, written back, and followed by a recomputed interval width, so the
 * displayed step follows the current ends and point count.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Windows.Forms;


using NumericalData.Interpolation.Data;

using WPFSolution.CommonOperations;
namespace WPFSolution.UserControls
{
    /// <summary>
    /// Interaction logic for InterpolationFunctionEditor.xaml
    /// </summary>
    public partial class InterpolationFunctionEditor : System.Windows.Controls.UserControl
    {
        public delegate void FunctionDataCreatedDelegate(ExpressionContainer container);
        /// <summary>
        /// Raised with each container funcEvaluator reports as evaluated; subscribers receive it
        /// unchanged.
        /// </summary>
        public event FunctionDataCreatedDelegate FunctionDataCreated;

        public InterpolationFunctionEditor()
        {
            InitializeComponent();

            // Runs after InitializeComponent because it reads the text boxes; it fills the width
            // field for the initial values.
            CalculateIntervalWidth();

            funcEvaluator.HistoryUpdated += new FunctionEvaluator.HistoryElementUpdatedGelegate(SetFieldsByFound);
            funcEvaluator.ExpressionEvaluated += new FunctionEvaluator.ExpressionEvaluatedDelegate(GotExpressionContainer);
        }

        private void GotExpressionContainer(ExpressionContainer container)
        {
            // The null check keeps evaluation from failing when nobody has subscribed.
            if (FunctionDataCreated != null)
                FunctionDataCreated(container);
        }
        /// <summary>
        /// Used both for history selections and after a file load. It writes the container's
        /// interval ends and grid size into the fields, then recomputes the width from them.
        /// </summary>
        private void SetFieldsByFound(ExpressionContainer exp)
        {
            fromTextBox.Text = exp.IntervalStart.ToString();
            toTextBox.Text = exp.IntervalStop.ToString();
            pointsNumberSlider.Value = exp.Grid.Count;

            CalculateIntervalWidth();
        }


        public double GetIntStart()
        {
            // Start and stop are parsed with identical arguments, so both ends obey the same
            // limits.
            return GUIManipulator.GetDoubleValue(fromTextBox, -1D, 9.99999E+05D, -9.99999E+05D);
        }

        public double GetIntStop()
        {
            return GUIManipulator.GetDoubleValue(toTextBox, -1D, 9.99999E+05D, -9.99999E+05D);
        }

        public int GetNumberOfPoints()
        {
            return GUIManipulator.GetIntValue(pointsNumberTextBox, 101, 10001, 101);
        }

        public int GetMethodOrder()
        {
            // Also called when loading a file, so a file grid takes the order currently typed in
            // the editor.
            return GUIManipulator.GetIntValue(methodOrderTextBox, 10, 20, 3);
        }


        private void CalculateIntervalWidth()
        {
            double start = this.GetIntStart();
            double stop = this.GetIntStop();

            int pointsCount = this.GetNumberOfPoints();

            // The gap between neighbouring points: for 0 to 10 with 101 points, 10/100 = 0.1.
            intervalWidthTextBox.Text = ((stop - start) / (pointsCount - 1)).ToString();
        }

        /// <summary>
        /// Only the start field changes: when stop is below start, start becomes stop. For 5 to 2,
        /// both fields read 2 and the computed width becomes 0.
        /// </summary>
        private void NormalizeIntervalEnds()
        {

            double start = this.GetIntStart();
            double stop = this.GetIntStop();

            if (stop < start)
            {
                this.fromTextBox.Text = stop.ToString();
            }
        }

        private bool TryGetGridFromFile()
        {
            // The using block disposes the Windows Forms dialog whichever way the method returns.
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.AutoUpgradeEnabled = true;

                ofd.CheckFileExists = true;
                ofd.CheckPathExists = true;

                ofd.Title = "Load Grid From File";
                ofd.DefaultExt = ".txt, .csv";
                ofd.Filter = "Text files|*.csv";

                // Cancelling the dialog returns false without touching the fields.
                DialogResult result = ofd.ShowDialog();

                if (result == DialogResult.OK)
                {
                    try
                    {
                        EquidistantPointsGrid loadedGrid = EquidistantPointsGrid.ExecuteFromFile(ofd.FileName);
                        string fileName = ofd.SafeFileName;
                        int methodOrder = GetMethodOrder();

                        // A refused load is turned into an exception so it reaches the same
                        // message box as parse failures.
                        if (!funcEvaluator.TryLoadExpressionFromGrid(loadedGrid, fileName, methodOrder))
                            throw new Exception("Can't load grid from file!");

                        // The fields are refreshed from funcEvaluator.CurrentExpression only once
                        // the load has succeeded.
                        SetFieldsByFound(funcEvaluator.CurrentExpression);
                        return true;
                    }
                    catch (Exception exc)
                    {
                        // Any exception from reading, parsing or loading is shown to the user and
                        // reported as false, not rethrown.
                        System.Windows.MessageBox.Show("Operation failed:\n" + exc.Message, "An error occurred!", MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }
                else
                    return false;
            }
        }

        #region Event Handlers
        private void IntervalPointTextChanged(object sender, RoutedEventArgs e)
        {
            // The text is rewritten with the parsed value first, so NormalizeIntervalEnds and
            // CalculateIntervalWidth read a valid number. Normalizing before the width keeps a
            // swapped interval from producing a negative step.
            System.Windows.Controls.TextBox t = (System.Windows.Controls.TextBox)sender;
            t.Text = GUIManipulator.GetDoubleValue(t, -1D, 9.99999E+05D, -9.99999E+05D).ToString();
            NormalizeIntervalEnds();
            CalculateIntervalWidth();
        }

        private void IntervalPointTextBoxMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Leaving a box with the mouse applies the same validation as a text change.
            this.IntervalPointTextChanged(sender, e);
        }

        private void PointsNumberSliderPreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.CalculateIntervalWidth();
        }

        private void methodOrderTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Writing back the parsed value replaces an invalid entry with what GetMethodOrder
            // will actually return.
            this.methodOrderTextBox.Text = GetMethodOrder().ToString();
        }

        private void methodOrderTextBox_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.methodOrderTextBox.Text = GetMethodOrder().ToString();
        }

        private void loadFromFileButton_Click(object sender, RoutedEventArgs e)
        {
            // The result is ignored because failures were already reported inside
            // TryGetGridFromFile.
            TryGetGridFromFile();
        }

        #endregion
    }
}
