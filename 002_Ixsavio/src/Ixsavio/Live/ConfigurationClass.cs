/*
 * Keeps the current live configuration and the probe, zoom and scan-converter state as static
 * members shared across the program. Configuration() must run first: it creates the preset, the
 * probe table, zoom, converters, probe file and settings, then fills the screen geometry.
 * Assigning CurrentConfig runs ConfigUI, which turns the index numbers stored in the preset
 * (depth, focus, PRF, frequency, baseline) into working values by indexing stProbes and
 * ConstantLiveClass tables. For that reason stProbes must hold entries for those indices before
 * the assignment. The other members compute display values from CurrentConfig, stZoom and
 * Program.USHWMode: pixel scale, PW velocity scale and baseline position, large-image, cross-beam
 * and flip availability, and the 2D smoothing instruction sent to TDSP.
 */
using System;
using MELVAVEL.ReadClip;

namespace Ixsavio.Live
{
    /// <summary>
    /// Class for clipping info
    /// </summary>
    internal class ConfigurationClass
    {
        #region Constant
        private const int PIXEL_VALUE_FIX = -1;
        private const int FPGA_DATA_HEIGHT = 384; //384, replaces 512.
        /// <summary>
        /// Used by ComposeModeLevel as the angle term of the smoothing instruction.
        /// </summary>
        private const int MAX_CROSSBEAM_ANGLE = 10;
        private const int MIN_CROSSBEAM_ANGLE = 0;
        private const int MAX_STEERING_CORRECTION = 20;
        private const int MIN_STEERING_CORRECTION = 0;
        #endregion Constant

        #region Attribute
        /// <summary>
        /// Backing field of CurrentConfig. It is public, so writing it directly skips the ConfigUI
        /// pass that the property setter runs.
        /// </summary>
        static public MELVAVEL.ReadClip.PresetDataClass dataCurrentConfig = null;
        static public MELVAVEL.ReadClip.ProbeFileClass ProbeFile = null;
        static public Ixsavio.Settings.SettingsClass Settings = null;
        static public MELVAVEL.ReadClip.PatientClass Patient = null;
        private static bool bSteeringChanged = false;
        static public structZoom stZoom;
        static public bool ComputeRadiusOffset = false;
        static public structScanConverter stScanConverter;
        static public structCfmConverter stCfmConverter;
        static public structProbes stProbes;

        /// <summary>
        /// Per-probe smoothing tables: the index is the user level and the value is passed to
        /// ComposeModeLevel. The first entry, 0, produces an instruction of 0.
        /// </summary>
        private static readonly int[] E610Lissage2D = new int[] { 0, 2, 4 };
        private static readonly int[] C614Lissage2D = new int[] { 0, 2, 4 };
        private static readonly int[] L738Lissage2D = new int[] { 0, 2, 4 };
        private static readonly int[] C360Lissage2D = new int[] { 0, 3, 5 };

        #endregion Attribute

        #region Constructor
        private ConfigurationClass(){}
        
        static public void Configuration()
        {
            //Config current
            dataCurrentConfig = new MELVAVEL.ReadClip.PresetDataClass();

            // Must be created before LargeImage is read below, because LargeImage reads
            // stProbes.bLinear.
            stProbes = new structProbes(6);
            stZoom = new structZoom(0);
            //Big image
            stCfmConverter = new structCfmConverter();

            //Specific B image parameter .... In fact nonsense
            stScanConverter = new structScanConverter(0);
            ProbeFile = new MELVAVEL.ReadClip.ProbeFileClass();

            Settings = new Ixsavio.Settings.SettingsClass();

            //Update global configuration
            
            CurrentConfig.stCommonLive.iXSizeImageScreen = MELVAVEL.ReadClip.ConstantClass.XSizeImageScreen(LargeImage);
            // The screen height is fixed at the FPGA data height rather than taken from a table
            // like the other geometry values.
            CurrentConfig.stCommonLive.iYSizeImageScreen = FPGA_DATA_HEIGHT;
            CurrentConfig.stCommonLive.iXOffsetImageScreen = MELVAVEL.ReadClip.ConstantClass.XOffsetImage(LargeImage);
            CurrentConfig.stCommonLive.iYOffsetImageScreen = MELVAVEL.ReadClip.ConstantClass.YOffsetImage(LargeImage);
            CurrentConfig.stCommonLive.iXOffsetGrayScale = MELVAVEL.ReadClip.ConstantClass.iXOffsetGrayScale(LargeImage);
            // Should only be set when probe is detected.
            CurrentConfig.stCommonLive.iHeightImage_OBSOLETE = 383;
        }
        #endregion Constructor

