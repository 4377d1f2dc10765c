#pragma warning disable 1591

namespace WPFSolution {
    
    
    /// <summary>
    /// InterpolationWindow
    /// </summary>
    public partial class InterpolationWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        
        #line 30 "..\..\..\interpolationwindow.xaml"
        internal System.Windows.Controls.TabControl mainTabControl;
        
        #line default
        #line hidden
        
        
        #line 32 "..\..\..\interpolationwindow.xaml"
        internal WPFSolution.UserControls.InterpolationFunctionEditor funcEditor;
        
        #line default
        #line hidden
        
        
        #line 34 "..\..\..\interpolationwindow.xaml"
        internal Microsoft.Windows.Controls.BusyIndicator busyIndic;
        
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
            System.Uri resourceLocater = new System.Uri("/WPFSolution;component/interpolationwindow.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\interpolationwindow.xaml"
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
            this.mainTabControl = ((System.Windows.Controls.TabControl)(target));
            return;
            case 2:
            this.funcEditor = ((WPFSolution.UserControls.InterpolationFunctionEditor)(target));
            return;
            case 3:
            this.busyIndic = ((Microsoft.Windows.Controls.BusyIndicator)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
