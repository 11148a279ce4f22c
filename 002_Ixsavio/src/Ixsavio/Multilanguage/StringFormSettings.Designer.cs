namespace Ixsavio.Multilanguage {
    /// <summary>
    ///   Classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class StringFormSettings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal StringFormSettings() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Ixsavio.Multilanguage.StringFormSettings", typeof(StringFormSettings).Assembly);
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
                resourceCulture = value;
            }
        }
        
        internal static string AutoMeasurement {
            get {
                return ResourceManager.GetString("AutoMeasurement", resourceCulture);
            }
        }
        
        internal static string BPeriodMin {
            get {
                return ResourceManager.GetString("BPeriodMin", resourceCulture);
            }
        }
        
        internal static string CircularSelection {
            get {
                return ResourceManager.GetString("CircularSelection", resourceCulture);
            }
        }
        
        internal static string CompressionNONE {
            get {
                return ResourceManager.GetString("CompressionNONE", resourceCulture);
            }
        }
        
        internal static string CompressionRLE {
            get {
                return ResourceManager.GetString("CompressionRLE", resourceCulture);
            }
        }
        
        internal static string DHCP {
            get {
                return ResourceManager.GetString("DHCP", resourceCulture);
            }
        }
        
        internal static string Diameter {
            get {
                return ResourceManager.GetString("Diameter", resourceCulture);
            }
        }
        
        internal static string DicomAE {
            get {
                return ResourceManager.GetString("DicomAE", resourceCulture);
            }
        }
        
        internal static string DicomCompression {
            get {
                return ResourceManager.GetString("DicomCompression", resourceCulture);
            }
        }
        
        internal static string DicomEnabled {
            get {
                return ResourceManager.GetString("DicomEnabled", resourceCulture);
            }
        }
        
        internal static string DicomHost {
            get {
                return ResourceManager.GetString("DicomHost", resourceCulture);
            }
        }
        
        internal static string DicomInterpretation {
            get {
                return ResourceManager.GetString("DicomInterpretation", resourceCulture);
            }
        }
        
        internal static string DicomLocalAE {
            get {
                return ResourceManager.GetString("DicomLocalAE", resourceCulture);
            }
        }
        
        internal static string DicomLogEnabled {
            get {
                return ResourceManager.GetString("DicomLogEnabled", resourceCulture);
            }
        }
        
        internal static string DicomOnly {
            get {
                return ResourceManager.GetString("DicomOnly", resourceCulture);
            }
        }
        
        internal static string DicomPort {
            get {
                return ResourceManager.GetString("DicomPort", resourceCulture);
            }
        }
        
        internal static string Echo {
            get {
                return ResourceManager.GetString("Echo", resourceCulture);
            }
        }
        
        internal static string Ellipse {
            get {
                return ResourceManager.GetString("Ellipse", resourceCulture);
            }
        }
        
        internal static string Follicles {
            get {
                return ResourceManager.GetString("Follicles", resourceCulture);
            }
        }
        
        internal static string gboxE610AGuide {
            get {
                return ResourceManager.GetString("gboxE610AGuide", resourceCulture);
            }
        }
        
        internal static string groupDicomLocalStore {
            get {
                return ResourceManager.GetString("groupDicomLocalStore", resourceCulture);
            }
        }
        
        internal static string groupDicomPrint {
            get {
                return ResourceManager.GetString("groupDicomPrint", resourceCulture);
            }
        }
        
        internal static string groupDicomStore {
            get {
                return ResourceManager.GetString("groupDicomStore", resourceCulture);
            }
        }
        
        internal static string groupNetworkSetting {
            get {
                return ResourceManager.GetString("groupNetworkSetting", resourceCulture);
            }
        }
        
        internal static string groupStreaming {
            get {
                return ResourceManager.GetString("groupStreaming", resourceCulture);
            }
        }
        
        internal static string InterpretationMonochrome {
            get {
                return ResourceManager.GetString("InterpretationMonochrome", resourceCulture);
            }
        }
        
        internal static string InterpretationPalette {
            get {
                return ResourceManager.GetString("InterpretationPalette", resourceCulture);
            }
        }
        
        internal static string InterpretationRGB {
            get {
                return ResourceManager.GetString("InterpretationRGB", resourceCulture);
            }
        }
        
        internal static string LocalIP {
            get {
                return ResourceManager.GetString("LocalIP", resourceCulture);
            }
        }
        
        internal static string NetApply {
            get {
                return ResourceManager.GetString("NetApply", resourceCulture);
            }
        }
        
        internal static string NoRTTool {
            get {
                return ResourceManager.GetString("NoRTTool", resourceCulture);
            }
        }
        
        internal static string OneScan {
            get {
                return ResourceManager.GetString("OneScan", resourceCulture);
            }
        }
        
        internal static string OnFreeze {
            get {
                return ResourceManager.GetString("OnFreeze", resourceCulture);
            }
        }
        
        internal static string OrientationLandscape {
            get {
                return ResourceManager.GetString("OrientationLandscape", resourceCulture);
            }
        }
        
        internal static string OrientationPortrait {
            get {
                return ResourceManager.GetString("OrientationPortrait", resourceCulture);
            }
        }
        
        internal static string Ping {
            get {
                return ResourceManager.GetString("Ping", resourceCulture);
            }
        }
        
        internal static string PrintOrientation {
            get {
                return ResourceManager.GetString("PrintOrientation", resourceCulture);
            }
        }
        
        internal static string ReadLog {
            get {
                return ResourceManager.GetString("ReadLog", resourceCulture);
            }
        }
        
        internal static string RealTime {
            get {
                return ResourceManager.GetString("RealTime", resourceCulture);
            }
        }
        
        internal static string RTFat {
            get {
                return ResourceManager.GetString("RTFat", resourceCulture);
            }
        }
        
        internal static string RTFollicles {
            get {
                return ResourceManager.GetString("RTFollicles", resourceCulture);
            }
        }
        
        internal static string RTTools {
            get {
                return ResourceManager.GetString("RTTools", resourceCulture);
            }
        }
        
        internal static string SaveLog {
            get {
                return ResourceManager.GetString("SaveLog", resourceCulture);
            }
        }
        
        internal static string strButAnnotation {
            get {
                return ResourceManager.GetString("strButAnnotation", resourceCulture);
            }
        }
        
        internal static string strButSystem {
            get {
                return ResourceManager.GetString("strButSystem", resourceCulture);
            }
        }
        
        internal static string strButUser {
            get {
                return ResourceManager.GetString("strButUser", resourceCulture);
            }
        }
        
        internal static string strCheckBoxDistanceInSequence {
            get {
                return ResourceManager.GetString("strCheckBoxDistanceInSequence", resourceCulture);
            }
        }
        
        internal static string strChkBoxLastAnnotation {
            get {
                return ResourceManager.GetString("strChkBoxLastAnnotation", resourceCulture);
            }
        }
        
        internal static string strchkboxUSBByPacket {
            get {
                return ResourceManager.GetString("strchkboxUSBByPacket", resourceCulture);
            }
        }
        
        internal static string StreamingActivation {
            get {
                return ResourceManager.GetString("StreamingActivation", resourceCulture);
            }
        }
        
        internal static string strEnglish {
            get {
                return ResourceManager.GetString("strEnglish", resourceCulture);
            }
        }
        
        internal static string strFrench {
            get {
                return ResourceManager.GetString("strFrench", resourceCulture);
            }
        }
        
        internal static string strGboxAbout {
            get {
                return ResourceManager.GetString("strGboxAbout", resourceCulture);
            }
        }
        
        internal static string strGBoxAutoSelect {
            get {
                return ResourceManager.GetString("strGBoxAutoSelect", resourceCulture);
            }
        }
        
        internal static string strGboxBattery {
            get {
                return ResourceManager.GetString("strGboxBattery", resourceCulture);
            }
        }
        
        internal static string strGboxSystem {
            get {
                return ResourceManager.GetString("strGboxSystem", resourceCulture);
            }
        }
        
        internal static string strgboxUSB {
            get {
                return ResourceManager.GetString("strgboxUSB", resourceCulture);
            }
        }
        
        internal static string strImmediatStorage {
            get {
                return ResourceManager.GetString("strImmediatStorage", resourceCulture);
            }
        }
        
        internal static string strLabel12h {
            get {
                return ResourceManager.GetString("strLabel12h", resourceCulture);
            }
        }
        
        internal static string strLabel24h {
            get {
                return ResourceManager.GetString("strLabel24h", resourceCulture);
            }
        }
        
        internal static string strLabelAlarm {
            get {
                return ResourceManager.GetString("strLabelAlarm", resourceCulture);
            }
        }
        
        internal static string strLabelAutoFreeze {
            get {
                return ResourceManager.GetString("strLabelAutoFreeze", resourceCulture);
            }
        }
        
        internal static string strLabelAutoSelect {
            get {
                return ResourceManager.GetString("strLabelAutoSelect", resourceCulture);
            }
        }
        
        internal static string strLabelCFMBoxInPW {
            get {
                return ResourceManager.GetString("strLabelCFMBoxInPW", resourceCulture);
            }
        }
        
        internal static string strLabelDateFormat {
            get {
                return ResourceManager.GetString("strLabelDateFormat", resourceCulture);
            }
        }
        
        internal static string strLabelDistances {
            get {
                return ResourceManager.GetString("strLabelDistances", resourceCulture);
            }
        }
        
        internal static string strLabelGridCentimeter {
            get {
                return ResourceManager.GetString("strLabelGridCentimeter", resourceCulture);
            }
        }
        
        internal static string strLabelHospital {
            get {
                return ResourceManager.GetString("strLabelHospital", resourceCulture);
            }
        }
        
        internal static string strLabelIdentID {
            get {
                return ResourceManager.GetString("strLabelIdentID", resourceCulture);
            }
        }
        
        internal static string strLabelIdentName {
            get {
                return ResourceManager.GetString("strLabelIdentName", resourceCulture);
            }
        }
        
        internal static string strLabelImageFormat {
            get {
                return ResourceManager.GetString("strLabelImageFormat", resourceCulture);
            }
        }
        
        internal static string strLabelLanguage {
            get {
                return ResourceManager.GetString("strLabelLanguage", resourceCulture);
            }
        }
        
        internal static string strLabelMPW {
            get {
                return ResourceManager.GetString("strLabelMPW", resourceCulture);
            }
        }
        
        internal static string strLabelPatientIdentification {
            get {
                return ResourceManager.GetString("strLabelPatientIdentification", resourceCulture);
            }
        }
        
        internal static string strLabelPwerOff {
            get {
                return ResourceManager.GetString("strLabelPwerOff", resourceCulture);
            }
        }
        
        internal static string strLabelRefresh {
            get {
                return ResourceManager.GetString("strLabelRefresh", resourceCulture);
            }
        }
        
        internal static string strLabelScrollSpeed {
            get {
                return ResourceManager.GetString("strLabelScrollSpeed", resourceCulture);
            }
        }
        
        internal static string strLabelSleep {
            get {
                return ResourceManager.GetString("strLabelSleep", resourceCulture);
            }
        }
        
        internal static string strLabelSysDate {
            get {
                return ResourceManager.GetString("strLabelSysDate", resourceCulture);
            }
        }
        
        internal static string strLabelSysTime {
            get {
                return ResourceManager.GetString("strLabelSysTime", resourceCulture);
            }
        }
        
        internal static string strLabelTextF1 {
            get {
                return ResourceManager.GetString("strLabelTextF1", resourceCulture);
            }
        }
        
        internal static string strLabelTextF10 {
            get {
                return ResourceManager.GetString("strLabelTextF10", resourceCulture);
            }
        }
        
        internal static string strLabelTextF2 {
            get {
                return ResourceManager.GetString("strLabelTextF2", resourceCulture);
            }
        }
        
        internal static string strLabelTextF3 {
            get {
                return ResourceManager.GetString("strLabelTextF3", resourceCulture);
            }
        }
        
        internal static string strLabelTextF4 {
            get {
                return ResourceManager.GetString("strLabelTextF4", resourceCulture);
            }
        }
        
        internal static string strLabelTextF5 {
            get {
                return ResourceManager.GetString("strLabelTextF5", resourceCulture);
            }
        }
        
        internal static string strLabelTextF6 {
            get {
                return ResourceManager.GetString("strLabelTextF6", resourceCulture);
            }
        }
        
        internal static string strLabelTextF7 {
            get {
                return ResourceManager.GetString("strLabelTextF7", resourceCulture);
            }
        }
        
        internal static string strLabelTextF8 {
            get {
                return ResourceManager.GetString("strLabelTextF8", resourceCulture);
            }
        }
        
        internal static string strLabelTextF9 {
            get {
                return ResourceManager.GetString("strLabelTextF9", resourceCulture);
            }
        }
        
        internal static string strLabelTimeFormat {
            get {
                return ResourceManager.GetString("strLabelTimeFormat", resourceCulture);
            }
        }
        
        internal static string strLabelTitleFirmware {
            get {
                return ResourceManager.GetString("strLabelTitleFirmware", resourceCulture);
            }
        }
        
        internal static string strLabelTitleManDate {
            get {
                return ResourceManager.GetString("strLabelTitleManDate", resourceCulture);
            }
        }
        
        internal static string strLabelTitleSerial {
            get {
                return ResourceManager.GetString("strLabelTitleSerial", resourceCulture);
            }
        }
        
        internal static string strLabelTitleSerialP1 {
            get {
                return ResourceManager.GetString("strLabelTitleSerialP1", resourceCulture);
            }
        }
        
        internal static string strLabelTitleSerialP2 {
            get {
                return ResourceManager.GetString("strLabelTitleSerialP2", resourceCulture);
            }
        }
        
        internal static string strLabelTitleSoftware {
            get {
                return ResourceManager.GetString("strLabelTitleSoftware", resourceCulture);
            }
        }
        
        internal static string strLabelTools {
            get {
                return ResourceManager.GetString("strLabelTools", resourceCulture);
            }
        }
        
        internal static string strLabelUser {
            get {
                return ResourceManager.GetString("strLabelUser", resourceCulture);
            }
        }
        
        internal static string strLabelUserName {
            get {
                return ResourceManager.GetString("strLabelUserName", resourceCulture);
            }
        }
        
        internal static string strLogo {
            get {
                return ResourceManager.GetString("strLogo", resourceCulture);
            }
        }
        
        internal static string strMns {
            get {
                return ResourceManager.GetString("strMns", resourceCulture);
            }
        }
        
        internal static string strNever {
            get {
                return ResourceManager.GetString("strNever", resourceCulture);
            }
        }
        
        internal static string strRadbutBmp {
            get {
                return ResourceManager.GetString("strRadbutBmp", resourceCulture);
            }
        }
        
        internal static string strRadbutCisco {
            get {
                return ResourceManager.GetString("strRadbutCisco", resourceCulture);
            }
        }
        
        internal static string strRadbutDateFormatDMY {
            get {
                return ResourceManager.GetString("strRadbutDateFormatDMY", resourceCulture);
            }
        }
        
        internal static string strRadbutDateFormatMDY {
            get {
                return ResourceManager.GetString("strRadbutDateFormatMDY", resourceCulture);
            }
        }
        
        internal static string strRadbutDateFormatYMD {
            get {
                return ResourceManager.GetString("strRadbutDateFormatYMD", resourceCulture);
            }
        }
        
        internal static string strRadbutHorse {
            get {
                return ResourceManager.GetString("strRadbutHorse", resourceCulture);
            }
        }
        
        internal static string strRadbutImag {
            get {
                return ResourceManager.GetString("strRadbutImag", resourceCulture);
            }
        }
        
        internal static string strRadbutJPEG {
            get {
                return ResourceManager.GetString("strRadbutJPEG", resourceCulture);
            }
        }
        
        internal static string strRadbutRefresh {
            get {
                return ResourceManager.GetString("strRadbutRefresh", resourceCulture);
            }
        }
        
        internal static string strRadbutRefreshs {
            get {
                return ResourceManager.GetString("strRadbutRefreshs", resourceCulture);
            }
        }
        
        internal static string strSec {
            get {
                return ResourceManager.GetString("strSec", resourceCulture);
            }
        }
        
        internal static string strSpanish {
            get {
                return ResourceManager.GetString("strSpanish", resourceCulture);
            }
        }
        
        internal static string SubnetMask {
            get {
                return ResourceManager.GetString("SubnetMask", resourceCulture);
            }
        }
        
        internal static string TwoScan {
            get {
                return ResourceManager.GetString("TwoScan", resourceCulture);
            }
        }
        
        internal static string UserInterface {
            get {
                return ResourceManager.GetString("UserInterface", resourceCulture);
            }
        }
    }
}
