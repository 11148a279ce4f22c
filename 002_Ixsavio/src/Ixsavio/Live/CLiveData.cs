/*
 * Holds the live-imaging parameter containers that are saved to and loaded from text presets: zoom
 * state, a set of four coefficients, a 3 by 5 table of those coefficient sets, and M-mode, PW
 * Doppler and colour-flow parameter structs. Each type implements ITextSerialize: TextSerialize
 * writes named values through an ISerializer, and TextDeserialize reads the same keys back from an
 * Element. Most types write a "Version" integer first and use it on reading to decide which keys
 * to expect and how to convert values written by older presets. For PRF, frequency, demodulation
 * and baseline, only the index numbers are written, not the values derived from them; ConfigUI in
 * ConfigurationClass rebuilds those values from lookup tables after a preset is loaded.
 */
using System;

using Melvavel.Serialization;

namespace Ixsavio.Live
{
    /// <summary>
    /// Zoom structure
    /// </summary>
    public struct structZoom : Melvavel.Serialization.ITextSerialize
    {
        public int iZoomX;
        public int iZoomY;
        /// <summary>
        /// Zoom factor used by ConfigurationClass.PixelValue, which divides the stored pixel size
        /// by it in M mode when iZoomActive is 1.
        /// </summary>
        public float fltZoom;
        /// <summary>
        /// Compared with 1 and 0 elsewhere: 1 applies fltZoom to the M-mode pixel size, and any
        /// value other than 0 disables 2D smoothing in ConfigurationClass.Lissage2DAvailable.
        /// </summary>
        public int iZoomActive;

        /// <summary>
        /// Only the active flag comes from the argument; position and zoom factor start at zero, so
        /// a caller that activates zoom must also set fltZoom.
        /// </summary>
        public structZoom(int i)
        {
            iZoomX = 0;
            iZoomY = 0;
            iZoomActive = i;
            fltZoom = 0;
        }

        /// <summary>
        /// Keys are written in a fixed order after "Version", but TextDeserialize looks each one up
        /// by name, so the order itself is not relied on.
        /// </summary>
        public void TextSerialize(Melvavel.Serialization.ISerializer serializer)
        {
            serializer.AddInteger("Version", 1);
            serializer.AddInteger("iZoomX", iZoomX);
            serializer.AddInteger("iZoomY", iZoomY);
            serializer.AddFloat("fltZoom", fltZoom);
            serializer.AddInteger("iZoomActive", iZoomActive);
        }

        public void TextDeserialize(Element element, object context)
        {
            int iVersion = element.GetInteger("Version");
            // If the stored version is below 1, the struct keeps the values it had before the
            // call.
            if (iVersion >= 1)
            {
                    iZoomX = element.GetInteger("iZoomX");
                    iZoomY = element.GetInteger("iZoomY");
                    fltZoom = element.GetFloat("fltZoom");
                    iZoomActive = element.GetInteger("iZoomActive");
            }
        }
    }
    /// <summary>
    /// Class coef
    /// </summary>
    public class MITICoef : Melvavel.Serialization.ITextSerialize
    {
        #region Attribute
        /// <summary>
        /// The four coefficients are set only by the four-argument constructor or by
        /// TextDeserialize; the properties below expose them read-only.
        /// </summary>
        private float fltK1MI;
        private float fltK2MI;
        private float fltK3TI;
        private float fltK4TI;
        #endregion Attribute

        #region Constructor
        /// <summary>
        /// Leaves all four coefficients at 0 until TextDeserialize fills them.
        /// </summary>
        public MITICoef() { }
        public MITICoef(float initK1MI, float initK2MI, float initK3TI, float initK4TI)
        {
            fltK1MI = initK1MI;
            fltK2MI = initK2MI;
            fltK3TI = initK3TI;
            fltK4TI = initK4TI;
        }
        #endregion Constructor