        #region Property

        static public MELVAVEL.ReadClip.PresetDataClass CurrentConfig
        {
            get { return dataCurrentConfig; }
            // Assigning null throws inside ConfigUI, which reads fields of the new value straight
            // away.
            set
            {
                dataCurrentConfig = value;
                ConfigUI();
            }
        }

        // Called after CurrentConfig.Create and CurrentConfig.Read
        // Sets default values, never called from MELVAVELEngine
        static private void ConfigUI()
        {
            //Depth
            CurrentConfig.stCommonLive.iDepth = stProbes.aiDepth[CurrentConfig.stCommonLive.bytDepthNumber];

            //Focus
            CurrentConfig.stCommonLive.iFocus = stProbes.aiFocus[CurrentConfig.stCommonLive.bytFocusNumber];

            //Pwd
            CurrentConfig.stPWDLive.bytDemodNumber = (byte)stProbes.aiPwdDemodFreq[CurrentConfig.stPWDLive.bytFrequencyNumber];
            // The stored index numbers are used directly as array indices; an index past a table's
            // length throws IndexOutOfRangeException.
            CurrentConfig.stPWDLive.fltPrf = ConstantLiveClass.afltPWDPRFFrequency[CurrentConfig.stPWDLive.bytPrfNumber];
            CurrentConfig.stPWDLive.fltFrequency = stProbes.afltPwdDemodFreq[CurrentConfig.stPWDLive.bytFrequencyNumber];
            CurrentConfig.stPWDLive.iBaseline = ConstantLiveClass.aiBaseline[CurrentConfig.stPWDLive.bytBaselineNumber];

            //Cfm
            CurrentConfig.stCFMLive.bytDemodNumber = (byte)stProbes.aiCfmDemodFreq[CurrentConfig.stCFMLive.bytFrequencyNumber];
            CurrentConfig.stCFMLive.fltPrf = ConstantLiveClass.afltCFMPRFFrequency[CurrentConfig.stCFMLive.bytPrfNumber];
            CurrentConfig.stCFMLive.fltFrequency = stProbes.afltCfmDemodFreq[CurrentConfig.stCFMLive.bytFrequencyNumber];
            CurrentConfig.stCFMLive.bytDisplay = 128;
            CurrentConfig.stCFMLive.bytDataInSamplingRatio = 15;

            CurrentConfig.stCFMLive.bytLineColor = 2; // Was previously never set in Config.
            CurrentConfig.stCFMLive.bytLineInDecFactor = 1;
            CurrentConfig.stCFMLive.iThresholdFilter1 = 0;
            CurrentConfig.stCFMLive.iThresholdFilter2 = 0;
            CurrentConfig.stCFMLive.iThresholdFilter3 = 0;

            //Some settings were left at default values
            CurrentConfig.stPWDLive.iBurst = 3;
            // B-mode frequency is rebuilt the same way from its index into stProbes.afltFrequency.
            CurrentConfig.stBLive.fltFrequency = stProbes.afltFrequency[CurrentConfig.stBLive.bytFrequencyNumber];

            //Update global configuration
            CurrentConfig.stCommonLive.iXSizeImageScreen = MELVAVEL.ReadClip.ConstantClass.XSizeImageScreen(LargeImage);
            CurrentConfig.stCommonLive.iYSizeImageScreen = FPGA_DATA_HEIGHT;//384, replaces 512.
            CurrentConfig.stCommonLive.iXOffsetImageScreen = MELVAVEL.ReadClip.ConstantClass.XOffsetImage(LargeImage);
            CurrentConfig.stCommonLive.iYOffsetImageScreen = MELVAVEL.ReadClip.ConstantClass.YOffsetImage(LargeImage);
            CurrentConfig.stCommonLive.iXOffsetGrayScale = MELVAVEL.ReadClip.ConstantClass.iXOffsetGrayScale(LargeImage);
            // Should only be set when probe is detected - always at a fixed 384
            CurrentConfig.stCommonLive.iHeightImage_OBSOLETE = FPGA_DATA_HEIGHT;

            //Was not set previously
            CurrentConfig.stCommonLive.bytBrightness = 128;
        }

