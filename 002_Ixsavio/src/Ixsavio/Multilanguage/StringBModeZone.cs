namespace Ixsavio.Multilanguage {
    /// <summary>
    ///   Une classe de ressource fortement typée, pour la recherche de chaînes localisées, etc.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // via un outil comme ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez le fichier .ResX, puis relancez ResGen
    // avec l'option /str ou recréez votre projet VS.
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class StringBModeZone {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal StringBModeZone() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resource name; a mismatch raises
                    // MissingManifestResourceException on the first lookup, not here.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Ixsavio.Multilanguage.StringBModeZone", typeof(StringBModeZone).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                // Setting this affects every StringBModeZone lookup afterwards, on all threads.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Bright.
        /// </summary>
        internal static string strBright {
            get {
                // Null is returned if the key is missing in both the culture and the neutral
                // resources.
                return ResourceManager.GetString("strBright", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dyn..
        /// </summary>
        internal static string strDyn {
            get {
                // The English text ends with a period after "Dyn".
                return ResourceManager.GetString("strDyn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à F Avg.
        /// </summary>
        internal static string strFAvg {
            get {
                return ResourceManager.GetString("strFAvg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Freq.
        /// </summary>
        internal static string strFreq {
            get {
                // Separate from StringDopplerModeZone.strFreq even though the English texts match.
                return ResourceManager.GetString("strFreq", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Gain.
        /// </summary>
        internal static string strGain {
            get {
                return ResourceManager.GetString("strGain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pwr.
        /// </summary>
        internal static string strPwr {
            get {
                return ResourceManager.GetString("strPwr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à 2D Smoothing.
        /// </summary>
        internal static string strSmoothing2D {
            get {
                // Key order and property name differ from the displayed text, which begins with
                // "2D".
                return ResourceManager.GetString("strSmoothing2D", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Zoom.
        /// </summary>
        internal static string strZoom {
            get {
                // Regenerated from the .resx; hand edits here are lost on the next build.
                return ResourceManager.GetString("strZoom", resourceCulture);
            }
        }
    }
}