        #region Property
        public float K1MI
        {
            get
            {
                return fltK1MI;
            }
        }
        public float K2MI
        {
            get
            {
                return fltK2MI;
            }
        }
        public float K3TI
        {
            get
            {
                return fltK3TI;
            }
        }
        public float K4TI
        {
            get
            {
                return fltK4TI;
            }
        }
        #endregion Property

        #region Serialization methods

        public void TextSerialize(Melvavel.Serialization.ISerializer serializer)
        {
            // ISerializer does not respect Beautify
            // after other classes have been serialized - resetting it
            bool beautify = serializer.Beautify;
            // The caller's Beautify value is saved first so it can be restored after these four
            // floats are written, leaving later output unaffected.
            serializer.Beautify = false;

            // The stored keys use underscores ("K1_MI") and differ from the property names;
            // TextDeserialize must use the same strings.
            serializer.AddFloat("K1_MI", fltK1MI);
            serializer.AddFloat("K2_MI", fltK2MI);
            serializer.AddFloat("K3_TI", fltK3TI);
            serializer.AddFloat("K4_TI", fltK4TI);

            serializer.Beautify = beautify;
        }
        /// <summary>
        /// There is no version key, so all four keys are read unconditionally.
        /// </summary>
        public void TextDeserialize(Melvavel.Serialization.Element element, object context)
        {
            fltK1MI = element.GetFloat("K1_MI");
            fltK2MI = element.GetFloat("K2_MI");
            fltK3TI = element.GetFloat("K3_TI");
            fltK4TI = element.GetFloat("K4_TI");
        }
        #endregion Serialization methods
    }

    /// <summary>
    /// Class MITIS
    /// </summary>
    public class MITIS : Melvavel.Serialization.ITextSerialize
    {
        /// <summary>
        /// Outer index is one of 3 frequency rows, written and read under the keys FREQ0 to FREQ2.
        /// </summary>
        public MITICoef[][] MITISCoeff;//[FREQ][#coeff]

        /// <summary>
        /// Leaves MITISCoeff null; TextSerialize would then throw until the table is set or
        /// deserialized.
        /// </summary>
        public  MITIS(){}
        public MITIS(MITICoef[][] coefs)
        {
            // The source must have at least 3 rows, each with at least 5 entries; otherwise the
            // row index or Array.Copy throws.
            MITISCoeff = new MITICoef[3][];
            for (int i = 0; i < 3; i++)
            {
                MITISCoeff[i] = new MITICoef[5];
                // Array.Copy copies references, so each row is a new array but the MITICoef
                // objects are shared with the caller's arrays.
                Array.Copy(coefs[i], MITISCoeff[i], 5);
            }
        }

        #region Property
        public MITICoef[][] GetMITISCoeff
        {
            get
            {
                // Returns the stored array itself, so changes made through it change this object.
                return (MITISCoeff);
            }
        }
        #endregion Property

        #region Serialization methods

        public void TextSerialize(Melvavel.Serialization.ISerializer serializer)
        {
            for (int j = 0; j < 3; j++)
            {
                // Each row is written as a structure list, so every MITICoef in it goes through
                // its own TextSerialize.
                serializer.AddStructureList(("FREQ" + j.ToString()), MITISCoeff[j]);
            }
        }
        public void TextDeserialize(Melvavel.Serialization.Element element, object context)
        {
            // The whole table is replaced; each row's length comes from the stored list and is not
            // forced to 5.
            MITISCoeff = new MITICoef[3][];
            for (int j = 0; j < 3; j++)
            {
                MITISCoeff[j] = (MITICoef[])(element.GetStructureList("FREQ" + j.ToString(), typeof(MITICoef)));
            }
        }
        #endregion Serialization methods
    }// End of class MITIS

    /// <summary>
    /// M-mode line structure
    /// </summary>
    public struct structMLive : Melvavel.Serialization.ITextSerialize
    {
        /// <summary>
        /// Not written by TextSerialize, so loading a preset leaves this flag unchanged.
        /// </summary>
        public bool bMLineActive;
        public int iLinePosition;

