/*
 * Collects the settings of an initial-value problem for a differential system. Interval ends and
 * the point count come from text boxes, and an initial step is derived from them. A tolerance and
 * an adaptive-step flag are exposed as dependency properties. The right-hand sides and start
 * values are held by the embedded systemEvaluator. Edits and slider releases re-read the boxes and
 * recompute StartStep, and GetCauchyProblemContainer packs equations, start values and interval
 * ends for a caller.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using WPFSolution.CommonOperations;
using NumericalData.DifferentialEquations.Data;

namespace WPFSolution.UserControls
{
    /// <summary>
    /// Interaction logic for DifferentialSystemBuilder.xaml
    /// </summary>
    public partial class DifferentialSystemBuilder : UserControl
    {
        /// <summary>
        /// These are registered as dependency properties so the XAML, whose rootGrid context is
        /// this control, can bind to them.
        /// </summary>
        public static readonly DependencyProperty AdaptiveStepUsedProperty =
            DependencyProperty.Register("AdaptiveStepUsed", typeof(bool), typeof(DifferentialSystemBuilder),
            new PropertyMetadata(false));
        public static readonly DependencyProperty StartStepProperty =
            DependencyProperty.Register("StartStep", typeof(double), typeof(DifferentialSystemBuilder),
            new PropertyMetadata(0.0d));
        public static readonly DependencyProperty EpsilonProperty =
            DependencyProperty.Register("Epsilon",typeof(double),typeof(DifferentialSystemBuilder),
            new PropertyMetadata(0.0d));

        public bool AdaptiveStepUsed 
        {
            set { SetValue(AdaptiveStepUsedProperty, value); }
            get { return (bool)GetValue(AdaptiveStepUsedProperty); }
        }

        public double StartStep
        {
            set { SetValue(StartStepProperty, value); }
            get { return (double)GetValue(StartStepProperty); }
        }

        public double Epsilon 
        {
            // Assigning through this property keeps the box and the value in step; a SetValue call
            // on EpsilonProperty itself skips the box.
            set 
            {
                epsilonTextBox.Text = value.ToString();
                SetValue(EpsilonProperty, value);
            }
            get { return (double)GetValue(EpsilonProperty); } 
        }

        public DifferentialSystemBuilder()
        {
            InitializeComponent();
            // The grid and the width box bind to this control, while the dimensionality slider
            // binds to systemEvaluator.
            rootGrid.DataContext = this;
            intervalWidthTextBox.DataContext = this;
            dimentionalitySlider.DataContext = systemEvaluator;

            // Runs once so StartStep matches the initial boxes; assigning Epsilon then fills the
            // epsilon box through its setter.
            CalculateIntervalWidth();
            Epsilon = 0.1d;
        }

        private void dimentionalitySlider_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Applied on mouse release, so the system is resized once per drag rather than at
            // every value change.
            systemEvaluator.ChangeSystemDimentionality((int)dimentionalitySlider.Value);
        }

        public double GetIntStart()
        {
            return GUIManipulator.GetDoubleValue(fromTextBox, 0, 999999, 0.0);
        }

        public double GetIntStop()
        {
            return GUIManipulator.GetDoubleValue(toTextBox, 0, 999999, 0.0);
        }

        public int GetNumberOfPoints()
        {
            return GUIManipulator.GetIntValue(pointsNumberTextBox, 50, 1000, 50);
        }

        private void CalculateIntervalWidth()
        {
            double intStart = GetIntStart();
            double intStop = GetIntStop();
            int pointsNumber = GetNumberOfPoints();

            // For example, 0 to 10 with 50 points gives 0.2; a reversed interval would give a
            // negative step.
            StartStep = (intStop - intStart) / pointsNumber;
        }

        private void NormalizeIntervalEnds()
        {
            double intStart = GetIntStart();
            double intStop = GetIntStop();

            // The start box is moved down to the stop rather than the ends being swapped, so 5 to
            // 3 becomes 3 to 3.
            if (intStop < intStart)
            {
                fromTextBox.Text = intStop.ToString();
            }

        }

        private void IntervalPointTextChanged(object sender, RoutedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            // The ends are normalized before the step is recomputed, so the step uses the
            // corrected start.
            tb.Text = GUIManipulator.GetDoubleValue(tb, -1, 999999, -999999).ToString();
            NormalizeIntervalEnds();
            CalculateIntervalWidth();
        }
        private void IntervalPointTextBoxMouseLeave(object sender, MouseEventArgs e)
        {
            IntervalPointTextChanged(sender, e);
        }

        private void PointsNumberSliderPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            CalculateIntervalWidth();
        }

        private void EpsilonTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            epsilonTextBox.Text = GUIManipulator.GetDoubleValue(epsilonTextBox, 1.0E-3, 0.1 , 1.0E-6).ToString();
            // The cleaned text is parsed back, so Epsilon holds the number that is shown.
            Epsilon = double.Parse(epsilonTextBox.Text);
        }

        /// <summary>
        /// Only equations, start values and interval ends go into the container; callers read
        /// StartStep, Epsilon and AdaptiveStepUsed from the properties.
        /// </summary>
        public CauchyProblemContainer GetCauchyProblemContainer()
        {
            List<string> systemRightParts = systemEvaluator.GetSystemRightPartsList();
            List<double> initialValues = systemEvaluator.GetSystemStartValues();
            return new CauchyProblemContainer(systemRightParts, initialValues, GetIntStart(), GetIntStop());
        }


    }
}
