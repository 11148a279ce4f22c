/*
 * Holds a preset's live-acquisition parameters: the common, B, M, PW Doppler and CFM structures,
 * plus a noise-reject value and a PW angle flag. The constructor fills working defaults, so a
 * fresh instance or a clone starts from a complete preset. Instances are written as text under a
 * "PresetDataClass" root, either to a file or into a StringBuilder. Deserialize parses such text
 * and copies it into the fields through TextDeserialize. EnvironmentClass embeds this text in its
 * own record and places a Clone of the object into the global configuration when restoring.
 */
using System;
using System.Text;
using System.IO;
using Melvavel.Serialization;

using Ixsavio.Live;

//################################################################################
namespace MELVAVEL.ReadClip {
	/// <summary>
	/// Summary description for PresetDataClass.
	/// </summary>
	public class PresetDataClass: ITextSerialize {

		//#############################################################################
		//#############################################################################
		//  FIELDS
		//#############################################################################
		//#############################################################################
		public structCommonLive stCommonLive;
		public structBLive stBLive;
		public structMLive stMLive;
		public structPWDLive stPWDLive;
		public structCFMLive stCFMLive;
		public int iNoiseReject;
		public bool bPWAngleUsed;

		//#############################################################################
		//#############################################################################
		//  METHODS
		//#############################################################################
		//#############################################################################

		//=============================================================================
		//
		//=============================================================================
		public PresetDataClass() {
			// Each structure is created before its defaults are set, so fields not listed below
			// keep their initial values.
			stCommonLive = new structCommonLive();
			stBLive = new structBLive();
			stPWDLive = new structPWDLive();
			stMLive = new structMLive();
			stCFMLive = new structCFMLive();

			stCommonLive.bytDepthNumber = 2;
			stCommonLive.bytFocusNumber = 1;
			stCommonLive.sbytTgcNear = 0;
			stCommonLive.sbytTgcMiddleNear = 0;
			stCommonLive.sbytTgcMiddleFar = 0;
			stCommonLive.sbytTgcFar = 0;
			stCommonLive.sbytTgcGain = 0;
			stCommonLive.shRefresh = 1;
			stCommonLive.bDuplex = false;
			stCommonLive.bytLogShapeNumber = 3;
			stCommonLive.bytFrameAverageNumber = 1;
			stCommonLive.bytBrightness = 128;
			stCommonLive.Steering = 0;
			stCommonLive.bytNoiseReject = 0;
			
			stBLive.bytFrequencyNumber = 1;
			stBLive.bDual = false;
			stBLive.bBBSide = true;
			stBLive.bLeftRight = false;
			stBLive.bUpDown = false;
			stBLive.bytPowerNumber = 3;
		
			// The M line and the PW line both start at position 63.
			stMLive.iLinePosition = 63;

			stPWDLive.iGateSize = 1;
			stPWDLive.iGatePosition = 10;
			stPWDLive.iLinePosition = 63;
			stPWDLive.shAngle = 60;
			stPWDLive.bytPrfNumber = 3;
			stPWDLive.bytBaselineNumber = 4;
			stPWDLive.iVolume = 128;
			stPWDLive.bytFrequencyNumber = 0;
			stPWDLive.bytDemodNumber = 1;
			stPWDLive.bInvert = false;
			stPWDLive.bytFilter = 1;
			stPWDLive.bytPowerNumber = 3;
			stPWDLive.sbytGain = 0;

			// The default colour box position, size, first line and line count are given as hex
			// values.
			stCFMLive.iBoxPosition = 0xa00;
			stCFMLive.iBoxSize = 0x14;
			stCFMLive.iBoxLinePosition = 0x20;
			stCFMLive.iBoxNbOfLines = 0x40;
			stCFMLive.bytPrfNumber = 3;
			stCFMLive.bytFrequencyNumber = 0;
			stCFMLive.bytDemodNumber = 1;
			stCFMLive.bInvert = false;
			stCFMLive.bytWallFilter = 1;
			stCFMLive.bytPowerNumber = 3;
			stCFMLive.sbytGain = 0;
			stCFMLive.bytPersistence = 2;
			stCFMLive.bytSensitivity = 2;

			iNoiseReject = 0;
			bPWAngleUsed = false;
		}
		
