#pragma warning disable 1591

namespace WPFSolution {
    
    
    /// <summary>
    /// App
    /// </summary>
    public partial class App : System.Windows.Application {
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            this.StartupUri = new System.Uri("MainWindow.xaml", System.UriKind.Relative);

            System.Uri resourceLocater = new System.Uri("/WPFSolution;component/app.xaml", System.UriKind.Relative);

        #line 1 "..\..\..\App.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
        #line default
        #line hidden
        }
        
        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.STAThreadAttribute()]
        public static void Main() {
            System.Windows.SplashScreen startupScreen = new System.Windows.SplashScreen("resource/images/numericalmethodsstartup400x300.png");
        #line 1 "..\..\..\App.xaml"
            startupScreen.Show(true);
        #line default
        #line hidden
            App app = new App();

            app.InitializeComponent();

        #line 1 "..\..\..\App.xaml"
            app.Run();
        #line default
        #line hidden
        }
    }
}

#pragma warning restore 1591
