namespace W3DControl.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("W3DControl.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string btnAbout3DViewer {
            get {
                return ResourceManager.GetString("btnAbout3DViewer", resourceCulture);
            }
        }
        
        public static string btnCancel {
            get {
                return ResourceManager.GetString("btnCancel", resourceCulture);
            }
        }
        
        public static string btnOK {
            get {
                return ResourceManager.GetString("btnOK", resourceCulture);
            }
        }
        
        public static string text3DViewer {
            get {
                return ResourceManager.GetString("text3DViewer", resourceCulture);
            }
        }
        
        public static string text3DViewerVersion {
            get {
                return ResourceManager.GetString("text3DViewerVersion", resourceCulture);
            }
        }
        
        public static string textAtDepth {
            get {
                return ResourceManager.GetString("textAtDepth", resourceCulture);
            }
        }
        
        public static string textColor {
            get {
                return ResourceManager.GetString("textColor", resourceCulture);
            }
        }
        
        public static string textColorOfText {
            get {
                return ResourceManager.GetString("textColorOfText", resourceCulture);
            }
        }
        
        public static string textDepth {
            get {
                return ResourceManager.GetString("textDepth", resourceCulture);
            }
        }
        
        public static string textGridColor {
            get {
                return ResourceManager.GetString("textGridColor", resourceCulture);
            }
        }
        
        public static string textLength {
            get {
                return ResourceManager.GetString("textLength", resourceCulture);
            }
        }
        
        public static string textMarkerTVD {
            get {
                return ResourceManager.GetString("textMarkerTVD", resourceCulture);
            }
        }
        
        public static string textScaleGrid {
            get {
                return ResourceManager.GetString("textScaleGrid", resourceCulture);
            }
        }
        
        public static string textSettingView {
            get {
                return ResourceManager.GetString("textSettingView", resourceCulture);
            }
        }
        
        public static string textShowDepther {
            get {
                return ResourceManager.GetString("textShowDepther", resourceCulture);
            }
        }
        
        public static string textShowGrid {
            get {
                return ResourceManager.GetString("textShowGrid", resourceCulture);
            }
        }
        
        public static string textShowLithology {
            get {
                return ResourceManager.GetString("textShowLithology", resourceCulture);
            }
        }
        
        public static string textShowMarker {
            get {
                return ResourceManager.GetString("textShowMarker", resourceCulture);
            }
        }
        
        public static string textStepScaleGrid {
            get {
                return ResourceManager.GetString("textStepScaleGrid", resourceCulture);
            }
        }
        
        public static string textWindowColor {
            get {
                return ResourceManager.GetString("textWindowColor", resourceCulture);
            }
        }
    }
}
