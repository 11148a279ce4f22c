/*
 * Holds the device's user settings and moves them between memory and text. LoadMainSettings reads
 * a fixed file on the flash card, and Deserialize reads a string; both parse with TextDeserializer
 * and fill the fields through TextDeserialize, or fall back to LoadDefaultSettings when parsing
 * fails. The Serialize overloads write the same fields through TextSerialize to a file, a
 * StringBuilder or a string. TextDeserialize compares the stored format version with fixed
 * thresholds so that older files still load. Nested classes hold the network, DICOM, lumen and fat
 * measurement groups, each with its own serialization and Clone.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;
using System.Globalization;

using Melvavel.Serialization;
using Melvavel.Dicom;
using Ixsavio.Live;
using Ixsavio.Settings;


namespace Ixsavio.Settings
{
    /// <summary>
    /// This class must be serializable to be written on the memory card
    /// </summary>
    public class SettingsClass : ITextSerialize
    {
        /// <summary>
        /// Key for the version entry inside the nested structures. The top-level version is written
        /// and read under the literal key "S_VERSION" instead, so the two keys differ in stored
        /// files.
        /// </summary>
        private const string S_VERSION      = "version";
        /// <summary>
        /// Root name handed to every TextSerializer this class creates.
        /// </summary>
        private const string S_USERSETTINGS = "user_settings";

        /// <summary>
        /// Format version written with the settings. TextDeserialize reads keys added over time
        /// only when the stored version reaches the version that introduced them.
        /// </summary>
        private const int I_VERSION = 16;

        /// <summary>
        /// Used both as the field initializer of uBScanPeriod and as the fallback when a stored
        /// file has no uBScanPeriod entry.
        /// </summary>
        private const uint DEFAULT_BSCAN_PERIOD = 65; // in ms

        // general settings
        public ConstantSettingsClass.enumLanguage     eCurrentLanguage;
        public string                                 strHospitalName;
        public string                                 strUserName;
        public ConstantSettingsClass.enumPIdentification ePIdentification;
        public ArrayList                              aLanguage = new ArrayList();
        public ConstantSettingsClass.enumDateFormat   eDateFormat;
        public ConstantSettingsClass.enumTimeFormat   eTimeFormat;
        public short                                  shScrollSpeed;
        public short                                  shRefresh;
        public ConstantLiveClass.enumImageFormat      eImageFormat;        

        public bool                                   bAutoSelect;
        public bool                                   bGatePWInCFM;
		public bool                                   bDistanceInSequence;
        public bool                                   bClipUSBbyPacket;

        /// <summary>
        /// Null after the constructor alone; set by LoadDefaultSettings or TextDeserialize. Clone
        /// uses null-conditional calls on it and the other setting objects for this reason.
        /// </summary>
        public DicomSetting                           Dicom;
        public bool                                   bDicomImage;
        public bool                                   bDicomOnly;

        public NetSetting                             Net;
        public bool                                   bCircularSelection;

        public bool                                   bLogoBottom;
        public AutoLumenMeasurement                   AutoLumen;
        public FatMeasurement                         FatMeasure;
        public bool                                   bDrawCentimeterGrid;
        public bool                                   bStreaming;

        /// <summary>
        /// deep clone
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        private static object clone_by_serialization(object o)
        {
            // Produces a deep copy by serializing the object to text and reading it back, so the
            // object must implement the text serialization round trip correctly. The nested
            // NetSetting and DicomSetting can call it because nested classes may use private
            // static members of their enclosing class.
            return TextClone.CloneBySerialization(o);
        }

        /// <summary>
        /// Autofreeze has a meaning in milliseconds (minutes in the DB)
        /// </summary>
        public int AutoFreezeMsDelay
        {
            // Converts stored minutes to milliseconds: a stored 5 gives 60 * 1000 * 5 = 300000.
            // Even the largest short, 32767, gives 1966020000, which still fits in an int.
            get { return 60 * 1000 * shAutoFreezeDelay;}
        }

        /// <summary>
        /// SuspendTime has a meaning in milliseconds (minutes in the DB)
        /// </summary>
        public int SuspendMsDelay
        {
            get { return 60 * 1000 * shSleepDelay; }
        }

        /// <summary>
        /// PowerOff has a meaning in milliseconds (minutes in the DB)
        /// </summary>
        public int PowerOffMsDelay
        {
            get { return 60 * 1000 * shPowerOffDelay; }
        }

        // Annotations Line, already in the right order
        public string[] UserAnnotations
        {
            get
            {
                // Builds a new array on each call, F0 first and then F1 to F9. Changing the
                // returned array does not change the fields.
                return new string[] {
                    strTextFieldF0,
                    strTextFieldF1, strTextFieldF2,
                    strTextFieldF3, strTextFieldF4,
                    strTextFieldF5, strTextFieldF6,
                    strTextFieldF7, strTextFieldF8,
                    strTextFieldF9                   
                };
            }
        }

        // default (testing) parameters 
        public string  TestServerHost = "192.168.1.1";
        /// <summary>
        /// Plain fields with initializers; TextSerialize, TextDeserialize, CopySettings and
        /// LoadDefaultSettings do not touch them.
        /// </summary>
        public string  TestLocalIp = "192.168.1.2";

        // device informations
        public string  strSerial;
        public string  strSoftwareNumber;
        public string  strFirmwareNumber;
        public string  strSerialProbe1;
        public string  strSerialProbe2;
        public string  strManufactureDate;
        public bool    bShowLastAnnotation = false;
        public bool    bAlarmEnable;
        public bool    bBScanPeriodControlOn = true;
        /// <summary>
        /// Stored through AddInteger as an int and cast back to uint on reading.
        /// </summary>
        public uint    uBScanPeriod = DEFAULT_BSCAN_PERIOD; // in ms
        public short   shAutoFreezeDelay;
        public short   shSleepDelay;
        public short   shPowerOffDelay;

        // user annotation
        public string  strTextFieldF1;
        public string  strTextFieldF2;
        public string  strTextFieldF3;
        public string  strTextFieldF4;
        public string  strTextFieldF5;
        public string  strTextFieldF6;
        public string  strTextFieldF7;
        public string  strTextFieldF8;
        public string  strTextFieldF9;
        public string  strTextFieldF0;

        /// <summary>
        /// Constructeur
        /// </summary>
        public SettingsClass() 
        {
            // The field initializer of aLanguage runs before this body, so the list already exists
            // when the cultures are added.
            this.InitLanguageArray();
        }

        /// <summary>
        /// Copie complpete d'une settings
        /// </summary>
        /// <returns>new instance of settings</returns>
        public SettingsClass Clone()
        {
            SettingsClass oSet = new SettingsClass();

            // MemberwiseClone copies every field shallowly, so the copy and this instance share
            // the same aLanguage list. The instance created on the line above is replaced here.
            oSet = (SettingsClass)this.MemberwiseClone();
            // The setting objects are copied too, so that editing the copy leaves this one alone.
            oSet.Dicom = Dicom?.Clone();
            oSet.Net = Net?.Clone();
            oSet.AutoLumen = AutoLumen?.Clone();
            oSet.FatMeasure = FatMeasure?.Clone();

            return oSet;
        }

        /// <summary>
        /// Chargement d'un fichier contenant les paramètres utilisateur ("MainSettings.usr")
        /// </summary>
        protected void LoadMainSettings()
        {
            string     fileName;
            TextDeserializer deserializer;
            Element    element;

            // Fixed path on the device's flash storage; SaveMainSettings writes to the same path
            // and LoadDefaultSettings deletes it.
            fileName = @"\NAND Flash\Settings\MainSettings.usr";

            // si le fichier n'existe pas, on charge les valeurs par défaut
            if (!File.Exists(fileName))
            {
                // A missing file counts as a first start: defaults are loaded, and nothing is
                // written back here.
                this.LoadDefaultSettings();
                return;
            }

            deserializer = new TextDeserializer(fileName);

            if (deserializer.Build())
            {
                element = deserializer.GetElement();
                // Passes this instance both as the target and as the context, so the values
                // overwrite the current fields in place.
                this.TextDeserialize(element, this);
            }
            else
            {
                // A file that fails to parse also leads to defaults. LoadDefaultSettings then
                // deletes it, so the next load also starts from defaults.
                this.LoadDefaultSettings();
            }
        }

        /// <summary>
        /// Sauvegarde des parmètres utilisateurs ("mainsettings.usr")
        /// </summary>
        /// <returns></returns>
        protected bool SaveMainSettings()
        {
            // StreamWriter cannot create missing folders, so the folder is created before the file
            // is opened.
            if (!Directory.Exists(@"\NAND Flash\Settings"))
                Directory.CreateDirectory(@"\NAND Flash\Settings");

            return this.Serialize(@"\NAND Flash\Settings\MainSettings.usr");
        }

        /// <summary>
        /// Charge les settings utilisateur a partir d'une chaine string
        /// </summary>
        /// <param name="serialized"></param>
        public void Deserialize(string serialized)
        {
            // Same parse-or-default logic as LoadMainSettings, but reading from an in-memory
            // string instead of the flash file.
            StringReader sr = new StringReader(serialized);

            TextDeserializer des = new TextDeserializer(sr);

            if (des.Build())
            {
                Element elt = des.GetElement();
                this.TextDeserialize(elt, this);
            }
            else
                this.LoadDefaultSettings();
        }

        /// <summary>
        /// Sérialisation des paramètres utilisateurs vers un fichier texte
        /// </summary>
        /// <param name="setting_file"></param>
        /// <returns></returns>
        private bool Serialize(string setting_file)
        {
            StreamWriter sw = null;
            TextSerializer ser = null;
            bool bSaved = false;

            try
            {
                // Opening the file overwrites any previous content. If opening throws, sw stays
                // null and the method returns false after the message box.
                sw = new StreamWriter(setting_file);
                ser = new TextSerializer(S_USERSETTINGS, sw);
                bSaved = ser.Serialize(this, SerializedType.STRUCTURE, true);
            }
            catch (Exception e)
            {
                MessageBox.Show("Settings serialization :" + e.Message);
            }

            // Closing after the try/catch releases the file even when serialization threw after
            // the writer was opened.
            if (sw != null) sw.Close();
            return bSaved;
        }

        /// <summary>
        /// Sérialisation des paramètres utilisateurs dans un string
        /// </summary>
        /// <param name="sbSettings">the serialized string of user settings</param>
        /// <returns>ture if serialized</returns>
        public bool Serialize(ref System.Text.StringBuilder sbSettings)
        {
            // The caller's builder is replaced by a new one, so text it held before the call is
            // not appended to.
            sbSettings = new System.Text.StringBuilder();
            StringWriter sw = new StringWriter(sbSettings);
            TextSerializer ser = new TextSerializer(S_USERSETTINGS, sw);
            bool bDone = false;
            try
            {
                // Any exception is shown in a message box and the method returns false.
                bDone = ser.Serialize(this, SerializedType.STRUCTURE, true);
            }
            catch (Exception e)
            {
                MessageBox.Show("Settings serialization :" + e.Message);
            }
            
            sw.Close();
            return bDone;
        }

        /// <summary>
        /// Seriustu string containing the settings
        /// </summary>
        /// <returns>the serialized string</returns>
        public string Serialize()
        {
            System.Text.StringBuilder sbSettings = new System.Text.StringBuilder();
            StringWriter sw = new StringWriter(sbSettings);
            TextSerializer ser = new TextSerializer(S_USERSETTINGS, sw);
            try
            {
                // The boolean result of Serialize is not checked here; only an exception leads to
                // a null return, otherwise the text written so far is returned.
                ser.Serialize(this, SerializedType.STRUCTURE, true);
            }
            catch (Exception )
            {
                return null;
            }

            sw.Close();
            return sbSettings.ToString();
        }

        /// <summary>
        /// Copie de paramètres vers "this"
        /// </summary>
        /// <param name="set">sourdce des paramètres</param>
        public void CopySettings(SettingsClass set)
        {
            // Copies the user-editable fields from set into this instance. aLanguage, the device
            // information, the test host fields, and other fields not named below keep their
            // current values.
            this.eCurrentLanguage = set.eCurrentLanguage;
            this.strHospitalName = set.strHospitalName;
            this.strUserName = set.strUserName;
            this.ePIdentification = set.ePIdentification;
            this.eDateFormat = set.eDateFormat;
            this.eTimeFormat = set.eTimeFormat;
            this.shScrollSpeed = set.shScrollSpeed;
            this.shRefresh = set.shRefresh;
            this.bAutoSelect = set.bAutoSelect;
            this.eImageFormat = set.eImageFormat;
            this.bGatePWInCFM = set.bGatePWInCFM;
            this.shAutoFreezeDelay = set.shAutoFreezeDelay;
            this.shSleepDelay = set.shSleepDelay;
            this.shPowerOffDelay = set.shPowerOffDelay;
            this.bAlarmEnable = set.bAlarmEnable;
            this.strTextFieldF1 = set.strTextFieldF1;
            this.strTextFieldF2 = set.strTextFieldF2;
            this.strTextFieldF3 = set.strTextFieldF3;
            this.strTextFieldF4 = set.strTextFieldF4;
            this.strTextFieldF5 = set.strTextFieldF5;
            this.strTextFieldF6 = set.strTextFieldF6;
            this.strTextFieldF7 = set.strTextFieldF7;
            this.strTextFieldF8 = set.strTextFieldF8;
            this.strTextFieldF9 = set.strTextFieldF9;
            this.strTextFieldF0 = set.strTextFieldF0;
            this.bShowLastAnnotation = set.bShowLastAnnotation;
            this.bDistanceInSequence = set.bDistanceInSequence;
            this.bClipUSBbyPacket = set.bClipUSBbyPacket;

            // set.Dicom, set.Net, set.AutoLumen and set.FatMeasure must be non-null, since Clone
            // is called on each of them. The clones keep later edits of set from reaching this
            // instance.
            this.Dicom = set.Dicom.Clone();

            this.bDicomImage = set.bDicomImage;
            this.bDicomOnly = set.bDicomOnly;
            this.Net = set.Net.Clone();
            this.bCircularSelection = set.bCircularSelection;
            this.bLogoBottom = set.bLogoBottom;
            this.AutoLumen = set.AutoLumen.Clone();
            this.FatMeasure = set.FatMeasure.Clone();
            this.bDrawCentimeterGrid = set.bDrawCentimeterGrid;
            this.bStreaming = set.bStreaming;
            this.bBScanPeriodControlOn = set.bBScanPeriodControlOn;
            this.uBScanPeriod = set.uBScanPeriod;
        }

        /// <summary> 
        /// Chargement des valeurs par défaut (hors paramètres réseau)
        /// </summary>
        public void LoadDefaultSettings()
        {
            // Resets the user fields. bClipUSBbyPacket, bBScanPeriodControlOn, uBScanPeriod and
            // the device information keep their current values.
            this.eCurrentLanguage = ConstantSettingsClass.enumLanguage.ENGLISH;
            this.strHospitalName = "";
            this.strUserName = "";
            this.ePIdentification = ConstantSettingsClass.enumPIdentification.NAME;
            this.eDateFormat = ConstantSettingsClass.enumDateFormat.YYYYMMDD;
            this.eTimeFormat = ConstantSettingsClass.enumTimeFormat.T24H;
            this.shScrollSpeed = 4;
            this.shRefresh = 1;
            this.bAutoSelect = false;
            this.eImageFormat = ConstantLiveClass.enumImageFormat.JPG;
            this.bGatePWInCFM = true;
            // The auto-freeze default comes from ConstantSettingsClass, while the sleep and
            // power-off delays are fixed here at 5 and 15 minutes.
            this.shAutoFreezeDelay = ConstantSettingsClass.AutoFreezeDefault;
            this.shSleepDelay = 5;
            this.shPowerOffDelay = 15;
            this.bAlarmEnable = false;
            this.strTextFieldF1 = "";
            this.strTextFieldF2 = "";
            this.strTextFieldF3 = "";
            this.strTextFieldF4 = "";
            this.strTextFieldF5 = "";
            this.strTextFieldF6 = "";
            this.strTextFieldF7 = "";
            this.strTextFieldF8 = "";
            this.strTextFieldF9 = "";
            this.strTextFieldF0 = "";
            this.bDistanceInSequence = true;

            // Deletes the saved settings file so that stale or unreadable content is not loaded
            // again. A failed delete is ignored and the defaults are still applied.
            if(File.Exists(@"\NAND Flash\Settings\MainSettings.usr"))
                try
                {
                    File.Delete(@"\NAND Flash\Settings\MainSettings.usr");
                }
                catch
                {
                }
            // The network and DICOM groups get new objects with their field initializers, for
            // example DHCP on and DICOM port 104.
            this.Dicom = new DicomSetting();
            this.Net = new NetSetting();
            this.bCircularSelection = true;
            this.bLogoBottom = false;
            this.bDrawCentimeterGrid = false;
            this.bShowLastAnnotation = false;
            // DEFAULT() passes true for Live and Ellipse, which gives the same values as the
            // parameterless constructor.
            this.AutoLumen = AutoLumenMeasurement.DEFAULT();
            this.FatMeasure = FatMeasurement.DEFAULT();
            this.eImageFormat = ConstantLiveClass.enumImageFormat.JPG;
            this.bDicomImage = false;
            this.bDicomOnly = false;
            this.bStreaming = false;
        }

        public string FormatDate(DateTime date)
        {
            // The three explicit formats use the invariant culture, where the '/' in the pattern
            // becomes a literal slash. Any other enum value falls back to the short date pattern
            // of the current culture.
            switch (eDateFormat)
            {
                case ConstantSettingsClass.enumDateFormat.YYYYMMDD:
                    return date.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture.DateTimeFormat);
                case ConstantSettingsClass.enumDateFormat.DDMMYYYY:
                    return date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture.DateTimeFormat);
                case ConstantSettingsClass.enumDateFormat.MMDDYYYY:
                    return date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture.DateTimeFormat);
                default:
                    return date.ToShortDateString();
            }
        }

        // Arrays des langages
        private void InitLanguageArray()
        {
            //Le tableau contient l'ensemble des langages supporter par la mach
            aLanguage.Add(new CultureInfo("en"));
            // The position in this list is the index used by ciCurrentCulture, so the order must
            // match the numeric values of enumLanguage. Here index 0 is "en", 1 is "fr" and 10 is
            // "ro".
            aLanguage.Add(new CultureInfo("fr"));
            aLanguage.Add(new CultureInfo("es"));
            aLanguage.Add(new CultureInfo("it"));
            aLanguage.Add(new CultureInfo("sk"));
            aLanguage.Add(new CultureInfo("cs"));
            aLanguage.Add(new CultureInfo("ru"));
            aLanguage.Add(new CultureInfo("de"));
            aLanguage.Add(new CultureInfo("pt"));
            aLanguage.Add(new CultureInfo("zh-CN"));
            aLanguage.Add(new CultureInfo("ro"));
        }

        /// <summary>
        /// Retour la langue courrante.
        /// </summary>
        public CultureInfo ciCurrentCulture
        {
            // Casts the language enum to an int and uses it as a list index. A value of 11 or more
            // is outside the eleven cultures added by InitLanguageArray and makes the ArrayList
            // indexer throw.
            get { return (CultureInfo)aLanguage[(int)eCurrentLanguage]; }
        }


        /// <summary>
        /// Serialization en text
        /// </summary>
        /// <param name="serializer"></param>
        public void TextSerialize(ISerializer serializer)
        {
            // Every current field is always written. Version gating happens only on the reading
            // side, in TextDeserialize.
            serializer.AddInteger("S_VERSION", I_VERSION);
            serializer.AddString("eCurrentLanguage", eCurrentLanguage.ToString());
            serializer.AddString("strHospitalName", strHospitalName);
            serializer.AddString("strUserName", strUserName);
            serializer.AddString("ePIdentification", ePIdentification.ToString());
            serializer.AddString("eDateFormat", eDateFormat.ToString());
            serializer.AddString("eTimeFormat", eTimeFormat.ToString());
            serializer.AddInteger("shScrollSpeed", shScrollSpeed);
            serializer.AddInteger("shRefresh", shRefresh);
            serializer.AddBool("bAutoSelect", bAutoSelect);
            serializer.AddString("eImageFormat", eImageFormat.ToString());
            serializer.AddInteger("shAutoFreezeDelay", shAutoFreezeDelay);
            serializer.AddInteger("shSleepDelay", shSleepDelay);
            serializer.AddInteger("shPowerOffDelay", shPowerOffDelay);
            serializer.AddString("bAlarmEnable", bAlarmEnable.ToString());
            serializer.AddString("strTextFieldF1", strTextFieldF1);
            serializer.AddString("strTextFieldF2", strTextFieldF2);
            serializer.AddString("strTextFieldF3", strTextFieldF3);
            serializer.AddString("strTextFieldF4", strTextFieldF4);
            serializer.AddString("strTextFieldF5", strTextFieldF5);
            serializer.AddString("strTextFieldF6", strTextFieldF6);
            serializer.AddString("strTextFieldF7", strTextFieldF7);
            serializer.AddString("strTextFieldF8", strTextFieldF8);
            serializer.AddString("strTextFieldF9", strTextFieldF9);
            serializer.AddString("strTextFieldF0", strTextFieldF0);
            serializer.AddString("bShowLastAnnotation", bShowLastAnnotation.ToString());
            serializer.AddString("bDistanceInSequence", bDistanceInSequence.ToString());
            serializer.AddBool("bGatePWInCFM", bGatePWInCFM);
            serializer.AddBool("bClipUSBbyPacket", bClipUSBbyPacket);

            // Each nested group is written as its own structure, with its own version entry,
            // through that class's TextSerialize.
            serializer.AddStructure("dicom", Dicom);
            serializer.AddStructure("net", Net);
            serializer.AddBool("bCircularSelection", bCircularSelection);

            serializer.AddBool("bDicomImage", bDicomImage);
            serializer.AddBool("bDicomOnly", bDicomOnly);

            serializer.AddStructure("AutoLumen", AutoLumen);

            serializer.AddBool("bDrawCentimeterGrid", bDrawCentimeterGrid);

            serializer.AddStructure("FatMeasure", FatMeasure);

            serializer.AddBool("bLogoBottom", bLogoBottom);

            serializer.AddBool("bStreaming", bStreaming);

            serializer.AddBool("bBScanPeriodControlOn", bBScanPeriodControlOn);
            // Cast to int because the serializer only offers AddInteger; TextDeserialize casts it
            // back to uint.
            serializer.AddInteger("uBScanPeriod", (int)uBScanPeriod);
        }

        public void TextDeserialize(Element element, object context)
        {
            // The stored format version decides which later keys are read below.
            int version = element.GetInteger("S_VERSION");

            // The fields before the SYSTEM block are read with no version check, so every stored
            // file is expected to contain them.
            this.eCurrentLanguage = ConstantSettingsClass.ParseEnumLanguage(element.GetString("eCurrentLanguage"));
            this.strHospitalName = element.GetString("strHospitalName");
            this.strUserName = element.GetString("strUserName");
            this.ePIdentification = ConstantSettingsClass.ParseEnumPIdentification(element.GetString("ePIdentification"));
            this.eDateFormat = ConstantSettingsClass.ParseEnumDateFormat(element.GetString("eDateFormat"));
            this.eTimeFormat = ConstantSettingsClass.ParseEnumTimeFormat(element.GetString("eTimeFormat"));
            this.shScrollSpeed = (short)element.GetInteger("shScrollSpeed");
            this.shRefresh = (short)element.GetInteger("shRefresh");
            this.bAutoSelect = element.GetBool("bAutoSelect");
            this.eImageFormat = ConstantLiveClass.ParseEnumImageFormat(element.GetString("eImageFormat"));
            this.shAutoFreezeDelay = (short)element.GetInteger("shAutoFreezeDelay");
            // The raw minutes read from the file are passed through
            // ConstantSettingsClass.CheckAutoFreeze before they are kept.
            this.shAutoFreezeDelay = ConstantSettingsClass.CheckAutoFreeze(this.shAutoFreezeDelay);
            this.shSleepDelay = (short)element.GetInteger("shSleepDelay");
            this.shPowerOffDelay = (short)element.GetInteger("shPowerOffDelay");
            this.bAlarmEnable = element.GetBool("bAlarmEnable");
            this.strTextFieldF1 = element.GetString("strTextFieldF1");
            this.strTextFieldF2 = element.GetString("strTextFieldF2");
            this.strTextFieldF3 = element.GetString("strTextFieldF3");
            this.strTextFieldF4 = element.GetString("strTextFieldF4");
            this.strTextFieldF5 = element.GetString("strTextFieldF5");
            this.strTextFieldF6 = element.GetString("strTextFieldF6");
            this.strTextFieldF7 = element.GetString("strTextFieldF7");
            this.strTextFieldF8 = element.GetString("strTextFieldF8");
            this.strTextFieldF9 = element.GetString("strTextFieldF9");
            this.strTextFieldF0 = element.GetString("strTextFieldF0");
            this.bDistanceInSequence = element.GetBool("bDistanceInSequence");

            // SYSTEM
            this.bGatePWInCFM = true; // true by default
            // Each flag is first set to its default and then overwritten only when the file's
            // version is high enough to contain the key. For example, a version 3 file reads
            // bGatePWInCFM and bShowLastAnnotation, while bClipUSBbyPacket stays false.
            if (version >= 2) 
                this.bGatePWInCFM = element.GetBool("bGatePWInCFM");
            this.bShowLastAnnotation = false; // false by default
            if (version >= 3) 
                this.bShowLastAnnotation = element.GetBool("bShowLastAnnotation");
            this.bClipUSBbyPacket = false; // false by default
            if (version >= 4) 
                this.bClipUSBbyPacket = element.GetBool("bClipUSBbyPacket");
            // Below version 8 or 9, Dicom and Net are not read and keep the values this instance
            // already had. The null checks below then supply fresh objects if they were never set.
            if (version >= 8)
            {
                this.Dicom = (DicomSetting)element.GetStructure("dicom", typeof(DicomSetting));
            }
            if (version >= 9)
            {
                this.Net = (NetSetting)element.GetStructure("net", typeof(NetSetting));
            }
            if (this.Dicom == null)
            {
                this.Dicom = new DicomSetting();
            }
            if (this.Net == null)
            {
                this.Net = new NetSetting();
            }

            // These keys are read with an explicit fallback and no version check, so a file
            // without them gets the given default.
            this.bCircularSelection = element.GetBool("bCircularSelection", false);

            this.bDicomOnly = element.GetBool("bDicomOnly", false);
            this.bDicomImage = element.GetBool("bDicomImage", false);
            // Migration for files older than version 11 that stored DICOM as the image format. For
            // example, a version 10 file with eImageFormat DICOM ends with both bDicomOnly and
            // bDicomImage true, whatever the two keys above returned.
            if(version < 11)
                if(this.eImageFormat == ConstantLiveClass.enumImageFormat.DICOM)
                {
                    this.bDicomOnly = true;
                    this.bDicomImage = true;
                }

            // Same pattern as Dicom and Net: read only from version 11 on, otherwise keep the
            // current object, and use DEFAULT() when there is none.
            if (version >= 11)
                this.AutoLumen = (AutoLumenMeasurement)element.GetStructure("AutoLumen", typeof(AutoLumenMeasurement));
            if (this.AutoLumen == null)
                this.AutoLumen = AutoLumenMeasurement.DEFAULT();

            this.bDrawCentimeterGrid = element.GetBool("bDrawCentimeterGrid", false);

            // FatMeasure was added at version 13; older files keep the current object or get
            // FatMeasurement.DEFAULT().
            if(version >= 13)
                this.FatMeasure = (FatMeasurement)(element.GetStructure("FatMeasure", typeof(FatMeasurement)));
            if (this.FatMeasure == null)
                this.FatMeasure = FatMeasurement.DEFAULT();

            this.bLogoBottom = element.GetBool("bLogoBottom", false);

            this.bStreaming = element.GetBool("bStreaming", false);

            this.bBScanPeriodControlOn = element.GetBool("bBScanPeriodControlOn", true);
            // Missing entries give 65 ms with period control on, the same values as the field
            // initializers.
            this.uBScanPeriod = (uint)element.GetInteger("uBScanPeriod", (int)DEFAULT_BSCAN_PERIOD);
        }

        #region Serializable structs

        /// <summary>
        /// Network configuration: DHCP flag plus a fixed IP and mask, each stored as text.
        /// </summary>
        public class NetSetting : ITextSerialize
        {
            public virtual void TextSerialize(ISerializer serializer)
            {
                serializer.AddInteger(S_VERSION, 1);
                serializer.AddBool("dhcp", Dhcp);
                serializer.AddString("ip", Ip);
                serializer.AddString("mask", Mask);
            }

            public virtual void TextDeserialize(Element element, object context)
            {
                // The nested version is read but not used, so every key below is expected to be
                // present.
                element.GetInteger(S_VERSION);
                Dhcp = element.GetBool("dhcp");
                Ip = element.GetString("ip");
                Mask = element.GetString("mask");
            }

            public NetSetting Clone()
            {
                // Deep copy through a text round trip; the result is independent of this instance.
                return (NetSetting)clone_by_serialization(this);
            }

            public bool Dhcp = true;
            public string Ip = string.Empty;
            public string Mask = string.Empty;
        }

        /// <summary>
        /// Connection data for a DICOM peer. Port defaults to 104, the registered DICOM port.
        /// </summary>
        public class DicomNodeSetting : ITextSerialize
        {
            public int Port = 104;
            public string Host = string.Empty;
            public string CalledAE = string.Empty;
            public string CallingAE = string.Empty;
            public bool Enabled;

            public virtual void TextSerialize(ISerializer serializer)
            {
                serializer.AddInteger(S_VERSION, 1);
                serializer.AddInteger("port", Port);
                serializer.AddString("host", Host);
                serializer.AddString("calledAE", CalledAE);
                serializer.AddString("callingAE", CallingAE);
                serializer.AddBool("enabled", Enabled);
            }

            public virtual void TextDeserialize(Element element, object context)
            {
                element.GetInteger(S_VERSION);
                Port = element.GetInteger("port");
                Host = element.GetString("host");
                CalledAE = element.GetString("calledAE");
                CallingAE = element.GetString("callingAE");
                Enabled = element.GetBool("enabled");
            }

            /// <summary>
            /// Enabled is not copied into the node, so callers check Enabled themselves before
            /// using it.
            /// </summary>
            public DicomNode CreateNode()
            {
                DicomNode node = new DicomNode();
                node.Port = Port;
                node.HostName = Host;
                node.CalledAE = CalledAE;
                node.CallingAE = CallingAE;
                return node;
            }
        }

        /// <summary>
        /// Adds storage options on top of the node fields. Its entries follow the base entries
        /// inside the same structure.
        /// </summary>
        public class DicomStoreSetting : DicomNodeSetting, ITextSerialize
        {
            public DICOMCE.compression_t Compression;
            public DICOMCE.interpretation_t Interpretation;
            public bool Immediate;

            public bool ImmediateAllowed()
            {
                // Immediate sending needs both the node to be enabled and the immediate option to
                // be set.
                return Enabled && Immediate;
            }

            public override void TextSerialize(ISerializer serializer)
            {
                base.TextSerialize(serializer);
                // store_version marks that the interpretation, compression and immediate entries
                // follow.
                serializer.AddInteger("store_version", 2);
                serializer.AddString("interpretation", Interpretation.ToString());
                serializer.AddString("compression", Compression.ToString());
                serializer.AddBool("immediate", Immediate);
            }

            public override void TextDeserialize(Element element, object context)
            {
                base.TextDeserialize(element, context);

                // A store_version of 0 skips the two enum reads, so Interpretation and Compression
                // keep their current values.
                int store_version = element.GetInteger("store_version");
                if (store_version != 0)
                {
                    Interpretation = DICOMCE.ParseEnumInterpretation(element.GetString("interpretation"));
                    Compression = DICOMCE.ParseEnumCompression(element.GetString("compression"));
                }

                // Immediate defaults to true when the entry is absent.
                Immediate = element.GetBool("immediate", true);
            }
        }

        public class DicomPrintSetting : DicomNodeSetting, ITextSerialize
        {
            /// <summary>
            /// RGB is kept as the interpretation whenever print_version is 0 and the enum reads
            /// below are skipped.
            /// </summary>
            public DICOMCE.interpretation_t Interpretation = DICOMCE.interpretation_t.RGB;
            public DICOMCE.orientation_t Orientation;

            public override void TextSerialize(ISerializer serializer)
            {
                base.TextSerialize(serializer);
                serializer.AddInteger("print_version", 1);
                serializer.AddString("interpretation", Interpretation.ToString());
                serializer.AddString("orientation", Orientation.ToString());
            }

            public override void TextDeserialize(Element element, object context)
            {
                base.TextDeserialize(element, context);
                // Same gating as DicomStoreSetting: a print_version of 0 skips the two enum reads.
                int print_version = element.GetInteger("print_version");
                if (print_version != 0)
                {
                    Interpretation = DICOMCE.ParseEnumInterpretation(element.GetString("interpretation"));
        	        Orientation = DICOMCE.ParseEnumOrientation(element.GetString("orientation"));
                }
            }
        }

        /// <summary>
        /// Groups the store and print nodes. Its own Compression and Interpretation are private and
        /// are only written and read back by the two methods below.
        /// </summary>
        public class DicomSetting : ITextSerialize
        {
            private DICOMCE.compression_t Compression;
            private DICOMCE.interpretation_t Interpretation;
            public DicomStoreSetting Store = new DicomStoreSetting();
            public DicomPrintSetting Print = new DicomPrintSetting();

            public void TextSerialize(ISerializer serializer)
            {
                serializer.AddInteger(S_VERSION, 1);
                serializer.AddString("compression", Compression.ToString());
                serializer.AddString("interpretation", Interpretation.ToString());
                serializer.AddStructure("store", Store);
                serializer.AddStructure("print", Print);
            }

            public void TextDeserialize(Element element, object context)
            {
                element.GetInteger(S_VERSION);
                Compression = DICOMCE.ParseEnumCompression(element.GetString("compression"));
                Interpretation = DICOMCE.ParseEnumInterpretation(element.GetString("interpretation"));

                // Store and Print are replaced by the objects GetStructure returns, not filled in
                // place, and the casts require the stored structures to deserialize as these two
                // types.
                Store = (DicomStoreSetting)element.GetStructure("store", typeof(DicomStoreSetting));
                Print = (DicomPrintSetting)element.GetStructure("print", typeof(DicomPrintSetting));
            }

            public DicomSetting Clone()
            {
                // Deep copy through serialization, so the Store and Print objects of the copy are
                // separate from this instance's.
                return (DicomSetting)clone_by_serialization(this);
            }
        }

        public class AutoLumenMeasurement : ITextSerialize
        {
            public bool On;
            public bool Live;
            public bool Ellipse;
            public bool TwoScan;

            /// <summary>
            /// Parameterless constructor: feature off, Live and Ellipse on, TwoScan off.
            /// </summary>
            public AutoLumenMeasurement()
            {
                On = false;
                Live = true;
                this.Ellipse = true;
                this.TwoScan = false;
            }

            public AutoLumenMeasurement(bool _live, bool _ellipse)
            {
                this.Live = _live;
                this.Ellipse = _ellipse;
                On = false;
                this.TwoScan = false;
            }

            public void TextSerialize(ISerializer serializer)
            {
                serializer.AddInteger(S_VERSION, 1);
                serializer.AddBool("On", On);
                serializer.AddBool("Live", Live);
                serializer.AddBool("Ellipse", this.Ellipse);
                serializer.AddBool("TwoScan", this.TwoScan);
            }

            public void TextDeserialize(Element element, object context)
            {
                element.GetInteger(S_VERSION);
                On = element.GetBool("On");
                Live = element.GetBool("Live");
                this.Ellipse = element.GetBool("Ellipse");
                // TwoScan falls back to false when the key is absent, while the other three keys
                // are read with no fallback.
                this.TwoScan = element.GetBool("TwoScan", false);
            }

            public AutoLumenMeasurement Clone()
            {
                // A memberwise copy is a full copy here because the class holds only bool fields.
                return (AutoLumenMeasurement)this.MemberwiseClone();
            }

            public static AutoLumenMeasurement DEFAULT()
            {
                // Passes true for both arguments, so the result equals what the parameterless
                // constructor gives.
                return new AutoLumenMeasurement(true, true);
            }
        }

        /// <summary>
        /// On and Live flags for the fat measurement, serialized with a version entry like the
        /// other groups.
        /// </summary>
        public class FatMeasurement : ITextSerialize
        {
            public bool On;
            public bool Live;

            public FatMeasurement()
            {
                On = false;
                Live = true;
            }

            public FatMeasurement(bool _live)
            {
                Live = _live;
                On = false;
            }

            public void TextSerialize(ISerializer serializer)
            {
                serializer.AddInteger(S_VERSION, 1);
                serializer.AddBool("On", On);
                serializer.AddBool("Live", Live);
            }

            public void TextDeserialize(Element element, object context)
            {
                element.GetInteger(S_VERSION);
                On = element.GetBool("On");
                Live = element.GetBool("Live");
            }

            public FatMeasurement Clone()
            {
                // Holds only bools, so the memberwise copy shares no state with the original.
                return (FatMeasurement)this.MemberwiseClone();
            }

            public static FatMeasurement DEFAULT()
            {
                return new FatMeasurement(true);
            }
        }
    }
        #endregion Serializable structs

}
