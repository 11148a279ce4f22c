/*
 * Holds the acquisition state stored with a saved clip or image: the ultrasound mode, probe code,
 * last cine index, frame rate, zoom, patient, settings, preset, CFM converter and preset name. It
 * reads and writes that state as versioned text through TextSerializer and TextDeserializer. The
 * patient, settings and preset are written as their own serialized text and embedded as string
 * values. After Deserialize fills the fields, RestoreEnvironment copies them into the global
 * ConfigurationClass and Program state. It then rebuilds the scan-converter tables from that
 * state, so deserialization must run before restoring.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;
using System;
using System.Globalization;

using Melvavel.Serialization;
using Ixsavio.Live;
using Ixsavio.Settings;

namespace MELVAVEL.ReadClip {
    /// <summary>
    /// Summary description for EnvironmentClass.
    /// </summary>
    public class EnvironmentClass : ITextSerialize {
        /// <summary>
        /// Current record version written under "Version"; TextDeserialize reads only the fields
        /// that exist in the version it finds.
        /// </summary>
        const int iVersion = 3;
        public byte bytUSHWMode;
        public ushort ushHardCode;
        public int iCineloopLast;
        public short frameRate;
        public structZoom stZoom;
        public PatientClass patient;
        public DateTime dateTime;
        public SettingsClass settings;
        public PresetDataClass presetData;
        public structCfmConverter memStCFMConverter;
        public string strPresetName;
        /// <summary>
        /// Builds default sub-objects so that any field missing from an older record keeps a usable
        /// value. The patient kind depends on the active domain: HUMAN gives a PATIENT record, any
        /// other domain gives a PET record.
        /// </summary>
        public EnvironmentClass() {
            if (Ixsavio.Domains.Domain.CurrentDomain == Ixsavio.Domains.Domain.DomainEnum.HUMAN)
                patient = new PatientClass("",PatientClass.PatientType.PATIENT,true);
            else
                patient = new PatientClass("",PatientClass.PatientType.PET,true);
            settings = new SettingsClass();
            presetData = new PresetDataClass();
            memStCFMConverter = new structCfmConverter();
            strPresetName = "";
        }

        //=============================================================================
        //
        //=============================================================================
        public void RestoreEnvironment(SaveType typeSave ) {

			// The mode is set first because UpdateScanConverter, called at the end, chooses its
			// tables from Program.USHWMode.
			Ixsavio.Program.USHWMode = (USModeEnum)bytUSHWMode;
			
			// An unknown probe code only raises a warning box; the rest of the restore still runs.
			if(!ConfigurationClass.ProbeDataFromFile( ushHardCode ) )
				MessageBox.Show("Unknown probe code " + ConstantLiveClass.ReadableProbeCode(ushHardCode),"Exago Read Clip", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			// The global configuration receives a clone, so later live changes do not alter this
			// object's presetData.
			ConfigurationClass.CurrentConfig = presetData.Clone();
			// Only a CLIP keeps its stored frame rate; any other save type resets the rate to 0.
			if( typeSave == SaveType.CLIP )
				ConfigurationClass.CurrentConfig.stCommonLive.shFrameRate = frameRate;
			else
				ConfigurationClass.CurrentConfig.stCommonLive.shFrameRate = 0;
			
			// The patient is cloned into the configuration rather than shared.
			ConfigurationClass.Patient = patient.Clone();
			if( typeSave == SaveType.CLIP )
				ReadClip.iCineloopRawLast = iCineloopLast;

			// The settings are copied into the existing global settings object instead of
			// replacing it.
			ConfigurationClass.Settings.CopySettings( settings );

			ConfigurationClass.stZoom = stZoom;

			// Runs last, after the mode, zoom and preset are in place, because the tables depend
			// on all three.
			UpdateScanConverter();

			
		}

        //-----------------------------------------------------------------------------
        // Method:	UpdateScanConverter
        // 
        //-----------------------------------------------------------------------------
        public void UpdateScanConverter( ) {

			bool bMode = false;

            // In CFM mode the stored CFM converter is installed and bMode stays false. M and PW
            // set bMode to true. Every other mode leaves it false.
            if (Ixsavio.Program.USHWMode == USModeEnum.CFM)
                ConfigurationClass.stCfmConverter = memStCFMConverter;
            else if( ( Ixsavio.Program.USHWMode == USModeEnum.M) || ( Ixsavio.Program.USHWMode == USModeEnum.PW ) ) 
				bMode = true;

            // The arc table is rebuilt before the scan converter, which uses the same bMode flag.
            CalculateTableClass.UpdateArcTable(bMode);

            CalculateTableClass.UpdateScanConverter( bMode);
        }


		//=============================================================================
		// Serialization DOC
		//=============================================================================
		public bool Serialize( ref StringBuilder sbSerialized ) {

			// Any builder passed in is replaced, so the caller reads the result from the ref
			// argument. The method always returns true.
			sbSerialized = new StringBuilder();
			StringWriter stream = new StringWriter(sbSerialized);
			TextSerializer serializer = new TextSerializer("Environment", stream);
			serializer.Serialize(this, SerializedType.STRUCTURE, true );
			stream.Close();

			return true;
		}
		//=============================================================================
		//
		//=============================================================================
		public void Deserialize(string serialized, bool bFile) {
			TextDeserializer deserializer;
			// When bFile is set, the string goes straight to the TextDeserializer constructor.
			// Otherwise it is read as text through a StringReader.
			if( bFile )  {
				deserializer = new TextDeserializer(serialized);
			} else {	// String
				StringReader stream = new StringReader(serialized);
				deserializer = new TextDeserializer(stream);
			}
			// If Build fails, the method returns and every field keeps its previous value.
			if( !deserializer.Build() )
				return;
			
			Element elem = deserializer.GetElement();
			TextDeserialize(elem, this);
		}

		//=============================================================================
		//
		//=============================================================================
		#region ITextSerialize Members
		public void TextSerialize(ISerializer serializer)	{
			// Uses the key "Version" with a capital V, which TextDeserialize reads back.
			serializer.AddInteger("Version", iVersion);
			serializer.AddInteger("bytUSHWMode", bytUSHWMode );
			serializer.AddInteger("ushHardCode",ushHardCode);
			serializer.AddInteger("iCineloopLast", iCineloopLast);
			serializer.AddInteger("frameRate", frameRate );
			
			serializer.AddStructure("stZoom", stZoom );

			StringBuilder sb = new StringBuilder();
			patient.Serialize(ref sb);
			serializer.AddString("patient", sb.ToString() );

			// The stored stamp is the time of serialization, not the dateTime field, and it is
			// written in the invariant culture so DateTime.Parse in TextDeserialize can read it.
			string strTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);
			serializer.AddString("dateTime", strTime);

			sb =  new StringBuilder();
			settings.Serialize(ref sb);
			serializer.AddString("settings",sb.ToString());

			sb =  new StringBuilder();
			presetData.Serialize(ref sb);
			serializer.AddString("presetData", sb.ToString() );

			// "contextData" stores the same preset text that was just written under "presetData";
			// TextDeserialize never reads it.
			serializer.AddString("contextData", sb.ToString() );

			serializer.AddStructure("stCfmConverter", memStCFMConverter );

			serializer.AddString("strPresetName",strPresetName );
		}

		//=============================================================================
		//
		//=============================================================================
		public void TextDeserialize(Element element, object context) {
			
			int version = element.GetInteger("Version");
			
			// Version 1 and later hold the base fields. Version 2 adds the CFM converter and
			// version 3 adds the preset name; an older record leaves those at their constructor
			// defaults ("" for the name).
			if ( version >= 1) {
				bytUSHWMode = (byte)element.GetInteger("bytUSHWMode");
				ushHardCode = (ushort)element.GetInteger("ushHardCode");
				iCineloopLast = element.GetInteger("iCineloopLast");
				frameRate = (short)element.GetInteger("frameRate");
				dateTime = DateTime.Parse(element.GetString("dateTime"), CultureInfo.InvariantCulture.DateTimeFormat);
				stZoom.TextDeserialize(element["stZoom"], context);
				string strTemp = element.GetString("patient");
				// An empty or missing patient string leaves the constructor's default patient in
				// place.
				if( strTemp != null && strTemp.Length >0 ) {
					patient.Deserialize( strTemp,false);
				}
				settings.Deserialize(element.GetString("settings"));
				presetData.Deserialize(element.GetString("presetData"),false);

			}
			if ( version >= 2) {
				memStCFMConverter.TextDeserialize(element["stCfmConverter"], context);
			}
			if (version >= 3) {
				strPresetName = element.GetString("strPresetName");			
			}
		}
		#endregion
	} // End of EnvironmentClass class
}
//################################# End Of File ##################################
