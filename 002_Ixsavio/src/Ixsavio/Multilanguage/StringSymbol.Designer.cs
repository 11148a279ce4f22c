namespace Ixsavio.Multilanguage {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class StringSymbol {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal StringSymbol() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Ixsavio.Multilanguage.StringSymbol", typeof(StringSymbol).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string strAM {
            get {
                return ResourceManager.GetString("strAM", resourceCulture);
            }
        }
        
        internal static string strBlank {
            get {
                return ResourceManager.GetString("strBlank", resourceCulture);
            }
        }
        
        internal static string strCm {
            get {
                return ResourceManager.GetString("strCm", resourceCulture);
            }
        }
        
        internal static string strDb {
            get {
                return ResourceManager.GetString("strDb", resourceCulture);
            }
        }
        
        internal static string strDMY {
            get {
                return ResourceManager.GetString("strDMY", resourceCulture);
            }
        }
        
        internal static string strFocusMarker {
            get {
                return ResourceManager.GetString("strFocusMarker", resourceCulture);
            }
        }

        internal static string strHM {
            get {
                return ResourceManager.GetString("strHM", resourceCulture);
            }
        }
        
        internal static string strHMS {
            get {
                return ResourceManager.GetString("strHMS", resourceCulture);
            }
        }
        
        internal static string strHMST {
            get {
                return ResourceManager.GetString("strHMST", resourceCulture);
            }
        }
        
        internal static string strHMT {
            get {
                return ResourceManager.GetString("strHMT", resourceCulture);
            }
        }
        
        internal static string strHz {
            get {
                return ResourceManager.GetString("strHz", resourceCulture);
            }
        }
        
        internal static string strMDY {
            get {
                return ResourceManager.GetString("strMDY", resourceCulture);
            }
        }
        
        internal static string strMHz {
            get {
                return ResourceManager.GetString("strMHz", resourceCulture);
            }
        }
        
        internal static string strMm {
            get {
                return ResourceManager.GetString("strMm", resourceCulture);
            }
        }
        
        internal static string strPercent {
            get {
                return ResourceManager.GetString("strPercent", resourceCulture);
            }
        }
        
        internal static string strPM {
            get {
                return ResourceManager.GetString("strPM", resourceCulture);
            }
        }
        
        internal static string strX {
            get {
                return ResourceManager.GetString("strX", resourceCulture);
            }
        }
        
        internal static string strYMD {
            get {
                return ResourceManager.GetString("strYMD", resourceCulture);
            }
        }
    }
}