        static public int HeightImage
        {
            get { return CurrentConfig.stCommonLive.iHeightImage_OBSOLETE; }
        }

        // UNITS: pixel (i.e. depth in cm per pixel, freq in Hz per pixel, etc.)
        static public double PixelValue
        {
            get
            {
                if (Program.USHWMode == USModeEnum.M && stZoom.iZoomActive == 1)
                {
                    // In M mode with zoom on, each pixel covers less depth; for example, 0.02 per
                    // pixel at zoom 2 gives 0.01.
                    return CurrentConfig.stCommonLive.dblPixelValue / stZoom.fltZoom;
                }
                return CurrentConfig.stCommonLive.dblPixelValue;
            }
        }

        static public int PixelDepth        
        {
            get
            {
                    // Math.Round uses banker's rounding by default; for example, depth 8 with a
                    // pixel value of 0.025 gives 320 pixels.
                    return (int)Math.Round(CurrentConfig.stCommonLive.iDepth / PixelValue);
            }
        }

        static public float PixelTimeFunctionValue
        {
            get
            {
                switch (Program.USHWMode)
                {
                    case USModeEnum.PW:
                        // In PW mode the full velocity or frequency scale is spread over 128
                        // pixels.
                        return FullPWScaleY() / 128f;
                    case USModeEnum.M:
                        return (float)PixelValue;
                    default:
                        return (float)PixelValue;
                }
            }
        }

        static public float FullPWScaleY()
        {
            if (PWAngleUsed)
            {
                // Doppler scale: PRF times the speed of sound over twice the transmit frequency
                // (stored in MHz, hence the factor 1e6) times the cosine of the angle. For
                // example, a PRF of 4000, a speed of 1540, 4 MHz and angle 0 give 0.77.
                return CurrentConfig.stPWDLive.fltPrf*stProbes.iSpeedOfSound/(2f*CurrentConfig.stPWDLive.fltFrequency*1000000f*(float)
                    Math.Cos(PWAngle));
            }
            else
                return CurrentConfig.stPWDLive.fltPrf;
        }
        static public int PWBaselineRel
        {
            get
            {
                // Baseline number 4 gives 0, and each step moves 16 pixels; for numbers 0 to 8 the
                // result runs from 64 down to -64.
                return -(CurrentConfig.stPWDLive.bytBaselineNumber - 4)*16;
            }
        }
        static public int PWBaseline
        {
            get
            {
                // Shifts the baseline into 0..128, the same 128 pixels used by
                // PixelTimeFunctionValue; number 4 gives 64, 0 gives 128 and 8 gives 0.
                return PWBaselineRel + 64;
            }
        }
        static public int PWBaselineY
        {
            get
            {
                // Adds a fixed 225-pixel offset, so baseline number 4 lands at y = 289.
                return 225 + PWBaseline;
            }
        }

