/*
 * Edits an ODE system as two parallel panels of ODESystemEquation rows: right-hand sides y_i' and
 * start values y_i(t0). Dimentionality tracks how many rows each panel holds, and
 * ChangeSystemDimentionality grows or shrinks both panels together, starting at three. Loading
 * from a text file resizes the panels to the file's line count before filling in the right-hand
 * sides. Callers read the system back through GetSystemRightPartsList and GetSystemStartValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WPFSolution.CommonOperations;

namespace WPFSolution.UserControls
{
    /// <summary>
    /// Interaction logic for ODESystemEvaluator.xaml
    /// </summary>
    public partial class ODESystemEvaluator : UserControl
    {
        public static readonly DependencyProperty DimentionalityProperty = 
            DependencyProperty.Register("Dimentionality", typeof(int), typeof(ODESystemEvaluator), new PropertyMetadata(0));

        public int Dimentionality
        {
            get { return (int)GetValue(DimentionalityProperty); }
            set { SetValue(DimentionalityProperty, value); }
        }

        public ODESystemEvaluator()
        {
            InitializeComponent();

            ChangeSystemDimentionality(3);
        }

        public void ChangeSystemDimentionality(int newDim)
        {
            // Zero or negative sizes are ignored. Growing from 3 to 5 adds rows numbered 4 and 5,
            // and shrinking leaves the rows below the new size and their text untouched.
            if (newDim > 0)
            {
                if (Dimentionality < newDim)
                {
                    for (int i = Dimentionality + 1; i <= newDim; ++i)
                        AddNewEquation(i);
                }
                else if (Dimentionality > newDim) RemoveOther(newDim);

                // Set only after rows are added or removed, because both helpers read the old
                // count.
                Dimentionality = newDim;
            }
        }

        private void RemoveOther(int newDim)
        {
            // Removes rows from the end backwards so the indices stay valid; going from 5 to 2
            // removes indices 4, 3 and 2 in each panel.
            for (int i = Dimentionality - 1; i > newDim - 1; --i)
            {
                equationsPanel.Children.RemoveAt(i);
                startValuesPanel.Children.RemoveAt(i);
            }
        }

        private void AddNewEquation(int number)
        {
            var newEquation = new ODESystemEquation() { Expression = "", LeftPart = "y" + number + "' = " };
            equationsPanel.Children.Add(newEquation);

            // Start values default to "0" and, unlike right-hand sides, are normalized to a number
            // when their box loses focus.
            var newTimeStart = new ODESystemEquation() { Expression = "0", LeftPart = "y" + number + "(t0) = " };
            newTimeStart.ExpressionTextBox.LostFocus += ExpressionTextBox_LostFocus;
            startValuesPanel.Children.Add(newTimeStart);
        }

        private void FillEquationsWithExpressions(List<string> expressions)
        {
            // Expressions must hold at least Dimentionality entries; LoadSystemFromFile resizes
            // the panels first, so the counts match.
            for (int i = 1; i <= Dimentionality; ++i)
            {
                (equationsPanel.Children[i - 1] as ODESystemEquation).Expression = expressions[i - 1];
            }
        }

        public List<string> GetSystemRightPartsList()
        {
            var result = new List<string>(equationsPanel.Children.Count);
            foreach (ODESystemEquation eq in equationsPanel.Children)
            {
                result.Add(eq.Expression);
            }

            return result;
        }

        public List<double> GetSystemStartValues()
        {
            var result = new List<double>(equationsPanel.Children.Count);
            foreach (ODESystemEquation startVal in startValuesPanel.Children)
            {
                // double.Parse uses the current culture and throws on text that is not a number.
                result.Add(double.Parse(startVal.Expression));
            }

            return result;
        }

        private void ExpressionTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = (TextBox)sender;
            // The arguments are fallback 0, upper bound double.MaxValue and lower bound
            // double.MinValue, the most negative double, in the helper's order.
            textBox.Text = GUIManipulator.GetDoubleValue(textBox, 0, double.MaxValue, double.MinValue).ToString();
        }

        private void loadSystemFromFile_Click(object sender, RoutedEventArgs e)
        {
            LoadSystemFromFile();
        }

        private void LoadSystemFromFile()
        {
            using (var fileDialog = new System.Windows.Forms.OpenFileDialog())
            {
                fileDialog.AutoUpgradeEnabled = true;
                fileDialog.CheckFileExists = true;
                fileDialog.CheckPathExists = true;
                fileDialog.Title = "Load System From File";
                fileDialog.DefaultExt = ".txt";
                fileDialog.Filter = "Text files|*.txt";

                var result = fileDialog.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        var equations = new List<string>();

                        using (var streamReader = new System.IO.StreamReader(fileDialog.OpenFile()))
                        {
                            // Every line read, blank ones included, becomes one right-hand side.
                            while (!streamReader.EndOfStream)
                            {
                                equations.Add(streamReader.ReadLine());
                            }
                        }

                        // Counts outside 1 to 20 are rejected before any row changes, and the
                        // catch block's dialog reports them.
                        if (equations.Count > 20 || equations.Count < 1)
                            throw new Exception("Wrong system dimentionality:\nMinimum 1, Maximum 20");

                        // Only right-hand sides come from the file: rows that remain keep their
                        // start-value text, and new rows start at "0".
                        ChangeSystemDimentionality(equations.Count);
                        FillEquationsWithExpressions(equations);
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(
                            "Operation failed:\n" + exc.Message,
                            "An error occurred!",
                            MessageBoxButton.OK,
                            MessageBoxImage.Error);
                    }
                }
            }
        }
    }
}
