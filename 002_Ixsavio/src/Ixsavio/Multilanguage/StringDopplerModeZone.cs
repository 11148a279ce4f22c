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
    internal class StringDopplerModeZone {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal StringDopplerModeZone() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is created on first access and then reused; two threads racing here
                // may each build one, and the last assignment wins.
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Ixsavio.Multilanguage.StringDopplerModeZone", typeof(StringDopplerModeZone).Assembly);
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
                // Null means lookups follow the current thread's CurrentUICulture.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Angle.
        /// </summary>
        internal static string strAngle {
            get {
                // Returns null when the key is missing from every resource set in the fallback
                // chain.
                return ResourceManager.GetString("strAngle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Depth:.
        /// </summary>
        internal static string strBoxDepth {
            get {
                // The English text carries its own colon, so callers should not add one.
                return ResourceManager.GetString("strBoxDepth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Height:.
        /// </summary>
        internal static string strBoxHeight {
            get {
                return ResourceManager.GetString("strBoxHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CFM Sel:.
        /// </summary>
        internal static string strCfmIndex {
            get {
                // Key and property name differ in meaning from the displayed text; look resources
                // up by key.
                return ResourceManager.GetString("strCfmIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Freq.
        /// </summary>
        internal static string strFreq {
            get {
                // Same key name as in StringBModeZone but a separate resource file, so the two can
                // be translated differently.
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
        ///   Recherche une chaîne localisée semblable à Gate.
        /// </summary>
        internal static string strGate {
            get {
                return ResourceManager.GetString("strGate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Velocity &lt;.
        /// </summary>
        internal static string strMinVelocity {
            get {
                // The stored text ends with a "<" sign, which is escaped in the XML summary above.
                return ResourceManager.GetString("strMinVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à M.Line.
        /// </summary>
        internal static string strMultiligne {
            get {
                // The key keeps its own spelling; renaming it in the .resx breaks this lookup.
                return ResourceManager.GetString("strMultiligne", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cycles.
        /// </summary>
        internal static string strNbCycles {
            get {
                return ResourceManager.GetString("strNbCycles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pkt Size.
        /// </summary>
        internal static string strPacketSize {
            get {
                // The abbreviated English text is kept short to fit the settings panel labels.
                return ResourceManager.GetString("strPacketSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Persistence.
        /// </summary>
        internal static string strPersistence {
            get {
                return ResourceManager.GetString("strPersistence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Power Ratio.
        /// </summary>
        internal static string strPowerRatio {
            get {
                return ResourceManager.GetString("strPowerRatio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à PRF.
        /// </summary>
        internal static string strPRF {
            get {
                return ResourceManager.GetString("strPRF", resourceCulture);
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
        ///   Recherche une chaîne localisée semblable à Reject.
        /// </summary>
        internal static string strReject {
            get {
                return ResourceManager.GetString("strReject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Size:.
        /// </summary>
        internal static string strSize {
            get {
                return ResourceManager.GetString("strSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Spatial Filter.
        /// </summary>
        internal static string strSpatialFilter {
            get {
                return ResourceManager.GetString("strSpatialFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tx Volt.
        /// </summary>
        internal static string strTxVolt {
            get {
                return ResourceManager.GetString("strTxVolt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Grtr WF Cutoff.
        /// </summary>
        internal static string strWF {
            get {
                // The English text is abbreviated; a translation may need to fit the same width.
                return ResourceManager.GetString("strWF", resourceCulture);
            }
        }
    }
}