        public structMLive(bool bInitMLineActive, int iInitLinePosition)
        {
            bMLineActive = bInitMLineActive;
            iLinePosition = iInitLinePosition;
        }

        /// <summary>
        /// Only the line position is stored, under version 1.
        /// </summary>
        public void TextSerialize(Melvavel.Serialization.ISerializer serializer)
        {
            serializer.AddInteger("Version", 1);
            serializer.AddInteger("LinePosition", iLinePosition);
        }
        public void TextDeserialize(Element element, object context)
        {
            int iVersion = element.GetInteger("Version");
            if (iVersion >= 1)
            {
                    iLinePosition = element.GetInteger("LinePosition");
            }
        }
    }

    /// <summary>
    /// PW Doppler parameters. Several fields pair an index number with a value derived from it
    /// (PRF, frequency, demodulation, baseline); only the indices are serialized.
    /// </summary>
    public struct structPWDLive : Melvavel.Serialization.ITextSerialize
    {
        public int iGateSize;
        public int iGatePosition;
        public short shAngle;
        public float fltPrf;
        public byte bytPrfNumber;
        public int iBaseline;
        public byte bytBaselineNumber;
        public int iVolume;
        public float fltFrequency;
        public byte bytFrequencyNumber;
        public byte bytDemodNumber;
        public bool bInvert;
        public byte bytFilter;
        public byte bytPowerNumber;
        public sbyte sbytGain;
        public bool bPWDLineActive;
        public int iLinePosition;
        public int iTimeScale;
        public int iBurst;
        public int iAptNbElt;
        
        public structPWDLive(
            int iInitGateSize,
            int iInitGatePosition,
            short shInitAngle,
            float fltInitPrf,
            byte bytInitPrfNumber,
            int iInitBaseline,
            byte bytInitBaselineNumber,
            int iInitVolume,
            float fltInitFrequency,
            byte bytInitFrequencyNumber,
            byte bytInitDemodNumber,
            bool bInitInvert,
            byte bytInitFilter,
            byte bytInitPower,
            byte bytInitPowerNumber,
            sbyte bytInitGain,
            bool bInitPWDLineActive,
            int iInitLinePosition,
            int iInitTimeScale,
            int iInitBurst,
            int iInitAptNbElt
            )
        {
            iGateSize = iInitGateSize;
            iGatePosition = iInitGatePosition;
            shAngle = shInitAngle;
            fltPrf = fltInitPrf;
            bytPrfNumber = bytInitPrfNumber;
            iBaseline = iInitBaseline;
            bytBaselineNumber = bytInitBaselineNumber;
            iVolume = iInitVolume;
            fltFrequency = fltInitFrequency;
            bytFrequencyNumber = bytInitFrequencyNumber;
            bytDemodNumber = bytInitDemodNumber;
            bInvert = bInitInvert;
            bytFilter = bytInitFilter;
            bytPowerNumber = bytInitPowerNumber;
            sbytGain = bytInitGain;
            bPWDLineActive = bInitPWDLineActive;
            iLinePosition = iInitLinePosition;
            iTimeScale = iInitTimeScale;
            iBurst = iInitBurst;
            iAptNbElt = iInitAptNbElt;
        }

