/*
 * Displays a solver's DiagnosticsAnswer. Each name/value pair returned by reflection on the answer
 * becomes a read-only row, and the answer vector can optionally be shown as one cell per element.
 * SetAnswer clears and rebuilds the rows on each call, and FillAnswerVector does the same for the
 * vector cells.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NumericalData;
using NumericalData.Systems;
using NumericalData.Reflection;

namespace WPFSolution.UserControls
{
    /// <summary>
    /// Interaction logic for AnswerDetails.xaml
    /// </summary>
    public partial class AnswerDetails : UserControl
    {
        public AnswerDetails()
        {
            InitializeComponent();
        }

        public void SetAnswer(DiagnosticsAnswer ans, bool showVector)
        {
            AnswerProperties.Children.Clear();
            var namevalues = AnswersReflection.GetNameValuesDictionary<DiagnosticsAnswer>(ans);

            foreach (var pair in namevalues)
            {
                var dockPanel = new DockPanel();
                // The fixed label width of 130 keeps the value boxes lined up across rows.
                var name = new Label
                {
                    Width = 130,
                    Content = pair.Key
                };
                var value = new TextBox
                {
                    Text = pair.Value,
                    IsEnabled = false
                };
                dockPanel.Children.Add(name);
                dockPanel.Children.Add(value);
                AnswerProperties.Children.Add(dockPanel);
            }

            // When the vector is hidden, cells from an earlier call stay in place but collapsed.
            if (showVector)
            {
                VectorPart.Visibility = Visibility.Visible;
                FillAnswerVector(ans.AnswerVector);
            }
            else
            {
                VectorPart.Visibility = Visibility.Collapsed;
            }
        }

        #region Fill Answer Vector
        /// <summary>
        /// tag holds the element index and is shown as the tooltip. For a vector [1.5, 2] the cells
        /// read "1.5" and "2" with tags "0" and "1".
        /// </summary>
        private TextBox CreateCell(string text, string tag)
        {
            var cell = new TextBox
            {
                BorderThickness = new Thickness(2, 2, 2, 5),
                Padding = new Thickness(5, 5, 5, 5),
                Margin = new Thickness(10, 10, 10, 10),
                Width = 60,
                Tag = tag,
                Text = text,
                ToolTip = new ToolTip()
                {
                    Content = tag
                }
            };
            return cell;
        }

        private void FillAnswerVector(NumericalData.Vector vec)
        {
            if (AnswerVectorStackPanel != null)
            {
                AnswerVectorStackPanel.Children.Clear();
                GC.Collect();
                for (int i = 0; i < vec.Length; i++)
                {
                    AnswerVectorStackPanel.Children.Add(CreateCell(vec[i].ToString(), i.ToString()));
                }
            }
        }
        #endregion
    }
}
