#pragma warning disable 1591

namespace WPFSolution.UserControls {
    
    
    /// <summary>
    /// AsyncTraceableIterationMethodComboBox
    /// </summary>
    public partial class AsyncTraceableIterationMethodComboBox : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        
        #line 10 "..\..\..\..\usercontrols\matrix\asynctraceableiterationmethodcombobox.xaml"
        internal System.Windows.Controls.ComboBox MethodsBox;
        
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
            System.Uri resourceLocater = new System.Uri("/WPFSolution;component/usercontrols/matrix/asynctraceableiterationmethodcombobox." +
                    "xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\usercontrols\matrix\asynctraceableiterationmethodcombobox.xaml"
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
            this.MethodsBox = ((System.Windows.Controls.ComboBox)(target));
            
            #line 12 "..\..\..\..\usercontrols\matrix\asynctraceableiterationmethodcombobox.xaml"
            this.MethodsBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.MethodsBox_SelectionChanged);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