        public void TextSerialize(Melvavel.Serialization.ISerializer serializer)
        {
            serializer.AddInteger("Version", 3); // Version 3: iAbsFilter removed
            serializer.AddInteger("GateSize", iGateSize);
            serializer.AddInteger("GatePosition", iGatePosition);
            serializer.AddInteger("LinePosition", iLinePosition);
            serializer.AddInteger("Angle", shAngle);
            serializer.AddInteger("PrfNumber", bytPrfNumber);
            serializer.AddInteger("BaselineNumber", bytBaselineNumber);
            serializer.AddInteger("Volume", iVolume);
            serializer.AddInteger("FrequencyNumber", bytFrequencyNumber);
            serializer.AddBool("Invert", bInvert);
            serializer.AddInteger("Filter", bytFilter);
            serializer.AddInteger("PowerNumber", bytPowerNumber);
            serializer.AddInteger("Gain", sbytGain);
            serializer.AddInteger("NbCycle", iBurst);
        }
        public void TextDeserialize(Element element, object context)
        {
            // The version is not used to skip any of the base keys below; it only gates the burst
            // count and the gain conversion.
            int iVersion = element.GetInteger("Version");

            iGateSize = element.GetInteger("GateSize");
            iGatePosition = element.GetInteger("GatePosition");
            iLinePosition = element.GetInteger("LinePosition");
            shAngle = (short)element.GetInteger("Angle");
            // Each integer is narrowed with an explicit cast; in the default unchecked context a
            // value outside the target range keeps only its low bits.
            bytPrfNumber = (byte)element.GetInteger("PrfNumber");
            bytBaselineNumber = (byte)element.GetInteger("BaselineNumber");
            iVolume = element.GetInteger("Volume");
            // Volume is forced into 0..15, so a stored 20 or -1 becomes 7.
            if (iVolume>15 || iVolume<0) iVolume = 7;
            bytFrequencyNumber = (byte)element.GetInteger("FrequencyNumber");
            bInvert = element.GetBool("Invert");
            bytFilter = (byte)element.GetInteger("Filter");
            bytPowerNumber = (byte)element.GetInteger("PowerNumber");
            // Gain goes through two steps. Presets of version 2 or older are first rescaled from
            // 0..7 to 0..127, then every preset is truncated to a multiple of 16. For example, an
            // old gain of 3 becomes 381 / 7 = 54, then 54 / 16 * 16 = 48. A version 3 gain of 50
            // also becomes 48. Because integer division truncates toward zero, -20 becomes -16.
            sbytGain = (sbyte)element.GetInteger("Gain");
            iBurst = 3; // default
            if (iVersion >= 2) // burst setting added V2
                iBurst = element.GetInteger("NbCycle");
            // Fix gain for old presets
            if (iVersion <= 2)
                sbytGain = (sbyte)((sbytGain * 127) / 7);
            // 4 least significant bits removed. Min gain now 16.
            sbytGain = (sbyte)((sbytGain / 16) * 16);

        }
    }// End PWDOpacity structure
    
    /// <summary>
    /// CFMOpacity structure
    /// </summary>
    public struct structCFMLive : Melvavel.Serialization.ITextSerialize
    {
        /// <summary>
        /// Colour-flow parameters: box geometry, PRF and frequency indices, wall filter, gain and
        /// the threshold and low-pass filter settings.
        /// </summary>
        public int iBoxPosition;
        public int iBoxSize;
        public int iBoxLinePosition;
        public int iBoxNbOfLines;
        public short shSteering;
        /// <summary>
        /// Derived from bytPrfNumber by ConfigUI and not serialized, like fltFrequency and
        /// bytDemodNumber.
        /// </summary>
        public float fltPrf;
        public byte bytPrfNumber;
        public float fltFrequency;
        public byte bytFrequencyNumber;
        public byte bytDemodNumber;
        public bool bInvert;
        public byte bytWallFilter;
        public byte bytPowerNumber;
        public sbyte sbytGain;
        /// <summary>
        /// Display, sampling ratio, line colour and decimation factor are not serialized; ConfigUI
        /// sets them to fixed values (128, 15, 2, 1).
        /// </summary>
        public byte bytDisplay;
        public byte bytDataInSamplingRatio;
        public byte bytPacketSize;
        public byte bytMultiLine;
        public byte bytLineColor;
        public byte bytLineInDecFactor;
        public byte bytPersistence;
        public byte bytSensitivity;
        public int iThresholdFilter1;
        public int iThresholdFilter2;
        public int iThresholdFilter3;
        public int iBurst;
        public int iAptNbElt;
        public int iThresholdVelocity;
        public int iThresholdPowerRatio;
        public int iThresholdTurbulence;
        public int iThresholdPowerAC;
        public int iThresholdPowerHPF;
        public int iLpfBW;
        public int iLpfDelay;

