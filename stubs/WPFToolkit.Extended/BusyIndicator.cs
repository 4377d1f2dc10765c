// Stand-in for WPFToolkit.Extended's BusyIndicator: a ContentControl that keeps its busy state.
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Windows.Controls
{
    public class BusyIndicator : ContentControl
    {
        public static readonly DependencyProperty IsBusyProperty =
            DependencyProperty.Register("IsBusy", typeof(bool), typeof(BusyIndicator), new PropertyMetadata(false));

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }
    }
}
