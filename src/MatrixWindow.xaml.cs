/*
 * Keeps the window's status bar label showing the StatusString of whichever control sits on the
 * selected tab. Each selection change on mainTabControl hands the selected TabItem to
 * SwitchStatusBarBindings. That method matches the tab by its Name, drops any binding the label
 * already has on Content, and binds Content to the matching control's StatusString. Any other tab
 * leaves the label unbound.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace WPFSolution
{
    /// <summary>
    /// Interaction logic for MatrixWindow.xaml
    /// </summary>
    public partial class MatrixWindow : Window
    {        
        public MatrixWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The source is chosen by the tab's Name string. If a tab is renamed in the XAML without
        /// changing these case labels, it falls to the default case and the status bar stops
        /// following it.
        /// </summary>
        private void SwitchStatusBarBindings(TabItem selectedTab)
        {
            switch (selectedTab.Name)
            {
                case "StatisticsTabItem":
                    Binding statisticsBinding = new Binding()
                    {
                        Source = StatisticsControl,
                        Path = new PropertyPath("StatusString"),
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                    };

                    BindingOperations.ClearBinding(StatusBarLabel, Label.ContentProperty);
                    StatusBarLabel.SetBinding(Label.ContentProperty, statisticsBinding);
                    break;

                case "MatrixCalculatorTabItem":
                    Binding matrixCalculatorBinding = new Binding()
                    {
                        Source = MatrixManipulator,
                        Path = new PropertyPath("StatusString"),
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                    };

                    BindingOperations.ClearBinding(StatusBarLabel, Label.ContentProperty);
                    StatusBarLabel.SetBinding(Label.ContentProperty, matrixCalculatorBinding);
                    break;
                
                case "LargeDimentionTabItem":
                    Binding largeDimentionBinding = new Binding()
                    {
                        Source = largeDimentionMatrixSolver,
                        Path = new PropertyPath("StatusString"),
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                    };

                    BindingOperations.ClearBinding(StatusBarLabel, Label.ContentProperty);
                    StatusBarLabel.SetBinding(Label.ContentProperty, largeDimentionBinding);
                    break;
                // Once the binding is cleared, the label's Content no longer follows any control.
                default:
                    BindingOperations.ClearBinding(StatusBarLabel, Label.ContentProperty);
                    break;
            }
        }

        /// <summary>
        /// The handler reads mainTabControl.SelectedItem rather than the event arguments. Selection
        /// events bubbling up from nested selectors therefore still resolve to the current tab.
        /// </summary>
        private void mainTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire while InitializeComponent is still building the window,
            // before MatrixManipulator is assigned. The null check skips those early calls.
            if (MatrixManipulator != null)
                SwitchStatusBarBindings((TabItem)mainTabControl.SelectedItem);
        }
    }
}
