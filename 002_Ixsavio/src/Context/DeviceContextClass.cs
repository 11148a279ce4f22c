/*
 * Keeps the device's working context (domain, application, user application and chosen preset) in
 * one process-wide object and persists it as a text-serialized file in the context directory.
 * LoadContext or the CurrentContext setter must run before any Set method, because each of them
 * dereferences the shared DeviceContextDataClass instance. Each Set method changes one value and
 * immediately rewrites the file through SaveContext. Domain and preset changes then raise
 * DomainChangedByUI or PresetChangedByUI. DeviceContextDataClass keeps its values in static
 * fields, so every instance reads and writes the same data, and constructing a new instance resets
 * that data to defaults.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using Melvavel.Serialization;

using Ixsavio.Domains;

namespace Context
{
    /// <summary>Class that manages the device context
    /// </summary>
    public class DeviceContextClass
    {
        #region Constants
        /// <summary>
        /// Key under which TextSerialize writes the format version (1) and TextDeserialize reads it
        /// back.
        /// </summary>
        private const string S_VERSION = "version";
        /// <summary>
        /// Root name given to TextSerializer, for both file output and string output.
        /// </summary>
        private const string S_DEVICECONTEXT = "device_context";
        private const string strDirInternalMemory = "\\NAND Flash";    //Directory of the device internal Memory
		private const string strDirContext = "\\NAND Flash\\Context";     //Directory containing the complete Presets List
        /// <summary>
        /// LoadContext reads this path and SaveContext overwrites it; it lies inside strDirContext,
        /// which SaveContext creates first when needed.
        /// </summary>
        private const string strFileNameContext = "\\NAND Flash\\Context\\Context.con";         //Device context file
        #endregion
        #region Variables
        /// <summary>
        /// The single shared instance; it is null until LoadContext or the CurrentContext setter
        /// assigns it.
        /// </summary>
        private static DeviceContextDataClass deviceContextData = null;
        /// <summary>
        /// Subscribers are called only after the new domain has been saved; with no subscriber,
        /// only the save happens.
        /// </summary>
        public static delegateContextChanged DomainChangedByUI;
        public static delegateContextChanged PresetChangedByUI;
       #endregion

        #region Public Methods
          /// <summary>
          /// Assigning here replaces only the reference; because the data fields are static, the
          /// old and new instances show the same values.
          /// </summary>
          public static DeviceContextDataClass CurrentContext
        {
              get { return deviceContextData; }
              set { deviceContextData = value; }
        }
         public static void SetHumanDomain()
        {
            // The change is saved before listeners are notified; HUMAN and VETERINARY are the only
            // domains these two setters can choose.
            deviceContextData.DeviceDomain = Domain.DomainEnum.HUMAN;
            DomainChangedHandler();
        }
        public static void SetVetoDomain()
        {
            deviceContextData.DeviceDomain = Domain.DomainEnum.VETERINARY;
            DomainChangedHandler();
        }
        /// <summary>
        /// A fresh preset is built and assigned whole. DevicePreset returns a copy of the struct,
        /// so edits made through that property would be lost.
        /// </summary>
        public static void SetPreset(string presetName, bool fact)
        {
            structDevicePreset structDevPreset = new structDevicePreset();
            structDevPreset.SetDevicePreset(presetName, fact);
            deviceContextData.DevicePreset = structDevPreset;
            PresetChangedHandler();
        }
        /// <summary>
        /// Saves the file but raises no change event, unlike the domain and preset setters.
        /// </summary>
        public static void SetApplication(string appName)
        {
            deviceContextData.DeviceApplication = appName;
            SaveContext();
        }
        public static void SetUserApplication(string appName)
        {
            deviceContextData.DeviceUserApplication = appName;
            SaveContext();
        }

        /// <summary>
        /// Constructing the instance resets the shared static fields first, so a missing file or a
        /// failed parse leaves defaults rather than values from an earlier load.
        /// </summary>
        public static void LoadContext()
        {
            deviceContextData = new DeviceContextDataClass();

            if (!File.Exists(strFileNameContext))
            {
                LoadDefaultContext();
                return;
            }
            // true marks the argument as a file path; if the parse fails, Deserialize falls back
            // to LoadDefaultContext.
            deviceContextData.Deserialize(strFileNameContext, true);
        }
        /// <summary>
        /// Resets only the domain and the user application; DeviceApplication and the preset keep
        /// whatever they hold.
        /// </summary>
        private static void LoadDefaultContext()
        {
            deviceContextData.DeviceDomain = Domain.DomainEnum.VETERINARY;
            deviceContextData.DeviceUserApplication = "";
        }
        public static void SaveContext()
        {
			// Make sure directory exists.
			if (! Directory.Exists(strDirContext))
			{
				// CreateDirectory also creates the parent memory directory if that is missing.
				Directory.CreateDirectory(strDirContext);
			}
			deviceContextData.Serialize(strFileNameContext);
        }

        /// <summary>
        /// Saving before notifying means a listener that throws cannot keep the new domain from
        /// reaching the file.
        /// </summary>
        private static void DomainChangedHandler()
        {
            SaveContext();

            if (DomainChangedByUI != null)
            {
                DomainChangedByUI();
            }
        }
        /// <summary>
        /// Parameterless callback type shared by both change events; listeners must read
        /// CurrentContext to learn the new values.
        /// </summary>
        public delegate void delegateContextChanged();

        private static void PresetChangedHandler()
        {
            SaveContext();
            if (PresetChangedByUI != null)
            {
                PresetChangedByUI();
            }
        }
        #endregion
        #region Struct structDevicePreset
        /// <summary>
        /// Holds a preset name and whether it is a factory preset. Both fields are private, so
        /// SetDevicePreset is the only way to change them. The outer context file stores the two
        /// fields under its own keys instead of calling this struct's TextSerialize.
        /// </summary>
        public struct structDevicePreset : ITextSerialize
        {
            string ID;
            bool factory;
            public void SetDevicePreset(string str, bool bfact)
            {
                ID = str;
                factory = bfact;
            }
            public string DevicePresetName
            {
                get { return ID; }
            }
            public bool DevicePresetType
            {
                get { return factory; }
            }
            public void TextSerialize(ISerializer serializer)
            {
                serializer.AddString("ID", ID);
                serializer.AddBool("factory", factory);
            }
            public void TextDeserialize(Element element, object context)
            {
                ID = element.GetString("ID");
                factory = element.GetBool("factory");
            }
        }
        #endregion
        #region Class DeviceContextDataClass
        /// <summary>
        /// Class containing all device context data
        /// </summary>
        public class DeviceContextDataClass : ITextSerialize
        {
            /// <summary>
            /// MemberwiseClone copies no data here because every data field of this class is
            /// static; all instances share one set of values. No new instance is constructed,
            /// because the constructor would reset them.
            /// </summary>
            public DeviceContextDataClass Clone()
            {
                return (DeviceContextDataClass)this.MemberwiseClone();
            }

            #region Device Context Data
            /// <summary>
            /// Static, so every instance shares these values.
            /// </summary>
            static private Domain.DomainEnum deviceDomain;
            static private string deviceApplication;
            static private string deviceUserApplication;
            static private structDevicePreset stdevicePreset;
            #endregion
            /// <summary>
            /// Runs on every construction and overwrites the shared fields: domain VETERINARY,
            /// empty user application and empty preset. deviceApplication is not reset.
            /// </summary>
            public DeviceContextDataClass()
            {
                deviceDomain = Domain.DomainEnum.VETERINARY;
                deviceUserApplication = "";
                stdevicePreset = new structDevicePreset();
            }
            #region Properties
            public Domain.DomainEnum DeviceDomain
            {
                get { return deviceDomain; }
                set { deviceDomain = value; }
            }
            public string DeviceApplication
            {
                get { return deviceApplication; }
                set { deviceApplication = value; }
            }
            public string DeviceUserApplication
            {
                get { return deviceUserApplication; }
                set { deviceUserApplication = value; }
            }
            public structDevicePreset DevicePreset
            {
                get { return stdevicePreset; }
                set { stdevicePreset = value; }
            }
            #endregion

            /// <summary>
            /// The StreamWriter replaces any existing file, and the using block closes it even if
            /// serialization throws. The method returns true whenever it returns.
            /// </summary>
            public bool Serialize(string file)
            {
                using (StreamWriter writer = new StreamWriter(file))
                {
                    TextSerializer serializer = new TextSerializer(S_DEVICECONTEXT, writer);
                    serializer.Serialize(this, SerializedType.STRUCTURE, true);
                }

                return true;
            }

            /// <summary>
            /// Replaces the caller's builder with a new one that holds the same text the file
            /// output would contain.
            /// </summary>
            public bool Serialize(ref StringBuilder sbContext)
            {
                sbContext = new StringBuilder();
                StringWriter writer = new StringWriter(sbContext);
                TextSerializer serializer = new TextSerializer(S_DEVICECONTEXT, writer);
                serializer.Serialize(this, SerializedType.STRUCTURE, true);
                writer.Close();

                return true;
            }
            /// <summary>
            /// serialized is a file path when bFile is true and the text itself otherwise. When
            /// Build fails, defaults are applied through the outer LoadDefaultContext.
            /// </summary>
            public void Deserialize(string serialized, bool bFile)
            {
                TextDeserializer deserializer;
                if (bFile)
                {
                    deserializer = new TextDeserializer(serialized);
                }
                else
                {
                    StringReader sr = new StringReader(serialized);
                    deserializer = new TextDeserializer(sr);
                }
                
                if (deserializer.Build())
                {
                    Element element = deserializer.GetElement();
                    this.TextDeserialize(element, this);
                }
                else
                {
                    LoadDefaultContext();
                }
            }

            /// <summary>
            /// The domain is stored by its enum name, and the preset as two flat keys.
            /// </summary>
            public void TextSerialize(ISerializer serializer)
            {
                serializer.AddInteger(S_VERSION, 1);
                serializer.AddString("deviceDomain", deviceDomain.ToString());
                serializer.AddString("deviceApplication", deviceApplication);
                serializer.AddString("deviceUserApplication", deviceUserApplication);

                serializer.AddString("struct_devicePreset_Name", stdevicePreset.DevicePresetName); 
                serializer.AddBool("struct_devicePreset_Factory", stdevicePreset.DevicePresetType);

              
            }
            /// <summary>
            /// Overwrites every shared field from the element; the context argument is ignored.
            /// </summary>
            public void TextDeserialize(Element element, object context)
            {
                element.GetInteger(S_VERSION);  // not used

                deviceDomain = Domain.ParseEnumDomain(element.GetString("deviceDomain"));
                deviceApplication = element.GetString("deviceApplication");
                deviceUserApplication = element.GetString("deviceUserApplication");

                string srtName = element.GetString("struct_devicePreset_Name");
                bool sbFactory = element.GetBool("struct_devicePreset_Factory");
                // Called on the static field directly, not through DevicePreset, so the stored
                // struct itself changes rather than a copy.
                stdevicePreset.SetDevicePreset(srtName, sbFactory);



            }
        }
        #endregion
    }
}
