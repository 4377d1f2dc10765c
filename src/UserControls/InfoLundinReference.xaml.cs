/*
 * Code-behind for a user control that only loads its XAML layout and adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;


namespace WPFSolution.UserControls
{
    /// <summary>
    /// Interaction logic for InfoLundinReference.xaml
    /// </summary>
    public partial class InfoLundinReference : UserControl
    {
        public InfoLundinReference()
        {
            InitializeComponent();
        }
    }
}