		//=============================================================================
		//
		//=============================================================================
		public PresetDataClass Clone() {
			// Starts from a default instance and overwrites all seven fields.
			PresetDataClass PresetDataClassTemp = new PresetDataClass();
			PresetDataClassTemp.stBLive = this.stBLive;
			PresetDataClassTemp.stCFMLive = this.stCFMLive;
			PresetDataClassTemp.stCommonLive = this.stCommonLive;
			PresetDataClassTemp.stMLive = this.stMLive;
			PresetDataClassTemp.stPWDLive = this.stPWDLive;
			PresetDataClassTemp.iNoiseReject = this.iNoiseReject;
			PresetDataClassTemp.bPWAngleUsed = this.bPWAngleUsed;
			return PresetDataClassTemp;
		}

		//=============================================================================
		//
		//=============================================================================
		public bool Serialize(string file) {
			// The using block closes the StreamWriter even if serialization throws. The file is
			// created or overwritten.
			using (StreamWriter stream = new StreamWriter(file)) {
				TextSerializer serializer = new TextSerializer("PresetDataClass", stream);
				serializer.Serialize(this, SerializedType.STRUCTURE, true);
			}
			return true;
		}

		//=============================================================================
		// Serialization DOC
		//=============================================================================
		public bool Serialize(ref StringBuilder sbSerialized) {

			// Any builder passed in is replaced, and the result comes back through the ref
			// argument. The method always returns true.
			sbSerialized = new StringBuilder();
			StringWriter stream = new StringWriter(sbSerialized);
			TextSerializer serializer = new TextSerializer("PresetDataClass", stream);
			serializer.Serialize(this, SerializedType.STRUCTURE, true);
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
			if( bFile ) {
				deserializer = new TextDeserializer(serialized);
			} else {	// String
				StringReader stream = new StringReader(serialized);
				deserializer = new TextDeserializer(stream);
			}
			// If Build fails, the method returns and every field keeps its current value.
			if( !deserializer.Build() )
				return;
			
			Element elem = deserializer.GetElement();
			TextDeserialize(elem, this);
		}

		//=============================================================================
		//
		//=============================================================================
		#region ITextSerialize Members

		//=============================================================================
		//
		//=============================================================================
		public void TextSerialize(ISerializer serializer)	{
			// Written under the lower-case key "version", unlike EnvironmentClass's "Version".
			int iVersion = 3;

			serializer.AddInteger("version", iVersion);
			serializer.AddStructure("stCommonLive", this.stCommonLive);
			serializer.AddStructure("stBLive", this.stBLive);
			serializer.AddStructure("stMLive", this.stMLive);
			serializer.AddStructure("stPWDLive", this.stPWDLive);
			serializer.AddStructure("stCFMLive", this.stCFMLive);
			serializer.AddInteger("iNoiseReject", this.iNoiseReject);
			serializer.AddBool("bPWAngleUsed", this.bPWAngleUsed);
		}

		//=============================================================================
		//
		//=============================================================================
		public void TextDeserialize(Element element, object context) {
			Element structElement;

			// The version is read, but every record is read the same way whatever its value.
			int version = element.GetInteger("version");

			// Each structure reads its own sub-element, looked up by the name TextSerialize used.
			structElement = element["stCommonLive"];
			stCommonLive.TextDeserialize(structElement, context);
			structElement = element["stBLive"];
			stBLive.TextDeserialize(structElement, context);
			structElement = element["stMLive"];
			stMLive.TextDeserialize(structElement, context);
			structElement = element["stPWDLive"];
			stPWDLive.TextDeserialize(structElement, context);
			structElement = element["stCFMLive"];
			stCFMLive.TextDeserialize(structElement, context);
			// Only these two fields are read with explicit defaults, 0 and false, given as second
			// arguments.
			iNoiseReject = element.GetInteger("iNoiseReject", 0);
			bPWAngleUsed = element.GetBool("bPWAngleUsed", false);
		}

		#endregion

	} // End of PresetDataClass class
}

//################################# End Of File ##################################