        public structCFMLive(
            int iInitBoxPosition,
            int iInitBoxSize,
            int iInitBoxLinePosition,
            int iInitBoxNbOfLines,
            short shInitSteering,
            float fltInitPrf,
            byte bytInitPrfNumber,
            float fltInitFrequency,
            byte bytInitFrequencyNumber,
            byte bytInitDemodNumber,
            bool bInitInvert,
            byte bytInitWallFilter,
            byte bytInitPowerNumber,
            sbyte sbytInitGain,
            byte bytInitDisplay,
            byte bytInitDataInSamplingRatio,
            byte bytInitPacketSize,
            byte bytInitMultiLine,
            byte bytInitLineColor,
            byte bytInitLineInDecFactor,
            byte bytInitPersistence,
            byte bytInitSensitivity,
            int iInitThresholdFilter1,
            int iInitThresholdFilter2,
            int iInitThresholdFilter3,
            int iInitBurst,
            int iInitAptNbElt,
            int iInitThresholdVelocity,
            int iInitThresholdPowerRatio,
            int iInitThresholdTurbulence,
            int iInitThresholdPowerAC,
            int iInitThresholdPowerHPF,
            int iInitLpfBW,
            int iInitLpfDelay )
        {
            iBoxPosition = iInitBoxPosition;
            iBoxSize = iInitBoxSize;
            iBoxLinePosition = iInitBoxLinePosition;
            iBoxNbOfLines = iInitBoxNbOfLines;
            shSteering = shInitSteering;
            fltPrf = fltInitPrf;
            bytPrfNumber = bytInitPrfNumber;
            fltFrequency = fltInitFrequency;
            bytFrequencyNumber = bytInitFrequencyNumber;
            bytDemodNumber = bytInitDemodNumber;
            bInvert = bInitInvert;
            bytWallFilter = bytInitWallFilter;
            bytPowerNumber = bytInitPowerNumber;
            sbytGain = sbytInitGain;
            bytDisplay = bytInitDisplay;
            bytDataInSamplingRatio = bytInitDataInSamplingRatio;
            bytPacketSize = bytInitPacketSize;
            bytMultiLine = bytInitMultiLine;
            bytLineColor = bytInitLineColor;
            bytLineInDecFactor = bytInitLineInDecFactor;
            bytPersistence = bytInitPersistence;
            bytSensitivity = bytInitSensitivity;
            iThresholdFilter1 = iInitThresholdFilter1;
            iThresholdFilter2 = iInitThresholdFilter2;
            iThresholdFilter3 = iInitThresholdFilter3;
            iBurst = iInitBurst;
            iAptNbElt = iInitAptNbElt;
            iThresholdVelocity = iInitThresholdVelocity;
            iThresholdPowerRatio = iInitThresholdPowerRatio;
            iThresholdTurbulence = iInitThresholdTurbulence;
            iThresholdPowerAC = iInitThresholdPowerAC;
            iThresholdPowerHPF = iInitThresholdPowerHPF;
            iLpfBW = iInitLpfBW;
            iLpfDelay = iInitLpfDelay;
        }
        public void TextSerialize(Melvavel.Serialization.ISerializer serializer)
        {
            serializer.AddInteger("Version", 2); // Version 2: iThreshldRange + iAbsFilter removed
            serializer.AddInteger("BoxPosition", iBoxPosition);
            serializer.AddInteger("BoxSize", iBoxSize);
            serializer.AddInteger("BoxLinePosition", iBoxLinePosition);
            serializer.AddInteger("BoxNbOfLines", iBoxNbOfLines);
            serializer.AddInteger("PrfNumber", bytPrfNumber);
            serializer.AddInteger("FrequencyNumber", bytFrequencyNumber);
            serializer.AddBool("Invert", bInvert);
            serializer.AddInteger("WallFilter", bytWallFilter);
            serializer.AddInteger("PowerNumber", bytPowerNumber);
            serializer.AddInteger("Gain", sbytGain);
            serializer.AddInteger("Persistence", bytPersistence);
            serializer.AddInteger("Sensitivity", bytSensitivity);
            serializer.AddInteger("ThresholdFilter1", iThresholdFilter1);
            serializer.AddInteger("ThresholdFilter2", iThresholdFilter2);
            serializer.AddInteger("ThresholdFilter3", iThresholdFilter3);
            // Parameters were not serialized before.
            serializer.AddInteger("Burst", iBurst);
            serializer.AddInteger("ThresholdVelocity", iThresholdVelocity);
            serializer.AddInteger("ThresholdPowerRatio", iThresholdPowerRatio);
            serializer.AddInteger("ThresholdTurbulence", iThresholdTurbulence);
            serializer.AddInteger("ThresholdPowerAC", iThresholdPowerAC);
            serializer.AddInteger("ThresholdPowerHPF", iThresholdPowerHPF);
            serializer.AddInteger("LpfBW", iLpfBW);
            serializer.AddInteger("LpfDelay", iLpfDelay);
            serializer.AddInteger("Multiline", bytMultiLine);
            serializer.AddInteger("PacketSize", bytPacketSize);
        }
        public void TextDeserialize(Element element, object context)
        {
            int iVersion = element.GetInteger("Version");

            // A stored version below 1 skips every key in this block, so those fields keep their
            // prior values.
            if (iVersion >= 1)
            {
                    iBoxPosition = element.GetInteger("BoxPosition");
                    iBoxSize = element.GetInteger("BoxSize");
                    iBoxLinePosition = element.GetInteger("BoxLinePosition");
                    iBoxNbOfLines = element.GetInteger("BoxNbOfLines");
                    bytPrfNumber = (byte)element.GetInteger("PrfNumber");
                    bytFrequencyNumber = (byte)element.GetInteger("FrequencyNumber");
                    bInvert = element.GetBool("Invert");
                    bytWallFilter = (byte)element.GetInteger("WallFilter");
                    bytPowerNumber = (byte)element.GetInteger("PowerNumber");
                    // For example, a stored gain of 100 becomes 96 on the next line, and 15
                    // becomes 0.
                    sbytGain = (sbyte)element.GetInteger("Gain");
                    sbytGain = (sbyte)((sbytGain / 16) * 16); // 4 least significant bits cut. Min gain now 16.
                    bytPersistence = (byte)element.GetInteger("Persistence");
                    bytSensitivity = (byte)element.GetInteger("Sensitivity");
                    iThresholdFilter1 = element.GetInteger("ThresholdFilter1");
                    iThresholdFilter2 = element.GetInteger("ThresholdFilter2");
                    iThresholdFilter3 = element.GetInteger("ThresholdFilter3");
                    iBurst = element.GetInteger("Burst");
                    iThresholdVelocity = element.GetInteger("ThresholdVelocity");
                    iThresholdPowerRatio = element.GetInteger("ThresholdPowerRatio");
                    iThresholdTurbulence = element.GetInteger("ThresholdTurbulence");
                    iThresholdPowerAC = element.GetInteger("ThresholdPowerAC");
                    // A preset written without ThresholdPowerHPF keeps the struct's existing value.
                    iThresholdPowerHPF = element.GetInteger("ThresholdPowerHPF", iThresholdPowerHPF);
                    iLpfBW = element.GetInteger("LpfBW");
                    iLpfDelay = element.GetInteger("LpfDelay");
            }

            // Version 2: Multiline and Packet size added to CFM
            bytMultiLine = 0;
            // These two defaults are applied for every preset, including those below version 1, so
            // older presets always load with MultiLine 0 and PacketSize 1.
            bytPacketSize = 1;
            if (iVersion >= 2) {
                bytMultiLine = (byte)element.GetInteger("Multiline");
                bytPacketSize = (byte)element.GetInteger("PacketSize");
            }
        }
    } // End of structure CFMOpacity
}
