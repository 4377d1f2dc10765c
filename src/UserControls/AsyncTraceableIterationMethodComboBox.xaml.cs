/*
 * Offers a combo box of asynchronous iteration solvers and exposes the one picked as the
 * SelectedMethod dependency property. The constructor loads the name-to-solver dictionary from
 * reflection once, then fills the box with one item per key. The selection handler maps the chosen
 * item's text back through the same dictionary.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using NumericalData.Reflection;
using NumericalData.Systems;
using NumericalData.SolvationMethods.Async;

namespace WPFSolution.UserControls
{
    /// <summary>
    /// Interaction logic for AsyncTraceableIterationMethodComboBox.xaml
    /// </summary>
    public partial class AsyncTraceableIterationMethodComboBox : UserControl
    {
        Dictionary<string, IAsyncSolvable<DiagnosticsAnswer>> dict;
        public static readonly DependencyProperty SelectedMethodProperty =
            DependencyProperty.Register("SelectedMethod", typeof(IAsyncSolvable<DiagnosticsAnswer>), typeof(AsyncTraceableIterationMethodComboBox));

        public AsyncTraceableIterationMethodComboBox()
        {
            InitializeComponent();
            // Must be filled after InitializeComponent, which creates MethodsBox, and before
            // InitializeComboBox, which iterates it.
            dict = SolvationMethodsReflection.GetAsyncableTraceableIterationMethodsDictionary();
            InitializeComboBox();
        }

        public IAsyncSolvable<DiagnosticsAnswer> SelectedMethod
        {
            get { return (IAsyncSolvable<DiagnosticsAnswer>)GetValue(SelectedMethodProperty); }
            // The setter is private; within this class, the selection handler is what assigns the
            // value.
            private set { SetValue(SelectedMethodProperty, value); }
        }

        private void InitializeComboBox()
        {
            foreach (var pair in dict)
            {
                MethodsBox.Items.Add(new ListBoxItem
                {
                    Content = pair.Key
                });
            }
        }

        private void MethodsBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var key = ((ListBoxItem)MethodsBox.SelectedItem).Content.ToString();
            SelectedMethod = dict[key];
        }
    }
}
