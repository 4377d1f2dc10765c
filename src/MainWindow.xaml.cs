/*
 * A start menu that opens the chosen section window and then closes itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;

namespace WPFSolution
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

            var buttonSource = sender as Button;

            Window newWindow = null;
            if (buttonSource != null)
            {
                // The choice rests on the button's content text: "Matrixs" and "Interpolation"
                // pick their windows, and any other text opens the differential equations window.
                switch (buttonSource.Content.ToString())
                {
                    case "Matrixs":
                        newWindow = new MatrixWindow();
                        break;
                    case "Interpolation":
                        newWindow = new InterpolationWindow();
                        break;
                    default:
                        newWindow = new DifferentialEquationsWindow();
                        break;
                }
            }
            if (newWindow != null)
            {
                // The new window becomes the application's main window first, so
                // Application.Current.MainWindow refers to an open window once this one closes.
                Application.Current.MainWindow = newWindow;
                newWindow.Show();
                newWindow.Activate();
                this.Close();
            }
        }
    }
}
