#pragma warning disable 1591

namespace WPFSolution {
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        
        #line 12 "..\..\..\mainwindow.xaml"
        internal System.Windows.Controls.Viewport3D ZAM3DViewport3D;
        
        #line default
        #line hidden
        
        
        #line 14 "..\..\..\mainwindow.xaml"
        internal System.Windows.Media.Media3D.PerspectiveCamera Default_Target_CameraOR9;
        
        #line default
        #line hidden
        
        
        #line 16 "..\..\..\mainwindow.xaml"
        internal System.Windows.Media.Media3D.Model3DGroup Scene;
        
        #line default
        #line hidden
        
        
        #line 18 "..\..\..\mainwindow.xaml"
        internal System.Windows.Media.Media3D.Model3DGroup BoxOR12;
        
        #line default
        #line hidden
        
        
        #line 36 "..\..\..\mainwindow.xaml"
        internal System.Windows.Media.Media3D.GeometryModel3D BoxOR12GR13;
        
        #line default
        #line hidden
        
        
        #line 41 "..\..\..\mainwindow.xaml"
        internal System.Windows.Media.Media3D.Model3DGroup TextOR15;
        
        #line default
        #line hidden
        
        
        #line 44 "..\..\..\mainwindow.xaml"
        internal System.Windows.Media.Media3D.GeometryModel3D TextOR15GR16;
        
        #line default
        #line hidden
        
        
        #line 59 "..\..\..\mainwindow.xaml"
        internal System.Windows.Media.Media3D.GeometryModel3D TextOR15GR18;
        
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
            System.Uri resourceLocater = new System.Uri("/WPFSolution;component/mainwindow.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\mainwindow.xaml"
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
            this.ZAM3DViewport3D = ((System.Windows.Controls.Viewport3D)(target));
            return;
            case 2:
            this.Default_Target_CameraOR9 = ((System.Windows.Media.Media3D.PerspectiveCamera)(target));
            return;
            case 3:
            this.Scene = ((System.Windows.Media.Media3D.Model3DGroup)(target));
            return;
            case 4:
            this.BoxOR12 = ((System.Windows.Media.Media3D.Model3DGroup)(target));
            return;
            case 5:
            this.BoxOR12GR13 = ((System.Windows.Media.Media3D.GeometryModel3D)(target));
            return;
            case 6:
            this.TextOR15 = ((System.Windows.Media.Media3D.Model3DGroup)(target));
            return;
            case 7:
            this.TextOR15GR16 = ((System.Windows.Media.Media3D.GeometryModel3D)(target));
            return;
            case 8:
            this.TextOR15GR18 = ((System.Windows.Media.Media3D.GeometryModel3D)(target));
            return;
            case 9:
            
            #line 57 "..\..\..\mainwindow.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.Button_Click);
            
            #line default
            #line hidden
            return;
            case 10:
            
            #line 66 "..\..\..\mainwindow.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.Button_Click);
            
            #line default
            #line hidden
            return;
            case 11:
            
            #line 75 "..\..\..\mainwindow.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.Button_Click);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
