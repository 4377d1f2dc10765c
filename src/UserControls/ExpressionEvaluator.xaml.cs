using System;
using System.Windows;
using System.Windows.Controls;

using info.lundin.math;
using System.Collections;

namespace WPFSolution.UserControls
{
    /// <summary>
    /// Interaction logic for ExpressionEvaluator.xaml
    /// </summary>
    public partial class ExpressionEvaluator : UserControl
    {
        public static readonly DependencyProperty ExpressionPrefixProperty =
            DependencyProperty.Register("ExpressionPrefix", typeof(string), typeof(ExpressionEvaluator),
            new PropertyMetadata(null));
        public static readonly DependencyProperty ExpressionProperty =
            DependencyProperty.Register("Expression", typeof(string), typeof(ExpressionEvaluator),
            new PropertyMetadata(null));

        public string ExpressionPrefix 
        {
            set { SetValue(ExpressionPrefixProperty, value); }
            get { return (string)GetValue(ExpressionPrefixProperty); }
        }

        public string Expression
        {
            set { SetValue(ExpressionProperty, value); }
            get { return (string)GetValue(ExpressionProperty); }
        }

        public string VariableName { get; set; }

        ExpressionParser _parser = new ExpressionParser();

        public ExpressionEvaluator()
        {
            InitializeComponent();
            mainPanel.DataContext = this;
        }

        public double? Evaluate( double varValue)
        {
            try
            {
                // The parser's values are renewed per call; the value is passed as a number, since
                // a value given as text is not read again by later parses.
                _parser.Values.Clear();
                // Values.Add throws on a null key, so VariableName must be set first; that
                // error is then reported like a parse error.
                _parser.Values.Add(VariableName, varValue);
                double res = _parser.Parse(expressionTextBox.Text);
                // NaN is treated as a failure, so callers get null rather than NaN.
                if (Double.IsNaN(res)) throw new Exception("Got NAN as a value!");
                // A successful evaluation clears any earlier error message.
                expressionParseErrorTextBox.Text = "";
                return res;
            }
            catch (Exception e)
            {
                expressionParseErrorTextBox.Text = e.Message;
                return null;
            }
        }
    }
}
