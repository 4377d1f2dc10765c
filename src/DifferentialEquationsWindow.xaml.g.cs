#pragma warning disable 1591

namespace WPFSolution {
    
    
    /// <summary>
    /// DifferentialEquationsWindow
    /// </summary>
    public partial class DifferentialEquationsWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        
        #line 28 "..\..\..\differentialequationswindow.xaml"
        internal System.Windows.Controls.TabControl mainTab;
        
        #line default
        #line hidden
        
        
        #line 31 "..\..\..\differentialequationswindow.xaml"
        internal System.Windows.Controls.Button solveSystemButton;
        
        #line default
        #line hidden
        
        
        #line 32 "..\..\..\differentialequationswindow.xaml"
        internal System.Windows.Controls.TextBox createdSystemError;
        
        #line default
        #line hidden
        
        
        #line 33 "..\..\..\differentialequationswindow.xaml"
        internal WPFSolution.UserControls.DifferentialSystemBuilder systemBuilder;
        
        #line default
        #line hidden
        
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
            System.Uri resourceLocater = new System.Uri("/WPFSolution;component/differentialequationswindow.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\differentialequationswindow.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.mainTab = ((System.Windows.Controls.TabControl)(target));
            return;
            case 2:
            this.solveSystemButton = ((System.Windows.Controls.Button)(target));
            
            #line 34 "..\..\..\differentialequationswindow.xaml"
            this.solveSystemButton.Click += new System.Windows.RoutedEventHandler(this.solveSystemButton_Click);
            
            #line default
            #line hidden
            return;
            case 3:
            this.createdSystemError = ((System.Windows.Controls.TextBox)(target));
            return;
            case 4:
            this.systemBuilder = ((WPFSolution.UserControls.DifferentialSystemBuilder)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