        static public bool PWAngleUsed
        {
            get
            {
                return CurrentConfig.bPWAngleUsed;
            }
            set
            {
                CurrentConfig.bPWAngleUsed = value;
            }
        }
        static public float PWAngle
        {
            get
            {
                if (PWAngleUsed)
                    return CurrentConfig.stPWDLive.shAngle / 180f * 3.14159265f;
                return 0;
            }
        }

        static public bool KnownProbe(int hardCode)
        {
            string FileName = MELVAVEL.ReadClip.ProbeFileClass.GetProbeFileName((ushort)hardCode, false);
            // A hardware code of 0 is rejected even when a file exists for it.
            if ((FileName != null) && System.IO.File.Exists(FileName) && (hardCode != 0))
            {              
                return true;
            }
            return false;
        }

        private static string ProbeName(ushort ushProbeID)
        {
            return stProbes.ExtractProbeName(ushProbeID);
        }

        static public bool ProbeDataFromFile(ushort ushID)
        {
            return stProbes.Deserialize(ushID);
        }
        
        //In new version of hardware VHU, the probe code is converted into this 
        //different format (with the bytes swapped).
        //This function converts the new hardcode in format xyyz into yyxz
        static public int ConvertHardCodeToCodeProbe (int hardcode)
        {
            // Swaps the two low bytes and drops any higher bits; 0x1234 becomes 0x3412.
            int value1 = (hardcode & 0x00FF) << 8;
            int value2 = (hardcode & 0xFF00) >> 8;

            return value1 | value2;
        }

        static public int CurrentProbeCode
        {
            get { return ConvertHardCodeToCodeProbe(CurrentHWProbeCode); }
        }
        static public int CurrentHWProbeCode
        {
            // The raw code, before byte swapping; the Lissage 2D switch compares against this
            // value.
            get { return (MELVAVEL.ReadClip.ReadClip.environmentLoaded.ushHardCode); }
        }

        static public bool SteeringChanged
        {
            get { return bSteeringChanged; }
            set { bSteeringChanged = value; }
        }

        /// <summary>
        /// Returns the FPGA data array height in pixels. The value is not rounded to the nearest value of XFactor
        /// which is done in XSizeImageOzone
        /// </summary>
        public static int PreconvertedValidDataHeightInPixels
        {
            get
            {
                int height = FPGA_DATA_HEIGHT;

                // In duplex only half the data height is used; 384 gives 383 normally and 191 in
                // duplex.
                if (CurrentConfig.stCommonLive.bDuplex) // Duplex
                    return height / 2 - 1;

                return height - 1;
            }
        }

        #region Large image

        static public bool LargeImageAvailable
        {
            // Large image is offered only for a linear probe in B mode.
            get { return stProbes.bLinear && BModeAvailable; }
        }

        /// <summary>
        /// Flag, running in 64k
        /// </summary>
        static public bool LargeImage
        {
            get
            {
                // The stored flag is ignored while the feature is unavailable.
                return ((CurrentConfig.stBLive.bLargeImage) && LargeImageAvailable);
            }
            set
            {
                // A write made while the feature is unavailable is dropped, not stored for later.
                if (LargeImageAvailable) CurrentConfig.stBLive.bLargeImage = value;
            }
        }
        #endregion

        #region Cross beam
        static public bool BModeAvailable
        {
            get { return (Program.USHWMode == USModeEnum.B); }
        }

        static public bool CrossBeamAvailable
        {
            get { return (stProbes.bLinear && BModeAvailable); }
        }

        static public bool CrossBeam
        {
            // The stored cross-beam flag counts only for a linear probe in B mode.
            get { return (CurrentConfig.stBLive.bCrossBeam && CrossBeamAvailable); }
        }

        static public int CrossBeamAngleDegree
        {
            get { return (CurrentConfig.stBLive.iCrossBeamAngle); }
        }
        static public float CrossBeamAngle
        {
            // Degrees to radians; 10 gives about 0.1745.
            get { return (CurrentConfig.stBLive.iCrossBeamAngle * (float)Math.PI / 180); }
        }
        #endregion

