#pragma warning disable 1591

namespace WPFSolution.UserControls {
    
    
    /// <summary>
    /// AnswerDetails
    /// </summary>
    public partial class AnswerDetails : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        
        #line 9 "..\..\..\..\usercontrols\matrix\answerdetails.xaml"
        internal System.Windows.Controls.GroupBox AnswerGroupBox;
        
        #line default
        #line hidden
        
        
        #line 11 "..\..\..\..\usercontrols\matrix\answerdetails.xaml"
        internal System.Windows.Controls.StackPanel AnswerProperties;
        
        #line default
        #line hidden
        
        
        #line 12 "..\..\..\..\usercontrols\matrix\answerdetails.xaml"
        internal System.Windows.Controls.StackPanel VectorPart;
        
        #line default
        #line hidden
        
        
        #line 13 "..\..\..\..\usercontrols\matrix\answerdetails.xaml"
        internal System.Windows.Controls.StackPanel AnswerVectorStackPanel;
        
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
            System.Uri resourceLocater = new System.Uri("/WPFSolution;component/usercontrols/matrix/answerdetails.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\usercontrols\matrix\answerdetails.xaml"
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
            this.AnswerGroupBox = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 2:
            this.AnswerProperties = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 3:
            this.VectorPart = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 4:
            this.AnswerVectorStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
