/*
 * Shows each function defined in the editor as a closeable tab that draws it with a
 * StirlingMethod, and removes a tab when its close button is pressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NumericalData.Interpolation.Data;
using NumericalData.Interpolation.Data.Methods;

namespace WPFSolution
{
    /// <summary>
    /// Interaction logic for InterpolationWindow.xaml
    /// </summary>
    public partial class InterpolationWindow : Window
    {
        public InterpolationWindow()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent, because funcEditor is assigned only while the
            // XAML loads.
            funcEditor.FunctionDataCreated += CreateGraphTabsByExpression;
        }

        public void CreateGraphTabsByExpression(ExpressionContainer container)
        {
            busyIndic.IsBusy = true;
            UserControls.CloseableTabItem tab = new UserControls.CloseableTabItem()
            {
                Content = new UserControls.FunctionsDrawer(container, new StirlingMethod()),
                Header = string.Format("{0}\n{1} : {2}\npts:{3},ordr:{4}", container.Expression, container.IntervalStart, container.IntervalStop, container.Grid.Count, container.MethodOrder) 
            };
            tab.CloseTab += CloseableTabClose;
            mainTabControl.Items.Add(tab);
            busyIndic.IsBusy = false;
        }

        public void CloseableTabClose(object sender, RoutedEventArgs e)
        {
            var closedTab = (UserControls.CloseableTabItem)sender;
            mainTabControl.Items.Remove(closedTab);
        }
    }
}
