/*
 * Displays one equation row: a left-part label and an editable expression, both held in dependency
 * properties so the XAML can bind to them.
 */
using System.Windows;
using System.Windows.Controls;

namespace WPFSolution.UserControls
{
    /// <summary>
    /// Interaction logic for ODESystemEquation.xaml
    /// </summary>
    public partial class ODESystemEquation : UserControl
    {
        public static readonly DependencyProperty ExpressionProperty = DependencyProperty.Register("Expression", typeof(string), typeof(ODESystemEquation));
        public static readonly DependencyProperty LeftPartProperty = DependencyProperty.Register("LeftPart", typeof(string), typeof(ODESystemEquation));

        public string Expression
        {
            get { return (string)GetValue(ExpressionProperty); }
            set { SetValue(ExpressionProperty, value); }
        }

        public string LeftPart
        {
            get { return (string)GetValue(LeftPartProperty); }
            set { SetValue(LeftPartProperty, value); }
        }

        public TextBox ExpressionTextBox
        {
            // Exposes the inner text box so that owners can hook its events; ODESystemEvaluator
            // attaches a LostFocus normaliser this way.
            get { return rigthPart; }
        }

        public ODESystemEquation()
        {
            InitializeComponent();

            // Bindings inside the element named container resolve against this control's
            // Expression and LeftPart.
            container.DataContext = this;
        }
    }
}