        #region Flux

        static public bool BImageUpDown
        {
            get { return (BModeAvailable && CurrentConfig.stBLive.bUpDown); }
        }

        static public bool BImageLeftRight
        {
            get { return BModeAvailable && CurrentConfig.stBLive.bLeftRight; }
        }
        #endregion

        #region Lissage 2D

        static public int[] GetLissage2DProbeLevels()
        {
            // Smoothing levels read from the probe file take precedence; the hard-coded tables are
            // used only when the probe supplies none.
            int[] values = stProbes.aiSmoothing2DLevels; // explicit levels take precedence

            if (values == null)
            {
                // The match is on the raw hardware code, not the swapped code: ID_L738P is 0x0A00.
                switch (CurrentHWProbeCode)
                {
                    case ConstantLiveClass.ID_L738P: values = L738Lissage2D; break;
                    case ConstantLiveClass.ID_C360V:
                    case ConstantLiveClass.ID_C360A:
                    case ConstantLiveClass.ID_C360R: values = C360Lissage2D; break;

                    case ConstantLiveClass.ID_E610R: // E610
                    case ConstantLiveClass.ID_E610P:
                    case ConstantLiveClass.ID_E610A: values = E610Lissage2D; break;

                    case ConstantLiveClass.ID_C614P: values = C614Lissage2D; break; // C614
                }
            }


            // Null when the probe has no levels and its code matches no case; callers treat null
            // as "smoothing not defined".
            return values;
        }

        static private bool Lissage2DProbeDefined
        {
            get { return null != GetLissage2DProbeLevels(); }
        }

        static public bool Lissage2DAvailable
        {
            get
            {
                // Smoothing needs B mode, no active cross beam, zoom off and a level table for the
                // probe.
                return (BModeAvailable && !CrossBeam && (stZoom.iZoomActive == 0) && Lissage2DProbeDefined);
            }
        }

        static public int Lissage2DProbeNrLevels
        {
            get
            {
                int[] values = GetLissage2DProbeLevels();
                return (null == values ? 0 : values.Length);
            }
        }
        static public int GetLissage2D()
        {
            int[] values = GetLissage2DProbeLevels();
            int lev = CurrentConfig.stBLive.iSmoothing2DUserLevel;
            // The user level indexes the probe table, and any out-of-range level or unavailable
            // state yields 0. For example, a C360 probe at user level 2 selects 5, which goes to
            // ComposeModeLevel.
            return Lissage2DAvailable && lev >= 0 && values != null && lev < values.Length
                ? ComposeModeLevel(values[lev]) : 0;
        }

        /// <summary>
        /// Build the complete lissage instruction used by TDSP. 
        /// The new TDSP algorithm requires the Mode number, the crossbeam angle 
        /// (5 degrees per step) and the smoothing level (=computation option index)
        /// </summary>
        private static int ComposeModeLevel(int level)
        {
            // Level 0 means no smoothing and is sent as 0, not as a full instruction.
            if (level == 0) return 0;

            int modeB = 2;
            int step = 4;
            int degreesPerStep = 5;
            int maxOption = 16;
            int filterIndex = 8;
            // The high 16 bits hold 4 + 10 * 5 + 100 * 2 = 254, the angle term using the constant
            // MAX_CROSSBEAM_ANGLE. Below that, the filter index 8 sits at bit 12, the option count
            // 16 at bit 8, and the level in the low byte, so levels up to 255 do not overlap.
            // Level 5 gives 0x00FE9005 (16683013).
            return (step + MAX_CROSSBEAM_ANGLE * degreesPerStep + 100 * modeB) * 65536 + (filterIndex << 12) + (maxOption << 8) +
                level;

        }



        #endregion Lissage 2D

        #endregion Property

    }//End of class
}//End of namespace
